/*
 * Provides one shared, lazily created dictionary from string keys to CurrencyMessage values,
 * reachable only through Instance; it starts empty and is filled through inherited Dictionary
 * methods.
 */
using Raldator.DataCore.RequestData.ProtoBuf.V2;

namespace Raldator.DataCore.RequestServer.Core
{
    public class FtreffCurrenciesMap : System.Collections.Generic.Dictionary<string, CurrencyMessage>
    {
        private static readonly System.Lazy<FtreffCurrenciesMap> lazyInstance = new System.Lazy<FtreffCurrenciesMap>(() => new FtreffCurrenciesMap());
        private FtreffCurrenciesMap()
        {

        }

        public static FtreffCurrenciesMap Instance 
        {
            get 
            {
                return lazyInstance.Value; 
            }
        }
    }
}
