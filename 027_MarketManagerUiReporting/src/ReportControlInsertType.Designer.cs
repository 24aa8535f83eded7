namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Auflistung der Positionen neuer Reportelemente.
	/// </summary>
	public enum ReportControlInsertType
	{
		/// <summary>
		/// Rechts von der letzten Position.
		/// </summary>
		ToRight = 0,
		/// <summary>
		/// Unter der letzte Position.
		/// </summary>
		ToBottom = 1,
		/// <summary>
		/// An einer explizit angegebenen Position.
		/// </summary>
		ExplicitLocation = 2,
		/// <summary>
		/// Rechts beginnend
		/// </summary>
		ToRightFitToPage = 3,
		/// <summary>
		/// Unter der letzten Position
		/// </summary>
		ToBottomFitToPage = 4,

		// Names the matrix grids (023) give a title above and a group footer below
		Matrix = ToBottom,
		GROUPFOOTER = ToBottom,
		// The name the search's analysis report (029) gives its page-wide tables
		Page = ToBottomFitToPage,

		// Names the quote list (026) and times and sales (032) give the same positions
		CustomHeader = ToBottomFitToPage,
		Normal = ToBottom,
		InsertToNewLine = ToBottom,

		// Names the times and sales grid (023) gives them: its table starts a new line, the window
		// prints as one control below its title
		NewLine = ToBottom,
		SingleControl = ToBottom,

		// Names the search result grid (030) gives its page header and pager line
		Next = ToRight,
		BelowOnly = ToBottom,

		// The Reuters chain's picture (028), fitted to the page as the pages' content picture
		Image = ToBottomFitToPage
	}
}
