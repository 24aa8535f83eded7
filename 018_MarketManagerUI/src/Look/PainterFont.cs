namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Font roles used by painters; the explicit numbers fix the value of each member.
	/// </summary>
	public enum PainterFont
	{
		/// <summary>
		/// Negative, so it lies outside the ordinary font roles that count up from None at zero.
		/// </summary>
		AppearancesEditor = -1,

		None = 0,
		Default = 1,
		Enlarged = 2,
		Bold = 3,
		Monospaced = 4,
		TableHeader = 5,
		TableBody = 6,
		TableTextRow = 7,
		Header = 8,
		Link = 9,

		// Names the quote list (026), the Reuters pages (028) and the search (029) give the default font.
		Normal = Default,
		NormalFont = Default,
		Content = Default,
		Regular = Default,
		DEFAULT = Default,
	}
}
