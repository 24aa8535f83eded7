/*
 * Maps a fund finder reply into fields: each FNDFinderElement is one record, keyed by the vwdcode
 * of its quote data. The manager uses the inactive provider id and the name "FundSearch". A
 * missing element array gives an empty enumerator and does not fail.
 */
using System.Collections;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.Search
{
    public class FundSearchFieldManager : FieldManager
  {
        public FundSearchFieldManager(FieldCache fieldCache, FND_Finder data)
            : base(fieldCache, data, typeof(FNDFinderElement), FieldProvider.InactiveProviderId, "FundSearch")
      {
      }

      protected override string GetInstrument(object record)
      {
            if (record is FNDFinderElement)
                return ((FNDFinderElement)record).quotedata.vwdcode;
            return null;
      }

      protected override IEnumerator GetRecordEnumerator()
      {
            FNDFinderElement[] elements = ((FND_Finder)data).element;
            if (elements != null)
                return elements.GetEnumerator();
            return new FNDFinderElement[0].GetEnumerator();
        }
  }
}
