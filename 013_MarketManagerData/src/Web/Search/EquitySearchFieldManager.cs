/*
 * Maps an equity finder reply into fields: each STKFinderElement is one record, keyed by the
 * vwdcode of its quote data. The manager uses the inactive provider id and the name
 * "EquitySearch". A missing element array is treated as an empty result and does not fail.
 */
using System.Collections;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.Search
{
    public class EquitySearchFieldManager : FieldManager
    {
        public EquitySearchFieldManager(FieldCache fieldCache, STK_Finder data)
            : base(fieldCache, data, typeof(STKFinderElement), FieldProvider.InactiveProviderId, "EquitySearch")
        {
        }

        protected override string GetInstrument(object record)
        {
            if (record is STKFinderElement)
                return ((STKFinderElement)record).quotedata.vwdcode;
            return null;
        }

        protected override IEnumerator GetRecordEnumerator()
        {
            STKFinderElement[] elements = ((STK_Finder)data).element;
            if (elements != null)
                return elements.GetEnumerator();
            return new STKFinderElement[0].GetEnumerator();
        }
    }
}
