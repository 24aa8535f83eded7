using System.Diagnostics;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Subscriber
{
	/// <summary>
	/// We are in charge of all <Service> which we create triggered at <Provider> level.
	/// We must make sure that any requests that are made to our services in fact are
	/// forwarded to us. <MarketServerProviderService> classes are in charge of doing this for us.
	/// 
	/// In detail this class will Create a request in Subscribe data. We make sure that the service
	/// group and the watchlist are taken into account.
	/// </summary>
	public class MarketServerExternProviderService : ProviderService
	{
	
	   private ILog log = LoggerFactory.GetLogger("MSExtProvSvc");
        
        //
		// Native service provider
		//
		public int nSourceServiceID = (-1);

		//--------------------------------------------


		public MarketServerExternProviderService(Provider				p, 
												 enumServiceType		st,
												 string					strServiceName,
												 uint					nServiceID,
												 MarketServerParameterSet	msParameterSet) : base(p, st, strServiceName, nServiceID, msParameterSet)
		{
			log.Info("MarketServerExternProviderService:Create:" + strServiceName, Component.Provider);

			nSourceServiceID = (int)nServiceID;
		}


	
		//
		// SubscribeData : Translate the original subscribe message into a form that will be accepted by the targeted
		//				   service provider
        //

	    public override MarketServerRequestID SubscribeData(IDataSubscriber    s,
													        MarketServerCredentials msc,
													        MarketTalk				msRequest)
		{
			if (msRequest == null)						
				return null;


			// We must force the source ServiceID into the message!
			Debug.Assert(nSourceServiceID != (-1));
			// The header carries the ID this service was given (field 11), so the plugin's
			// responses can be routed back to it.
			msRequest.Header.SetField(11, nSourceServiceID);
					
			// call the base class which will add us to the watchlist
            MarketServerRequestID msrID = base.SubscribeData(s, null, msRequest);

			// and subscribe with the PublisherGroup load balancing
			msrID.PublisherGroup = GetPublishGroupID(msRequest);

			return msrID;
		}

		
		//
		// UnsubscribeData : 
		//
		public override bool UnsubscribeData(IDataSubscriber   s, 
                                             MarketServerRequestID rid)
		{
			// unsubscribes from one provider, don't care which one
			rid.PublisherGroup = GetPublishGroupID(null);
			return base.UnsubscribeData(s, rid);
		}


        public override bool CalcPublisherAvailability()
		{
            // Only the offline case is pushed through here. When the provider comes back, the
            // publisher status is not set back by this method.
            if (!m_MyProvider.IsAvailable())
            {
				SetPublisherStatus(false);
            }

            return IsAvailable();
		}
	
        public override bool CalcPublisherAvailability(DataPublisher.enumBalanceMode mode)
		{
            return CalcPublisherAvailability();
		}		
	}
}
