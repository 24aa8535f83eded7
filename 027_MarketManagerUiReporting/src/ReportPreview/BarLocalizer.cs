/*
 * Supplies DevExpress bar captions by looking up each identifier's name in the application
 * translation table and returning the result as is.
 */
using DevExpress.XtraBars.Localization;
namespace MarketManager.Ui.Reporting.ReportPreview
{
    public class BarLocalizer : DevExpress.XtraBars.Localization.BarLocalizer
    {
        public override string GetLocalizedString(BarString id)
        {
            string strLocalized = Core.AppUtils.Translations[id.ToString()];
            return strLocalized;
        }
    }

}
