/*
 * Handles notify services. On availability the service subscribes once to permission change
 * notices for every subject ("*"). A notice naming the logged-in user reloads that user's
 * permissions and is consumed there. Every other update is wrapped in an MSANotifyUpdate and
 * raised through OnNotifyEvent with its request id in MSANotifyEventArgs. AcknowledgeNotification
 * answers a notification by contributing a message on the same request, and status messages are
 * all left to the base API.
 */
using System;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using GALSATO.MarketServer.Subscriber;

namespace GALSATO.MarketServer.MSASubscriber
{
    /// <summary>
    /// Event arguments carrying a notify message received from MarketServer.
    /// </summary>
    public class MSANotifyEventArgs : EventArgs
    {
        private MSANotifyUpdate m_NotifyUpdate = null;
        private MarketServerRequestID m_MarketServerRequestID = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="requestID"></param>
        /// <param name="upd"></param>
        public MSANotifyEventArgs(MarketServerRequestID requestID, MSANotifyUpdate upd)
		{
			// Stored as given and returned by the accessors below.
			m_MarketServerRequestID = requestID;
			m_NotifyUpdate = upd;
		}

        /// <summary>
        /// Retrieve the Notify message packaged in this event
        /// </summary>
        /// <returns></returns>
        public MSANotifyUpdate GetNotifyUpdate()
		{
			return m_NotifyUpdate;
		}

        /// <summary>
        /// Retrieve the MarketServerRequestID of the market service from which this
        /// event originated.  Equivalent to InBoundMarket.MarketSubscriptionID.
        /// </summary>
        /// <returns></returns>
        public MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}


	/// <summary>
	/// A custom subscriber service handling notify services
	/// </summary>
	public class MSAMarketService_Notify : MSAMarketService
	{
        #region private data
		/// <summary>
		/// Id of the permission-notify subscription. ProcessUpdate matches updates to it by Request
		/// string.
		/// </summary>
		private MarketServerRequestID m_ridPermissionsNotify = null;

        private ILog log = LoggerFactory.GetLogger("MSA_Notify");
        #endregion private data

        #region client event handling
		/// <summary>
		/// A package received from the service arrived in an event.
		/// </summary>
		/// <param name="serviceNotify">The notify service that received the package.</param>
		/// <param name="ea">The event arguments carrying the notify message.</param>
        public delegate void NotifyEventHandler(MSAMarketService_Notify serviceNotify, MSANotifyEventArgs ea);
        /// <summary>
        /// User implemented event to receive callback.
        /// </summary>
        public event NotifyEventHandler OnNotifyEvent;
        #endregion

