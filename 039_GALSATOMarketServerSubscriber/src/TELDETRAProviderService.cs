/*
 * Defines the news field ids as enums, and wraps the base provider service: it logs creation,
 * forwards subscribe and unsubscribe requests, and takes its availability from the owning
 * provider. A subscribe request is checked for null before it is passed to the base class.
 * Unsubscribes go through unchanged.
 */
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;


namespace GALSATO.MarketServer.Subscriber
{
    public class TELDETRAProviderService : ProviderService
    {
        private ILog log = LoggerFactory.GetLogger("TELDETRAProvSvc");

        /// <summary>
        /// Body field ids of a news story, as the news updates of the MSA subscriber read them.
        /// </summary>
        public enum enumNewsField
        {
            /// <summary>
            /// The values are explicit field ids with gaps, such as 4 and 8, so renumbering them
            /// would change which body field is read.
            /// </summary>
            Time = 2, Date = 3, Headline = 5, Topics = 6, REFERENCES = 7, Body = 9, Priority = 10, NewsID = 11,
            HLanguage = 40, Provider = 41
        }

        /// <summary>
        /// Body field id of an XML news update (MsgField.NewsXML of the MSA subscriber).
        /// </summary>
        public enum enumXMLNewsField
        {
            NewsXML = 1
        }

        #region Constructors

        public TELDETRAProviderService(Provider p, enumServiceType st, string strServiceName,
                uint uServiceID, MarketServerParameterSet msParameterSet)
            : base(p, st, strServiceName, uServiceID, msParameterSet)
        {
            log.Info("TELDETRAProviderService:Create:" + strServiceName, Component.ODBC);
        }

        #endregion Constructors

        #region ProviderService Overrides

        public override MarketServerRequestID SubscribeData(IDataSubscriber s, MarketServerCredentials msc, MarketTalk msRequest)
        {
            // A null request returns a null request id and never reaches the base service.
            if (msRequest == null)
            {
                return null;
            }
            // The caller's credentials are not passed on; the base receives null in their place.
            MarketServerRequestID rv = base.SubscribeData(s, null, msRequest);
            return rv;
        }

        public override bool UnsubscribeData(IDataSubscriber s, MarketServerRequestID rid)
        {
            return base.UnsubscribeData(s, rid);
        }
        public override bool CalcPublisherAvailability()
        {
            // The owning provider must be a ServicePublisher for this cast to succeed. Its
            // availability becomes this service's publisher status before IsAvailable is returned.
            SetPublisherStatus(((ServicePublisher)this.m_MyProvider).IsAvailable());
            return IsAvailable();
        }

        #endregion ProviderService Overrides
    }
}
