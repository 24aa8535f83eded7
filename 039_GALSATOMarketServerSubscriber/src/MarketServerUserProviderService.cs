using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using Logging = GALSATO.MarketServer.Core.Logging;
using System.Diagnostics;

namespace GALSATO.MarketServer.Subscriber
{
	/// <summary>
	/// Service of the user provider. It stamps each request with its own service ID and attaches a
	/// publisher group.
	/// </summary>
	public class MarketServerUserProviderService : ProviderService
	{
        private Logging.ILog log = Logging.LoggerFactory.GetLogger("MSUserProvSvc");

		public MarketServerUserProviderService(Provider p, enumServiceType st, string strServiceName, uint nServiceID, MarketServerParameterSet msParameterSet)
			: base(p, st, strServiceName, nServiceID, msParameterSet)
		{
            log.Info("MarketServerUserProviderService:Create:" + strServiceName, Logging.Component.MarketServer_Subscriber);
            // Kept for SubscribeData to put in header field 11. It is -1 only until this
            // assignment.
            this.nSourceServiceID = (int)nServiceID;
        }

        public int nSourceServiceID = -1;
		public override MarketServerRequestID SubscribeData( IDataSubscriber s, MarketServerCredentials msc, MarketTalk msRequest )
		{
			if (msRequest == null)
			{
				return null;
			}

			// user provider client services all use the same provider service in terms of routing
			// this must be assigned from above
			Debug.Assert(nSourceServiceID != -1);
			// Field 11 is set before the base subscribe, so the request ID it produces carries
			// this service.
			msRequest.Header.SetField(11, nSourceServiceID);
			MarketServerRequestID rid = base.SubscribeData(s, null, msRequest);

			// check for any permissioning groups
			rid.PublisherGroup = GetPublishGroupID(msRequest);
			return rid;
		}

		public override bool UnsubscribeData( IDataSubscriber s, MarketServerRequestID rid )
		{
			rid.PublisherGroup = GetPublishGroupID(null);
	
			// now do the default unsubscribe
			return base.UnsubscribeData(s, rid);
		}

		/// <summary>
		/// Only ever forces the publisher down, when the provider is down; it never marks it up
		/// here.
		/// </summary>
		public override bool CalcPublisherAvailability()
		{
			if (!m_MyProvider.IsAvailable())
			{
				// if provider is down, publisher is also down
				SetPublisherStatus(false);
			}
			
			return IsAvailable();
		}

		public override bool CalcPublisherAvailability(DataPublisher.enumBalanceMode mode)
		{
			return CalcPublisherAvailability(); // mode does not affect availability because user provider has one service
		}
	}
}