        #region construktor
        public MSAMarketService_Notify(MarketServerAPI msAPI, enumServiceType type, uint uServiceID, string strServicename, MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
		{
			// Availability triggers the one-time permission-notify subscription.
			OnServiceStatusAvailable += new MSAMarketService.ServiceStatusHandler(OnNotifyServiceStatusAvailable);

		}
        #endregion

        #region public API

        /// <summary>
        /// Request MarketServer server informations
        /// </summary>
        public MarketServerRequestID Request(string strService, string strInstrument, string strQuery, string strUserID)
        {
			// Every request built here is a continuous 'U' subscription.
			char chRequestType = 'U';

			// Rejects a null service or an empty instrument with a parameter error before anything
			// is sent.
			if ((strService == null) || (strInstrument == ""))
			{
                log.Error("Request : error : invalid request specified.", null, Component.MSA);
                throw new MarketServerException("Invalid Request Field" , MTProtocol.MS_STS_PARAMSERROR);
			}

			string strRequest= strService + "\\" + strInstrument;
            // Unlike the config service there is no \REG\ part, and the whole string is
            // upper-cased after formatting. For example, svc and abc give SVC\ABC, after whatever
            // FormatRequest changes.
            strRequest = GALSATO.MarketServer.Core.MarketServerCore.FormatRequest(strRequest).ToUpper();

            log.Debug("Request(): " + strRequest, Component.MSA);

			MarketTalkBuilder mtb = new MarketTalkBuilder();
			mtb.AddField(MarketServerFieldKeys.MessageType            , (int) enumMessageType.Request);
			mtb.AddField(MarketServerFieldKeys.Request                , strRequest);
            mtb.AddField(MarketServerFieldKeys.MarketServerCommand    , chRequestType);
			if((strQuery != null) && (strQuery != ""))
			{
				// The query goes in field 12 and the user id in field 3; each is left out when
				// null or empty.
				mtb.AddField(12, strQuery);
            }
            if (strUserID != null && strUserID != "")
            {
                mtb.AddField(3, strUserID);
            }

            MarketServerRequestID msRequestID = base.Request(new MarketTalk(mtb));
            return msRequestID;
        }

		public bool AcknowledgeNotification(MarketServerRequestID rid, string strData)
		{
			// Builds an Acknowledge message on the request being answered, optionally carrying
			// data in a body envelope.
			log.Debug("AcknowledgeNotification: " + rid.Request, Component.MSA);
			MarketTalkBuilder mtb = new MarketTalkBuilder();
			mtb.AddField(MarketServerFieldKeys.MessageType            , (int) enumMessageType.Acknowledge);
			mtb.AddField(MarketServerFieldKeys.Request				  , rid.Request);
			mtb.AddField(MarketServerFieldKeys.MarketServerCommand	  , 'U');

			if(strData != null & strData != "")
			{
				mtb.StartBody();
				// for now, data wrapped in a control envelope
				mtb.StartEnvelope(new galsatoSelectorPermission(0,0)); // don't apply permissions to this one
				mtb.AddField("NOTIFYDATA", strData);
				mtb.EndEnvelope();
			}

			// Sent as a contribution on the same request id, and the result of ContributeData is
			// returned.
			return base.ContributeData(rid, new MarketTalk(mtb));
		}
        #endregion

        #region implementation

        /// <summary>
        /// Receive updates to the market service.
        /// Notify Service of the MarketServer is the guardian for the permission change notify message and applies to globally.
        /// </summary>
        /// <param name="msUpdate"></param>
        /// <returns></returns>
        public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
        {


            // Only updates on the permission subscription are checked against the current user.
            if (m_ridPermissionsNotify != null && m_ridPermissionsNotify.Request == requestID.Request)
            {
                string strNotifySubject = msUpdate.Body.GetField("NOTIFYDATA", "");
                // The comparison ignores case; a notice for another user falls through to
                // OnNotifyEvent.
                if (strNotifySubject.ToUpper() == m_msAPI.Credentials.m_strUser.ToUpper())
                {

                    log.Info("Received permission change message for our user. Force reload of permission document.", Component.General);
                    MarketServerCore.PermissioningSystem.LoadUserPermissions(strNotifySubject, false);
					// Consumed here, so subscribers are not notified about the user's own
					// permission change.
					return true;
                }
            }

            // With no subscriber the update is dropped, but it is still reported as handled.
            if (OnNotifyEvent != null)
            {
                // convert into MSANotifyUpdate
                MSANotifyUpdate msau = new MSANotifyUpdate(msUpdate);

                MSANotifyEventArgs ea = new MSANotifyEventArgs(requestID, msau);

                // A throwing subscriber is logged so that it cannot break update processing.
                try
                {
                    OnNotifyEvent.Invoke(this, ea);
                }
                catch (Exception exc)
                {
                    log.Error("ProcessUpdate(): Exception in OnNotifyEvent for :" + requestID.Request + " :" + exc.Message, exc, Component.MSA);
                }
            }

            return true;
        }


        /// <summary>
        /// Process status received from MarketServer
        /// </summary>
        /// <param name="requestID">Request ID instance linked to request created earlier</param>
        /// <param name="msStatus">Status received from feed adapter</param>
        /// <returns>True if status has been completely processed by MSA, false if MarketServerAPI should to it.</returns>
        public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            // Every status is left to MarketServerAPI.
            return false;
        }
        #endregion
        #region MarketService overrides
        /// <summary>
        /// Called when service is available.
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="ea"></param>
        private void OnNotifyServiceStatusAvailable(MSAMarketService ms, EventArgs ea)
        {
			log.Debug("OnNotifyServiceStatusAvailable(): Notify service is now " + ms.Available.ToString(), Component.General);
			if(this.Available)
			{
				// The subscription is made once per instance; later availability changes do not
				// re-subscribe while the id is set.
				if (m_ridPermissionsNotify != null)
					return;

				try
                {
                    log.Info("Request PermNotify", Component.General);
                    // On failure the id stays null, so the next availability event tries again.
                    m_ridPermissionsNotify = Request("VWDPERM", "*", "", "");
				}
				catch(Exception exc)
				{
					log.Error("OnNotifyServiceStatusAvailable(): Failed to request: " + exc.Message, exc, Component.MSA);
				}

			}
        }
        #endregion
    }


}
