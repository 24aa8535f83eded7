/*
 * Owns the application's market-data connection and the servers built on it, and turns the API's
 * logon and session events into the LoginStatus and SessionStatus properties and their events. The
 * constructor prepares settings, permissions, the data context, the servers that need no
 * connection, and three one-shot timers. StartMarketServer configures and starts the API, then
 * creates a server for each recognised service. Logon and session answers arrive later through
 * MarketServerCore_OnSystemEvent, and the timers turn a missing answer into a timeout status.
 * StopMarketServer releases what StartMarketServer created, and Dispose releases the rest.
 */
using MarketManager.Data.DataLinking;
using MarketManager.Core;
using MarketManager.Core.Util.MscDataCore;
using MarketManager.Data.Advertisement;
using MarketManager.Data.Alert;
using MarketManager.Data.DataExchange.Dde;
using MarketManager.Data.DataLinking.Chaining;
using MarketManager.Data.Diagnostics;
using MarketManager.Data.Fields;
using MarketManager.Data.GenericServers;
using MarketManager.Data.MasterDataUser;
using MarketManager.Data.News;
using MarketManager.Data.Navigator;
using MarketManager.Data.Pages;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Data.Statistics;
using MarketManager.Data.Web;
using Lucene.Net.Documents;
using NDde;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;
using GALSATO.MarketServer.Subscriber;
using Timer = System.Timers.Timer;
using GALSATO.MarketServer.ProcessExplorer;

namespace MarketManager.Data
{
    /// <summary>
    /// Zentrale Instanz für die Verwaltung aller Datenzugriffe in MarketManager
    /// </summary>
    public partial class DataCore : IDisposable, IDataContextOwner
    {
        #region Member
        /// <summary>
        /// Always used through a cast to MarketServerAPI. StopMarketServer sets it to null, after
        /// which ReconnectSession and a further stop leave it alone.
        /// </summary>
        private GALSATO.MarketServer.MSASubscriber.MSAMarketServerAPI marketServer = new GALSATO.MarketServer.MSASubscriber.MSAMarketServerAPI();
        private InternalDataContext dataContext;
        private WebRequestServer webRequestServer;
        private ProcessExplorerForm marketServerConsole;
        private DiagnosticsForm diagnosticsForm;
        private DdeGateway ddeGateway;
        private MSAMarketService_SymbolSearch marketServerSymbolService;
        private MSAMarketService_Config marketServerConfig;
        private NotificationServer notificationServer;
        private MSAMarketService_Contrib marketServerContribService;
        /// <summary>
        /// Each of the three one-shot timers bounds one wait for an API answer: the logon answer
        /// after Start, the session answer after an accepted logon, and a renewed SessionAccepted
        /// after a session-server failover.
        /// </summary>
        private Timer msApiLogonTimer;
        private Timer msApiSessionTimer;
        private Timer msApiSessionServerFailoverTimer;
        private FieldServer fieldServer;
        private PageServer pageServer;
        private NewsServerBase newsServer;
        private SearchServer searchServer;
        private AlertServer alertServer;
        private NavigatorServer navigatorServer;
        private StatisticsServer statisticsServer;
        private AdvertisementServer advertisementServer;
        private TradingHoursHelper tradingHoursHelper;
        private ChainDataSeriesFactory chainDataSeriesFactory;
        private readonly DataContextManager dataContextManager;
        /// <summary>
        /// Starts as an empty instance so the master data property has a value before the first
        /// accepted logon.
        /// </summary>
        private GalsatoMasterData galsatoMasterData = new GalsatoMasterData();
        /// <summary>
        /// Created with status Unknown in StartMarketServer. After that it is replaced only through
        /// the LoginStatus setter with Clone, so user, password and app id stay the ones given to
        /// StartMarketServer.
        /// </summary>
        private Login loginStatus;
        /// <summary>
        /// Serialises MarketServerCore_OnSystemEvent, so the status updates of one system event and
        /// the events they raise do not interleave with another's.
        /// </summary>
        private object mscEventLock = new object();
        /// <summary>
        /// A flag combination. The SessionStatus setter adds ToBeConfirmed to the current bits and
        /// replaces them for every other value.
        /// </summary>
        private LoginSessionStatus sessionStatus;
        /// <summary>
        /// Filled by RegisterServer during StartMarketServer in service order, and handed out only
        /// as a copy through Servers.
        /// </summary>
        private List<IDataCoreServer> servers = new List<IDataCoreServer>();
        private bool isMarketServerStarted;
        private bool isDisposed;
        private DateTicker dateTicker;
        #endregion

        /// <summary>
        /// AppUtils is initialised first because the GetSettingsInt calls below read
        /// AppUtils.Settings. Assigning Permissions.Instance disposes any earlier instance, so this
        /// DataCore takes over the process-wide permission subscription. Servers bound to a market
        /// service are created only in StartMarketServer, so their properties are null until then.
        /// </summary>
        public DataCore(string applicationPath, string userPath)
        {
            AppUtils.Initialize(applicationPath, userPath);

            Permissions.Instance = new Permissions();
            
            //Der DataContextManager muss vor allen Datenzugriffen initialisiert werden.
            dataContextManager = new DataContextManager(this);
            // The DataContext property returns this context, fetched once from the manager created
            // on the line above.
            dataContext = DataContextManager.GetContext(this);

            webRequestServer = new WebRequestServer(this, 42);
            // Search, alert, navigator and advertisement servers need no market service, so they
            // exist from construction on.
            searchServer = new SearchServer(this);
            alertServer = new AlertServer(this);
            navigatorServer = new NavigatorServer(this);
            advertisementServer = new AdvertisementServer(this);
            tradingHoursHelper = new TradingHoursHelper(this);
            chainDataSeriesFactory = new ChainDataSeriesFactory(this);

            // Interval settings are in seconds and are converted to milliseconds; for example, the
            // default 30 gives 30000 ms. AutoReset false makes each timer fire at most once per
            // Start. Elapsed runs on a thread-pool thread, and System.Timers.Timer throws for an
            // interval of zero or less.
            msApiLogonTimer = new Timer(GetSettingsInt("DATACORE_MSAPILOGONTIMER_INTERVAL", 30) * 1000);
            msApiLogonTimer.AutoReset = false;
            msApiLogonTimer.Elapsed += new ElapsedEventHandler(msApiLogonTimer_Elapsed);
            msApiSessionTimer = new Timer(GetSettingsInt("DATACORE_MSAPISESSIONTIMER_INTERVAL", 30) * 1000);
            msApiSessionTimer.AutoReset = false;
            msApiSessionTimer.Elapsed += new ElapsedEventHandler(msApiSessionTimer_Elapsed);
            // The failover wait defaults to 5 s, shorter than the 30 s defaults of the logon and
            // session waits.
            msApiSessionServerFailoverTimer = new Timer(GetSettingsInt("DATACORE_MSAPISESSIONSERVERFAILOVERTIMER_INTERVAL", 5) * 1000);
            msApiSessionServerFailoverTimer.AutoReset = false;
            msApiSessionServerFailoverTimer.Elapsed += new ElapsedEventHandler(msApiSessionServerFailoverTimer_Elapsed);
        }

        /// <summary>
        /// Same as the two-argument constructor with a null user path.
        /// </summary>
        public DataCore(string applicationPath)
            : this(applicationPath, null)
        {
        }

        public void InitializeAfterConfigUpdate()
        {
            AppUtils.InitializeAfterConfigUpdate();
        }

        /// <summary>
        /// Immutable record of the credentials given to StartMarketServer plus the latest logon
        /// result. A new result is applied with Clone, never by changing fields.
        /// </summary>
        public class Login
        {
            /// <summary>
            /// After Accepted = 1 the members count on, so UnknownUser = 2, WrongPass = 3 and
            /// ApiTimeout = 8. OnLoginStatusChanged treats every member except Accepted alike.
            /// </summary>
            public enum LoginStatus
            {
                Unknown = 0,
                Accepted = 1,
                UnknownUser,
                WrongPass,
                NotPermissioned,
                ResourceExceeded,
                FailedToLoadPermissions,
                Failed,
                ApiTimeout,
            }

