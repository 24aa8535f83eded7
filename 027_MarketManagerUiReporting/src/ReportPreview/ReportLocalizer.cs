/*
 * Overrides the report localizer but passes every identifier straight through to the DevExpress
 * default text.
 */
using DevExpress.XtraReports.Localization;

namespace MarketManager.Ui.Reporting.ReportPreview
{
	public class ReportLocalizer : DevExpress.XtraReports.Localization.ReportLocalizer
	{
		public override string GetLocalizedString(ReportStringId id)
		{
			return base.GetLocalizedString(id);
		}
	}
}
