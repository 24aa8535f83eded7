/*
 * Subscribes to exchange-wide updates, sets a server recap rate, forwards broadcast messages to
 * OnExchangeUpdate, and turns some request statuses into Rename status messages. SubscribeExchange
 * and SetMaximumRecapRate each build a MarketTalk message and send it through the base Request.
 * ProcessStatus reads a status string from header field 40. For Available, DataUpdate and
 * DataComplete, it derives a new request name with a delay prefix and a suspended suffix, then
 * raises that name through the base status event.
 */
using System;

using GALSATO.MarketServer.Subscriber;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
 

namespace GALSATO.MarketServer.MSASubscriber
{
    public class MSAMarketService_Exchange : MSAMarketService
    {
        private ILog log = LoggerFactory.GetLogger("MSA_Exchange");

        public delegate void ExchangeUpdateHandler(MarketTalk mt);
        public event ExchangeUpdateHandler OnExchangeUpdate;

        /// <summary>
        /// Also used in ProcessStatus, where a request that already starts with this prefix is not
        /// prefixed again.
        /// </summary>
        private const string PRICE_DELAY_PREFIX = "/D";

        public MSAMarketService_Exchange(MarketServerAPI msAPI, enumServiceType type, uint uServiceID, string strServicename, MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
        {
        }

        /// <summary>
        /// Only a null exchange or an empty type list is rejected, and the exchange passes through
        /// FormatRequest before use. The object name joins the user, exchange and type list with
        /// colons; for example, user u, exchange X and types EQ give u:X:EQ.
        /// </summary>
        public MarketServerRequestID SubscribeExchange(string strExchange, string strSecTypeList)
        {
            if (strExchange == null || strSecTypeList == "")
            {
                log.Error("SubscribeExchange() : error : invalid request specified.", null, Component.Subscriber);
                throw new MarketServerException("Invalid Request Field", -30);
            }

            strExchange = MarketServerCore.FormatRequest(strExchange);

            String strRequest = MarketServerCore.Credentials.User + ":" + strExchange + ":" + strSecTypeList;
            log.Debug("SubscribeExchange: " + strRequest, Component.Subscriber);

            MarketTalkBuilder mtb = new MarketTalkBuilder();

            //1: We need to subscribe to receive updates:
            mtb.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 33);
            mtb.AddField(MTProtocol.VMT_FID_OBJECTNAME, strRequest);
            mtb.AddField(47, strExchange);
            mtb.AddField(48, strSecTypeList);
            mtb.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, 'U');

            MarketServerRequestID mrid = Request(new MarketTalk(mtb));

            return mrid;
        }


        /// <summary>
        /// Sends the rate as text in the query field and discards the returned request ID. A
        /// MarketServerException propagates to the caller, while any other exception is logged and
        /// reported as false.
        /// </summary>
        public bool SetMaximumRecapRate(int nMaxRecapsPerSeconds)
        {
            log.Info("SetRecapRate " + nMaxRecapsPerSeconds, Component.Subscriber);

            String strRequest = "SetRecapRate";
            log.Debug("SetRecapRate : " + nMaxRecapsPerSeconds, Component.Subscriber);

            MarketTalkBuilder mtb = new MarketTalkBuilder();

            mtb.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 38);
            mtb.AddField(MTProtocol.VMT_FID_OBJECTNAME, strRequest);
            mtb.AddField(MTProtocol.VMT_FID_QUERY, nMaxRecapsPerSeconds.ToString());
            mtb.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, 'R');

            try
            {
                MarketServerRequestID mrid = Request(new MarketTalk(mtb));
            }
            catch (MarketServerException msex)
            {
                throw(msex);
            }
            catch (Exception ex)
            {
                log.Error("SetRecapRate: Exception: " + ex.Message, ex, Component.Subscriber);
                return (false);
            }

            return true;
        }

        /// <summary>
        /// Returns true in every case; an exception from a handler is logged with the message's
        /// request and is not passed to the caller.
        /// </summary>
        public override bool ProcessBroadcast(MarketTalk msUpdate)
        {
            if (OnExchangeUpdate != null)
            {
                try
                {
                    OnExchangeUpdate(msUpdate);
                }
                catch (Exception ex)
                {
                    log.Error("ProcessBroadcast(): Exception for " + msUpdate.Request + " : " + ex.Message, ex, Component.Subscriber);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true only when a Rename message was raised; other statuses, or an empty status
        /// string, return false.
        /// </summary>
        public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            bool bProcessStatus = false;

            String strResponseStatus = ((MarketTalk) msStatus).Header.GetField(40);

            switch (msStatus.Status)
            {
                case enumRequestStatus.Available:
                case enumRequestStatus.DataUpdate:
                case enumRequestStatus.DataComplete:

                    bProcessStatus = true;
                    break;
            }

            if (bProcessStatus && !String.IsNullOrEmpty(strResponseStatus))
            {
                String strDelayPrefix = "";
                String strSuspendedSuffix = "";

                // The status string needs at least seven characters, since positions 2 and 6 are
                // read. Any other character at position 2 leaves no prefix.
                if (strResponseStatus[2] == '1')
                {
                    // Real Time
                    strDelayPrefix = "";
                }
                else if (strResponseStatus[2] == '2')
                {
                    // Price Delay
                    strDelayPrefix = PRICE_DELAY_PREFIX;
                }
                else if (strResponseStatus[2] == '3')
                {
                    // Exchange Delay
                    strDelayPrefix = "/E";
                }

                if (strResponseStatus[6] == '2')
                {
                    // Suspended
                    strSuspendedSuffix = "[S]";
                }
                
                // A request that already carries the prefix keeps only one copy. With both
                // position 2 and position 6 set to '2', ABC becomes /DABC[S], and /DABC also
                // becomes /DABC[S].
                if (strDelayPrefix != "")
                {
                    if (((MarketTalk) msStatus).Request.StartsWith(strDelayPrefix))
                    {
                        strDelayPrefix = "";
                    }
                }


                string strNewRequest = strDelayPrefix + ((MarketTalk) msStatus).Request + strSuspendedSuffix;

                // Add an item to nofify the client of the change...

                MarketTalk msUpdate = MarketTalkMessageBuilder.BuildDataStatusMessage(((MarketTalk) msStatus).Header.ServiceID,
                    ((MarketTalk) msStatus).Header.Request,
                    'e',
                    ((MarketTalk) msStatus).Header.DataRequestType,
                    "Rename",
                    ((MarketTalk) msStatus).UserData,
                    ((MarketTalk) msStatus).RequestID);

                // Header field 23 of the built status message is overwritten with the derived name
                // before the message is wrapped.
                msUpdate.Header.SetField(23, strNewRequest);

                MarketServerRequestStatus mssNew = new MarketServerRequestStatus(msUpdate);
                MarketServerStatusEventArgs mrea = new MarketServerStatusEventArgs(requestID, mssNew);
                // The status event is raised through the base class with a null sender.
                base.OnMarketServerStatusEvent(null, mrea);

                return (true);
            }

            return (false);
        }
    }
}
