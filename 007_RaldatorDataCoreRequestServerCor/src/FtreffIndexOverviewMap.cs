/*
 * Holds a shared, lazily created dictionary of index overview entries, each a set of descriptive
 * string fields keyed through BuildKey by GalsatoCode. Unlike FtreffClassMapEntry, the entry
 * stores no Key of its own. Its GalsatoCode can be changed after the entry is added without the
 * dictionary key changing.
 */
using System;
using System.Collections.Generic;

namespace Raldator.DataCore.RequestServer.Core
{
    public class FtreffIndexOverviewMapEntry
    {
        public string GalsatoCode { get; set; }
        public string CountryId { get; set; }
        public string RegionId { get; set; }
        public string Description { get; set; }
        public string TopFlopId { get; set; }
        public string IndexCompositionId { get; set; }

        /// <summary>
        /// The key is the GalsatoCode unchanged, so each code maps to at most one entry.
        /// </summary>
        public static string BuildKey(string GalsatoCode)
        {
            return GalsatoCode;
        }
    }

    public class FtreffIndexOverviewMap : Dictionary<string, FtreffIndexOverviewMapEntry>
    {
        private static readonly Lazy<FtreffIndexOverviewMap> lazyInstance = new Lazy<FtreffIndexOverviewMap>(() => new FtreffIndexOverviewMap());
        private FtreffIndexOverviewMap()
        {

        }

        public static FtreffIndexOverviewMap Instance 
        {
            get 
            {
                return lazyInstance.Value; 
            }
        }
    }
}
