namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Colour roles that a painter resolves against the current theme; None is the first member and
	/// therefore zero.
	/// </summary>
	public enum PainterColors
	{
		None,
		Default,
		Alternate,
		Selection,
		Highlight,
		Error,
		Input,
		Disabled,
		Border,
		Shadow,

		Link,

		TableHeader,
		TableGrid,
		TableTextRow,
		TableSplitter,

		GroupBorder,

		ChartGrid,

		/// <summary>
		/// The default colours swapped (025's inverted page text).
		/// </summary>
		Inverted,

		// Names the other parts give the roles above: the quote list's cells and spacer rows
		// (026), the pages' selection and overlay (025), the worksheet layout preview (022).
		Undefined = None,
		Normal = Default,
		AlternateRow = Alternate,
		Selected = Selection,
		Always = Selection,
		Columnmanager = TableHeader,
		AccentHintColor = Highlight,
		BackSelectedColor = Default,
		BorderSelectedColor = Selection,
		OverlayLine = Border,
		BorderNormal = Border,
		DetailBackground = Default,
		FormBackground = Selection,

		// Names the Reuters pages (028) and the search's suggestions, lists and group boxes (029) give
		// them.
		Text = Default,
		Background = Default,
		ContentBackground = Default,
		DEFAULT = Default,
		Regular = Default,
		BrushOnly = Default,
		SuggestionBold = Default,
		SuggestionHighlight = Highlight,
		Suggestion = Border,
		ConfigListDividerLine = Border,
		RESERVED = GroupBorder,
	}
}
