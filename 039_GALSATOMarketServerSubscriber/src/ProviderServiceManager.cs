using GALSATO.MarketServer.Core;
using log4net;

namespace GALSATO.MarketServer.Subscriber {
    /// <summary>
    /// Holds no state and no members besides its constructor.
    /// </summary>
    public class ProviderServiceManager {
        public ProviderServiceManager() {
        }

    } // class ProviderServiceManager

} // namespace GALSATO.MarketServer.Subscriber

// eof "MarketServerSubscriber/ProviderServiceManager.cs"
