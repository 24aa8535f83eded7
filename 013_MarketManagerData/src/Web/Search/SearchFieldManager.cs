/*
 * Generic field manager over a finder reply: the finder is the data, TFinderElement is the record
 * type, and each record's Instrument property gives its key. It uses the inactive provider id with
 * the caller's field id. A null Elements array gives an empty enumerator.
 */
using System.Collections;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.Search
{
    public class SearchFieldManager<TFinder, TFinderElement> : FieldManager
        where TFinder : IFinder
        where TFinderElement : IFinderElement
    {
        public SearchFieldManager(FieldCache fieldCache, TFinder finder, string fieldId)
            : base(fieldCache, finder, typeof(TFinderElement), FieldProvider.InactiveProviderId, fieldId)
        {
        }

        protected override string GetInstrument(object record)
        {
            // Records of any other type have no instrument and give null.
            if (record is TFinderElement)
                return ((TFinderElement)record).Instrument;
            return null;
        }

        protected override IEnumerator GetRecordEnumerator()
        {
            IFinderElement[] elements = ((TFinder)data).Elements;
            if (elements != null)
                return elements.GetEnumerator();
            return new TFinderElement[0].GetEnumerator();
        }
    }
}
