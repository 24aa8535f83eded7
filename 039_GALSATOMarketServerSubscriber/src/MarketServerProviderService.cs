namespace GALSATO.MarketServer.Subscriber {
    
    /// <summary>
    /// Represents a Service from a MarketServerProvider.
    /// </summary>
    public class MarketServerProviderService : ProviderService {
        private GALSATO.MarketServer.Core.Logging.ILog log = GALSATO.MarketServer.Core.Logging.LoggerFactory.GetLogger("MSProvService");
        public int nSourceServiceID = -1;  // ID of Service on source ms.

        public MarketServerProviderService (GALSATO.MarketServer.Subscriber.Provider p, GALSATO.MarketServer.Core.enumServiceType st, string strServiceName, uint nServiceID, GALSATO.MarketServer.Core.MarketServerParameterSet msParameterSet) : base (p, st, strServiceName, nServiceID, msParameterSet) {
            log.Info ("Create Provider [" + p.Name + "] Service " + strServiceName);
        }
        public override GALSATO.MarketServer.Core.MarketServerRequestID SubscribeData(GALSATO.MarketServer.Core.IDataSubscriber s, GALSATO.MarketServer.Core.MarketServerCredentials msc, GALSATO.MarketServer.Core.MarketTalk msRequest) {
            if (msRequest != null){
                // Only checked in debug builds; in release an unset id is sent as -1.
                System.Diagnostics.Debug.Assert(nSourceServiceID != -1); // must be valid
                // Tag the request with the upstream service id before the base call, so the
                // request forwarded upstream carries it.
                msRequest.Header.SetField(GALSATO.MarketServer.Core.MTProtocol.VMT_FID_SERVICEID, nSourceServiceID);
                // The caller's credentials are not passed on; the base call always receives null.
                GALSATO.MarketServer.Core.MarketServerRequestID rid = base.SubscribeData(s, null, msRequest);
                rid.PublisherGroup = GetPublishGroupID (msRequest);
                return rid;
            }
            // A null request subscribes nothing, and callers get null back.
            return null;
        }

        public override bool UnsubscribeData(GALSATO.MarketServer.Core.IDataSubscriber s, GALSATO.MarketServer.Core.MarketServerRequestID rid) {
            // The group is computed without a request here, so an unsubscription gets the same
            // group whatever the subscription's request was.
            rid.PublisherGroup = GetPublishGroupID (null);
            return base.UnsubscribeData(s, rid);
        }
        /// <summary>
        /// Overrides CalcPublisherAvailability() of 
        /// GALSATO.MarketServer.Core.ServicePublisher. Sets the publisher status
        /// to unavailable if the MarketServerProvider is unavailable.
        /// </summary>
        /// <returns>Whether this Service is available.</returns>
        public override bool CalcPublisherAvailability() {
            /// set Service to unavailable if Provider is unavailable.
            if (!m_MyProvider.IsAvailable ()) {
                // This only ever clears the status; nothing here sets it back to available.
                SetPublisherStatus (false);
            }
            return (IsAvailable ());
        }

        public override bool CalcPublisherAvailability(GALSATO.MarketServer.Core.DataPublisher.enumBalanceMode mode) {
            // The balance mode is ignored; every mode gives the same result.
            return CalcPublisherAvailability ();
        }
    }
}
