namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Handler für die Seitenveränderung einer ReportTabelle.
	/// </summary>
	public delegate void ReportTableResizeEventHandler(object sender, ReportTableResizeEventArgs e);
}
