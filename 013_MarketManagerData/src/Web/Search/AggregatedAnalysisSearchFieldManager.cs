/*
 * Search field manager for aggregated finder results that also accepts a dictionary of
 * recommendation counts as a field value; the base SearchFieldManager checks every other value.
 */
using System.Collections.Generic;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.Search
{
    public class AggregatedAnalysisSearchFieldManager : SearchFieldManager<RSC_AggregatedFinder, RSCAggregatedFinderElement>
    {
        public AggregatedAnalysisSearchFieldManager(FieldCache fieldCache, RSC_AggregatedFinder finder, string fieldId)
            : base(fieldCache, finder, fieldId)
        {
        }

        protected override bool IsValidObjectValue(ref object value)
        {
            if (value is Dictionary<RSC_Finder.Recommendation, int>)
                return true;
            return base.IsValidObjectValue(ref value);
        }
    }
}
