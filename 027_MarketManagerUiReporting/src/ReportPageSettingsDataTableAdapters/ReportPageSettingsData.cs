/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
namespace MarketManager.Ui.Reporting.ReportPageSettingsDataTableAdapters
{
	public class ReportPageSettingsData
	{
		public ReportPageSettingsData()
		{
		}
	}
}
