namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Marks a window whose report is bound to its data rows (SubReportDataBound) instead of being
	/// drawn from its controls; ReportManager asks for it when it builds the report.
	/// </summary>
	public interface IReportDataBoundControl
	{
	}
}