            private string user;
            private string pass;
            private string appId;
            private LoginStatus status;

            public Login(string user, string pass, string appId, LoginStatus status)
            {
                this.user = user;
                this.pass = pass;
                this.appId = appId;
                this.status = status;
            }

            public string User
            {
                get { return user; }
            }

            public string Pass
            {
                get { return pass; }
            }

            public string AppId
            {
                get { return appId; }
            }

            public LoginStatus Status
            {
                get { return status; }
            }

            internal Login Clone(LoginStatus status)
            {
                return new Login(this.user, this.pass, this.appId, status);
            }

            /// <summary>
            /// Compares every field, status included, so the LoginStatus setter treats a Clone with
            /// an unchanged status as no change. This is an overload, not an override of
            /// object.Equals.
            /// </summary>
            internal bool Equals(Login value)
            {
                return (value != null &&
                        value.user == user &&
                        value.pass == pass &&
                        value.appId == appId &&
                        value.status == status);
            }
        }

        public event EventHandler<ServerBase.ServerAvailabilityChangedEventArgs> ServerAvailabilityChanged;
        /// <summary>
        /// Called on every server registration and every availability change of any server, and
        /// each call builds a fresh snapshot for the handlers.
        /// </summary>
        private void OnServerAvailabilityChanged()
        {
            ServerBase.ServerAvailabilityChangedEventArgs e = new ServerBase.ServerAvailabilityChangedEventArgs(this);
            UiThreadHelper.CallEventHandler(ServerAvailabilityChanged, this, e, traceClassId, true);
        }

        public event EventHandler LoginStatusChanged;
        /// <summary>
        /// Order matters here. Master data is loaded before LoginStatusChanged is raised, so
        /// handlers already see it. SessionStatus is updated only afterwards, so LoginStatusChanged
        /// handlers still see the former session status.
        /// </summary>
        private void OnLoginStatusChanged()
        {
            if (loginStatus.Status == Login.LoginStatus.Accepted)
            {
                try
                {
                    // Runs only for Accepted. It loads the master data for the login's app id and
                    // user through the web request server.
                    GalsatoPermissionsExtended galsatoPermissions = new GalsatoPermissionsExtended(webRequestServer);
                    galsatoPermissions.Initialise(loginStatus.AppId, loginStatus.User);
                    galsatoMasterData = galsatoPermissions.GalsatoMasterData;
                }
                catch (Exception e)
                {
                    // On failure an empty GalsatoMasterData is used instead, so GalsatoMasterData never
                    // returns null.
                    galsatoMasterData = new GalsatoMasterData();
                    AppUtils.Logger.Info("MM.Data.DataCore.OnLoginStatusChanged(): Fehler beim Erstellen der Stammdaten.");
                    AppUtils.Logger.Info(e.ToString());
                }
            }

            UiThreadHelper.CallEventHandler(LoginStatusChanged, this, traceClassId, false);

            // Any status other than Accepted, including ApiTimeout from the logon timer, ends the
            // session as Rejected. With Accepted, the API's session answer is awaited only when
            // SessionManagement is permissioned, and the session timer bounds that wait. Without
            // that permission the session counts as accepted at once.
            if (loginStatus.Status != Login.LoginStatus.Accepted)
            {
                this.SessionStatus = LoginSessionStatus.Rejected;
            }
            else
            {
                if (AdditionalPermissions.IsPermissioned(Permissions.PermissionableFunction.SessionManagement))
                {
                    msApiSessionTimer.Start();
                }
                else
                {
                    this.SessionStatus = LoginSessionStatus.Accepted;
                }
            }

            // The date ticker is created on the first login status change only, from the field
            // server present at that moment; later changes reuse it.
            if (dateTicker == null)
            {
                dateTicker = DateTicker.GetDateTicker(fieldServer);
                dateTicker.DateChanged += dateTicker_DateChanged;
            }
        }

        /// <summary>
        /// The flag values are 1, 2, 4, 8 and 16, so states combine: a failover timeout sets
        /// Rejected | Offline = 18, and ToBeConfirmed added to Rejected gives 6. Callers such as
        /// ConfirmSession and ReconnectSession test single bits with a mask.
        /// </summary>
        [Flags]
        public enum LoginSessionStatus
        {
            Unkown = 0,
            Accepted = 1 << 0,
            Rejected = 1 << 1,
            ToBeConfirmed = 1 << 2,
            ApiTimeout = 1 << 3,
            Offline = 1 << 4,
            // The names the terminal (022) and the add-in (019) test the same bits by.
            Okay = Accepted,
            LoggedIn = Accepted,
            SessionTaken = Rejected,
            UnconfirmedConnection = ToBeConfirmed,
            Timeout = ApiTimeout,
            SessionTimeout = ApiTimeout,
            ConnectionDisabled = Offline,
            LoggedOut = Offline
        }

        /// <summary>
        /// CurrentStatus is read from DataCore on every access rather than copied. A handler that
        /// runs after further changes therefore sees the newest status, while FormerStatus stays
        /// fixed.
        /// </summary>
        public class SessionStatusChangedEventArgs : EventArgs
        {
            private DataCore dataCore;
            private LoginSessionStatus formerStatus;

            public SessionStatusChangedEventArgs(DataCore dataCore, LoginSessionStatus formerStatus)
            {
                if (dataCore == null)
                {
                    throw new ArgumentNullException("dataCore");
                }

                this.dataCore = dataCore;
                this.formerStatus = formerStatus;
            }

            public LoginSessionStatus CurrentStatus
            {
                get { return dataCore.SessionStatus; }
            }

            public LoginSessionStatus FormerStatus
            {
                get { return formerStatus; }
            }

            /// <summary>
            /// Allowed only while the ToBeConfirmed bit is set, whatever other bits are set too;
            /// otherwise it throws. It uses the config service found during StartMarketServer.
            /// </summary>
            public void ConfirmSession()
            {
                if ((dataCore.SessionStatus & LoginSessionStatus.ToBeConfirmed) == LoginSessionStatus.ToBeConfirmed)
                {
                    dataCore.marketServerConfig.AcceptExclusiveSession();
                }
                else
                {
                    throw new InvalidOperationException("Session can not be confirmed. Check session status.");
                }
            }

            /// <summary>
            /// Has the same precondition as ConfirmSession and declines the exclusive session
            /// through the same config service.
            /// </summary>
            public void RejectSession()
            {
                if ((dataCore.SessionStatus & LoginSessionStatus.ToBeConfirmed) == LoginSessionStatus.ToBeConfirmed)
                {
                    dataCore.marketServerConfig.RejectExclusiveSession();
                }
                else
                {
                    throw new InvalidOperationException("Session can not be confirmed. Check session status.");
                }
            }
        }

        public event EventHandler<SessionStatusChangedEventArgs> SessionStatusChanged;
        private void OnSessionStatusChanged(LoginSessionStatus formerStatus)
        {
            SessionStatusChangedEventArgs e = new SessionStatusChangedEventArgs(this, formerStatus);
            UiThreadHelper.CallEventHandler(SessionStatusChanged, this, e, traceClassId, false);
        }

        public Login LoginStatus
        {
            get { return loginStatus; }
            // Null is ignored, and so is a value equal in every field to the current one, so
            // OnLoginStatusChanged runs only on a real change. For example, a second Logon_OK
            // after Accepted raises nothing.
            private set
            {
                if (value != null && !value.Equals(loginStatus))
                {
                    loginStatus = value;
                    OnLoginStatusChanged();
                }
            }
        }

        public LoginSessionStatus SessionStatus
        {
            get { return sessionStatus; }
            // Setting the current value again does nothing. SessionStatusChanged handlers run
            // before DataContextManager learns the new status.
            private set
            {
                if (value != this.sessionStatus)
                {
                    LoginSessionStatus formerStatus = sessionStatus;
                    if (value == LoginSessionStatus.ToBeConfirmed)
                    {
                        // Da die Session auch noch Rejected sein kann und es die Session-Rejection sein kann die behandelt werden muss wird der Status ToBeConfirmed hinzugefügt.
                        this.sessionStatus |= value;
                    }
                    else
                    {
                        // Every value other than ToBeConfirmed replaces all bits; for example,
                        // Accepted after Rejected | ToBeConfirmed (6) gives 1.
                        this.sessionStatus = value;
                    }
                    AppUtils.Logger.Info(string.Format("DataCore: SessionStatus changed from {0} to {1}", formerStatus, sessionStatus));

                    OnSessionStatusChanged(formerStatus);
                    this.DataContextManager.SetSessionStatus(sessionStatus);
                }
            }
        }

