using Raldator.DataCore.RequestData.ProtoBuf.V2;
using log4net;
using SnapQuote;
using System.Collections.Generic;

namespace Raldator.DataCore.RequestServer.Core
{
    /// <summary>
    /// Pseudo class for source independent code.
    /// </summary>
    public class QuotationSnapshotModule
    {
        /// <summary>
        /// Never assigned here, so Instance always returns null.
        /// </summary>
        private static QuotationSnapshotModule m_instance;
        /// <summary>
        /// All arguments are ignored; nothing is started or stored.
        /// </summary>
        public QuotationSnapshotModule(bool useDMC, string configDir, string logDir, string preloadDir, ILog logger)
        {
        }

        public void Start()
        {
        }

        /// <summary>
        /// Returns an empty QuotationData message and false; no data is provided.
        /// </summary>
        public bool GetQuotationData(string userId, string password, List<string> instrumentList, List<string> fieldList, out QuotationDataListsMessage message, PriceOverride priceOverride)
        {
            // The out parameter must be set before returning, so callers get an empty message
            // rather than null.
            message = new QuotationDataListsMessage();
            return false;
        }

        /// <summary>
        /// Subscriptions and Stop do nothing.
        /// </summary>
        public void SubscribeInstruments(List<string> instruments) { }
        public void Stop() { }

        public static QuotationSnapshotModule Instance => m_instance;
    }
}
