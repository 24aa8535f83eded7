/*
 * Wraps a market data subscription API in service objects that send requests and turn the base
 * service's update, status and broadcast callbacks into typed events. MSAMarketService subscribes
 * to its base class's events in its constructor and forwards updates and broadcasts to virtual
 * Process hooks. It logs selected fatal statuses and, only when ProcessStatus returns false,
 * raises one of four request status events chosen by the status code. The HTTP, page and price
 * subclasses build request messages field by field, send them through Request and override
 * ProcessUpdate to raise their own update events; the page and price services also turn some error
 * statuses into a synthetic rename status that they feed back through the base status handler. The
 * news search classes build query text from an ordered list of criteria, each holding an ordered
 * list of search elements.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Diagnostics;
using System.Net.Sockets;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.MSASubscriber
{
    /// <summary>
    /// Base class for all market services 
    /// </summary>
    public class MSAMarketService : GALSATO.MarketServer.Core.MarketService
    {
        /// <summary>
        /// Kept for subclasses; the same API object is also handed to the base constructor, which
        /// holds its own reference.
        /// </summary>
        protected GALSATO.MarketServer.Subscriber.MarketServerAPI m_msAPI;
        /// <summary>
        /// Private to this class, so each subclass declares its own logger field under a different
        /// logger name instead of sharing this one.
        /// </summary>
        private ILog log = LoggerFactory.GetLogger("MSA_Market");

        /// <summary>
        /// Raised only by ServiceStatusUpdate, always with null EventArgs, so handlers must not
        /// read the second argument.
        /// </summary>
        public event ServiceStatusHandler OnServiceStatusAvailable;
        public event ServiceStatusHandler OnServiceStatusUnavailable;

        /// <summary>
        /// Raised only from OnMarketServerStatusEvent, and only when ProcessStatus returns false;
        /// the status code picks which one of these four fires.
        /// </summary>
        public event RequestStatusHandler OnRequestStatusAvailable;
        public event RequestStatusHandler OnRequestStatusUnavailable;
        public event RequestStatusHandler OnRequestStatusUnavailableNoRetry;
        public event RequestStatusHandler OnRequestStatusNameChange;

        /// <summary>
        /// Public delegates
        /// </summary>
        public delegate void RequestUpdateHandler(MSAMarketService MarketService, GALSATO.MarketServer.Core.MarketServerUpdateEventArgs msea);
        public delegate void RequestStatusHandler(MSAMarketService MarketService, GALSATO.MarketServer.Core.MarketServerStatusEventArgs msea);
        public delegate void ServiceStatusHandler(MSAMarketService MarketService, EventArgs ea);

        /// <summary>
        /// msAPI is dereferenced for its EventMode before the body runs, so it must not be null.
        /// The three subscriptions route every base update, status and broadcast into the virtual
        /// handlers below, so subclass overrides receive them.
        /// </summary>
        public MSAMarketService(GALSATO.MarketServer.Subscriber.MarketServerAPI msAPI, enumServiceType type, uint uServiceID, string strServicename,
            MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, msAPI.EventMode, fCacheActive)
        {
            // register event handlers from MarketService base class
            base.OnRequestUpdate += new MarketService.RequestUpdateHandler(this.OnMarketServerUpdateEvent);
            base.OnRequestStatus += new MarketService.RequestStatusHandler(this.OnMarketServerStatusEvent);
            base.OnBroadcast += new MarketService.BroadcastHandler(this.OnMarketServerBroadcastEvent);

            m_msAPI = msAPI;
        }

        /// <summary>
        /// Fires exactly one of the two service status events. A subscriber exception is logged and
        /// swallowed, so the caller carries on, but later subscribers in the same invocation list
        /// are skipped for that call.
        /// </summary>
        public void ServiceStatusUpdate(bool available)
        {
            try
            {
                if (available)
                {
                    // notify event handler
                    if (OnServiceStatusAvailable != null)
                    {
                        OnServiceStatusAvailable(this, null);
                    }
                }
                else
                {
                    // notify event handler
                    if (OnServiceStatusUnavailable != null)
                    {
                        OnServiceStatusUnavailable(this, null);
                    }
                }
            }
            catch (System.Exception uex)
            {
                log.Error("Error in ServiceStatusUpdate callback: Exception: " + uex.Message, uex, Component.Server);
            }
        }

        /// <summary>
        /// This event is fired every time a specific request recevies an update.
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="msea"></param>
        public virtual void OnMarketServerUpdateEvent(MarketService ms, MarketServerUpdateEventArgs msea)
        {
            // Unpacks the event arguments and hands them to the virtual hook; the hook's boolean
            // result is ignored here.
            MarketServerRequestID MSARequestID = msea.GetMarketServerRequestID();
            MarketTalk MSAUpdate = msea.GetMarketServerUpdate();

            ProcessUpdate(MSARequestID, MSAUpdate);
        }

        /// <summary>
        /// This event is fired when a broadcast is received.
        /// </summary>
        /// <param name="mtBroadcast"></param>
        public virtual void OnMarketServerBroadcastEvent(MarketService ms, MarketTalk mtBroadcast)
        {
            // The result of ProcessBroadcast is ignored; the base class does nothing with a
            // broadcast unless a subclass overrides the hook.
            ProcessBroadcast(mtBroadcast);
        }


        /// <summary>
        /// This event is fired every time a specific request changes its state.
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="msea"></param>
        public virtual void OnMarketServerStatusEvent(MarketService ms, MarketServerStatusEventArgs msea)
        {
            MarketServerRequestID msRequestID = msea.GetMarketServerRequestID();
            MarketServerRequestStatus msStatus = msea.GetMarketServerStatus();

            // This first switch only logs: the listed fatal, permission and authentication codes
            // produce a warning before the subclass sees the status, even if ProcessStatus later
            // handles it.
            switch (msStatus.Status)
            {
                case enumRequestStatus.ERROR_FATAL_API:
                case enumRequestStatus.ERROR_FATAL_NOT_ENTITLED:
                case enumRequestStatus.ERROR_FATAL_REQUEST_TRANSLATION:
                case enumRequestStatus.ERROR_BACKEND_PERMISSIONS:
                case enumRequestStatus.ERROR_AUTHENTICATION:
                case enumRequestStatus.ERROR_BACKEND_AUTH_FAILED:
                case enumRequestStatus.ERROR_WRONG_HTTP_PASSWORD:
                    log.Warn("Request status for " + msea.GetMarketServerStatus().Header.Request + ": " + msea.GetMarketServerStatus().StatusMessage, Component.General);
                    break;

                // These codes, like any unlisted one, are deliberately not logged here.
                case enumRequestStatus.OK_CLOSING_CONNECTIONS:
                case enumRequestStatus.ERROR_CLIENT_RESET_REQUEST:
                case enumRequestStatus.ERROR_CACHE_RESET_REQUEST:
                default:
                    break;
            }

            // process default message types somewhere else
            bool isProcessCompleted = ProcessStatus(msRequestID, msStatus);
            // When a subclass returns true, no request status event fires for this status. The
            // page and price services do this after sending a rewritten status back through this
            // same method.
            if (isProcessCompleted == false)
            {
                // Maps each status code to one event. Codes not listed here, for example
                // ERROR_CLIENT_RESET_REQUEST or ERROR_CACHE_RESET_REQUEST on the first switch's
                // side, raise no event at all.
                switch (msStatus.Status)
                {
                    // Every successful or live state is reported as available.
                    case enumRequestStatus.OK:
                    case enumRequestStatus.OK_CLOSING_CONNECTIONS:
                    case enumRequestStatus.OK_NO_STREAMING:
                    case enumRequestStatus.OK_NUMRECORDS:
                    case enumRequestStatus.OK_LIVE:
                        {
                            // notify event handler
                            if (OnRequestStatusAvailable != null)
                            {
                                try
                                {
                                    OnRequestStatusAvailable(this, msea);
                                }
                                catch (System.Exception uex)
                                {
                                    log.Error("OnMarketServerStatusEvent(): OnRequestStatusAvailable() threw exception: " + uex.Message, uex, Component.Server);
                                }
                            }
                            break;
                        }

                    // These fatal and authentication failures go to OnRequestStatusUnavailable,
                    // while the related translation, backend permission and backend authentication
                    // failures below go to the no-retry event.
                    case enumRequestStatus.ERROR_FATAL_API:
                    case enumRequestStatus.ERROR_FATAL_NOT_ENTITLED:
                    case enumRequestStatus.ERROR_AUTHENTICATION:
                    case enumRequestStatus.ERROR_WRONG_HTTP_PASSWORD:
                        {
                            // notify event handler
                            if (OnRequestStatusUnavailable != null)
                            {
                                try
                                {
                                    OnRequestStatusUnavailable(this, msea);
                                }
                                catch (System.Exception uex)
                                {
                                    log.Error("OnMarketServerStatusEvent(): OnRequestStatusUnavailable() threw exception: " + uex.Message, uex, Component.Server);
                                }
                            }
                            break;
                        }

                    // Request-level failures that subscribers are told not to retry.
                    case enumRequestStatus.ERROR_BAD_REQUEST:
                    case enumRequestStatus.ERROR_CLIENT_COULD_NOT_COMPLETE_REQUEST:
                    case enumRequestStatus.ERROR_SERVER_COULD_NOT_COMPLETE_REQUEST:
                    case enumRequestStatus.ERROR_FATAL_REQUEST_TRANSLATION:
                    case enumRequestStatus.ERROR_CACHE_RESET_REQUEST:
                    case enumRequestStatus.ERROR_BACKEND_PERMISSIONS:
                    case enumRequestStatus.ERROR_BACKEND_AUTH_FAILED:
                        {
                            // notify event handler
                            if (OnRequestStatusUnavailableNoRetry != null)
                            {
                                try
                                {
                                    OnRequestStatusUnavailableNoRetry(this, msea);
                                }
                                catch (System.Exception uex)
                                {
                                    log.Error("OnMarketServerStatusEvent(): OnRequestStatusUnvailableNoRtry() threw exception: " + uex.Message, uex, Component.Server);
                                }
                            }
                            break;
                        }


                    // Unlike the other branches, this handler call is not wrapped in try/catch, so
                    // an exception from a subscriber propagates out of OnMarketServerStatusEvent
                    // to its caller.
                    case enumRequestStatus.OK_INSTRUMENT_AVAILABLE_NO_LONGER:
                        {
                            // notify event handler
                            if (OnRequestStatusNameChange != null)
                            {
                                OnRequestStatusNameChange(this, msea);
                            }
                            break;
                        }
                } // case                    
            }
        }

        /// <summary>
        /// Override by subclasses to process service specific updates.
        /// </summary>
        /// <param name="requestID"></param>
        /// <param name="msUpdate"></param>
        /// <returns></returns>
        public virtual bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
        {
            // Default hook: returns false and raises nothing; subclasses override it to publish
            // updates.
            return false;
        }

        /// <summary>
        /// Override by subclasses to progress service specific status messages.
        /// </summary>
        /// <param name="requestID"></param>
        /// <param name="msStatus"></param>
        /// <returns></returns>
        public virtual bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            // Returning false lets OnMarketServerStatusEvent route the status to the generic
            // request status events; an override returns true to suppress them.
            return false;
        }

        /// <summary>
        /// Override by subclasses to progress service specific broadcasts.
        /// </summary>
        /// <param name="mtBroadcast"></param>
        /// <returns></returns>
        public virtual bool ProcessBroadcast(MarketTalk mtBroadcast)
        {
            // Default hook: broadcasts are dropped unless a subclass overrides this method.
            return false;
        }
    }

    //</class MSAMarketService>

    /// <summary>
    /// HTTP Service
    /// </summary>
    public class MSAMarketService_HTTP : MSAMarketService
    {
        /// <summary>
        /// Raised per update from ProcessUpdate with the update wrapped in MSAHTTPUpdate.
        /// </summary>
        public delegate void HTTPUpdateHandler(MSAMarketService_HTTP serviceHTTP, MSAHTTPUpdateEventArgs ea);
        public event HTTPUpdateHandler OnHTTPUpdate;
        /// <summary>
        /// Separate logger from the base class's private one, named for this service.
        /// </summary>
        private ILog log = LoggerFactory.GetLogger("MSA_HTTP");

        public MSAMarketService_HTTP(GALSATO.MarketServer.Subscriber.MarketServerAPI msAPI, enumServiceType type, uint uServiceID,
            string strServicename, MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
        { }

        /// <summary>
        /// Emulates a HTTP GET request at the MarketServer
        /// </summary>
        /// <param name="strURL">URL to be requested</param>
        /// <param name="strUserData">Users private information</param>
        /// <returns></returns>
        public MarketServerRequestID HTTP_GET_Request(String strURL, String strUserData)
        {
            // create a unique session id to distinguish requests
            String strRequest = "HTTPGET:" + MarketServerCore.GetUniqueSessionID();

            // The debug line is written only when the core trace options enable API debugging,
            // unlike HTTP_POST_Request, which always calls log.Debug.
            if (MarketServerCore.TraceLog.Options.DebugAPI)
            {
                log.Debug("HTTP_GET_Request : Assign " + strRequest + " to Request [" + strURL + "]", Component.Server);
            }

            // build get request message
            MarketTalkBuilder mtFields = new MarketTalkBuilder();

            // Message type 33 is the same value that every request builder in this file puts in
            // this field.
            mtFields.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 33);							// use HTTP service
            mtFields.AddField(MTProtocol.VMT_FID_OBJECTNAME, strRequest);				// session id
            mtFields.AddField(MTProtocol.VMT_FID_USERDATA, strUserData);					// dummy user data field
            mtFields.AddField(MTProtocol.VMT_FID_HTTP_VERB, "GET");						// emulate GET for the time beeing
            mtFields.AddField(MTProtocol.VMT_FID_HTTP_URL, strURL);						// real data request uri
            // A read request type combined with the start-stream flag; HTTP_POST_Request sets the
            // request type but adds no stream flag.
            mtFields.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, MarketServerConstants.DATAREQUEST_READ);	// One-Way
            mtFields.AddField(MTProtocol.VMT_FID_DATA_REQUEST_FLAG, MarketServerConstants.REQUEST_STARTSTREAM);		// streaming

            // Returns the identifier assigned by the base Request; responses arrive later through
            // ProcessUpdate and OnHTTPUpdate, matched by this identifier.
            return this.Request(new MarketTalk(mtFields));
        }

        /// <summary>
        /// Emulates a HTTP POST request at the MarketServer
        /// </summary>
        /// <param name="strURL">URL to be requested</param>
        /// <param name="strUserData">Users private information</param>
        /// <returns></returns>
        public MarketServerRequestID HTTP_POST_Request(String strURL, String strUserData, String strPostData)
        {
            // create a unique session id to distinguish requests
            String strRequest = "HTTPPOST:" + MarketServerCore.GetUniqueSessionID();

            // The "HTTPPOST:" prefix plus a unique session id gives each POST its own object name,
            // so two posts to the same URL stay separate requests.
            log.Debug("HTTP_POST : Assign " + strRequest + " to Request [" + strURL + "]", Component.Server);

            // build get request message
            MarketTalkBuilder mtFields = new MarketTalkBuilder();

            mtFields.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 33);							// use HTTP service
            mtFields.AddField(MTProtocol.VMT_FID_OBJECTNAME, strRequest);				// session id
            mtFields.AddField(MTProtocol.VMT_FID_USERDATA, strUserData);					// dummy user data field
            mtFields.AddField(MTProtocol.VMT_FID_HTTP_VERB, "POST");						// emulate POST
            mtFields.AddField(MTProtocol.VMT_FID_HTTP_URL, strURL);						// real data request uri
            mtFields.AddField(MTProtocol.VMT_FID_HTTP_URL, strPostData);					// post data
            // No REQUEST_STARTSTREAM flag is added here.
            mtFields.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, MarketServerConstants.DATAREQUEST_READ);	// One-Way

            return this.Request(new MarketTalk(mtFields));
        }

        /// <summary>
        /// Process a HTTP update | retro-fitting to newer concept of MarketTalk everywhere
        /// </summary>
        /// <param name="requestID"></param>
        /// <param name="msUpdate"></param>
        /// <returns></returns>
        public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
        {
            // The update is wrapped only when someone is subscribed; true is returned either way,
            // so the base class never treats an HTTP update as unhandled. Handler exceptions are
            // not caught here.
            if (this.OnHTTPUpdate != null)
            {
                MSAHTTPUpdate myHTTPUpdate = new MSAHTTPUpdate(msUpdate);
                MSAHTTPUpdateEventArgs ea = new MSAHTTPUpdateEventArgs(requestID, myHTTPUpdate);
                this.OnHTTPUpdate(this, ea);
            }

            return true;
        }
    }
    //</class MSAMarketService_HTTP>

    /// <summary>
    /// Page Service
    /// </summary>
    public class MSAMarketService_Page : MSAMarketService
    {
        /// <summary>
        /// Raised per update from ProcessUpdate with the message wrapped in MSAPageUpdate.
        /// </summary>
        public delegate void PageUpdateHandler(MSAMarketService_Page servicePage, MSAPageUpdateEventArgs ea);
        public event PageUpdateHandler OnPageUpdate;
        private readonly ILog log = LoggerFactory.GetLogger("MSA_Page");

        public MSAMarketService_Page(GALSATO.MarketServer.Subscriber.MarketServerAPI msAPI, enumServiceType type, uint uServiceID, String strServicename,
            MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
        { }

        /// <summary>
        /// Page names ending in ".G" are rewritten to end in ".P" by ProcessStatus when the server
        /// rejects the request.
        /// </summary>
        private const String PAGE_GERMAN_POSTIFX = ".G";
        private const String PAGE_STANDARD_POSTFIX = ".P";

        /// <summary>
        /// Sends a page request in one-time (read) or continuous (update) mode; any other
        /// enumDataRequestType value is logged and throws MarketServerException with the parameter
        /// error code. No null check is made on strRequest or strUserData before they are used.
        /// </summary>
        public MarketServerRequestID PageRequest(String strRequest, String strUserData, enumDataRequestType requestType)
        {
            char requestTypeChar = MarketServerConstants.DATAREQUEST_UPDATE;

            // uppercase the request
            strRequest = MarketServerCore.FormatRequest(strRequest);

            log.Debug("PageRequest: " + strRequest + " userData=" + strUserData + " drt=" + requestType.ToString(), Component.Server);

            switch (requestType)
            {
                case enumDataRequestType.ONETIME:
                    requestTypeChar = MarketServerConstants.DATAREQUEST_READ;
                    break;
                case enumDataRequestType.CONTINUOUS:
                    requestTypeChar = MarketServerConstants.DATAREQUEST_UPDATE;
                    break;
                default:
                    log.Error("Invalid value for drt parameter: " + requestType.ToString(), (System.Exception)null, Component.Server);
                    throw new MarketServerException("PageRequest(): Invalid value for requestType parameter", MTProtocol.MS_STS_PARAMSERROR);
            }

            MarketTalkBuilder mtFields = new MarketTalkBuilder();
            mtFields.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 33);
            mtFields.AddField(MTProtocol.VMT_FID_OBJECTNAME, strRequest);
            mtFields.AddField(MTProtocol.VMT_FID_USERDATA, strUserData);
            mtFields.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, requestTypeChar);

            // The returned identifier is what later updates and statuses for this page carry.
            MarketServerRequestID requestID = this.Request(new MarketTalk(mtFields));

            return requestID;
        }

        /// <summary>
        /// Always returns true, with or without subscribers; exceptions from OnPageUpdate handlers
        /// are not caught here.
        /// </summary>
        public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
        {
            // notify event handler
            if (this.OnPageUpdate != null)
            {
                MSAPageUpdate myPageUpdate = new MSAPageUpdate(msUpdate);
                MSAPageUpdateEventArgs ea = new MSAPageUpdateEventArgs(requestID, myPageUpdate);
                this.OnPageUpdate(this, ea);
            }
            return true;
        }

        /// <summary>
        /// Turns a failed ".G" page request into a synthetic rename status that points at the ".P"
        /// name. msStatus.Request must not be null, since it is trimmed and uppercased first.
        /// </summary>
        public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            bool fRenameRequest = false;
            String strRequest = msStatus.Request.Trim().ToUpper();

            //switch request
            switch (msStatus.Status)
            {
                // Only these three failures lead to a rename; every other status falls through and
                // returns false.
                case enumRequestStatus.ERROR_BAD_REQUEST:
                case enumRequestStatus.ERROR_SERVER_COULD_NOT_COMPLETE_REQUEST:
                case enumRequestStatus.ERROR_CACHE_RESET_REQUEST:
                    fRenameRequest = true;
                    break;
            }

            //rename requests to not change on client side

            // rename .g and .p postifx
            if (fRenameRequest == true && strRequest.EndsWith(PAGE_GERMAN_POSTIFX) && msStatus.Request.Length >= 3)
            {
                //create internal request
                String strInternal = strRequest.Substring(0, strRequest.Length - 2) + PAGE_STANDARD_POSTFIX;
                // Example: a request " abc.g " gives strRequest "ABC.G"; dropping its last two
                // characters and appending ".P" yields "ABC.P". The new status keeps the original
                // header request, service id, request type and user data, and carries status
                // character 'e' and the text "Rename".
                MarketTalk msRename = MarketTalkMessageBuilder.BuildDataStatusMessage(msStatus.Header.ServiceID, msStatus.Header.Request,
                   'e', msStatus.Header.DataRequestType, "Rename", msStatus.UserData, (uint)requestID.RequestID);
                // The replacement name travels in the INSTRUMENT_AVAILABLE_NO_LONGER header field
                // of the synthetic status.
                msRename.Header.SetField((int)enumStatus.INSTRUMENT_AVAILABLE_NO_LONGER, strInternal);

                MarketServerRequestStatus msStatusModified = new MarketServerRequestStatus(msRename);
                MarketServerStatusEventArgs msea = new MarketServerStatusEventArgs(requestID, msStatusModified);
                // Calls the base implementation directly with a null sender. That implementation
                // calls ProcessStatus virtually, so this override runs a second time on the
                // synthetic status before any event is raised.
                base.OnMarketServerStatusEvent(null, msea);

                // Returning true stops the original error status from also being raised as an
                // event.
                return true;
            }
            return false;
        }
    }

    //</class MSAMarketService_Page>

    /// <summary>
    /// Price Service
    /// </summary>
    public class MSAMarketService_Price : MSAMarketService
    {
        /// <summary>
        /// Unlike the other services' update delegates, this one does not pass the service
        /// instance, only the request id and the raw message.
        /// </summary>
        public delegate void QuoteUpdateHandler(MarketServerRequestID rid, MarketTalk mt);
        public event QuoteUpdateHandler OnQuoteUpdate;
        private ILog log = LoggerFactory.GetLogger("MSA_Price");

        /// <summary>
        /// Prepended to a renamed price request when the instrument type marks it with '2'.
        /// </summary>
        private const String PRICE_DELAY_PREFIX = "/D";

        public MSAMarketService_Price(GALSATO.MarketServer.Subscriber.MarketServerAPI msAPI, enumServiceType type, uint uServiceID, String strServicename,
            MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
        { }

        /// <summary>
        /// Rejects a null or empty request with MarketServerException and the parameter error code
        /// before formatting it; the request type is then checked the same way as in PageRequest.
        /// </summary>
        public MarketServerRequestID QuoteRequest(String strRequest, String strUserData,
            enumDataRequestType requestType)
        {
            // default to continuous request
            char requestTypeChar = MarketServerConstants.DATAREQUEST_UPDATE;

            // Sanity check
            if (strRequest == null || strRequest == "")
            {
                log.Error("QuoteRequest(): error : invalid request specified.", (System.Exception)null, Component.Server);
                throw new MarketServerException("Invalid Request Field", MTProtocol.MS_STS_PARAMSERROR);
            }

            // uppercase the request
            strRequest = MarketServerCore.FormatRequest(strRequest);

            // The logging check comes first so the debug string is built only when debug output
            // for the server component is on.
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Server, Severity.Debug))
            {
                log.Debug("QuoteRequest(): " + strRequest + " : DataRequestType : " + requestType, Component.Server);
            }

            // convert enum request type to supported char
            switch (requestType)
            {
                case enumDataRequestType.ONETIME:
                    requestTypeChar = MarketServerConstants.DATAREQUEST_READ;
                    break;
                case enumDataRequestType.CONTINUOUS:
                    requestTypeChar = MarketServerConstants.DATAREQUEST_UPDATE;
                    break;
                default:
                    log.Error("QuoteRequest(): Invalid value for requestType", (System.Exception)null, Component.Server);
                    throw new MarketServerException("QuoteRequest(): Invalid value for requestType", MTProtocol.MS_STS_PARAMSERROR);
            }

            MarketTalkBuilder mtFields = new MarketTalkBuilder();
            mtFields.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 33);
            mtFields.AddField(MTProtocol.VMT_FID_OBJECTNAME, strRequest);
            
            // Null or empty user data is sent as the literal text "null", so this field is always
            // present in the message.
            if (strUserData != "" && strUserData != null)
            {
                mtFields.AddField(MTProtocol.VMT_FID_USERDATA, strUserData);
            }
            else
            {
                mtFields.AddField(MTProtocol.VMT_FID_USERDATA, "null");
            }

            mtFields.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, requestTypeChar);

            // Updates for this request later reach ProcessUpdate, which passes them to
            // OnQuoteUpdate.
            MarketServerRequestID requestID = this.Request(new MarketTalk(mtFields));

            return requestID;
        }

        /// <summary>
        /// Always returns true. With no subscriber the update is dropped; otherwise handler
        /// exceptions are logged with the request name and swallowed, so one failing handler does
        /// not break the update stream.
        /// </summary>
        public override bool ProcessUpdate(MarketServerRequestID rid, MarketTalk msUpdate)
        {
            // if no event handler no events necessary
            if (OnQuoteUpdate == null)
            {
                return true;
            }

            // notify event handler
            try
            {
                // The begin and end debug lines bracket the handler call, so the log shows how
                // long handlers take per request.
                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Messaging, Severity.Debug))
                {
                    log.Debug("Begin: Sending Price Update to MMF for  : " + msUpdate.Request, Component.Messaging);
                }

                OnQuoteUpdate(rid, msUpdate);

                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Messaging, Severity.Debug))
                {
                    log.Debug("End  : Sending Price Update to MMF for  : " + msUpdate.Request, Component.Messaging);
                }
            }
            catch (System.Exception uex)
            {
                log.Error("ProcessUpdate(): OnQuoteUpdate event threw exception for " + rid.Request + ": " + uex.Message, uex, Component.Server);
            }
            
            return true;
        }

        /// <summary>
        /// Like the page service, turns three failure statuses into a synthetic rename status, but
        /// builds the new name from the instrument type header field. When that field is null or
        /// empty, no rename happens and false is returned.
        /// </summary>
        public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            bool fRenameRequest = false;
            String strInstrumentType = msStatus.Header.GetField((int)enumStatus.INSTRUMENT_TYPE);
            
            //switch request
            switch (msStatus.Status)
            {
                case enumRequestStatus.ERROR_BAD_REQUEST:
                case enumRequestStatus.ERROR_SERVER_COULD_NOT_COMPLETE_REQUEST:
                case enumRequestStatus.ERROR_CACHE_RESET_REQUEST:
                    fRenameRequest = true;
                    break;
            }

            //rename requests to not change on client side
            if (fRenameRequest && !string.IsNullOrEmpty(strInstrumentType))
            {
                // Example: an instrument type with '2' at index 2 and '2' at index 6, for request
                // "ABC", gives "/D" and "[S]" and so the name "/DABC[S]". The characters at index
                // 2 select the delay prefix ('1' none, '2' "/D", '3' "/E", anything else none).
                // Reading index 6 expects at least seven characters.
                String strFlagDelay = "";
                String strFlagOTC = "";

                //create delay prefix if necessary
                switch (strInstrumentType[2])
                {
                    case '1':
                        strFlagDelay = "";
                        break;
                    case '2':
                        strFlagDelay = PRICE_DELAY_PREFIX;
                        break;
                    case '3':
                        strFlagDelay = "/E";
                        break;
                }

                if (strInstrumentType[6] == '2')
                {
                    strFlagOTC = "[S]";
                }

                // do not overwrite existing delay prefix, if request already contains it
                if (strFlagDelay != "")
                {
                    // Keeps the prefix from being doubled: a request "/DABC" with the same type
                    // stays "/DABC[S]" rather than becoming "/D/DABC[S]".
                    if (msStatus.Request.StartsWith(strFlagDelay))
                    {
                        strFlagDelay = "";
                    }
                }

                String strInternal = strFlagDelay + msStatus.Request + strFlagOTC;
                // Unlike the page service, this copies the request id from the status itself
                // instead of casting requestID.RequestID.
                MarketTalk msRename = MarketTalkMessageBuilder.BuildDataStatusMessage(msStatus.Header.ServiceID, msStatus.Header.Request,
                   'e', msStatus.Header.DataRequestType, "Rename", msStatus.UserData, msStatus.RequestID);
                msRename.Header.SetField((int)enumStatus.INSTRUMENT_AVAILABLE_NO_LONGER, strInternal);

                MarketServerRequestStatus msStatusModified = new MarketServerRequestStatus(msRename);
                MarketServerStatusEventArgs msea = new MarketServerStatusEventArgs(requestID, msStatusModified);
                // Re-enters the base status handler, which calls this override again on the
                // synthetic status; returning true then suppresses events for the original status.
                base.OnMarketServerStatusEvent(null, msea);
                
                return true;
            }
            return false;
        }
    }

    //</class MSAMarketService_Price>

    public class MSANewsBroadcastEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are set only by the constructor and returned as given, so either may be null
        /// if the caller passed null.
        /// </summary>
        private MSANewsStoryUpdate m_NewsStoryUpdate = null;
        private MarketServerRequestID m_MarketServerRequestID = null;
        //
        // Constructor
        //
        public MSANewsBroadcastEventArgs(MarketServerRequestID requestID, MSANewsStoryUpdate upd)
        {
            m_MarketServerRequestID = requestID;
            m_NewsStoryUpdate = upd;
        }

        public MSANewsStoryUpdate GetNewsStoryUpdate()
        {
            return m_NewsStoryUpdate;
        }

        public MarketServerRequestID GetMarketServerRequestID()
        {
            return m_MarketServerRequestID;
        }
    }

    //
    // Class MSANewsSearch
    //
    public class MSANewsSearch
    {
        /// <summary>
        /// Only read and written through the Query property; BuildSearchQuery builds its text from
        /// the criteria list and never uses this value.
        /// </summary>
        private String m_strQuery;
        private int m_nMaxResults;
        private ILog log = LoggerFactory.GetLogger("MSANewsSearch");
        /// <summary>
        /// DateTime(0) equals DateTime.MinValue, which BuildSearchQuery treats as "no bound", so a
        /// new search has no start or end clause.
        /// </summary>
        private DateTime m_datetimeStart = new DateTime(0);
        private DateTime m_datetimeEnd = new DateTime(0);
        /// <summary>
        /// The insertion order of this list is the order in which criteria appear in the generated
        /// search string.
        /// </summary>
        private LinkedList<MSANewsSearchCriteria> m_listSearchCriteria =
            new LinkedList<MSANewsSearchCriteria>();
        private String m_strName = "NewsSearch";

        public MSANewsSearch(String strName)
        {
            m_strName = strName;
        }

        //
        // generat a one instance search "HEADLINE"
        //
        public Boolean SetSearch_HeadlineOverview(int nMaxResults)
        {

            // Appends criteria rather than replacing them, so calling this twice, or after another
            // SetSearch method, leaves duplicate criteria in the query. The end bound is cleared
            // to MinValue and the start is set to one week before now.
            log.Debug("SetSearch_HeadlineOverview()", Component.Server);

            // one week back
            TimeSpan oneweek = new TimeSpan(7, 0, 0, 0, 0);
            this.EndDateTime = new DateTime(0);
            this.StartDateTime = DateTime.Now - oneweek;
            this.MaxResults = nMaxResults;

            MSANewsSearchCriteria msaSearchCriteria_HEADLINE = new MSANewsSearchCriteria("(HEADLINE)");
            this.AddSearchCriteria(msaSearchCriteria_HEADLINE);

            // The single "*" element under HEADLINE makes the search match any headline within the
            // time window.
            MSANewsSearchElement msaSearchElement_HEADLINE_QuickSearch = new MSANewsSearchElement("*", enumLogicalSearchOperator.AND, enumSearchOperator.EQUAL);
            msaSearchCriteria_HEADLINE.AddSearchElement(msaSearchElement_HEADLINE_QuickSearch);

            return true;
        }

        //
        // generates an search instance with several instance for "Quick search" 
        //
        public Boolean SetSearch_QuickSearch(String strSearchString, enumLogicalSearchOperator logicalOp, int nMaxResults)
        {
            // Builds four criteria (headline, story, category, references) that share the same
            // elements, joined with AND between criteria; logicalOp joins the words inside each
            // criterion. Like the headline overview, it appends to any existing criteria.
            // strSearchString must not be null.
            log.Debug("SetSearch_QuickSearch():" + strSearchString + " logicalOp=" + logicalOp.ToString(), Component.Server);

            // one week back
            TimeSpan oneweek = new TimeSpan(7, 0, 0, 0, 0);
            this.EndDateTime = new DateTime(0);
            this.StartDateTime = DateTime.Now - oneweek;
            this.MaxResults = nMaxResults;

            // quick search implementation without key word "One of", text is concatenated with "And"
            MSANewsSearchCriteria msaSearchCriteria_HEADLINE = new MSANewsSearchCriteria("(HEADLINE)");
            MSANewsSearchCriteria msaSearchCriteria_STORY = new MSANewsSearchCriteria("(STORY)");
            MSANewsSearchCriteria msaSearchCriteria_CATEGORY = new MSANewsSearchCriteria("(CATEGORY)");
            MSANewsSearchCriteria msaSearchCriteria_REFERENCES = new MSANewsSearchCriteria("(REFERENCES)");

            // no logical operator, because it is the first element
            this.AddSearchCriteria(msaSearchCriteria_HEADLINE);

            // don't override the complete search element, it should be appended
            msaSearchCriteria_STORY.LogicalOperator = enumLogicalSearchOperator.AND;
            this.AddSearchCriteria(msaSearchCriteria_STORY);

            // don't override the complete search element, it should be appended
            msaSearchCriteria_CATEGORY.LogicalOperator = enumLogicalSearchOperator.AND;
            this.AddSearchCriteria(msaSearchCriteria_CATEGORY);

            // don't override the complete search element, it should be appended
            msaSearchCriteria_REFERENCES.LogicalOperator = enumLogicalSearchOperator.AND;
            this.AddSearchCriteria(msaSearchCriteria_REFERENCES);

            // Split returns at most 128 pieces; adjacent delimiters produce empty strings, which
            // the length check drops. Example: "EU, gas up" yields "EU", "", "gas" and "up", and
            // only "gas" is kept.
            char[] charDelim = { ' ', ',' };
            String[] strSearchElements = strSearchString.Split(charDelim, 128);
            foreach (String strElem in strSearchElements)
            {
                // the search index don't aloow less than 3 characters, so discard the search element
                if (strElem.Length < 3)
                {
                    continue;
                }
                // One element instance is shared by all four criteria, so changing it later
                // changes all four. If no word survives, every criterion stays empty and
                // BuildSearchString returns an empty string.
                MSANewsSearchElement msaSearchElement_HEADLINE_QuickSearch = new MSANewsSearchElement(strElem, logicalOp, enumSearchOperator.EQUAL);
                msaSearchCriteria_HEADLINE.AddSearchElement(msaSearchElement_HEADLINE_QuickSearch);
                msaSearchCriteria_STORY.AddSearchElement(msaSearchElement_HEADLINE_QuickSearch);
                msaSearchCriteria_CATEGORY.AddSearchElement(msaSearchElement_HEADLINE_QuickSearch);
                msaSearchCriteria_REFERENCES.AddSearchElement(msaSearchElement_HEADLINE_QuickSearch);
            }
            return true;
        }

        public Boolean AddSearchCriteria(MSANewsSearchCriteria msaNewCriteria)
        {
            // Appends without checking for duplicates; the same criterion can be added more than
            // once.
            m_listSearchCriteria.AddLast(msaNewCriteria);
            return true;
        }

        public Boolean RemoveSearchCriteria(MSANewsSearchCriteria msaRemoveCriteria)
        {
            // LinkedList.Remove removes only the first matching occurrence, so a criterion added
            // twice stays in the list once.
            if (m_listSearchCriteria.Contains(msaRemoveCriteria))
            {
                m_listSearchCriteria.Remove(msaRemoveCriteria);
                return true;
            }
            else
            {
                return false;
            }
        }

        public Boolean InsertSearchCriteria(MSANewsSearchCriteria msaPrevCriteria, MSANewsSearchCriteria msaNewCriteria)
        {
            // Find returns the first matching node, so when the previous criterion occurs more
            // than once the new one goes after its first occurrence. False means nothing was
            // inserted.
            if (!m_listSearchCriteria.Contains(msaPrevCriteria))
            {
                return false;
            }
            else
            {
                LinkedListNode<MSANewsSearchCriteria> node;
                node = m_listSearchCriteria.Find(msaPrevCriteria);
                if (node != null)
                {
                    m_listSearchCriteria.AddAfter(node, msaNewCriteria);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read, so it always reflects the current criteria and bounds.
        /// </summary>
        public String QueryAsText
        {
            get { return (this.BuildSearchQuery()); }
        }

        public String SearchString
        {
            get { return (BuildSearchString()); }
        }

        /// <summary>
        /// The text is "max[n] ", then an optional "start [dd.MM.yyyy HH:mm:ss]", then an optional
        /// "end [...]", then "query[...]", with no separator between those parts. For example, with
        /// MaxResults 20, no bounds and no non-empty criteria, the result is "max[20] query[]".
        /// </summary>
        private String BuildSearchQuery()
        {
            String strSearchQuery = "max[" + m_nMaxResults.ToString() + "] ";
            // A MaxValue bound is written back to the field as MinValue, so after reading
            // QueryAsText the StartDateTime or EndDateTime property reads MinValue instead of
            // MaxValue.
            if (m_datetimeStart == DateTime.MaxValue) m_datetimeStart = DateTime.MinValue;
            if (m_datetimeEnd == DateTime.MaxValue) m_datetimeEnd = DateTime.MinValue;
            if (m_datetimeStart != DateTime.MinValue)
            {
                strSearchQuery = strSearchQuery + "start [" + m_datetimeStart.ToString("dd.MM.yyyy") + " " + m_datetimeStart.ToString("HH:mm:ss") + "]";
            }
            if (m_datetimeEnd != DateTime.MinValue)
            {
                strSearchQuery = strSearchQuery + "end [" + m_datetimeEnd.ToString("dd.MM.yyyy") + " " + m_datetimeEnd.ToString("HH:mm:ss") + "]";
            }
            strSearchQuery = strSearchQuery + "query[" + BuildSearchString() + "]";
            return strSearchQuery;
        }

        /// <summary>
        /// Concatenates the criteria in list order. Empty criteria are skipped and do not use up
        /// the start position, so the first non-empty criterion gets no leading logical operator.
        /// </summary>
        private String BuildSearchString()
        {
            String strSearchText = "";

            Boolean fStartOfExpression = true;
            foreach (MSANewsSearchCriteria i in m_listSearchCriteria)
            {
                if (i.Count > 0)
                {
                    // warap search elements with brackets for grouping
                    String strSearchCriteriaQuery = i.BuildSearchQuery(fStartOfExpression);
                    strSearchText = strSearchText + strSearchCriteriaQuery;

                    // set the logical value behind the first element
                    fStartOfExpression = false;
                }
            }
            return strSearchText;
        }

        public String Name
        {
            get { return (m_strName); }
            set { m_strName = value; }
        }

        public String Query
        {
            get { return (m_strQuery); }
            set { m_strQuery = value; }
        }

        public int MaxResults
        {
            get { return (m_nMaxResults); }
            set { m_nMaxResults = value; }
        }

        public DateTime StartDateTime
        {
            get { return (m_datetimeStart); }
            set { m_datetimeStart = value; }
        }

        public DateTime EndDateTime
        {
            get { return (m_datetimeEnd); }
            set { m_datetimeEnd = value; }
        }

        public int Count
        {
            get { return (m_listSearchCriteria.Count); }
        }

    }

    //
    // Class MSANewsSearchCriteria
    //
    public class MSANewsSearchCriteria
    {
        private String m_strSearchField;
        /// <summary>
        /// Defaults to AND; it is ignored when this criterion opens the expression, unless it is
        /// NAND or NOR, which turn the opening bracket into a negated group.
        /// </summary>
        private enumLogicalSearchOperator m_LogicalOperator = enumLogicalSearchOperator.AND;
        /// <summary>
        /// Element order here is the order of terms inside this criterion's bracketed group.
        /// </summary>
        private LinkedList<MSANewsSearchElement> m_listSearchElements = new LinkedList<MSANewsSearchElement>();

        public MSANewsSearchCriteria(String strSearchField)
        {
            m_strSearchField = strSearchField;
        }


        /// <summary>
        /// Appends without a duplicate check, like AddSearchCriteria.
        /// </summary>
        public Boolean AddSearchElement(MSANewsSearchElement msaNewElement)
        {
            m_listSearchElements.AddLast(msaNewElement);
            return true;
        }

        public Boolean RemoveSearchElement(MSANewsSearchElement msaRemoveElement)
        {
            // Removes only the first matching element when the same one was added more than once.
            if (m_listSearchElements.Contains(msaRemoveElement))
            {
                m_listSearchElements.Remove(msaRemoveElement);
                return true;
            }
            else
            {
                return false;
            }
        }

        public Boolean InsertSearchElement(MSANewsSearchElement msaPrevElement, MSANewsSearchElement msaNewElement)
        {
            // Inserts after the first occurrence found, and returns false when the previous
            // element is not in this criterion.
            if (!m_listSearchElements.Contains(msaPrevElement))
            {
                return false;
            }
            else
            {
                LinkedListNode<MSANewsSearchElement> node;
                node = m_listSearchElements.Find(msaPrevElement);
                if (node != null)
                {
                    m_listSearchElements.AddAfter(node, msaNewElement);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public int Count
        {
            get { return (m_listSearchElements.Count); }
        }

        public String SearchField
        {
            get { return (m_strSearchField); }
        }

        public enumLogicalSearchOperator LogicalOperator
        {
            get { return (m_LogicalOperator); }
            set { m_LogicalOperator = value; }
        }

        /// <summary>
        /// Produces one bracketed group followed by ") ". The first criterion opens with "(" or
        /// "!(" for NAND or NOR; later ones open with their operator text from the Utility class
        /// followed by "(". Each element receives the field name and a flag that is true only for
        /// the first element, so it can omit its own leading operator.
        /// </summary>
        public String BuildSearchQuery(Boolean fStartOfExpression)
        {
            String strCriteriaQuery = "";

            if (fStartOfExpression)
            {
                // warap all search elements with brackets for grouping
                if ((m_LogicalOperator == enumLogicalSearchOperator.NAND) | (m_LogicalOperator == enumLogicalSearchOperator.NOR))
                    strCriteriaQuery = "!(";
                else
                    strCriteriaQuery = "(";
            }
            else
            {
                strCriteriaQuery = GALSATO.MarketServer.Subscriber.Utility.enum2strSearchLogicalOperator(m_LogicalOperator) + "(";
            }

            Boolean fRestrictionFirstElement = true;
            foreach (MSANewsSearchElement i in m_listSearchElements)
            {
                // An empty element list yields just the opening text and ") "; BuildSearchString
                // never calls this for an empty criterion, because it checks Count first.
                strCriteriaQuery = strCriteriaQuery + i.BuildSearchQuery(m_strSearchField, fRestrictionFirstElement);
                fRestrictionFirstElement = false;
            }
            strCriteriaQuery = strCriteriaQuery + ") ";
            return strCriteriaQuery;
        }
    }
}
