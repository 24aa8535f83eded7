/*
 * Search field manager for lists of new certificate issues; values of type ReportType[] are
 * accepted as field values, and any other value goes to the base check.
 */
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.Search
{
    public class NewCertificateEmissionsSearchFieldManager : SearchFieldManager<GIS_IpoInstruments, IpoInstrument>
    {
        public NewCertificateEmissionsSearchFieldManager(FieldCache fieldCache, GIS_IpoInstruments finder, string fieldId)
            : base(fieldCache, finder, fieldId)
        {
        }

        protected override bool IsValidObjectValue(ref object value)
        {
            if (value is ReportType[])
                return true;
            return base.IsValidObjectValue(ref value);
        }
    }
}
