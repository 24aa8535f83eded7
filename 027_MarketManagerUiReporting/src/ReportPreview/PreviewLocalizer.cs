/*
 * Resolves print-preview strings from the application translation table by identifier name, and
 * uses the DevExpress default text when the lookup returns the name itself.
 */
using DevExpress.XtraPrinting.Localization;

namespace MarketManager.Ui.Reporting.ReportPreview
{
    public class PreviewLocalizer : DevExpress.XtraPrinting.Localization.PreviewLocalizer
    {

        public override string GetLocalizedString(PreviewStringId id)
        {
            string strLocalized = Core.AppUtils.Translations[id.ToString()];
            if (strLocalized == id.ToString())
                strLocalized = base.GetLocalizedString(id);
            
            return strLocalized;
        }
    }
}
