namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Auflistung möglicher Einfügemethoden eines SubReports
	/// </summary>
	internal enum SubReportInsertingType
	{
		/// <summary>
		/// SubReport wird als XRSubreport eingefügt
		/// </summary>
		InsertXRSubReport = 1,

		/// <summary>
		/// SubReport wird als Page eingefügt
		/// </summary>
		InsertPage = 0,
	}
}
