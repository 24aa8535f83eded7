/*
 * Sends admin requests through the base service and raises OnAdminEvent for each reply. Request
 * builds a MarketTalk message whose object name is a backslash-separated tag built from the
 * request ID and the session ID. Its query field holds an XML envelope naming the user,
 * destination, request ID and request text. The base Request returns the ID that replies are
 * matched by. ProcessUpdate wraps each incoming message in MSAAdminUpdate and MSAAdminEventArgs
 * before calling the handlers, while ProcessStatus does no work for any status.
 */
using System;

using GALSATO.MarketServer.Subscriber;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
 

namespace GALSATO.MarketServer.MSASubscriber
{
    public class MSAMarketService_Admin : MSAMarketService
    {
        public delegate void			AdminEventHandler			(MSAMarketService_Admin serviceAdmin, MSAAdminEventArgs ea);
        public event AdminEventHandler									OnAdminEvent;

        private ILog log = LoggerFactory.GetLogger("MSA_Admin");

        public MSAMarketService_Admin(MarketServerAPI msAPI, enumServiceType type, uint uServiceID, string strServicename, MarketServerParameterSet msParameterSet, bool fCacheActive) 
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
        {
        }

        /// <summary>
        /// Returns the request ID from the base service. With request ID 7, the object name becomes
        /// VWDADMIN\REQ\7\ followed by the session ID.
        /// </summary>
        public MarketServerRequestID Request(string strRequestID, string strDestination, string strRequest)
        {
            char dataRequestType = 'R';

            //	Assemble a UserData string to act as a unique addressing "tag" for the request, e.g.:
            //		"VWDADMIN" << "REQ" << "<RequestID>" << UniqueSessionID
	        //  "UniqueSessionID" variable is a randomly-generated string, unique for each MarketServerCore instance:
            String strCuserdata = "VWDADMIN\\REQ\\" + strRequestID + "\\" + MarketServerCore.GetUniqueSessionID();

            //Setup a new MarketTalk message with the relevant fields:
            MarketTalkBuilder mtb = new MarketTalkBuilder();

            mtb.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 33); //tag 1
            mtb.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, dataRequestType); //tag 73
            mtb.AddField(MTProtocol.VMT_FID_OBJECTNAME, strCuserdata); //tag 8
            string strXml = String.Format("<admrequest version =\"1.0\"> <source>{0}</source> <destination>{1}</destination> <requestid>{2}</requestid> <request>{3}</request></admrequest>",
                MarketServerCore.Credentials.User, strDestination, strRequestID, strRequest);

            // This check avoids building the log string when debug logging is off.
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Subscriber, Severity.Debug0))
            {
                log.Debug("MSA_Admin:Request ObjectID: " + strCuserdata + ": " + strXml, Component.Subscriber);
            }
            
            mtb.AddField(MTProtocol.VMT_FID_QUERY, strXml); //tag 12
            
            MarketServerRequestID msRequestID = base.Request(new MarketTalk(mtb));

            return msRequestID;
        }

        /// <summary>
        /// Always returns true, whether or not handlers are attached and whether or not one of them
        /// throws. A handler exception is logged with the request and does not reach the caller.
        /// </summary>
        public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
        {
            if (OnAdminEvent != null)
            {
                try
                {
                    if (OnAdminEvent != null)
                    {
                        MSAAdminUpdate adminEvent = new MSAAdminUpdate(msUpdate);
                        MSAAdminEventArgs adminEventArgs = new MSAAdminEventArgs(requestID, adminEvent);

                        OnAdminEvent(this, adminEventArgs);
                        return (true);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Client Exception:MSA_Admin:OnAdminEvent event : " + requestID.Request + " : " + ex.Message, ex, Component.Subscriber);
                }
            }
            return (true);
        }

        /// <summary>
        /// Returns false for every status; the listed cases fall through to the same break.
        /// </summary>
        public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            switch (msStatus.Status)
            {
                case enumRequestStatus.Available:
                case enumRequestStatus.DataUpdate:
                case enumRequestStatus.DataComplete:
                    // Ignored for the service Admin.
                    break;
            }
            return false;
        }
        
        private void OnAdminServiceStatusAvailable(MSAMarketService ms, EventArgs ea)
        {
        }
    }
}
