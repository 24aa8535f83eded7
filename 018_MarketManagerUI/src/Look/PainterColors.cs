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
	}
}
