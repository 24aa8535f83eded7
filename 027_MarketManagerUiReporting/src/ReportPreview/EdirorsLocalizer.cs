/*
 * Resolves DevExpress editor strings by looking up the identifier's name in the application
 * translation table.
 */
using DevExpress.XtraEditors.Controls;

namespace MarketManager.Ui.Reporting.ReportPreview
{
	public class EdirorsLocalizer :Localizer
	{
		public override string GetLocalizedString(StringId id)
		{
			return Core.AppUtils.Translations[id.ToString()];
		}
	}
}
