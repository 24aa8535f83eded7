/*
 * Wraps the market server's contribution service. It opens one contribution session per
 * instrument, exchange, security type and destination, turns quote fields and page rows into
 * FastFieldDataSet contributions, and keeps a status for each request plus a global state in
 * m_state. Server notifications are posted to the UI thread through UiThreadHelper, and the start,
 * stop, shutdown, quote, delete, settings and statistics methods re-run themselves there with
 * Invoke; ContributePage runs on its caller's thread. Server status changes move m_state through
 * SetState, while user start and stop, processing errors and ApplySettings assign it directly.
 * Data goes out only in Available or ThrottleWarning; requests that arrive in other states are
 * queued as lazy requests and opened when the service comes online or the user starts.
 * ApplySettings loads formats, cultures and the fail reaction, and starts a one-second timer that
 * deletes sessions whose statistics were not updated within the configured timeout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using System.Text;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Contributions;
using GALSATO.MarketServer.MSASubscriber;

using MarketManager.Data.Contribution.Pages;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Contribution.Settings;

using Galsato.DataAnalyticsXL.Logging;

namespace MarketManager.Data.Contribution.Core
{
    /// <summary>
    /// Not exposed to COM. One instance holds all contribution sessions of a DataCore and keeps
    /// several views of them in step. m_requests holds the open sessions, two lookup maps serve
    /// status updates, m_requestStatusAvailable holds the server's availability reports and
    /// m_statistics holds activity.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class ContributionServiceHelper : ISettingsConsumer
    {
        /// <summary>
        /// Delegate types used to post market server notifications to the UI thread with
        /// BeginInvoke. Each one matches the signature of the Process... method it wraps, not the
        /// signature of the server's handler.
        /// </summary>
        private delegate void ContribService_OnContributionSystemStatusDelegate(MSAMarketService_Contrib.ContributionServiceStatus cs, string strMessage);
        private delegate void ContribService_OnRequestStatusAvailableDelegate(MarketServerStatusEventArgs msea);
        private delegate void ContribService_OnRequestStatusUnavailableDelegate(MarketServerStatusEventArgs msea);
        private delegate void ContribService_OnRequestStatusUnavailableNoRetryDelegate(MarketServerStatusEventArgs msea);

        /// <summary>
        /// Delegate types that let start, stop and shutdown run themselves again on the UI thread
        /// through Invoke.
        /// </summary>
        private delegate void UserTriggerdStartDelegate();
        private delegate void UserTriggerdStopDelegate();
        private delegate void ShutdownDelegate();

        /// <summary>
        /// Signatures for running the public methods again on the UI thread. Invoke passes the
        /// arguments in this order and returns the method's result as an object, which the caller
        /// casts back.
        /// </summary>
        private delegate ContributionQuoteResultType ContributeQuoteDelegate(string instrument, string exchange, uint secType, string destination, string[] fieldIds, object[] values, int precision, bool recap);
        private delegate void DeleteRequestDelegate(string instrument, string exchange, uint secType, string destination, RequestDeletionReasonType deleteType);
        private delegate void ApplySettingsDelegate(string configName, ContributionSettings.SettingsRow settings, ContributionSettings.FailReactionRow failReaction);
        private delegate void ProcessNotActiveInstrumentsDelegate();

        /// <summary>
        /// Carry the statistics lists built on the UI thread back to the calling thread.
        /// </summary>
        private delegate List<ContributionRequestStatistic> GetPageStatisticsDelegate();
        private delegate List<ContributionRequestStatistic> GetQuoteStatisticsDelegate();

        /// <summary>
        /// Cultures for number, date and time text. Each starts as en-US; ApplySettings replaces
        /// each with the configured locale, or with m_fallBackCulture when the name is not a valid
        /// culture.
        /// </summary>
        private System.Globalization.CultureInfo m_ciNumber = new System.Globalization.CultureInfo("en-US");
        private System.Globalization.CultureInfo m_ciDate = new System.Globalization.CultureInfo("en-US");
        private System.Globalization.CultureInfo m_fallBackCulture = new System.Globalization.CultureInfo("en-US");
        private System.Globalization.CultureInfo m_ciTime = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// Custom DateTime formats for values converted from OLE Automation dates. "hh" is the
        /// 12-hour clock, so 18:00 is written as "06:00:00".
        /// </summary>
        private string m_dateFormat = "dd.MM.yyyy";
        private string m_timeFormat = "hh:mm:ss";

        /// <summary>
        /// Standard numeric formats chosen by the precision passed to ContributeQuote. Precision 0
        /// to 8 picks N00 to N08, and any other precision picks m_doubleFormatN. With en-US, 1234.5
        /// at precision 2 is written as "1,234.50".
        /// </summary>
        private string m_doubleFormatN0 = "N00";
        private string m_doubleFormatN1 = "N01";
        private string m_doubleFormatN2 = "N02";
        private string m_doubleFormatN3 = "N03";
        private string m_doubleFormatN4 = "N04";
        private string m_doubleFormatN5 = "N05";
        private string m_doubleFormatN6 = "N06";
        private string m_doubleFormatN7 = "N07";
        private string m_doubleFormatN8 = "N08";
        private string m_doubleFormatN = "N";

        /// <summary>
        /// Format name sent as fmt= when a PageType.REUTERS session is opened, plus the page size.
        /// Recap pages are filled to m_rtrRows rows, and short rows are padded to m_rtrRowLength
        /// characters.
        /// </summary>
        private string m_rtrPageIdentifier = "rtrpage";
        private int m_rtrRows = 25;
        private int m_rtrRowLength = 80;

        /// <summary>
        /// fmt= value for PageType.GALSATO sessions. PageSecType is the security type used in the
        /// keys and statistics of every page request, because pages have no security type of their
        /// own.
        /// </summary>
        private string m_galsatoPageIdentifier = "page";
        private readonly UInt32 PageSecType;

        /// <summary>
        /// Created on first enable by the matching IsXxxLoggingEnabled setter and kept afterwards.
        /// They are null until then, so each use is guarded by the matching logging flag.
        /// </summary>
        private BaseLogger PageLogger = null;
        private BaseLogger QuoteLogger = null;
        private BaseLogger ChainLogger = null;

        /// <summary>
        /// Path handed to BaseLogger together with m_logConfigFileName when a logger is created.
        /// </summary>
        private string m_configPath;      

        private DataCore m_dataCore;

        /// <summary>
        /// m_isInShutdown makes every Fire... method and every server notification handler drop its
        /// work once Shutdown has run. m_initialStopped turns the first move to Available into
        /// InitialStopped; a user start clears it and ApplySettings sets it from the settings.
        /// </summary>
        private bool m_isInShutdown = false;
        private bool m_initialStopped = true;

        /// <summary>
        /// m_requests holds the open contribution sessions under their ContributionRequest key. The
        /// lazy dictionaries collect requests that arrived while contributions were not possible;
        /// ProcessLazyPageRequests and ProcessLazyQuoteRequests open them and then empty the
        /// dictionaries.
        /// </summary>
        private ContributionRequestDict m_requests = null;    
        private Dictionary<string, LazyContributionRequest> m_lazyQuoteRequests;
        private Dictionary<string, LazyPageContributionRequest> m_lazyPageRequests;

        /// <summary>
        /// Both maps are filled together by CreateAndStoreContributionRequest, and DeleteRequest
        /// leaves them in place. The first maps the server's request id to the request and serves
        /// server status events. The second maps the combined key and serves status updates by
        /// parameters and GetStatusForRequest.
        /// </summary>
        private Dictionary<string, ContributionRequest> m_mscRequest2ContributionRequest = new Dictionary<string, ContributionRequest>();
        private Dictionary<string, ContributionRequest> m_ContributionRequestKey2ContributionRequest = new Dictionary<string, ContributionRequest>();
        /// <summary>
        /// Server request ids that the server has reported as available. ContributeQuote reports
        /// Success only for ids in this set. Unavailable reports and DeleteRequest remove the id.
        /// </summary>
        private Dictionary<string, bool> m_requestStatusAvailable = new Dictionary<string, bool>();
        private Dictionary<string, RequestStatusType> m_requestsStatus = new Dictionary<string, RequestStatusType>();

        /// <summary>
        /// Activity records keyed by instrument name. The inactivity check and the two statistics
        /// getters read them.
        /// </summary>
        private Dictionary<string, ContributionRequestStatistic> m_statistics;

        /// <summary>
        /// Checks for inactive sessions once a second after ApplySettings. ApplySettings replaces
        /// the 300-second default timeout with the configured session timeout.
        /// </summary>
        System.Timers.Timer m_requestCheckTimer = null;
        int m_requestTimeoutInSeconds = 5 * 60;

        /// <summary>
        /// m_state decides whether any contribution is sent and is reported through
        /// CoreContributionStateChangedEvent. m_failReaction decides which field errors in
        /// ContributeQuote stop all processing.
        /// </summary>
        private StateType m_state = StateType.Unavailable;
        private FailType m_fail = FailType.None;
        private FailReactionType m_failReaction = FailReactionType.StopOnAnyError;

        private bool m_isQuoteLoggingEnabled = false;
        private bool m_isPageLoggingEnabled = false;
        private bool m_isChainLoggingEnabled = false;

        /// <summary>
        /// Log line for the quote being processed. ContributeQuote starts it and ProcessQuoteValues
        /// appends one [fieldId;value] group per field. A finished line reads like
        /// "instr;exch;5;dest;True;[22;1.50];CanContribute: True;State:Available;Retc:Success".
        /// </summary>
        StringBuilder m_quoteLogLine = new StringBuilder();
        private static string m_logConfigFileName = "log_config.xml";       

        /// <summary>
        /// Last contribution service status seen by ProcessContributionSystemStatus. It starts as
        /// Offline, so a first Offline report changes nothing.
        /// </summary>
        MSAMarketService_Contrib.ContributionServiceStatus m_oldContributionSystemState = MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_Offline;

        /// <summary>
        /// Raised on the UI thread with BeginInvoke by the Fire... methods, and never while
        /// shutting down.
        /// </summary>
        public event EventHandler<CoreContributionStateChangedEventArgs> CoreContributionStateChangedEvent;
        public event EventHandler<CoreConfigurationEventArgs> CoreConfigurationEvent;
        public event EventHandler<CoreContributionProcessingEventArgs> CoreContributionProcessingEvent;
        public event EventHandler<CoreContributionThrottleEventArgs> CoreContributionThrottleEvent;

        /// <summary>
        /// ApplySettings overwrites this value with whichever fail reaction flag is set in the
        /// settings.
        /// </summary>
        public FailReactionType FailReaction
        {
            get { return m_failReaction; }
            set { m_failReaction = value; }
        }

        public StateType State
        {
            get { return m_state; }
        }

        public FailType Fail
        {
            get { return m_fail; }
        }

        /// <summary>
        /// Enabling creates the logger once. Disabling only clears the flag and keeps the logger;
        /// the page and chain setters below work the same way.
        /// </summary>
        public bool IsQuoteLoggingEnabled
        {
            get { return m_isQuoteLoggingEnabled; }
            set
            {
                m_isQuoteLoggingEnabled = value;
                if (value == true && QuoteLogger == null)
                {
                    QuoteLogger = new BaseLogger(m_configPath, "QuoteLogger", m_logConfigFileName);
                }
            }
        }

        public bool IsPageLoggingEnabled
        {
            get { return m_isPageLoggingEnabled; }
            set
            {
                m_isPageLoggingEnabled = value;
                if (value == true && PageLogger == null)
                {
                    PageLogger = new BaseLogger(m_configPath, "PageLogger", m_logConfigFileName);
                }
            }
        }

        public bool IsChainLoggingEnabled
        {
            get { return m_isChainLoggingEnabled; }
            set
            {
                m_isChainLoggingEnabled = value;
                if (value == true && ChainLogger == null)
                {
                    ChainLogger = new BaseLogger(m_configPath, "ChainLogger", m_logConfigFileName);
                }
            }
        }

        /// <summary>
        /// True in Available and ThrottleWarning, the same two states in which ContributeQuote and
        /// ContributePage send data.
        /// </summary>
        public bool CanContribute
        {
            get
            {
                if (this.m_state == StateType.Available || this.m_state == StateType.ThrottleWarning)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Creates the empty collections before Initialize, because Initialize can post a status
        /// notification whose processing uses them.
        /// </summary>
        internal ContributionServiceHelper(DataCore dataCore, string configPath)
        {
            this.m_dataCore = dataCore;
            this.m_configPath = configPath;

            m_requests = new ContributionRequestDict();
            m_lazyQuoteRequests = new Dictionary<string, LazyContributionRequest>();
            m_lazyPageRequests = new Dictionary<string, LazyPageContributionRequest>();
            m_requestsStatus = new Dictionary<string, RequestStatusType>();

            m_statistics = new Dictionary<string, ContributionRequestStatistic>();

            this.Initialize();
        }

        /// <summary>
        /// Subscribes to the service's four notifications when the DataCore has a contribution
        /// service. Without a DataCore or a service, only a trace line is written and m_state stays
        /// Unavailable.
        /// </summary>
        private void Initialize()
        {
            if (this.m_dataCore != null)
            {
                if (this.Service != null)
                {
                    this.Service.OnContributionSystemStatus += new GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContribStatusHandler(ContribService_OnContributionSystemStatus);
                    this.Service.OnRequestStatusAvailable += new GALSATO.MarketServer.MSASubscriber.MSAMarketService.RequestStatusHandler(ContribService_OnRequestStatusAvailable);
                    this.Service.OnRequestStatusUnavailable += new MSAMarketService.RequestStatusHandler(ContribService_OnRequestStatusUnavailable);
                    this.Service.OnRequestStatusUnavailableNoRetry += new MSAMarketService.RequestStatusHandler(ContribService_OnRequestStatusUnavailableNoRetry);
                    // A service that registered before this helper was built raised its status before
                    // anyone listened; that status is taken as its first notification.
                    if (this.Service.MyContributionServiceStatus != MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_Offline)
                    {
                        ContribService_OnContributionSystemStatus(this.Service.MyContributionServiceStatus, string.Empty);
                    }
                }
                else
                {
                    Trace.WriteLine("Could not initialize ContributionService. Assigned MarketServer ContributionService is null");
                    m_state = StateType.Unavailable;
                }
            }
            else
            {
                Trace.WriteLine("Could not initialize ContributionService. Assigned DataCore is null");
                m_state = StateType.Unavailable;
            }
        }

        #region user triggered actions

        /// <summary>
        /// User triggered function (e.g. button)
        /// </summary>
        internal void UserTriggerdStart()
        {
            // A call from another thread runs this method again on the UI thread through a
            // blocking Invoke and then returns.
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                UiThreadHelper.Instance.Invoke(new UserTriggerdStartDelegate(this.UserTriggerdStart));
                return;
            }
            // Only the three stopped states can be left here; in any other state the call does
            // nothing. m_state is assigned directly because SetState refuses to leave UserStop and
            // InitialStopped.
            if (m_state == StateType.InitialStopped || m_state == StateType.UserStop || m_state == StateType.StoppedDueProcessingError)
            {
                m_state = StateType.Available;
                // Cleared so that a later Online status is not turned back into InitialStopped.
                m_initialStopped = false;

                // Lazy pages and quotes are opened first, so the next line also gives the new
                // sessions the status Ok.
                ProcessLazyPageRequests();
                ProcessLazyQuoteRequests();
                this.UpdateRequestStatusForAllRequests(RequestStatusType.Ok);
                FireCoreStateChangedEvent();
            }
        }

        /// <summary>
        /// Works from any state. Once UserStop is set, SetState ignores later service status
        /// changes until UserTriggerdStart runs.
        /// </summary>
        internal void UserTriggerdStop()
        {
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                UiThreadHelper.Instance.Invoke(new UserTriggerdStopDelegate(this.UserTriggerdStop));
                return;
            }
            this.m_state = StateType.UserStop;
            UpdateRequestStatusForAllRequests(RequestStatusType.UserStop);
            FireCoreStateChangedEvent();
        }

        /// <summary>
        /// Marks shutdown so that all later events and server notifications are dropped. Only the
        /// two fields below change here.
        /// </summary>
        internal void Shutdown()
        {
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                UiThreadHelper.Instance.Invoke(new ShutdownDelegate(this.Shutdown));
                return;
            }

            this.m_isInShutdown = true;
            this.m_state = StateType.Unavailable;
        }

        #endregion user triggered actions

        #region event actions

        /// <summary>
        /// Each Fire method builds its event arguments at call time and posts the handlers to the
        /// UI thread with BeginInvoke, so the caller does not wait for them. Nothing is raised when
        /// there are no subscribers or during shutdown.
        /// </summary>
        private void FireCoreConfigurationEvent(string configName, CoreConfigurationEventArgs.ConfigurationField field, string message)
        {
            if (this.CoreConfigurationEvent != null && !this.m_isInShutdown)
            {
                CoreConfigurationEventArgs e = new CoreConfigurationEventArgs(configName, field, message);
                UiThreadHelper.Instance.BeginInvoke(this.CoreConfigurationEvent, new object[] { this, e });
            }
        }

        private void FireCoreProcessingEvent(StateType stateType, FailType failType, string message)
        {
            if (this.CoreContributionProcessingEvent != null && !this.m_isInShutdown)
            {
                CoreContributionProcessingEventArgs e = new CoreContributionProcessingEventArgs(stateType, failType, message);
                UiThreadHelper.Instance.BeginInvoke(this.CoreContributionProcessingEvent, new object[] { this, e });
            }
        }

        /// <summary>
        /// The arguments capture m_state at the time of this call, so a handler that runs later
        /// sees the state from this call, not the current one.
        /// </summary>
        private void FireCoreStateChangedEvent()
        {
            if (this.CoreContributionStateChangedEvent != null && !this.m_isInShutdown)
            {
                CoreContributionStateChangedEventArgs e = new CoreContributionStateChangedEventArgs(m_state, "");
                UiThreadHelper.Instance.BeginInvoke(this.CoreContributionStateChangedEvent, new object[] { this, e });
            }
        }

        /// <summary>
        /// Passes on the global throttle's credit counters read by
        /// ProcessContributionCreditInformation.
        /// </summary>
        private void FireCoreThrottleEvent(int minCredits, int initialCredits, int currentCredits)
        {
            if (this.CoreContributionThrottleEvent != null && !this.m_isInShutdown)
            {
                CoreContributionThrottleEventArgs e = new CoreContributionThrottleEventArgs(minCredits, initialCredits, currentCredits);
                UiThreadHelper.Instance.BeginInvoke(this.CoreContributionThrottleEvent, new object[] { this, e });
            }
        }

        #endregion event actions

        #region requests and status

        /// <summary>
        /// Null when no DataCore was given. ContributeQuote, ContributePage and the session
        /// factories check it for null before use.
        /// </summary>
        private GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib Service
        {
            get
            {
                if (m_dataCore != null)
                {
                    return m_dataCore.ContribService;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Maps each market server request status to the RequestStatusType of the same name. Any
        /// value without a case becomes Unknown.
        /// </summary>
        private RequestStatusType TranslateMscRequestStatus(GALSATO.MarketServer.Core.enumRequestStatus mscStatus)
        {
            RequestStatusType status = RequestStatusType.Unknown;

            switch (mscStatus)
            {
                case GALSATO.MarketServer.Core.enumRequestStatus.AlreadyRequested:
                    status = RequestStatusType.AlreadyRequested;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.Delete:
                    status = RequestStatusType.Delete;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.FunctionNotImplemented:
                    status = RequestStatusType.FunctionNotImplemented;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.InternalError:
                    status = RequestStatusType.InternalError;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.InvalidParameters:
                    status = RequestStatusType.InvalidParameters;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.InvalidRequest:
                    status = RequestStatusType.InvalidRequest;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NoPermission:
                    status = RequestStatusType.NoPermission;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NotDefined:
                    status = RequestStatusType.NotDefined;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NotFound:
                    status = RequestStatusType.NotFound;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NotLoggedOn:
                    status = RequestStatusType.NotLoggedOn;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NotPermissionedExchange:
                    status = RequestStatusType.NotPermissionedExchange;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NotPermissionedSecType:
                    status = RequestStatusType.NotPermissionedSecType;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NotPermissionedSymbol:
                    status = RequestStatusType.NotPermissionedSymbol;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.NotRequested:
                    status = RequestStatusType.NotRequested;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.Ok:
                    status = RequestStatusType.Ok;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.QueryAccepted:
                    status = RequestStatusType.QueryAccepted;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.QueryCompleted:
                    status = RequestStatusType.QueryCompleted;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.QueryInProgress:
                    status = RequestStatusType.QueryInProgress;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.Rename:
                    status = RequestStatusType.Rename;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.RequestDelayed:
                    status = RequestStatusType.RequestDelayed;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.Requested:
                    status = RequestStatusType.Requested;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.ResourceExceeded:
                    status = RequestStatusType.ResourceExceeded;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.ServiceNotAvaiable:
                    status = RequestStatusType.ServiceNotAvaiable;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.ServiceOutage:
                    status = RequestStatusType.ServiceOutage;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.Stale:
                    status = RequestStatusType.Stale;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.ThrottleExceeded:
                    status = RequestStatusType.ThrottleExceeded;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.ThrottleWarning:
                    status = RequestStatusType.ThrottleWarning;
                    break;

                case GALSATO.MarketServer.Core.enumRequestStatus.Timeout:
                    status = RequestStatusType.Timeout;
                    break;

                default:
                    status = RequestStatusType.Unknown;
                    break;
            }
            return status;
        }

        /// <summary>
        /// Looks the request up by its combined key in
        /// m_ContributionRequestKey2ContributionRequest. Returns Unknown when no session was ever
        /// created for these four values. Entries survive DeleteRequest, so a deleted session still
        /// reports Delete or NoUpdate.
        /// </summary>
        private RequestStatusType GetStatusForRequest(string instrument, string exchange, UInt32 secTpye, string destination)
        {
            RequestStatusType status = RequestStatusType.Unknown;
            ContributionRequest contribRequest = null;
            string key = ContributionRequest.GetKey(instrument, exchange, secTpye, destination);

            if (this.m_ContributionRequestKey2ContributionRequest.TryGetValue(key, out contribRequest))
            {
                status = contribRequest.StatusType;
            }
            return status;
        }

        /// <summary>
        /// Both overloads change the status of the request opened under this server request id.
        /// They do nothing for ids this helper did not create.
        /// </summary>
        private void UpdateRequestStatusFromMarketServerRequestID(MarketServerRequestID mscRequest, enumRequestStatus mscStatus)
        {
            ContributionRequest request = null;
            if (this.m_mscRequest2ContributionRequest.TryGetValue(mscRequest.Request, out request))
            {
                request.StatusType = TranslateMscRequestStatus(mscStatus);
            }
        }

        private void UpdateRequestStatusFromMarketServerRequestID(MarketServerRequestID mscRequest, RequestStatusType status)
        {
            ContributionRequest request = null;
            if (this.m_mscRequest2ContributionRequest.TryGetValue(mscRequest.Request, out request))
            {
                request.StatusType = status;
            }
        }

        /// <summary>
        /// Translates the server status first, then updates by key in the same way as the overload
        /// below.
        /// </summary>
        private void UpdateRequestStatusFromParameters(string instrument, string exchange, UInt32 secTpye, string destination, enumRequestStatus mscStatus)
        {
            this.UpdateRequestStatusFromParameters(instrument, exchange, secTpye, destination, TranslateMscRequestStatus(mscStatus));
        }

        private void UpdateRequestStatusFromParameters(string instrument, string exchange, UInt32 secTpye, string destination, RequestStatusType status)
        {
            ContributionRequest request = null;
            string key = ContributionRequest.GetKey(instrument, exchange, secTpye, destination);

            if (this.m_ContributionRequestKey2ContributionRequest.TryGetValue(key, out request))
            {
                request.StatusType = status;
            }
        }

        /// <summary>
        /// Overwrites the status of every request ever created, including deleted ones still held
        /// in the key map.
        /// </summary>
        private void UpdateRequestStatusForAllRequests(RequestStatusType status)
        {
            foreach (ContributionRequest request in this.m_ContributionRequestKey2ContributionRequest.Values)
            {
                request.StatusType = status;
            }
        }

        #endregion requests and status

        #region market server events

        /// <summary>
        /// The handler only posts the work to the UI thread and returns, so the processing below
        /// never runs on the server's calling thread.
        /// </summary>
        private void ContribService_OnRequestStatusUnavailableNoRetry(MSAMarketService MarketService, MarketServerStatusEventArgs msea)
        {
            if (!this.m_isInShutdown)
            {
                UiThreadHelper.Instance.BeginInvoke(new ContribService_OnRequestStatusUnavailableNoRetryDelegate(this.ProcessRequestStatusUnavailableNoRetry), new object[] { msea });
            }
        }

        /// <summary>
        /// Drops the id from the available set, so ContributeQuote reports RequestNotAvailable for
        /// it, and stores the server's status on the request.
        /// </summary>
        private void ProcessRequestStatusUnavailableNoRetry(MarketServerStatusEventArgs msea)
        {
            string mscRequest = msea.GetMarketServerRequestID().Request;
            m_requestStatusAvailable.Remove(mscRequest);
            UpdateRequestStatusFromMarketServerRequestID(msea.GetMarketServerRequestID(), msea.GetMarketServerStatus().Status);
        }

        private void ContribService_OnRequestStatusUnavailable(MSAMarketService MarketService, MarketServerStatusEventArgs msea)
        {
            if (!this.m_isInShutdown)
            {
                UiThreadHelper.Instance.BeginInvoke(new ContribService_OnRequestStatusUnavailableDelegate(this.ProcessRequestStatusUnavailable), new object[] { msea });
            }
        }

        /// <summary>
        /// Handled the same way as the no-retry case. Either way the request is not available until
        /// the server reports it available again.
        /// </summary>
        private void ProcessRequestStatusUnavailable(MarketServerStatusEventArgs msea)
        {
            string mscRequest = msea.GetMarketServerRequestID().Request;
            m_requestStatusAvailable.Remove(mscRequest);
            UpdateRequestStatusFromMarketServerRequestID(msea.GetMarketServerRequestID(), msea.GetMarketServerStatus().Status);
        }

        private void ContribService_OnRequestStatusAvailable(MSAMarketService MarketService, MarketServerStatusEventArgs msea)
        {
            if (!this.m_isInShutdown)
            {
                UiThreadHelper.Instance.BeginInvoke(new ContribService_OnRequestStatusAvailableDelegate(this.ProcessRequestStatusAvailable), new object[] { msea });
            }
        }

        /// <summary>
        /// Marks the request as available. The server's status is stored only in Available;
        /// InitialStopped and UserStop show the stop reason instead, and other states leave the
        /// status as it is.
        /// </summary>
        private void ProcessRequestStatusAvailable(MarketServerStatusEventArgs msea)
        {
            string mscRequest = msea.GetMarketServerRequestID().Request;

            if (m_state == StateType.InitialStopped)
            {
                UpdateRequestStatusFromMarketServerRequestID(msea.GetMarketServerRequestID(), RequestStatusType.InitialStopped);
            }
            else if (m_state == StateType.UserStop)
            {
                UpdateRequestStatusFromMarketServerRequestID(msea.GetMarketServerRequestID(), RequestStatusType.UserStop);
            }
            else if (m_state == StateType.Available)
            {
                UpdateRequestStatusFromMarketServerRequestID(msea.GetMarketServerRequestID(), msea.GetMarketServerStatus().Status);
            }

            // Recorded in every state, so a session opened while stopped can contribute as soon as
            // the state becomes Available.
            if (!this.m_requestStatusAvailable.ContainsKey(mscRequest))
            {
                this.m_requestStatusAvailable.Add(mscRequest, true);
            }
        }

        /// <summary>
        /// Posts status reports to the UI thread. Initialize also calls this directly for a status
        /// that was raised before the subscription.
        /// </summary>
        private void ContribService_OnContributionSystemStatus(MSAMarketService_Contrib.ContributionServiceStatus cs, string strMessage)
        {
            if (!this.m_isInShutdown)
            {
                UiThreadHelper.Instance.BeginInvoke(new ContribService_OnContributionSystemStatusDelegate(this.ProcessContributionSystemStatus), new object[] { cs, strMessage });
            }
        }

        /// <summary>
        /// Reacts only to a status that differs from the last one.
        /// </summary>
        private void ProcessContributionSystemStatus(MSAMarketService_Contrib.ContributionServiceStatus cs, string strMessage)
        {
            if (this.m_oldContributionSystemState != cs)
            {
                this.m_oldContributionSystemState = cs;

                switch (cs)
                {
                    // Pending lazy requests are opened as soon as the service is online, even when
                    // the state is turned into InitialStopped below.
                    case GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_Online:
                        this.SetState(StateType.Available);
                        this.ProcessLazyPageRequests();
                        this.ProcessLazyQuoteRequests();                        
                        break;

                    // Offline, NotPermissioned and the throttle states overwrite request statuses
                    // only when the user has not stopped processing, so a UserStop status is kept.
                    case GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_Offline:
                        this.SetState(StateType.Unavailable);
                        this.UpdateRequestStatusAfterMscStatusChanged(RequestStatusType.ServiceNotAvaiable);
                        break;

                    // Initialising overwrites all request statuses, even under UserStop.
                    case GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_Initialising:
                        this.SetState(StateType.Initialising);
                        this.UpdateRequestStatusForAllRequests(RequestStatusType.Initialising);
                        break;

                    case GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_NotPermissioned:
                        this.SetState(StateType.Unavailable);
                        this.UpdateRequestStatusAfterMscStatusChanged(RequestStatusType.NoServicePermission);
                        break;
                     
                    // Shutdown changes the state but leaves request statuses unchanged.
                    case GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_Shutdown:
                        this.SetState(StateType.Unavailable);
                        break;

                    // The throttle states also go through SetState, so they do not replace
                    // UserStop or InitialStopped either.
                    case GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_ThrottleExceeded:
                        this.SetState(StateType.ThrottleExceeded);
                        this.UpdateRequestStatusAfterMscStatusChanged(RequestStatusType.ThrottleExceeded);
                        break;

                    case GALSATO.MarketServer.MSASubscriber.MSAMarketService_Contrib.ContributionServiceStatus.ContribStatus_ThrottleWarning:
                        this.SetState(StateType.ThrottleWarning);
                        this.UpdateRequestStatusAfterMscStatusChanged(RequestStatusType.ThrottleWarning);
                        break;
                }

                // With the initial-stop setting, the first move to Available becomes
                // InitialStopped, which only UserTriggerdStart leaves. Example: m_initialStopped
                // is true, the state is Unavailable and Online arrives. SetState gives Available
                // and then InitialStopped, and two state events fire.
                if (m_initialStopped && this.m_state == StateType.Available)
                {
                    this.SetState(StateType.InitialStopped);
                }
            }

            // Called even when the status repeats, so every report refreshes the throttle counters
            // sent to listeners.
            ProcessContributionCreditInformation();
        }

        /// <summary>
        /// Keeps UserStop visible on the requests while the user has stopped contributions.
        /// </summary>
        private void UpdateRequestStatusAfterMscStatusChanged(RequestStatusType newStatus)
        {
            if (this.m_state != StateType.UserStop)
            {
                this.UpdateRequestStatusForAllRequests(newStatus);
            }
        }

        /// <summary>
        /// The one guarded state change. It refuses to leave UserStop and InitialStopped and skips
        /// unchanged states, so the state event fires only for real changes. Direct assignments
        /// elsewhere bypass this guard.
        /// </summary>
        private void SetState(StateType newState)
        {
            if (this.m_state != StateType.UserStop && this.m_state != StateType.InitialStopped && this.m_state != newState)
            {
                this.m_state = newState;
                this.FireCoreStateChangedEvent();
            }
        }

        /// <summary>
        /// Reads the service's global throttle counters and passes them on unchanged in a throttle
        /// event.
        /// </summary>
        private void ProcessContributionCreditInformation()
        {
            int minCredits = this.Service.MyGlobalThrottle.MinCredits;
            int initialCredits = this.Service.MyGlobalThrottle.InitialCredits;
            int currentCredits = this.Service.MyGlobalThrottle.CurrentCredits;

            this.FireCoreThrottleEvent(minCredits, initialCredits, currentCredits);
        }

        /// <summary>
        /// Records activity for the request and then sets a status that matches m_state. In
        /// ConfigHalt, InitialStopped and UserStop it also opens the session, so sending can start
        /// at once when the state returns to Available.
        /// </summary>
        private void UpdateRequestStateForNonProcessedRequests(string identifier, string exchange, UInt32 secType, string destination)
        {
            UpdateRequestStatistics(identifier, exchange, (int)secType, destination, RequestType.Quote);

            // This test stands on its own, so the else-if chain below still runs; in Initialising
            // none of its branches match.
            if (m_state == StateType.Initialising)
            {
                UpdateRequestStatusFromParameters(identifier, exchange, secType, destination, RequestStatusType.Initialising);
            }
            // Unavailable, StoppedDueProcessingError and ThrottleExceeded only set a status; no
            // session is opened.
            if (m_state == StateType.Unavailable)
            {
                UpdateRequestStatusFromParameters(identifier, exchange, secType, destination, RequestStatusType.ServiceNotAvaiable);
            }
            else if (m_state == StateType.ConfigHalt)
            {
                // CreateNewQuoteContributionRequest is keyed, so a repeated call reuses the
                // session that is already open.
                CreateNewQuoteContributionRequest(identifier, exchange, secType, destination);
                UpdateRequestStatusFromParameters(identifier, exchange, secType, destination, RequestStatusType.ConfigHalt);
            }
            else if (m_state == StateType.InitialStopped)
            {
                CreateNewQuoteContributionRequest(identifier, exchange, secType, destination);
                UpdateRequestStatusFromParameters(identifier, exchange, secType, destination, RequestStatusType.InitialStopped);
            }
            else if (m_state == StateType.StoppedDueProcessingError)
            {
                UpdateRequestStatusFromParameters(identifier, exchange, secType, destination, RequestStatusType.StoppedDueProcessingError);
            }
            else if (m_state == StateType.UserStop)
            {
                CreateNewQuoteContributionRequest(identifier, exchange, secType, destination);
                UpdateRequestStatusFromParameters(identifier, exchange, secType, destination, RequestStatusType.UserStop);
            }
            else if (m_state == StateType.ThrottleExceeded)
            {
                UpdateRequestStatusFromParameters(identifier, exchange, secType, destination, RequestStatusType.ThrottleExceeded);
            }
        }

        #endregion market server events

        #region quotes

        /// <summary>
        /// Sends one quote update or recap and returns the result. Data is sent only in Available
        /// or ThrottleWarning. In that case the session is opened if needed, the values are
        /// converted and checked against field metadata, and the fail reaction decides whether
        /// errors stop all processing. The data set then goes out with ctype=R for a recap and
        /// ctype=U otherwise. In other states the request is queued or given a stop status, and
        /// Unknown is returned.
        /// </summary>
        internal ContributionQuoteResultType ContributeQuote
            (string instrument, string exchange, UInt32 secType, string destination
            , string[] fieldIds, object[] values, int precision, bool recap)
        {
            //switch to ui thread
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                // A blocking Invoke runs the method again on the UI thread and hands its result
                // back to the calling thread.
                return (ContributionQuoteResultType)UiThreadHelper.Instance.Invoke(new ContributeQuoteDelegate(this.ContributeQuote)
                    , instrument, exchange, secType, destination, fieldIds, values, precision, recap);
            }

            ContributionQuoteResultType result = ContributionQuoteResultType.Unknown;

            if (Service != null)
            {
                if (m_state == StateType.Available || m_state == StateType.ThrottleWarning)
                {
                    string key = ContributionRequest.GetKey(instrument, exchange, secType, destination);
                    // Reuses the open session for this key or asks the server for a new one.
                    // Returns null when the server gave no request id.
                    ContributionRequest request = CreateNewQuoteContributionRequest(instrument, exchange, secType, destination);

                    if (request != null)
                    {
                        bool success = false;
                        string contributionValue = string.Empty;

                        FastFieldDataSet fastFieldDataSet = new FastFieldDataSet();
                        fastFieldDataSet.Permission = new galsatoSelectorPermission("0");

                        if (m_isQuoteLoggingEnabled)
                        {
                            // A fresh builder for each quote; ProcessQuoteValues appends to this
                            // same instance.
                            m_quoteLogLine = new StringBuilder();
                            m_quoteLogLine.Append(instrument);
                            m_quoteLogLine.Append(";");
                            m_quoteLogLine.Append(exchange);
                            m_quoteLogLine.Append(";");
                            m_quoteLogLine.Append(secType);
                            m_quoteLogLine.Append(";");
                            m_quoteLogLine.Append(destination);
                            m_quoteLogLine.Append(";");
                            m_quoteLogLine.Append(recap);
                            m_quoteLogLine.Append(";");
                        }
                        bool fieldDataSetError = false;

                        int countErrors = 0;
                        bool singleValueError = false;
                        // countErrors counts metadata type mismatches, and fieldDataSetError is
                        // set when AddField fails or throws. A failed conversion only leaves that
                        // field out of the data set.
                        ProcessQuoteValues(instrument, fieldIds, values, precision, ref success, ref contributionValue, fastFieldDataSet
                            , ref countErrors, ref fieldDataSetError);

                        // Worked cases. With StopOnAnyError, one type mismatch stops processing at
                        // the first branch. With IgnoreSingleFieldErrors, one mismatch passes all
                        // three checks and the remaining fields are sent. With
                        // IgnoreInstrumentFieldErrors, one mismatch is stopped by the first
                        // branch. A failed AddField under IgnoreInstrumentFieldErrors does not
                        // stop processing, but nothing is sent, because sending also requires no
                        // fieldDataSetError.
                        bool doContribute = true;

                        // fieldDataSetError is filled by ProcessQuoteValues. This branch runs
                        // when a type error occurred without a data set error and the reaction
                        // is not IgnoreSingleFieldErrors. The branch that follows handles a
                        // data set error.
                        if (countErrors > 0 && !fieldDataSetError && m_failReaction != FailReactionType.IgnoreSingleFieldErrors)
                        {
                            doContribute = false;
                            // Assigned directly, so the stop holds until UserTriggerdStart. Later
                            // quotes take the queued path at the end of this method.
                            m_state = StateType.StoppedDueProcessingError;
                            FireCoreProcessingEvent(m_state, FailType.SingleValueProcessingError, "Instrument '" + instrument + "' contains invalid fields.");
                            FireCoreStateChangedEvent();
                        }
                        else if (fieldDataSetError && m_failReaction != FailReactionType.IgnoreInstrumentFieldErrors)
                        {
                            m_state = StateType.StoppedDueProcessingError;
                            FireCoreProcessingEvent(m_state, FailType.InstrumentProcessingError, "Instrument '" + instrument + "' contains only invalid fields.");
                            FireCoreStateChangedEvent();
                            doContribute = false;
                        }
                        // The non-short-circuit | evaluates both operands. A failed AddField
                        // under StopOnAnyError is already stopped by the branch above.
                        if((countErrors > 0 | singleValueError) && m_failReaction == FailReactionType.StopOnAnyError)
                        {
                            m_state = StateType.StoppedDueProcessingError;
                            FireCoreStateChangedEvent();
                            doContribute = false;
                        }

                        if (m_isQuoteLoggingEnabled)
                        {
                            m_quoteLogLine.Append(";").Append("CanContribute: " + doContribute.ToString());
                        }
                        // A data set with a failed field is never sent, even when the fail
                        // reaction lets processing continue.
                        if (doContribute && !fieldDataSetError)
                        {
                            string contributeType = string.Empty;
                            if (recap)
                            {
                                contributeType = "ctype=R";
                            }
                            else
                            {
                                contributeType = "ctype=U";
                            }

                            try
                            {
                                // do contribution
                                ContributionRequestID contributionRequest = Service.ContributeOnSession(request.RequestId, fastFieldDataSet, contributeType);
                                // The data is handed to the server before this check. Success is
                                // reported only when the server has announced this request as
                                // available and returned a contribution id.
                                if (m_requestStatusAvailable.ContainsKey(request.RequestId.Request))
                                {
                                    if (contributionRequest != null)
                                    {
                                        result = ContributionQuoteResultType.Success;

                                        // Under Available the request status becomes Ok. Under
                                        // ThrottleWarning it is left as it was.
                                        if (m_state == StateType.Available)
                                        {
                                            UpdateRequestStatusFromParameters(instrument, exchange, secType, destination, RequestStatusType.Ok);
                                        }
                                        else if (m_state == StateType.ThrottleExceeded)
                                        {
                                            UpdateRequestStatusFromParameters(instrument, exchange, secType, destination, RequestStatusType.ThrottleWarning);
                                        }
                                        UpdateRequestStatistics(instrument, exchange, (int)secType, destination, RequestType.Quote);                                     
                                    }
                                }
                                else
                                {
                                    // Marking the request Requested also keeps
                                    // ProcessNotActiveInstruments from deleting it on timeout.
                                    result = ContributionQuoteResultType.RequestNotAvailable;
                                    UpdateRequestStatusFromParameters(instrument, exchange, secType, destination, enumRequestStatus.Requested);
                                }
                            }
                            catch (Exception ex)
                            {
                                // If ContributeOnSession throws, all contributions stop and the
                                // result stays Unknown.
                                m_state = StateType.StoppedDueProcessingError;
                                FireCoreProcessingEvent(StateType.StoppedDueProcessingError, FailType.QuoteRequestContributeOnSessionError, "Contribution: ContributeOnSession catchs: " + ex.ToString());
                                FireCoreStateChangedEvent();
                            }
                        }
                        if (m_isQuoteLoggingEnabled)
                        {
                            QuoteLogger.Logger.Info(m_quoteLogLine.ToString() + ";State:" + m_state + ";Retc:" + result);
                        }
                        return result;
                    }
                    else
                    {
                        Trace.WriteLine("Could not create QuoteContributionRequest");
                        return result;
                    }
                }
            }
            // Reached only when the state did not allow sending, because both branches above
            // return. A request that was never opened is queued lazily, and then its status and
            // statistics are updated.
            if (Service != null)
            {
                string key = ContributionRequest.GetKey(instrument, exchange, secType, destination);
                // This checks m_requests, not the lazy dictionary; AddLazyQuoteRequest ignores a
                // key that is already queued.
                if (!m_requests.ContainsKey(key))
                {
                    AddLazyQuoteRequest(instrument, exchange, secType, destination);
                }
                this.UpdateRequestStateForNonProcessedRequests(instrument, exchange, secType, destination);
            }
            return result;
        }

        // creates quote contributions also again if old ones has been ended due broken connection etc.
        private ContributionRequest CreateNewQuoteContributionRequest(string instrument, string exchange, UInt32 secType, string destination)
        {
            // 1) check if request with info in parameters as well as destination already exist
            ContributionRequest requestQuote = null;
            // A session is opened only for a key not yet in m_requests, so repeated calls for the
            // same four values share one session. A failed open is not stored and is tried again
            // on the next call.
            string key = ContributionRequest.GetKey(instrument, exchange, secType, destination);
            if (!this.m_requests.TryGetValue(key, out requestQuote))
            {
                // 2) create contribution request
                requestQuote = CreateQuoteContributionRequest(instrument, exchange, secType, destination);
                if (requestQuote != null)
                {
                    this.m_requests.Add(requestQuote.Key, requestQuote);
                }
            }
            return requestQuote;
        }

        /// <summary>
        /// Asks the server for a quote session and registers it. For destination "D1" and security
        /// type 5 the parameters read "fmt=quote,dest=D1,fieldmap=galsato;sectype=5". Exceptions
        /// from the server are traced and give null.
        /// </summary>
        private ContributionRequest CreateQuoteContributionRequest(string instrument, string exchange, UInt32 secType, string destination)
        {
            ContributionRequest request = null;

            if (Service != null)
            {
                string parameters = "fmt=quote";
                parameters += ",";
                parameters += "dest=" + destination;
                parameters += ",";
                parameters += "fieldmap=galsato";
                parameters += ";";
                // "##0" writes the number without leading zeros but with at least one digit, so 0
                // gives "0" and 123 gives "123".
                parameters += "sectype=" + secType.ToString("##0");

                MarketServerRequestID mscRequest = null;
                try
                {
                    mscRequest = Service.RequestContributionSession(instrument, exchange, parameters);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }
                if (mscRequest != null)
                {
                    request = this.CreateAndStoreContributionRequest(instrument, exchange, secType, destination, parameters, ContributionRequest.RequestType.Quote, mscRequest);             
                }
            }
            return request;
        }

        /// <summary>
        /// The key is built with LazyContributionRequest.GetKey; queueing the same key a second
        /// time keeps the first entry.
        /// </summary>
        private void AddLazyQuoteRequest(string instrument, string exchange, UInt32 secType, string destination)
        {
            string key = LazyContributionRequest.GetKey(instrument, exchange, secType, destination);
            LazyContributionRequest lazyRequest = new LazyContributionRequest(instrument, exchange, secType, destination);
            if (!m_lazyQuoteRequests.ContainsKey(key))
            {
                m_lazyQuoteRequests.Add(key, lazyRequest);
            }
        }

        /// <summary>
        /// Opens each queued quote request. Requests that fail to open are dropped with the rest
        /// when the dictionary is cleared.
        /// </summary>
        private void ProcessLazyQuoteRequests()
        {
            try
            {
                // Loops over a copy of the values, so the dictionary is not enumerated directly
                // while requests are opened.
                foreach (LazyContributionRequest lazySession in new List<LazyContributionRequest>(m_lazyQuoteRequests.Values))
                {
                    this.CreateNewQuoteContributionRequest(lazySession.Instrument, lazySession.Exchange, lazySession.SecType, lazySession.Destination);
                }
                m_lazyQuoteRequests.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Converts each non-null value that has a non-empty field id to text and adds it to fields
        /// under the numeric field id. fieldIds needs at least as many entries as values.
        /// contributionValue carries the last converted text back to the caller and into the log.
        /// </summary>
        private void ProcessQuoteValues(string instrument, string[] fieldIds, object[] values, int precision
            , ref bool success, ref string contributionValue, FastFieldDataSet fields
            , ref int countErrors, ref bool fieldDataSetError)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != null)
                {
                    if (!string.IsNullOrEmpty(fieldIds[i]))
                    {
                        bool error = false;
                        // Metadata is looked up by the field id string in the field server's
                        // cache; its DataType drives the checks below.
                        MarketManager.Data.Fields.FieldMetaData fmd = m_dataCore.FieldServer.FieldCache.MetaData[fieldIds[i]];

                        Type valueType = null;
                        // Only double, int, long and string values get a valueType; a value of any
                        // other type leaves it null.
                        if (values[i] is double || values[i] is int || values[i] is long || values[i] is string)
                        {
                            valueType = values[i].GetType();
                        }
                        
                        string errorStr = "";
                        // Double, Time and Date fields accept only doubles, and int or long values
                        // are accepted only by Int fields. A string, or a value of another type,
                        // passes into any field other than Double, Time and Date.
                        if (fmd.DataType == MarketManager.Data.Fields.FieldDataType.Double
                            && valueType != typeof(double))
                        {
                            error = true;                            
                        }

                        if (fmd.DataType == MarketManager.Data.Fields.FieldDataType.Time
                            && valueType != typeof(double))
                        {
                            error = true;
                        }

                        if (fmd.DataType == MarketManager.Data.Fields.FieldDataType.Date 
                            && valueType != typeof(double))
                        {
                            error = true;
                        }

                        if (valueType == typeof(int) && fmd.DataType != MarketManager.Data.Fields.FieldDataType.Int)
                        {
                            error = true;
                        }

                        if (valueType == typeof(long) && fmd.DataType != MarketManager.Data.Fields.FieldDataType.Int)
                        {
                            error = true;
                        }

                        if (error)
                        {
                            // The received type is taken from the value itself, because valueType
                            // is null for unrecognised types such as bool.
                            errorStr = "ValueTypeError > Expected: " + fmd.DataType.ToString() + ", Received: " + values[i].GetType().ToString();
                        }

                        // A type mismatch is counted in countErrors. A conversion below that
                        // throws sets error without being counted.
                        if (!error)
                        {
                            if (valueType == typeof(double))
                            {
                                if (fmd.DataType == MarketManager.Data.Fields.FieldDataType.Double)
                                {
                                    try
                                    {
                                        // Math.Round uses banker's rounding by default, so 0.125
                                        // at precision 2 gives 0.12. A precision below 0 or above
                                        // 15 makes Round throw, and the field is left out.
                                        double roundedValue = System.Math.Round((double)values[i], precision);
                                        // Precision 9 to 15 rounds to that many digits but formats
                                        // with m_doubleFormatN. With the plain "N" default and
                                        // en-US, that prints two decimals.
                                        switch (precision)
                                        {
                                            case 0:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN0, m_ciNumber);
                                                break;
                                            case 1:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN1, m_ciNumber);
                                                break;
                                            case 2:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN2, m_ciNumber);
                                                break;
                                            case 3:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN3, m_ciNumber);
                                                break;
                                            case 4:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN4, m_ciNumber);
                                                break;
                                            case 5:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN5, m_ciNumber);
                                                break;
                                            case 6:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN6, m_ciNumber);
                                                break;
                                            case 7:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN7, m_ciNumber);
                                                break;
                                            case 8:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN8, m_ciNumber);
                                                break;
                                            default:
                                                contributionValue = roundedValue.ToString(m_doubleFormatN, m_ciNumber);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        error = true;
                                        Trace.WriteLine(ex);
                                    }
                                }
                                else if (fmd.DataType == MarketManager.Data.Fields.FieldDataType.Date)
                                {
                                    try
                                    {
                                        // The double is read as an OLE Automation date: its whole
                                        // part counts days and its fractional part is the time of
                                        // day. A value outside the valid range throws, and the
                                        // field is left out.
                                        DateTime dateTimeValue = DateTime.FromOADate((Double)values[i]);
                                        contributionValue = dateTimeValue.ToString(m_dateFormat, m_ciDate);
                                    }
                                    catch (Exception ex)
                                    {
                                        error = true;
                                        Trace.WriteLine(ex);
                                    }
                                }
                                else if (fmd.DataType == MarketManager.Data.Fields.FieldDataType.Time)
                                {
                                    try
                                    {
                                        // Only the time of day is written: 0.75 is 18:00 and
                                        // becomes "06:00:00" under the default "hh:mm:ss".
                                        DateTime dateTimeValue = DateTime.FromOADate((Double)values[i]);
                                        contributionValue = dateTimeValue.ToString(m_timeFormat, m_ciTime);
                                    }
                                    catch (Exception ex)
                                    {
                                        error = true;
                                        Trace.WriteLine(ex);
                                    }
                                }
                                
                            }
                            else if (valueType == typeof(int))
                            {
                                try
                                {
                                    // Int and long values use the number culture but no format
                                    // string, so no group separators appear: 12345 stays "12345".
                                    contributionValue = ((int)values[i]).ToString(m_ciNumber);
                                }
                                catch (Exception ex)
                                {
                                    error = true;
                                    Trace.WriteLine(ex);
                                }
                            }
                            else if (valueType == typeof(long))
                            {
                                try
                                {
                                    contributionValue = ((long)values[i]).ToString(m_ciNumber);
                                }
                                catch (Exception ex)
                                {
                                    error = true;
                                    Trace.WriteLine(ex);
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Strings are sent as they are.
                                    contributionValue = values[i].ToString();
                                }
                                catch (Exception ex)
                                {
                                    error = true;
                                    Trace.WriteLine(ex);
                                }
                            }
                        }
                        else
                        {
                            countErrors++;
                        }

                        // Only fields without errors reach the data set. The field id must parse
                        // as an integer, so an id like "BID" throws, is traced and sets
                        // fieldDataSetError.
                        if (!error)
                        {                          
                            try
                            {
                                success = fields.AddField(Int32.Parse(fieldIds[i]), contributionValue);
                                if (!success)
                                {
                                    fieldDataSetError = true;                             
                                }
                            }
                            catch (Exception ex)
                            {
                                error = true;
                                fieldDataSetError = true;
                                Trace.WriteLine(ex);
                            }
                        }

                        // Failed fields are logged too, with the type error text; for a failed
                        // conversion errorStr is empty.
                        if (m_isQuoteLoggingEnabled)
                        {
                            m_quoteLogLine.Append("[");
                            m_quoteLogLine.Append(fieldIds[i]);
                            m_quoteLogLine.Append(";");
                            m_quoteLogLine.Append(contributionValue);
                            if (error)
                            {
                                m_quoteLogLine.Append(";");
                                m_quoteLogLine.Append(errorStr);
                            }
                            m_quoteLogLine.Append("]");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends a session: releases its server request, removes it from m_requests and records why.
        /// The request stays in the status lookup maps, so its Delete or NoUpdate status can still
        /// be read. Unknown keys are ignored. An exception from Release is traced and leaves the
        /// entry in m_requests.
        /// </summary>
        internal void DeleteRequest(string instrument, string exchange, UInt32 secType, string destination, RequestDeletionReasonType deleteType)
        {
            //switch to ui thread
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                UiThreadHelper.Instance.Invoke(new DeleteRequestDelegate(this.DeleteRequest)
                    , instrument, exchange, secType, destination, deleteType);
                return;
            }
            string key = ContributionRequest.GetKey(instrument, exchange, secType, destination);
            ContributionRequest request = null;
            if (m_requests.TryGetValue(key, out request))
            {
                try
                {
                    // Removed first, so ContributeQuote treats the request as unavailable even if
                    // Release throws.
                    this.m_requestStatusAvailable.Remove(request.RequestId.Request);
                    Service.Release(request.RequestId);
                    m_requests.Remove(key);
                    // Any other deletion reason leaves the status unchanged.
                    if (deleteType == RequestDeletionReasonType.Deleted)
                    {
                        UpdateRequestStatusFromParameters(instrument, exchange, secType, destination, RequestStatusType.Delete);
                    }
                    else if (deleteType == RequestDeletionReasonType.NoActivity)
                    {
                        UpdateRequestStatusFromParameters(instrument, exchange, secType, destination, RequestStatusType.NoUpdate);
                    }
                    Trace.WriteLine("Contribution: Delete contribution for " + instrument + "." + exchange);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            }
        }

        #endregion quotes

        #region pages

        /// <summary>
        /// Sends one page on the caller's thread. In Available or ThrottleWarning only
        /// PageType.REUTERS pages are built: the column-0 cells become rows ROW0, ROW1 and so on,
        /// each padded to the row length. After every call with a service, the lazy queue and the
        /// status update at the end run as well.
        /// </summary>
        internal bool ContributePage(string identifier, string exchange, string destination, List<PageCell> cells, PageType pageType, bool recap)
        {
            bool success = false;

            if (Service != null)
            {
                if (this.m_state == StateType.Available || this.m_state == StateType.ThrottleWarning)
                {
                    string key = ContributionRequest.GetKey(identifier, exchange, PageSecType, destination);
                    ContributionRequest request = null;
                    // m_requests is checked here first, and CreateNewPageContributionRequest
                    // repeats the same check.
                    if (!m_requests.TryGetValue(key, out request))
                    {
                        request = this.CreateNewPageContributionRequest(identifier, exchange, destination, pageType);
                    }

                    if (request != null)
                    {
                        FastFieldDataSet fastFieldDataSet = new FastFieldDataSet();                     
                        fastFieldDataSet.Permission = new galsatoSelectorPermission("0");

                        // For any other page type success stays false and nothing is sent.
                        if (pageType == PageType.REUTERS)
                        {
                            int rowId = 0;
                            string rowNumber = "ROW";
                            SortedDictionary<int, PageCell> pageCells = new SortedDictionary<int, PageCell>();
                            // Only column 0 carries row text; cells in other columns are ignored.
                            // SortedDictionary orders the rows by number, and a second cell for
                            // the same row is traced and skipped.
                            foreach (PageCell cell in cells)
                            {
                                if (cell.Column == 0)
                                {
                                    if (!pageCells.ContainsKey(cell.Row))
                                    {
                                        pageCells.Add(cell.Row, cell);
                                        rowId++;
                                    }
                                    else
                                    {
                                        System.Diagnostics.Trace.WriteLine("Impossible case in reuters page processing: duplicate row-id detected");
                                    }
                                }
                            }

                            // A recap sends the whole page: every row from 0 to m_rtrRows - 1 that
                            // has no cell gets a single space, which is later padded to a blank
                            // row. With 25 rows and cells for rows 0 and 3, rows 1, 2 and 4 to 24
                            // are added.
                            if (recap)
                            {
                                // add null rows because of recap
                                for (int i = 0; i < m_rtrRows; i++)
                                {
                                    if (!pageCells.ContainsKey(i))
                                    {
                                        pageCells.Add(i, new PageCell(i, 0, " "));
                                    }
                                }
                            }

                            if (m_isPageLoggingEnabled)
                            {
                                PageLogger.Logger.Info("");
                                PageLogger.Logger.Info("");
                                PageLogger.Logger.Info("Contribute page...");
                                PageLogger.Logger.Info("");
                                PageLogger.Logger.Info("PAGEID:  " + identifier);
                                PageLogger.Logger.Info("Exchange:    " + exchange);
                                PageLogger.Logger.Info("PageType:    " + pageType.ToString());
                                PageLogger.Logger.Info("Destination: " + destination);
                                PageLogger.Logger.Info("Recap:       " + recap.ToString());
                                PageLogger.Logger.Info("");
                            }

                            // Rows are added in row order. Rows at or above m_rtrRows that came in
                            // with the cells are still sent.
                            foreach (PageCell cell in pageCells.Values)
                            {
                                string rowValue = cell.Value.ToString();
                                if (rowValue.Length > m_rtrRowLength)
                                {
                                    rowValue = rowValue.Substring(0, m_rtrRowLength - 1);
                                }
                                else
                                {
                                    // With the default length of 80, a 10-character row is padded
                                    // with 70 spaces.
                                    rowValue = rowValue.PadRight(m_rtrRowLength, ' ');
                                }
                                // The field name is "ROW" followed by the row number, for example
                                // "ROW7".
                                string contributeName = rowNumber + cell.Row;

                                if (m_isPageLoggingEnabled)
                                {
                                    PageLogger.Logger.Info(contributeName + " : " + rowValue);
                                }

                                fastFieldDataSet.AddField(contributeName, rowValue);
                            }

                            success = true;
                        }

                        if (success)
                        {
                            string contributeType = string.Empty;

                            if (recap)
                            {
                                contributeType = "ctype=R";
                            }
                            else
                            {
                                contributeType = "ctype=U";
                            }

                            // An empty data set, for example an update without column-0 cells, is
                            // not sent and is only traced.
                            if (fastFieldDataSet.DataLength > 0)
                            {
                                // do contribution
                                ContributionRequestID contributionRequest = Service.ContributeOnSession(request.RequestId, fastFieldDataSet, contributeType);
                                // Without a contribution id the page is neither logged as
                                // contributed nor counted in the statistics.
                                if (contributionRequest != null)
                                {
                                    if (m_isPageLoggingEnabled)
                                    {
                                        PageLogger.Logger.Info("Page: " + identifier + " successfull contributed.");
                                    }
                                    success = true;
                                    UpdateRequestStatistics(identifier, exchange, (int)PageSecType, destination, RequestType.Page);
                                }
                            }
                            else
                            {
                                Trace.WriteLine("No changes for page: " + identifier);
                            }
                            // success is true once the page was built, whether or not anything was
                            // sent.
                            success = true;
                        }
                    }
                    else
                    {
                        Trace.WriteLine("Could not create PageContributionRequest");
                    }
                }
            }
            // Runs after every call with a service, including successful ones, because nothing
            // above returns early. In Available and ThrottleWarning only the statistics are
            // touched.
            if (Service != null)
            {
                string key = ContributionRequest.GetKey(identifier, exchange, PageSecType, destination);
                if (!m_requests.ContainsKey(key))
                {
                    this.AddLazyPageRequest(identifier, exchange, destination, pageType);
                }
                this.UpdateRequestStateForNonProcessedRequests(identifier, exchange, PageSecType, destination);
            }
            return success;
        }

        // creates page contributions also again if old ones has been ended due broken connection etc.
        private ContributionRequest CreateNewPageContributionRequest(string instrument, string exchange, string destination, PageType pageType)
        {
            // 1) check if request with info in parameters as well as destination already exist
            ContributionRequest requestPage = null;
            // The same keyed reuse as for quotes, with PageSecType as the security type.
            string key = ContributionRequest.GetKey(instrument, exchange, PageSecType, destination);
            if (!this.m_requests.TryGetValue(key, out requestPage))
            {
                // 2) create contribution request
                requestPage = CreatePageContributioneRequest(instrument, exchange, destination, pageType);
                if (requestPage != null)
                {
                    this.m_requests.Add(requestPage.Key, requestPage);
                }
            }
            return requestPage;
        }

        /// <summary>
        /// Asks the server for a page session. For PageType.REUTERS, destination "D1" and default
        /// settings, the parameters read "fmt=rtrpage,dest=D1,fieldmap=galsato". Returns null when
        /// the service is missing, the server throws or no request id comes back.
        /// </summary>
        private ContributionRequest CreatePageContributioneRequest(string identifier, string exchange, string destination, PageType pageType)
        {
            ContributionRequest request = null;

            if (Service != null)
            {
                string parameters = string.Empty;
                if (pageType == PageType.REUTERS)
                {
                    parameters = "fmt=" + m_rtrPageIdentifier;
                }
                else if (pageType == PageType.GALSATO)
                {
                    parameters = "fmt=" + m_galsatoPageIdentifier;
                }
                // If the page type is neither REUTERS nor GALSATO, the parameter string starts with a
                // comma and has no fmt entry.
                parameters += ",";
                parameters += "dest=" + destination;
                parameters += ",";
                parameters += "fieldmap=galsato";

                MarketServerRequestID mscRequest = null;
                try
                {
                    mscRequest = Service.RequestContributionSession(identifier, exchange, parameters);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }

                if (mscRequest != null)
                {
                   request = this.CreateAndStoreContributionRequest(identifier, exchange, PageSecType, destination, parameters, ContributionRequest.RequestType.Page, mscRequest);

                    return request;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Queued under the key built with PageSecType. The page type is kept so that the session
        /// can later be opened with the right fmt.
        /// </summary>
        private void AddLazyPageRequest(string instrument, string exchange, string destination, PageType pageType)
        {
            string key = LazyContributionRequest.GetKey(instrument, exchange, PageSecType, destination);
            LazyPageContributionRequest lazyRequest = new LazyPageContributionRequest(instrument, exchange, destination, pageType);
            if (!m_lazyPageRequests.ContainsKey(key))
            {
                m_lazyPageRequests.Add(key, lazyRequest);
            }
        }

        /// <summary>
        /// The page counterpart of ProcessLazyQuoteRequests; ProcessContributionSystemStatus and
        /// UserTriggerdStart call it before the quote version.
        /// </summary>
        private void ProcessLazyPageRequests()
        {
            try
            {
                foreach (LazyPageContributionRequest lazyRequest in new List<LazyPageContributionRequest>(m_lazyPageRequests.Values))
                {
                    this.CreateNewPageContributionRequest(lazyRequest.Instrument, lazyRequest.Exchange, lazyRequest.Destination, lazyRequest.PageType);
                }
                m_lazyPageRequests.Clear();
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Wraps the server request in a ContributionRequest whose first status is the server's
        /// translated status, and registers it in both lookup maps. An id or key that is already
        /// present keeps its existing entry.
        /// </summary>
        private ContributionRequest CreateAndStoreContributionRequest(string instrument, string exchange, UInt32 secType, string destination, string parameters, ContributionRequest.RequestType requestType, MarketServerRequestID requestId)
        {
            ContributionRequest request = new ContributionRequest(instrument, exchange, secType, destination, parameters, requestType, requestId, TranslateMscRequestStatus(requestId.RequestStatus));

            if (!this.m_mscRequest2ContributionRequest.ContainsKey(requestId.Request))
            {
                this.m_mscRequest2ContributionRequest.Add(requestId.Request, request);
            }
            if (!this.m_ContributionRequestKey2ContributionRequest.ContainsKey(request.Key))
            {
                this.m_ContributionRequestKey2ContributionRequest.Add(request.Key, request);
            }

            return request;
        }

        #endregion pages

        #region settings
        ///<summary>
        ///<para>Applies the given contribution core settings initilaizing the underlying service
        ///and the given contribution logging settings initialzing internal processing mechanism. </para>
        ///</summary>
        public void ApplySettings(string configName, ContributionSettings.SettingsRow settings, ContributionSettings.FailReactionRow failReaction)
        {
            // Runs on the UI thread. While Available, contributions are paused as ConfigHalt
            // during the update and resumed afterwards; other states are kept. An invalid locale
            // name falls back to en-US and raises a configuration event.
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                UiThreadHelper.Instance.Invoke(new ApplySettingsDelegate(this.ApplySettings), new object[] { configName, settings, failReaction });
                return;
            }

            if (m_state == StateType.Available)
            {
                m_state = StateType.ConfigHalt;
                FireCoreProcessingEvent(m_state, FailType.NotApplicable, "Core processing paused due configuration change");
            }

            // Takes effect at the next status change to Available; it does not stop the current
            // state by itself.
            m_initialStopped = settings.InitialStopped;
            
            //subsequent update
            IsQuoteLoggingEnabled = settings.QuoteLogging;
            IsPageLoggingEnabled = settings.PageLogging;
            IsChainLoggingEnabled = settings.ChainLogging;

            // useUserOverride false ignores local user changes to the culture, so the formats
            // depend only on the locale name. A name the runtime does not know throws and is
            // replaced by m_fallBackCulture.
            try
            {
                m_ciDate = new System.Globalization.CultureInfo(settings.DateLocale, false);
            }
            catch
            {
                m_ciDate = m_fallBackCulture;
                FireCoreConfigurationEvent(configName, CoreConfigurationEventArgs.ConfigurationField.DateCulture, "'" + settings.DateLocale + "' is not a valid CultureInfo name." + Environment.NewLine + " Use default culture: " + m_fallBackCulture.Name + ".");
            }

            try
            {
                m_ciTime = new System.Globalization.CultureInfo(settings.TimeLocale, false);
            }
            catch
            {
                m_ciTime = m_fallBackCulture;
                FireCoreConfigurationEvent(configName, CoreConfigurationEventArgs.ConfigurationField.TimeCulture, "'" + settings.TimeLocale + "' is not a valid CultureInfo name." + Environment.NewLine + " Use default culture: " + m_fallBackCulture.Name + ".");
            }
            
            try
            {
                m_ciNumber = new System.Globalization.CultureInfo(settings.NumberLocale, false);
            }
            catch
            {
                m_ciNumber = m_fallBackCulture;
                FireCoreConfigurationEvent(configName, CoreConfigurationEventArgs.ConfigurationField.NumberCulture, "'" + settings.NumberLocale + "' is not a valid CultureInfo name." + Environment.NewLine + " Use default culture: " + m_fallBackCulture.Name + ".");
            }
                  
            // Format strings are used as given. An invalid one fails only when a double is
            // formatted, and ProcessQuoteValues then leaves that field out.
            m_doubleFormatN = settings.DefaultNumberFormat;
            m_doubleFormatN0 = settings.NumberFormat0;
            m_doubleFormatN1 = settings.NumberFormat1;
            m_doubleFormatN2 = settings.NumberFormat2;
            m_doubleFormatN3 = settings.NumberFormat3;
            m_doubleFormatN4 = settings.NumberFormat4;
            m_doubleFormatN5 = settings.NumberFormat5;
            m_doubleFormatN6 = settings.NumberFormat6;
            m_doubleFormatN7 = settings.NumberFormat7;
            m_doubleFormatN8 = settings.NumberFormat8;

            m_dateFormat = settings.DateFormat;
            m_timeFormat = settings.TimeFormat;

            m_rtrPageIdentifier = settings.RTRPageIdentifier;
            m_galsatoPageIdentifier = settings.GALSATOPageIdentifier;

            // The new row count and row length apply from the next page contributed.
            m_rtrRows = settings.RTRPageRows;
            m_rtrRowLength = settings.RTRRowLength;


            // The flags are checked in this order, so the first one set wins. When no flag is set,
            // the previous fail reaction stays.
            if (failReaction.StopOnAnyError)
            {
                m_failReaction = FailReactionType.StopOnAnyError;
            }
            else if (failReaction.IgnoreSingleFieldErrors)
            {
                m_failReaction = FailReactionType.IgnoreSingleFieldErrors;
            }
            else if (failReaction.IgnoreInstrumentFieldErrors)
            {
                m_failReaction = FailReactionType.IgnoreInstrumentFieldErrors;
            }

            // Resumes the processing that was paused as ConfigHalt.
            if (m_state == StateType.ConfigHalt)
            {
                m_state = StateType.Available;
                FireCoreProcessingEvent(m_state, FailType.NotApplicable, "Core processing continued due configuration change");
            }
            // initialize request check timer
            if (this.m_requestCheckTimer == null)
            {
                // The timer is created and subscribed once; later calls only restart it with the
                // new timeout.
                this.m_requestCheckTimer = new System.Timers.Timer();
                this.m_requestCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.m_requestCheckTimer_Elapsed);
            }
            // Disabling the timer before the interval and timeout change and enabling it
            // afterwards restarts the one-second countdown.
            this.m_requestCheckTimer.Enabled = false;
            this.m_requestCheckTimer.Interval = 1000.0d;
            // Seconds without activity after which ProcessNotActiveInstruments deletes a session.
            this.m_requestTimeoutInSeconds = settings.QuoteSessionTimeout;
            Logger.Instance.Info("Contribution: Set session timeout intervall to " + this.m_requestTimeoutInSeconds + " [s].");
            this.m_requestCheckTimer.Enabled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The timer is disabled while the check runs so that ticks
        /// cannot overlap, and the check itself runs on the UI thread through a blocking Invoke.
        /// </summary>
        private void m_requestCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.m_requestCheckTimer.Enabled = false;
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                UiThreadHelper.Instance.Invoke(new ProcessNotActiveInstrumentsDelegate(this.ProcessNotActiveInstruments));
            }
            else
            {
                ProcessNotActiveInstruments();
            }
            this.m_requestCheckTimer.Enabled = true;
        }
     
        /// <summary>
        /// Deletes sessions whose statistics were not updated within the timeout. With a timeout of
        /// 300 s, an entry last updated 301 s ago is collected and deleted, and one updated 299 s
        /// ago is kept.
        /// </summary>
        private void ProcessNotActiveInstruments()
        {
            DateTime timeoutTime = DateTime.Now.Subtract(new TimeSpan(0, 0, m_requestTimeoutInSeconds));
            List<ContributionRequestStatistic> toDelete = new List<ContributionRequestStatistic>(); 

            foreach (ContributionRequestStatistic stat in m_statistics.Values)
            {
                if (stat.LastUpdate < timeoutTime)
                {
                    toDelete.Add(stat);                    
                }
            }

            foreach (ContributionRequestStatistic stat in toDelete)
            {
                // do not delete already retrieved instruments
                RequestStatusType requestStatus = GetStatusForRequest(stat.Instrument, stat.Exchange, (UInt32)stat.SecType, stat.Destination);
                // NoUpdate is set by an earlier timeout deletion. Requested is set by
                // ContributeQuote when the server has not yet made the request available. Requests
                // with either status are not deleted.
                if (requestStatus != RequestStatusType.NoUpdate && requestStatus != RequestStatusType.Requested)
                {
                    this.DeleteRequest(stat.Instrument, stat.Exchange, (UInt32)stat.SecType, stat.Destination, RequestDeletionReasonType.NoActivity);
                }

                // DateTime.MaxValue keeps the entry out of every later check until
                // UpdateRequestStatistics sets a real time again.
                stat.LastUpdate = DateTime.MaxValue; //mark as deleted
            }
        }

        /// <summary>
        /// Records activity for an instrument. The entry is keyed by instrument name alone; its
        /// exchange, destination and type come from the first call.
        /// </summary>
        private void UpdateRequestStatistics(string instrument, string exchange, int secType
            , string destination, RequestType type)
        {
            ContributionRequestStatistic value = null;
            // The first call creates the entry with CountUpdates 0 and each later call adds one,
            // so three calls give 2.
            if (m_statistics.TryGetValue(instrument, out value))
            {
                value.LastUpdate = DateTime.Now;
                value.CountUpdates = value.CountUpdates + 1;
                value.RequestStatus = GetStatusForRequest(instrument, exchange, (UInt32)secType, destination);
            }
            else
            {
                // The new entry's status is read from the key map right after creation, so it is
                // Unknown only when no session exists for these values.
                value = new ContributionRequestStatistic()
                {
                    Destination = destination
                    ,SecType = secType
                    ,RequestStatus = RequestStatusType.Unknown
                    ,Instrument = instrument
                    ,Exchange = exchange
                    ,LastUpdate = DateTime.Now                    
                    ,Type = type
                    ,CountUpdates = 0
                };
                value.RequestStatus = GetStatusForRequest(instrument, exchange, (UInt32)secType, destination);
                m_statistics.Add(instrument, value);
            }
        }

        /// <summary>
        /// Refreshes the status of each stored quote entry and returns their Clone() results rather
        /// than the stored objects. The list is built on the UI thread and handed back through
        /// Invoke.
        /// </summary>
        internal List<ContributionRequestStatistic> GetQuoteStatistics()
        {
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                return UiThreadHelper.Instance.Invoke(new GetQuoteStatisticsDelegate(this.GetQuoteStatistics)) as List<ContributionRequestStatistic>;
            }

            List<ContributionRequestStatistic> quoteStatistics = new List<ContributionRequestStatistic>();
            
            foreach (ContributionRequestStatistic stat in m_statistics.Values)
            {
                if (stat.Type == RequestType.Quote)
                {
                    stat.RequestStatus = GetStatusForRequest(stat.Instrument, stat.Exchange, (UInt32)stat.SecType, stat.Destination);
                    quoteStatistics.Add((ContributionRequestStatistic)stat.Clone());
                }
            }
            return quoteStatistics;
        }

        /// <summary>
        /// The page counterpart of GetQuoteStatistics, keeping only entries of RequestType.Page.
        /// </summary>
        internal List<ContributionRequestStatistic> GetPageStatistics()
        {
            if (UiThreadHelper.Instance.InvokeRequired)
            {
                return UiThreadHelper.Instance.Invoke(new GetQuoteStatisticsDelegate(this.GetPageStatistics)) as List<ContributionRequestStatistic>;
            }

            List<ContributionRequestStatistic> pageStatistics = new List<ContributionRequestStatistic>();
            foreach (ContributionRequestStatistic stat in m_statistics.Values)
            {
                if (stat.Type == RequestType.Page)
                {
                    stat.RequestStatus = GetStatusForRequest(stat.Instrument, stat.Exchange, (UInt32)stat.SecType, stat.Destination);
                    pageStatistics.Add((ContributionRequestStatistic)stat.Clone());
                }
            }
            return pageStatistics;
        }

        #endregion settings
    }
}