        public event EventHandler BeforeDispose;
        private void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }

        public event EventHandler AfterDispose;
        private void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Erlaubt Zugriff auf die Instanz zur vorübergehenden Authentifizierung gegen den WebRequestServer
        /// </summary>
        public WebRequestServer WebRequestServer { get { return webRequestServer; } }

        /// <summary>
        /// Verwaltung der zusätzlichen Zugriffsrechte auf funktionaler Ebene
        /// </summary>
        public Permissions AdditionalPermissions { get { return Permissions.Instance; } }

        /// <summary>
        /// Querverweise zur Feldverwaltung
        /// </summary>
        public FieldServer FieldServer { get { return fieldServer; } }

        /// <summary>
        /// Instanz zum Suchen von Instrumenten
        /// </summary>
        public SearchServer SearchServer { get { return searchServer; } }

        /// <summary>
        /// Zugriffsmöglichkeit auf den  PageServer, der einen Zugriff auf die Pages ermöglicht
        /// </summary>
        public PageServer PageServer { get { return pageServer; } }

        /// <summary>
        /// Zugriffsmöglichkeit auf den  NewsServer, der einen Zugriff auf die Nachrichten ermöglicht
        /// </summary>
        public NewsServerBase NewsServer { get { return newsServer; } }

        /// <summary>
        /// Instanz zur Administration der Alarme
        /// </summary>
        public AlertServer AlertServer { get { return alertServer; } }

        /// <summary>
        /// Instanz zur Administration der Navigator-Configs
        /// </summary>
        public NavigatorServer NavigatorServer { get { return navigatorServer; } }

        /// <summary>
        /// Zugriffsmöglichkeit auf den StatisticsServer, der ein verzögertes Zählen von Instrumentenaufrufen ermöglicht
        /// </summary>
        public StatisticsServer StatisticsServer { get { return statisticsServer; } }

        /// <summary>
        /// Zugriffsmöglichkeit auf den NotificationServer, der ein Posten von Meldungen ermöglicht
        /// </summary>
        public NotificationServer NotificationServer { get { return notificationServer; } }

        /// <summary>
        /// Zugriffsmöglichkeit auf den AdvertisementServer, der das Anzeigen von Anzeigeninformationen steuert
        /// </summary>
        public AdvertisementServer AdvertisementServer { get { return advertisementServer; } }

        /// <summary>
        /// ContextManager
        /// </summary>
        public DataContextManager DataContextManager { get { return dataContextManager; } }

        /// <summary>
        /// Like the servers above, both are created in the constructor and exist before
        /// StartMarketServer.
        /// </summary>
        public TradingHoursHelper TradingHoursHelper { get { return tradingHoursHelper; } }
        public ChainDataSeriesFactory ChainDataSeriesFactory { get { return chainDataSeriesFactory; } }

        /// <summary>
        /// Contributionserver
        /// </summary>
        public MSAMarketService_Contrib ContribService { get { return marketServerContribService; } }

        /// <summary>
        /// Gibt die von DataCore selbst registrierten Server zurück.
        /// </summary>
        public IDataCoreServer[] Servers { get { return this.servers.ToArray(); } }

        /// <summary>
        /// Zugriffsmöglichkeit auf das DDE-Gateway
        /// </summary>
        public DdeGateway DdeGateway { get { return ddeGateway; } }

        /// <summary>
        /// Ruft ab, ob der MarketServer gestartet wurde
        /// </summary>
        public bool IsMarketServerStarted { get { return isMarketServerStarted; } }

