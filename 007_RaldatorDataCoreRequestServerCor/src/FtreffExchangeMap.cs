/*
 * Provides one shared, lazily created dictionary from string keys to ExchangeMessage values. The
 * private constructor makes Instance the only way to reach it, and it starts empty.
 */
using Raldator.DataCore.RequestData.ProtoBuf.V2;
using System.Collections.Generic;

namespace Raldator.DataCore.RequestServer.Core
{
    public class FtreffExchangeMap : System.Collections.Generic.Dictionary<string, ExchangeMessage>
    {
        private static readonly System.Lazy<FtreffExchangeMap> lazyInstance = new System.Lazy<FtreffExchangeMap>(() => new FtreffExchangeMap());
        private FtreffExchangeMap()
        {

        }

        public static FtreffExchangeMap Instance 
        {
            get 
            {
                return lazyInstance.Value; 
            }
        }
    }
}
