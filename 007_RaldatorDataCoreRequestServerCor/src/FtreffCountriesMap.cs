/*
 * Provides one shared, lazily created dictionary from string keys to CountryMessage values,
 * reachable only through Instance; it starts empty and is filled through inherited Dictionary
 * methods.
 */
using Raldator.DataCore.RequestData.ProtoBuf.V2;

namespace Raldator.DataCore.RequestServer.Core
{
    public class FtreffCountriesMap : System.Collections.Generic.Dictionary<string, CountryMessage>
    {
        private static readonly System.Lazy<FtreffCountriesMap> lazyInstance = new System.Lazy<FtreffCountriesMap>(() => new FtreffCountriesMap());
        private FtreffCountriesMap()
        {

        }

        public static FtreffCountriesMap Instance 
        {
            get 
            {
                return lazyInstance.Value; 
            }
        }
    }
}