        /// <summary>
        /// Ruft ab oder legt fest, ob die MarketServer-Konsole für Debugging-Zwecke sichtbar ist
        /// </summary>
        public bool MarketServerConsoleVisible
        {
            get
            {
                // False when the form was never created or has been disposed, for example after
                // the user closed it.
                return (marketServerConsole != null && !marketServerConsole.IsDisposed && marketServerConsole.Visible);
            }
            set
            {
                if (value == true)
                {
                    // A disposed form cannot be shown again, so a new one is created.
                    if (marketServerConsole == null || marketServerConsole.IsDisposed)
                    {
                        marketServerConsole = new ProcessExplorerForm();
                    }
                    marketServerConsole.Visible = true;
                }
                else
                {
                    // Hiding does nothing when no live form exists.
                    if (marketServerConsole != null && !marketServerConsole.IsDisposed)
                    {
                        marketServerConsole.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob die Diagnosefenster für Debugging-Zwecke sichtbar ist
        /// </summary>
        public bool DiagnosticsVisible
        {
            get
            {
                return (diagnosticsForm != null && !diagnosticsForm.IsDisposed && diagnosticsForm.Visible);
            }
            set
            {
                if (value == true)
                {
                    // A recreated diagnostics form is given this DataCore again. A main form set
                    // through SetMainFormForDiagnosticsControl is not carried over and has to be
                    // set again.
                    if (diagnosticsForm == null || diagnosticsForm.IsDisposed)
                    {
                        diagnosticsForm = new DiagnosticsForm();
                        diagnosticsForm.DataCore = this;
                    }
                    diagnosticsForm.Visible = true;
                }
                else
                {
                    if (diagnosticsForm != null && !diagnosticsForm.IsDisposed)
                    {
                        diagnosticsForm.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Needs the diagnostics form to exist, that is, DiagnosticsVisible must have been set to
        /// true before. Otherwise diagnosticsForm is null and this throws NullReferenceException.
        /// </summary>
        public void SetMainFormForDiagnosticsControl(Form mainForm)
        {
            diagnosticsForm.MainForm = mainForm;
        }

        /// <summary>
        /// Ruft die Stammdaten der Usergruppen ab.
        /// </summary>
        public GalsatoMasterData GalsatoMasterData { get { return galsatoMasterData; } }

        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        #region IDataContextOwner Member

        /// <summary>
        /// Valider Datenkontext für den aktuellen Thread.
        /// </summary>
        /// <remarks>
        /// Für die Verwendung innerhalb der AdminBrowser-Commands nur temporär,
        /// da die AdminBrowser-Classen DataCore von Data.Common entkoppeln.
        /// </remarks>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public DataContext DataContext
        {
            get { return dataContext; }
        }

        #endregion

        #region Marktserver-Api-Administration

        /// <summary>
        /// Returns defaultValue while AppUtils.Settings is null; otherwise Settings.GetInt receives
        /// the default as its fallback.
        /// </summary>
        private static int GetSettingsInt(string key, int defaultValue)
        {
            if (AppUtils.Settings != null)
            {
                return AppUtils.Settings.GetInt(key, defaultValue);
            }

            return defaultValue;
        }

        /// <summary>
        /// Fires only if no logon event stopped the timer in time. Clone keeps the credentials, and
        /// ApiTimeout then takes the non-Accepted path in OnLoginStatusChanged, which sets the
        /// session to Rejected.
        /// </summary>
        private void msApiLogonTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            AppUtils.Logger.Warn("Timeout für Logon-Rückmeldung der MsApi nach StartMarketServer.");
            LoginStatus = loginStatus.Clone(Login.LoginStatus.ApiTimeout);
        }

        /// <summary>
        /// Started only after an accepted logon with SessionManagement permissioned. If no session
        /// event stops it, the session becomes ApiTimeout, replacing all bits.
        /// </summary>
        private void msApiSessionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            AppUtils.Logger.Warn("Timeout für Session-Rückmeldung der MsApi nach StartMarketServer.");
            SessionStatus = LoginSessionStatus.ApiTimeout;
        }

        /// <summary>
        /// On expiry the session is both Rejected and Offline (18). The Rejected bit lets
        /// ReconnectSession proceed.
        /// </summary>
        private void msApiSessionServerFailoverTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            AppUtils.Logger.Warn("Timeout für SessionAccepted-Rückmeldung der MsApi nach MsApi SessionServer Failover.");
            SessionStatus = LoginSessionStatus.Rejected | LoginSessionStatus.Offline;
        }
        #endregion

        /// <summary>
        /// The event argument is ignored, because the snapshot reads each server's IsAvailable
        /// itself.
        /// </summary>
        private void dataCoreServer_AvailabilityChanged(object sender, DataCoreServerAvailabilityEventArgs e)
        {
            OnServerAvailabilityChanged();
        }

        /// <summary>
        /// Raises ServerAvailabilityChanged at once, so listeners learn of the new server before
        /// its first status change. Registering the same server twice would list it twice and make
        /// the snapshot's Dictionary.Add throw on the repeated Id.
        /// </summary>
        private void RegisterServer(IDataCoreServer dataCoreServer)
        {
            servers.Add(dataCoreServer);
            dataCoreServer.AvailabilityChanged += new EventHandler<DataCoreServerAvailabilityEventArgs>(dataCoreServer_AvailabilityChanged);
            OnServerAvailabilityChanged();
        }

        /// <summary>
        /// Maps each API system event to either a new logon result or a new session result. Event
        /// types not listed change nothing, and a failover only starts its timer.
        /// </summary>
        private void MarketServerCore_OnSystemEvent(GALSATO.MarketServer.Core.SystemEvent systemEvent)
        {
            lock (mscEventLock)
            {
                Login.LoginStatus? newLoginStatus = null;
                LoginSessionStatus? newLoginSessionStatus = null;
                switch (systemEvent.EventType)
                {
                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_OK:
                        newLoginStatus = Login.LoginStatus.Accepted;
                        break;

                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_FailedWrongPass:
                        newLoginStatus = Login.LoginStatus.WrongPass;
                        break;

                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_FailedNotPermissioned:
                        newLoginStatus = Login.LoginStatus.NotPermissioned;
                        break;

                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_FailedResourceExceeded:
                        newLoginStatus = Login.LoginStatus.ResourceExceeded;
                        break;

                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_SessionAccepted:
                        newLoginSessionStatus = LoginSessionStatus.Accepted;
                        break;

                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_SessionToBeConfirmed:
                        newLoginSessionStatus = LoginSessionStatus.ToBeConfirmed;
                        break;

                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_Logon_SessionRejected:
                        newLoginSessionStatus = LoginSessionStatus.Rejected;
                        break;

                    case SystemEvent._SystemEventType.MSAPI_SYSTEMEVENT_SessionServer_Failover:
                        // Als Folge des SessionServer-Failovers werden alle von der MarketAPI neu verbunden - das Ergebnis der Session liegt erst nach dem Eintreffen des Accepted-Events vor.
                        // Warten, bis wieder ein Accepted-Event eintrifft oder Timeout-Zeit vorüber ist.
                        msApiSessionServerFailoverTimer.Start();
                        break;
                }

                // Aktuellen Status setzen und danach Timer stoppen 
                if (newLoginStatus != null)
                {
                    // Any logon answer, a failed one included, ends the logon wait.
                    msApiLogonTimer.Stop();
                    LoginStatus = loginStatus.Clone((Login.LoginStatus)newLoginStatus);
                }
                if (newLoginSessionStatus != null)
                {
                    // Only Accepted ends a pending failover wait; rejected or to-be-confirmed
                    // answers leave that timer running. Any session answer ends the post-logon
                    // session wait.
                    if (newLoginSessionStatus == LoginSessionStatus.Accepted)
                    {
                        msApiSessionServerFailoverTimer.Stop();
                    }
                    msApiSessionTimer.Stop();
                    SessionStatus = (LoginSessionStatus)newLoginSessionStatus;
                }
            }
        }

        /// <summary>
        /// Trace id passed to UiThreadHelper.CallEventHandler for the events raised here.
        /// </summary>
        private static string traceClassId = "DataCore";

        #region Start & Stop

        private static int adminCommandsRegistered = 0;
        internal void RegisterAdminCommands()
        {
            Interlocked.CompareExchange(ref adminCommandsRegistered, 1, 0);
        }

        /// <summary>
        /// Startet den MarketServer
        /// </summary>
        /// <remarks>
        /// Das Ergebnis der Authentifizierung schlägt sich in den Properties LoginStatus und SessionStatus bzw. dem jeweils darauf referierenden Event nieder.
        /// Sollte das Login nicht erfolgreich sein, so wird anhand Rückgabe unterschieden, ob der Fehler systemische Ursachen hatte, 
        /// da in diesen Fällen der Login-Dialog oben Fehler angezeigt bekommen soll.
        /// </remarks>
        /// <param name="galsatoUserId">Server-Login (vom Anwender)</param>
        /// <param name="galsatoPassword">Server-Login (vom Anwender)</param>
        /// <param name="clientApp">Kennung eines Clients (wird vom Server geloggt)</param>
        /// <param name="galsatoAppId">wird für Authentifizierung gegen die Rechteverwaltung benötigt</param>
        /// <param name="appVersion">wird von MarketServercore (Version.GetVersion()) zusammen mit der ClientKennung übermittelt (wird vom Server geloggt) </param>
        /// <param name="startDdeGateway"></param>
        /// <returns>Fehler bei der Authentifizierung aufgrund von Systemfehlern</returns>
        public string StartMarketServer(string galsatoUserId, string galsatoPassword, string clientApp, string galsatoAppId, string appVersion, bool startDdeGateway)
        {
            AppUtils.Logger.Info("DataCore: MarketServer wird initialisiert...");
            AppUtils.Logger.Info("DataCore: CodeBase: " + Assembly.GetExecutingAssembly().CodeBase);
            // The handler is attached to the process-wide system events before Start runs, so the
            // logon answer can be received; StopMarketServer detaches it.
            MarketServerCore.OnSystemEvent += new MarketServerCore.SystemEventHandler(MarketServerCore_OnSystemEvent);
            // Written to the field, not through the setter, so no LoginStatusChanged is raised for
            // the initial Unknown status.
            loginStatus = new Login(galsatoUserId, galsatoPassword, galsatoAppId, Login.LoginStatus.Unknown);

            string version;
            int major, minor;
            ((MarketServerAPI)marketServer).GetVersion(out major, out minor, out version);
            AppUtils.Logger.Info("DataCore: MarketServer Version: " + version);

            // API trace logging stays off unless ENABLE_MARKET_SERVER_LOG is true;
            // MARKET_SERVER_LOG_ALLON matters only when that setting is on.
            if (AppUtils.Settings.GetBool("ENABLE_MARKET_SERVER_LOG", false))
            {
                MarketServerCore.TraceLog.EnableLogging = true;
                MarketServerCore.TraceLog.EchoToDisk = true;
                if (AppUtils.Settings.GetBool("MARKET_SERVER_LOG_ALLON", false))
                {
                    // Alle Optionen des MarketServer-Logging werden an gesetzt 
                    MarketServerCore.TraceLog.Options.SetAllOn();
                }
            }

            string configDirectory = AppUtils.Settings.GetDirectory(Settings.Directory.Config);

            MarketServerConfig config = new MarketServerConfig();
            // Config
            try
            {
                config = new MarketServerConfig();
                config.LogDirectory = AppUtils.Settings.GetDirectory(Settings.Directory.Log);
                AppUtils.Logger.Info("DataCore: MarketServer LogDirectory: " + config.LogDirectory);
                config.ConfigDirectory = configDirectory;
                AppUtils.Logger.Info("DataCore: MarketServer ConfigDirectory: " + config.ConfigDirectory);
            }
            catch (Exception ex)
            {
                // A failed config setup is only logged, and the method goes on with the config
                // object as it stands.
                AppUtils.Logger.Info("DataCore: Fehler beim Erstellen der MarketServerConfig: " + ex.Message + "." + Environment.NewLine + ex.StackTrace);
            }

            // Credentials
            MarketServerCredentials credentials = null;
            try
            {
                credentials = new MarketServerCredentials(galsatoUserId, galsatoPassword);
                AppUtils.Logger.Info("DataCore: MarketServer User: " + galsatoUserId);
            }
            catch (MarketServerException ex)
            {
                AppUtils.Logger.Info("DataCore: MarketServer: invalid credentials; " + ex.Message + "." + Environment.NewLine + ex.StackTrace);
                // Rejected credentials return before the logon timer starts, so no timeout status
                // follows.
                return AppUtils.Translations["DATA.DATACORE_FehlerInitialisierungDatenverbindung_FalschBenutzernameKennwort_AnwendungFunktioniertNicht"];
            }

            // ConfigFile
            string configFileName = AppUtils.Settings.GetString("MARKET_SERVER_CONFIG_FILE", "");
            // An empty setting selects MSApiCustom.xml when that file exists in the config
            // directory, else MSApi.xml. The name is then joined to the config directory; a rooted
            // configured path stays as it is, because Path.Combine ignores the first part then.
            if (configFileName == "")
            {
                if (File.Exists(Path.Combine(config.ConfigDirectory, "MSApiCustom.xml")))
                {
                    configFileName = "MSApiCustom.xml";
                }
                else
                {
                    configFileName = "MSApi.xml";
                }
                AppUtils.Logger.Info("DataCore: MarketServer: 'MARKET_SERVER_CONFIG_FILE' nicht in Konfiguration gefunden, Default wird verwendet.");
            }
            configFileName = Path.Combine(config.ConfigDirectory, configFileName);
            AppUtils.Logger.Info("DataCore: MarketServer ConfigFile: " + configFileName);

            // MscDataCore
            bool mscDataCoreIsEnabled = false;
            // A failed check is only logged, and the parameter sets below depend solely on the
            // flag it returned.
            bool mscDataCoreIsEnabledOk = MscDataCoreHelper.GetIsEnabled(out mscDataCoreIsEnabled);
            if (!mscDataCoreIsEnabledOk)
            {
                AppUtils.Logger.Info("DataCore: Verwendung eines MscDataCore konnte nicht ermittelt werden.");
            }
            if (mscDataCoreIsEnabled)
            {
                AppUtils.Logger.Info("DataCore: MscDataCore wird verwendet.");
            }

            // Proxy
            MarketServerProxyConfig proxyConfig = config.DefaultProxyConfig;
            // SSL is on when USE_SSL is not set.
            proxyConfig.UseSSL = AppUtils.Settings.GetBool("USE_SSL", true);
            AppUtils.Logger.Info("DataCore: MarketServer UseSSL: " + proxyConfig.UseSSL);
            proxyConfig.UserAgent = AppUtils.Settings.UserAgents.CurrentUserAgent;
            AppUtils.Logger.Info("DataCore: MarketServer UserAgent: " + proxyConfig.UserAgent);

            IWebProxy proxy = AppUtils.UrlManager.GetProxy("MSCAPI");
            // The proxy fields are reset first. Without a proxy, or when the proxy bypasses the
            // probe address, the API connects directly with no proxy credentials.
            proxyConfig.ProxyInUse = false;
            proxyConfig.AuthenticationRequired = false;
            proxyConfig.UserName = "";
            proxyConfig.Password = "";
            if (proxy != null)
            {
                Uri msUri = new Uri("http://marketdata.example");
                Uri proxyUri = proxy.GetProxy(msUri);
                // IWebProxy.GetProxy returns the destination itself when that address bypasses the
                // proxy, so only a different URI means a proxy is in use; host and port are taken
                // from it.
                if (proxyUri != msUri)
                {
                    // Ein Proxyserver wurde zurück gegeben
                    WebProxy webProxy = new WebProxy(proxyUri);

                    proxyConfig.ProxyInUse = true;
                    proxyConfig.ProxyHost = webProxy.Address.Host;
                    proxyConfig.ProxyPort = webProxy.Address.Port.ToString();

                    // Default credentials are recognised by reference and passed on as a flag.
                    // NetworkCredential values are copied field by field, and any other credential
                    // type leaves authentication off.
                    if (proxy.Credentials == CredentialCache.DefaultCredentials)
                    {
                        proxyConfig.AuthenticationRequired = true;
                        proxyConfig.UseDefaultCredentials = true;
                    }
                    else if (proxy.Credentials is NetworkCredential)
                    {
                        NetworkCredential networkCredentials = (NetworkCredential)proxy.Credentials;

                        proxyConfig.AuthenticationRequired = true;
                        proxyConfig.UserName = networkCredentials.UserName;
                        proxyConfig.Password = networkCredentials.Password;
                        proxyConfig.Domain = networkCredentials.Domain;
                    }
                }
            }

            // With an MscDataCore, the tunnel manager is switched off before Initialise reads the
            // config file, while the host and port overrides are added only after Initialise.
            if (mscDataCoreIsEnabled)
            {
                //MSC-Paramkonfig
                Hashtable configParameters = new Hashtable();
                configParameters["TunnelManager.Enabled"] = "false";
                try
                {
                    config.ExternalParameterSets.AddExternalParameterSet(configParameters);
                    AppUtils.Logger.Info("DataCore: ExternalParameterSet für Verwendung eines MscDataCore (TunnelManager) gesetzt.");
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("DataCore: Setzen des ExternalParameterSets für Verwendung eines MscDataCore (TunnelManager) fehlgeschlagen (" + ex.Message + ")." + Environment.NewLine + ex.StackTrace);
                }
            }

            // Initialize config file
            try
            {
                config.Initialise(configFileName, credentials);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("DataCore: Initialisierung der Config für den MarketServer fehlgeschlagen: " + ex.Message + "." + Environment.NewLine + ex.StackTrace);
                // A config that cannot be initialised is reported twice: as
                // FailedToLoadPermissions, which through OnLoginStatusChanged sets the session to
                // Rejected, and as the returned message.
                Login.LoginStatus status = Login.LoginStatus.FailedToLoadPermissions;
                LoginStatus = loginStatus.Clone(status);
                return AppUtils.Translations["DATA.DATACORE_FehlerBeiInitialisierungDerKonfigurationDatenverbindung"] + " " + ex.Message;
            }

            if (mscDataCoreIsEnabled)
            {
                //MSC-Paramkonfig
                Hashtable configParameters = new Hashtable();

                // Primary and secondary hosts both point to the local machine on the same port.
                // That port falls back to 9000 when MscDataCoreHelper cannot supply it.
                configParameters["Provider.PrimaryMarketServer.Host"] = "localhost";
                configParameters["Provider.SecondaryMarketServer.Host"] = "localhost";
                int mscDataCorePort;
                if (!MscDataCoreHelper.GetPort(out mscDataCorePort))
                {
                    AppUtils.Logger.Info("DataCore: Port aus MscDataCore konnte nicht ermittelt werden. Default wird verwendet.");
                    mscDataCorePort = 9000;
                }
                configParameters["Provider.PrimaryMarketServer.Port"] = mscDataCorePort.ToString();
                configParameters["Provider.SecondaryMarketServer.Port"] = mscDataCorePort.ToString();
                try
                {
                    config.ExternalParameterSets.AddExternalParameterSet(configParameters);
                    AppUtils.Logger.Info("DataCore: ExternalParameterSet für Verwendung eines MscDataCore (Hosts & Ports) gesetzt.");
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("DataCore: Setzen des ExternalParameterSets für Verwendung eines MscDataCore (Hosts & Ports) fehlgeschlagen (" + ex.Message + ")." + Environment.NewLine + ex.StackTrace);
                }
            }

            try
            {
                // The logon timer starts before Start, so the wait for the logon event is bounded
                // from the moment the API begins.
                msApiLogonTimer.Start();

                string filteredAppVariant = AppUtils.Translations["DataCore.ApplicationVariant"];
                // The client name sent is clientApp, a space and the translated application
                // variant. A status other than 1 is only logged and startup continues; a
                // MarketServerException aborts it.
                int status = ((MarketServerAPI)marketServer).Start(config, credentials, clientApp + " " + filteredAppVariant, appVersion, loginStatus.AppId, false);                
                if (status != 1)
                {
                    AppUtils.Logger.Info("DataCore: MarketServer Start hat '" + status.ToString() + "' zurück gegeben.");
                }
                else
                {
                    AppUtils.Logger.Info("DataCore: MarketServer wurde gestartet.");
                }
            }
            catch (MarketServerException ex)
            {
                // The error codes are mapped to names only for the log. Only -110 returns the
                // wrong-credentials message; every other code returns the generic message with the
                // API's error text.
                msApiLogonTimer.Stop();
                string statusText = "Unbekannte Ursache";
                switch (ex.ErrorCode)
                {
                    case -110: statusText = "MS_STS_INVALIDPASSWORD"; break;
                    case -40: statusText = "MS_STS_NOTPERMISSIONED"; break;
                    case -50: statusText = "MS_STS_NOTAVAILABLE"; break;
                    case -60: statusText = "MS_STS_NOTIMPLEMENTED"; break;
                    case -20: statusText = "MS_STS_INTERNALERROR"; break;
                    case -30: statusText = "MS_STS_PARAMSERROR"; break;
                    case -120: statusText = "MS_STS_SERVERUNAVAILABLE"; break;
                    case -130: statusText = "MS_STS_PROXYERROR"; break;
                }
                AppUtils.Logger.Info("DataCore: Start des MarketServers fehlgeschlagen: " + statusText + ".");
                if (ex.ErrorCode == -110)
                {
                    return AppUtils.Translations["DATA.DATACORE_FehlerInitialisierungDatenverbindung_FalschBenutzernameKennwort_AnwendungFunktioniertNicht"];
                }
                else
                {
                    return AppUtils.Translations["DATA.DATACORE_Fehler bei Initialisierung der Datenverbindung"] + ex.ErrorMessage;
                }
            }

            // Create specific services
            {
                // Each static service is tested against the branches below in order, and the first
                // match wins; services that match none are left unused. The registered servers
                // raise ServerAvailabilityChanged one by one as they are added.
                uint serviceCount = ((MarketServerAPI)marketServer).StaticMarketServiceCount;
                for (uint serviceLoop = 0; serviceLoop < serviceCount; serviceLoop++)
                {
                    MSAMarketService service = (MSAMarketService)((MarketServerAPI)marketServer).StaticMarketService(serviceLoop);
                    if (service is MSAMarketService_Price)
                    {
                        // Only a price service yields a FieldServer. Without one, fieldServer
                        // stays null, the DDE gateway gets null, and GetFieldMetaData throws
                        // NullReferenceException.
                        fieldServer = new FieldServer(this, (MSAMarketService_Price)service);
                        RegisterServer(fieldServer);
                    }
                    else if (service is MSAMarketService_Page)
                    {
                        pageServer = new PageServer((MSAMarketService_Page)service, this);
                        RegisterServer(pageServer);
                    }
                    else if (service is MSAMarketService_NewsXML)
                    {
                        newsServer = new NewsServerXML((MSAMarketService_NewsXML)service, this.DataContext);
                        RegisterServer(newsServer);
                    }
                    else if (service is MSAMarketService_SymbolSearch)
                    {
                        marketServerSymbolService = (MSAMarketService_SymbolSearch)service;
                    }
                    else if (service is MSAMarketService_Config)
                    {
                        marketServerConfig = (MSAMarketService_Config)service;
                    }
                    else if (service.GetName().ToUpper().Equals("VWDNOTIFY"))
                    {
                        // Chosen by a name compared after ToUpper, so case does not matter. This
                        // test comes before the contrib type test, so a service matching both
                        // becomes the notification server.
                        notificationServer = new NotificationServer(service);
                    }
                    else if (service is MSAMarketService_Contrib)
                    {
                        marketServerContribService = (MSAMarketService_Contrib)service;
                    }

                    DataPool.RegisterAdminCommands();
                    DataLinker.RegisterAdminCommands();
                }                
            }
            statisticsServer = new StatisticsServer(marketServer);

            ((MarketServerAPI)marketServer).SetOnline();

            AppUtils.Logger.Info("RTD enabled?: " + AppUtils.Settings.GetBool("USE_RTD", false));

            // A DDE failure is logged and leaves DdeGateway null without failing startup; the
            // gateway runs on the FieldServer created above.
            if (startDdeGateway)
            {
                try
                {
                    string serviceName = AppUtils.Settings.GetString("DDE_SERVICE_NAME", "ARENA");
                    ddeGateway = new DdeGateway(fieldServer, serviceName, UiThreadHelper.Instance);
                    ddeGateway.Start();
                }
                catch (Exception ex)
                {
                    ddeGateway = null;
                    AppUtils.Logger.Info("DataCore: Start des DDE-Gateways fehlgeschlagen: " + ex.Message + "." + Environment.NewLine + ex.StackTrace);
                }
            }
            else
            {
                AppUtils.Logger.Info("DataCore: DDE-Gateways wird nicht gestartet");
            }

            GALSATO.MarketServer.Core.MarketServerParameterSet functionParameters;
            // With the permission, the default exchange comes from the BasisBoersenplatz parameter
            // of the ConfigDevisen set, with the built-in value as fallback; a null parameter set
            // keeps the built-in value. Without the permission,
            // AppUtils.Currencies.DefaultExchange is not touched.
            if (AdditionalPermissions.IsPermissioned(Permissions.PermissionableFunction.MMFProductParameters, "ConfigDevisen", out functionParameters))
            {
                string boersenplatz = "FXVWD";
                if (functionParameters != null)
                {
                    boersenplatz = functionParameters.GetParameterAsStr("BasisBoersenplatz", boersenplatz);
                }
                AppUtils.Currencies.DefaultExchange = boersenplatz;
            }

            // Reached only after the service loop ran; every early return above leaves the flag
            // false.
            isMarketServerStarted = true;

            // The block-trade underlying dictionary is loaded only when its permission is granted,
            // after the start flag is set.
            if (AdditionalPermissions.IsPermissioned(Permissions.PermissionableFunction.Octopus))
            {
                DataLinking.BlockTrades.UnderlyingDictionary.Initialize(this.dataContext);
            }

            AppUtils.Logger.Info("DataCore: IsMarketServerStarted auf true gesetzt.");
            return null;
        }

        public void ReconnectSession()
        {
            // Does nothing after StopMarketServer has cleared marketServer.
            if (marketServer != null)
            {
                // Requires the Rejected bit, alone or with others such as Offline after a failover
                // timeout. Errors from ReestablishSession are logged, not thrown.
                if ((sessionStatus & LoginSessionStatus.Rejected) != LoginSessionStatus.Rejected)
                {
                    throw new InvalidOperationException("Session status is not rejected.");
                }

                try
                {
                    ((MarketServerAPI)marketServer).ReestablishSession();
                }
                catch (Exception e)
                {
                    AppUtils.Logger.Error(string.Format("Fehler beim Versuch eine Session wiederherzustellen. Exception: {0}", e));
                }
            }
        }

        /// <summary>
        /// Stoppt den MarketServer
        /// </summary>
        public void StopMarketServer()
        {
            // Handles partial starts and repeated calls: each part is released only if present and
            // is then set to null. A later MarketServerConsoleVisible = true creates a new
            // console.
            if (marketServerConsole != null)
            {
                marketServerConsole.Close();
                marketServerConsole.Dispose();
                marketServerConsole = null;
            }

            if (marketServer != null)
            {
                ((MarketServerAPI)marketServer).Stop();
                marketServer = null;
            }
            // StartMarketServer subscribed to the process-wide system events; a stopped core no
            // longer takes the logon events of a later session.
            MarketServerCore.OnSystemEvent -= new MarketServerCore.SystemEventHandler(MarketServerCore_OnSystemEvent);

            // The DDE gateway is stopped before the FieldServer it was built on is disposed.
            if (ddeGateway != null)
            {
                ddeGateway.Stop();
                ddeGateway.Dispose();
                ddeGateway = null;
            }

            if (fieldServer != null)
            {
                fieldServer.Dispose();
                fieldServer = null;
            }

            if (pageServer != null)
            {
                pageServer.Dispose();
                pageServer = null;
            }

            if (newsServer != null)
            {
                newsServer.Dispose();
                newsServer = null;
            }

            if (marketServerSymbolService != null)
            {
                //MSASymbolSearch-Services werden bereits beim StopHandler destruiert
                marketServerSymbolService = null;
            }

            if (marketServerConfig != null)
            {
                //MSAConfig-Services werden bereits beim StopHandler destruiert
                marketServerConfig = null;
            }

            if (notificationServer != null)
            {
                notificationServer.Dispose();
                notificationServer = null;
            }

            if (marketServerContribService != null)
            {
                marketServerContribService = null;
            }
        }

        /// <summary>
        /// Initialisiert alle zwischen Oberflächen-Vorgangselemente
        /// </summary>
        public void MagicCallFromUiThread()
        {
            // Creates the UiThreadHelper instance; once it exists, Permissions raises Changed
            // through its BeginInvoke.
            UiThreadHelper.CreateInstance();
            AppUtils.Logger.Info("DataCore: Initialisiert zur Verwendung im Oberflächenthread.");
        }
        #endregion

        private void dateTicker_DateChanged(object sender, EventArgs e)
        {
            // Re-raises the ticker's date change as DataCore.DateChanged, directly within the
            // ticker's callback.
            OnDateChanged();
        }

        #region Additional members
        public event EventHandler DateChanged;
        private void OnDateChanged()
        {
            if (DateChanged != null)
            {
                DateChanged(this, EventArgs.Empty);
            }
        }

        public FieldMetaData GetFieldMetaData(string fieldId)
        {
            // Indexes the field cache directly and needs a started FieldServer. Use
            // TryGetFieldMetaData when the id may be missing.
            return fieldServer.FieldCache.MetaData[fieldId];
        }

        public bool TryGetFieldMetaData(string fieldId, out FieldMetaData fieldMetaData)
        {
            return fieldServer.FieldCache.MetaData.TryGetValue(fieldId, out fieldMetaData);
        }

        public IList<FieldMetaData> GetFieldMetaData()
        {
            // Returns a new list, so callers may change it without touching the cache.
            return new List<FieldMetaData>(fieldServer.FieldCache.MetaData);
        }

        /// <summary>
        /// Logged off from advertisement server. Should be called asap advertisement from this session will not be posted anymore.
        /// </summary>
        public void StopAdvertismentServer()
        {
            // A second call finds the field null and does nothing.
            if (advertisementServer != null)
            {
                advertisementServer.Dispose();
                advertisementServer = null;
            }
        }

        public void Dispose()
        {
            // BeforeDispose runs while every server still exists. AfterDispose runs after
            // isDisposed is set, so its handlers see IsDisposed as true. A second Dispose skips
            // the released parts but raises both events again.
            OnBeforeDispose();

            if (webRequestServer != null)
            {
                webRequestServer.Dispose();
                webRequestServer = null;
            }

            if (alertServer != null)
            {
                alertServer.Dispose();
                alertServer = null;
            }

            if (navigatorServer != null)
            {
                navigatorServer.Dispose();
                navigatorServer = null;
            }

            if (statisticsServer != null)
            {
                statisticsServer.Dispose();
                statisticsServer = null;
            }

            // Elapsed handlers are detached before Stop, so ticks that fire afterwards no longer
            // reach the login or session status.
            if (msApiLogonTimer != null)
            {
                msApiLogonTimer.Elapsed -= new ElapsedEventHandler(msApiLogonTimer_Elapsed);
                msApiLogonTimer.Stop();
                msApiLogonTimer = null;
            }
            if (msApiSessionTimer != null)
            {
                msApiSessionTimer.Elapsed -= new ElapsedEventHandler(msApiSessionTimer_Elapsed);
                msApiSessionTimer.Stop();
                msApiSessionTimer = null;
            }
            if (msApiSessionServerFailoverTimer != null)
            {
                msApiSessionServerFailoverTimer.Elapsed -= new ElapsedEventHandler(msApiSessionServerFailoverTimer_Elapsed);
                msApiSessionServerFailoverTimer.Stop();
                msApiSessionServerFailoverTimer = null;
            }

            // Only the handler is detached; the ticker from DateTicker.GetDateTicker is not
            // disposed here.
            if (dateTicker != null)
            {
                dateTicker.DateChanged -= dateTicker_DateChanged;
            }

            StopMarketServer();

            // Setting null disposes the current Permissions, which unsubscribes it from permission
            // changes; AdditionalPermissions then returns null.
            Permissions.Instance = null;

            isDisposed = true;
            OnAfterDispose();
        }

        /// <summary>
        /// One process-wide instance is held in a static field. It subscribes to the permissioning
        /// system's change event on construction and unsubscribes on Dispose. The Instance setter
        /// disposes the instance it replaces, so only the current one stays subscribed.
        /// </summary>
        public class Permissions : IDisposable
        {
            static Permissions instance;

            internal Permissions()
            {
                GALSATO.MarketServer.Core.MarketServerCore.PermissioningSystem.OnPermissionsChanged += OnPermissionsChanged;
            }

            public event EventHandler Changed;
            private void OnChanged()
            {
                if (Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }

            public static Permissions Instance
            {
                get { return instance; }
                internal set
                {
                    if (instance != null)
                    {
                        instance.Dispose();
                    }
                    instance = value;
                }
            }

            private delegate void OnChangedDelegate();

            /// <summary>
            /// With a UiThreadHelper instance, Changed is queued with BeginInvoke and this returns
            /// before handlers run; without one it is raised synchronously on the calling thread.
            /// The user and permissioned arguments are not passed on.
            /// </summary>
            private void OnPermissionsChanged(string user, bool permissioned)
            {
                if (UiThreadHelper.Instance != null)
                {
                    UiThreadHelper.Instance.BeginInvoke(new OnChangedDelegate(OnChanged));
                }
                else
                {
                    OnChanged();
                }
            }

            public bool IsPermissioned(PermissionableFunction function)
            {
                // The function's numeric value is passed as a decimal string, so SessionManagement
                // becomes "2169". Any state other than permission_Permissioned counts as false.
                return (GALSATO.MarketServer.Core.MarketServerCore.PermissioningSystem.IsFunctionPermissioned(((int)function).ToString()) == GALSATO.MarketServer.Core.enumPermissionState.permission_Permissioned);
            }

            public bool IsPermissioned(PermissionableFunction function, string parameterSetName, out GALSATO.MarketServer.Core.MarketServerParameterSet parameterSet)
            {
                // Uses the same id conversion as the other overload. parameterSet is filled by the
                // permissioning system, and StartMarketServer handles it being null.
                return (GALSATO.MarketServer.Core.MarketServerCore.PermissioningSystem.GetFunctionParameterSet(((int)function).ToString(), parameterSetName, out parameterSet) == GALSATO.MarketServer.Core.enumPermissionState.permission_Permissioned);
            }

            /// <summary>
            /// False while no Permissions instance exists, for example after Dispose; otherwise
            /// true when either of the two functions is permissioned.
            /// </summary>
            public static bool IsDZUser { get { return Instance != null && (Instance.IsPermissioned(PermissionableFunction.IsDZUser) || Instance.IsPermissioned(PermissionableFunction.IsOtherGisUser)); } }

            public void Dispose()
            {
                GALSATO.MarketServer.Core.MarketServerCore.PermissioningSystem.OnPermissionsChanged -= OnPermissionsChanged;
            }

            /// <summary>
            /// Values are the ids sent as strings by IsPermissioned. Besides the aliases below,
            /// CrossRatePlusCalculator and CrossRateCalculatorPlus share 2030, and
            /// NewsFrenchOrItalian and NewsAwpObsolete share 2071, so ToString of such a value may
            /// give either name.
            /// </summary>
            public enum PermissionableFunction
            {
                /// <summary>
                /// The first block runs consecutively from 90000 to 90035.
                /// </summary>
                CanEditConvensysLanguage = 90000,
                CanEditFondsLanguage = 90001,
                Convensys_bEnglisch_PrioritiaetsListe = 90002,
                DDE_Verbindung_herstellen_mit_Excel_Livedaten = 90003,
                DataDeliveryUser_SMF = 90004,
                DataDeliveryUser_Sedex = 90005,
                Datenaustausch_mit_Open_Office = 90006,
                Europe_BasicProduct_Extended = 90007,
                Europe_ProProduct_Extended = 90008,
                Europe_RankingHederos = 90009,
                FUNCTION_GROUP_DZBANK = 90010,
                FUNCTION_GROUP_QUOTES_DZBANK_SEDEX = 90011,
                FUNCTION_GROUP_QUOTES_DZBANK_SMF = 90012,
                FUNCTION_QUICKSEARCH_USER = 90013,
                Fondsportraet_Bevorzugte_Sprache_bearbeitbar = 90014,
                ImDDE_Format_exportieren_nach_MS_EXCEL = 90015,
                Scout_BeNeLux_View = 90016,
                Scout_Italy_View = 90017,
                TheScreenerPDFIndizes_Bevorzugte_Sprache_bearbeitbar = 90018,
                FondsLanguage = 90019,
                AdministratorTextPage = 90020,
                DisplayNewSession = 90021,
                GalaxyNewsRead = 90022,
                ToolBrowserAdminRead = 90023,
                ShowInfragisticsUIElementViewer = 90024,
                DzIndexRefernenzVorhandensein = 90025,
                DataAnalyticsXLReutersPhotonNews = 90026,
                DataAnalyticsXLReutersWebService = 90027,
                FEATURE_GISFINDER = 90028,
                FEATURE_RSC_FINDER = 90029,
                FEATURE_SINQ_NLQ_SELECTABLE = 90030,
                FEATURE_SEDEX_NLQ_FOR_CERTIFICATES = 90031,
                IntradayQuotes = 90032,
                MdaUsageGenericWithoutAutoLogout = 90033,
                UsesConvensys = 90034,
                UsesPagesContribution = 90035,

                /// <summary>
                /// The second block is neither consecutive nor in numeric order.
                /// </summary>
                TheScreenerPDF = 209,
                TheScreenerWWW = 210,
                ConvensysBasic = 211,
                ConvensysAdvanced = 212,
                RtdPlugIn = 219,
                RatingFitch = 2005,
                RatingMoodys = 2006,
                RatingMorningstar = 2007,
                UnionPifs = 2008,
                AttraxFundAdvisor = 2009,
                DzbContributors = 2010,
                DzbCertificatePdf = 2011,
                DzbCertificateCat = 2012,
                Reuters = 2015,
                ValordataBrowser = 2016,
                NewsDowJones = 2017,
                NewsDpaAfx = 2018,
                NewsSmartHouseMedia = 2019,
                DzbPlatowSpecial = 2020,
                NewsReutersDe = 2022,
                NewsResearchShm = 2023,
                ProfitEstimateAndPriceEarningsRatio = 2024,
                TimeAndSales = 2025,
                VerticalQuote = 2026,
                OptionsMatrix = 2027,
                VisualQuote = 2028,
                HistPerformance = 2029,
                CrossRatePlusCalculator = 2030,
                OptionCalculator = 2031,
                InterestCalculator = 2032,
                CitrixExcel = 2033,
                SearchResearch = 2034,
                BrokenDateCalculator = 2035,
                Navigator = 2036,
                GenoTicker = 2037,
                galsatoPage = 2038,
                VerticalTicker = 2041,
                CitrixOpenOffice = 2044,
                BondCalculator = 2049,
                InternetBrowser = 2053,
                InterestRateStructure = 2063,
                CrossRateCalculatorPlus = 2030,
                MMFProductParameters = 2070,
                NewsFrenchOrItalian = 2071,
                NewsAwpObsolete = 2071,
                NewsAwp = 2121,
                NewsGeno = 2072,
                IsDZUser = 2075,
                IsOtherGisUser = 2077,
                HorizontalTicker = 2086,
                ReutersInternational = 2088,
                ContactForm = 2091,
                Opra = 2096,
                TopFunds = 2118,
                Stockselektion = 2135,
                ConvensysBasicPlus = 3029,
                CertificateMatrix = 2122,
                WarrantMatrix = 2123,
                GalsatoTicker = 2138,
                NewsBUBAOrECB = 2146,
                Contribution = 2147,
                VwapCalculator = 2162,
                FundDataLanguageSelection = 2164,
                AustriaPresseAgenturNews = 2165,
                EurofincomNews = 2166,
                TijdNews = 2167,
                SessionManagement = 2169,
                NewsDutch = 2170,
                NewsEnglish = 2171,
                NewsFrench = 2172,
                NewsItalian = 2173,
                NewsGerman = 2174,
                CompanyProfileBeNl = 2175,
                DaxlThrottling = 2176,
                SmfData = 2179,
                IndexListTool = 2180,
                IndexListExchangeSelection = 2181,
                CorrelationMatrix = 2189,
                CrossrateMatrix = 2190,
                WarrantMatrixStrikeMaturity = 2191,
                TimeAndSalesVertical = 2192,
                PortfolioManagerImport = 2197,
                PortfolioMmf = 2202,
                FactSheetPdf = 2203,
                ContactFormMmf = 2212,
                RemoteControlByPortfolioNet = 2213,
                ArbitrageList = 2221,
                HistoricalData = 2219,
                AllFields = 2223,
                WarrantCalculator = 2108,
                ExchangeCalendar = 2220,
                Alert = 2218,
                DerivateGALSATO = 2226,
                ProductAlternatives = 2222,
                Research = 2216,
                VrLogo = 2217,
                CompanyProfileIT = 2224,
                CommunicationPortal = 2227,
                Econoday = 2257,
                Octopus = 2260,
                Websim = 2261,
                VisualQuoteAfterHours = 2262,
                IssuerRatings = 2274,
                NewsBusinesswire = 2277,
                DZ_AdvertisementConsumer = 2279,
                DZ_AdvertisementAdmin = 2280,
                EniteoContent = 2264,
                GisBestOfLists = 2265,
                GisMostClicked = 2266,
                GisNewlyTraded = 2267,
                GisPib = 2268,
                GisCapitalMarketFavorites = 2269,
                NewsAnpAfn = 2288,
                NewsFTA = 2292,
                NewsABM = 2297,
                RatingStandardAndPoors = 2304,
                CDS_Fitch = 2306,
                MorningStarRating = 2307,
                NewsMFDowJones = 2312,
                EditAdminBrowser = 2317,
                PerformanceCalculator = 2397,
                DZ_Research = 2398,
                FullQuoteEditor = 2400,
                DZ_InHouseOpinion1 = 2403,
                DZ_InHouseOpinion2 = 2404,
                DZ_InHouseOpinion3 = 2405,
                DZ_InHouseOpinion4 = 2406,
                NewsFixedIncome = 2408,
                Developer = 2409,
                NewsJanPeters = 2410,
                SedexData = 2440,
                FundsPortraitItaly = 2441,
                NewsAktienGlobalR = 2453,
                SwapCalculatorSufficientData = 2466,
                SwapCalculator = 2467,
                NewsGlobeNewswire = 2469,
                FeriRating = 2474,
                NewsRadiocore = 2243,
                Daxl_galsatoPage = 2477,
                ReutersRatingBrowser = 2478,
                FundsPortraitGalsato = 2479,
                GalsatoAnalyserSufficientData = 2509,
                GalsatoAnalyser = 2508,
                GarveliaResearch = 2510,
                SpreadCalculator_Bonds = 2515,
                SpreadCalculator_LME = 2516,
                OgawOrAif = 2556,
                DAXLWithIM = 2681,
                // Other parts' names for the functions above.
                AdvertisementAdmin = DZ_AdvertisementAdmin,
                GenoTickerRead = GenoTicker,
                RemoteControl = RemoteControlByPortfolioNet,
                FEATURE_DZRESEARCH = DZ_Research,
                FEATURE_GARVELIA_RESEARCH = GarveliaResearch,
                FEATURE_ISSUERRATING_SEARCH = IssuerRatings,
                UsesContributionStore = Contribution,
                UsesDaxlRtd = RtdPlugIn,
                UsesDaxlThrottle = DaxlThrottling,
                UsesInterestRateStructure = InterestRateStructure,
                UsesReutersNationalHistoricalDataFetch = Reuters,
                /// <summary>
                /// This alias is 2088, so the implicitly numbered member after it gets 2089.
                /// </summary>
                UsesIntlHistoricalDataFetch = ReutersInternational,
                // The clocks control asks for it; its number is not named in the code (the next free one).
                Ultimativ,
            }
        }

        #endregion
    }
}
