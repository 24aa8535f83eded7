namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// Border style drawn around a group box.
	/// </summary>
	public enum GroupBoxBorder
	{
		Rectangular,
		HeaderOnly,
		Rounded,
		RoundedCornersTwoMiddleBlue, Line, Custom, ThemeBorder_Normal, SolidSingle, Solid, Theme,
		RaisedSoft_NoRightBorder, Lines, HeaderAlone,
		// the search window's expandable result box (029), its border a header line
		ExpandCollapse = HeaderOnly,
		// the quick search's group boxes (029), a plain frame
		Normal = Rectangular,
		// the correlation matrix's title choice (023 TitleConfigControl), its caption over a line
		Top = HeaderOnly,
		// the watch list's create dialog (026), a full frame
		Full = Rectangular,
		// the matrices' settings (023 DynamicDialogControl), their caption without a frame
		None = HeaderOnly,
		// the times and sales' period boxes (023's PeriodDialog), a frame with the theme's caption
		ThemedBlue = Rectangular
	}
}
