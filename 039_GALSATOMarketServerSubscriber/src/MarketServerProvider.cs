/*
 * Connects this process to a remote market server as a client, logs on, and relays market data
 * between that server and local subscribers. The constructor and Start read the XML parameters,
 * create the configured provider services and the MarketTalkClientEndPoint, wire its events and
 * register two polling jobs. Each new connection sends a logon request. An accepted logon brings
 * the provider online and feeds the server's service table through ProcessServiceStatusMessage,
 * which maps each server service id to a configured service and a publisher group. Outgoing
 * subscribe, release and contribute requests are stamped with those ids. Incoming data, status and
 * broadcast messages enter OnClientMessage and are matched back to watch list entries. A
 * synchronized table of pending releases is shared by the unsubscribe, release-response,
 * service-status and connection paths.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Collections;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using static GALSATO.MarketServer.Core.WorkerThread;
using GALSATO.MarketServer.Core.RequestRouting;
using LoggingComponent = GALSATO.MarketServer.Core.Logging.Component;

namespace GALSATO.MarketServer.Subscriber
{
	/// <summary>
	/// Besides being a Provider, the class is its own IDataSource: the constructor passes this to
	/// SetDataSource, so subscription calls for this provider land in the IDataSource methods
	/// below.
	/// </summary>
	public class MarketServerProvider : Provider, IDataSource
	{
        /// <summary>
        /// Parameter names looked up in the provider's MarketServerParameterSet by the constructor,
        /// Start and ConnectToServer; a key must match exactly to override its default.
        /// </summary>
        private const string    MARKETSERVERPROVIDER_XMLTAG_HOST = "host";
        private const string    MARKETSERVERPROVIDER_XMLTAG_PORT = "port";
        private const string    MARKETSERVERPROVIDER_XMLTAG_LOGON_USERID       = "logon.userid";
        private const string    MARKETSERVERPROVIDER_XMLTAG_LOGON_PASSWORD     = "logon.password";
        private const string    MARKETSERVERPROVIDER_XMLTAG_LOGON_VERSION      = "logon.version";
        private const string    MARKETSERVERPROVIDER_XMLTAG_HEARTBEAT_INTERVAL = "heartbeat.interval";
        private const string    MARKETSERVERPROVIDER_XMLTAG_RECEIVE_BUFFER_SIZE= "receive.buffer.size";
        private const string    MARKETSERVERPROVIDER_XMLTAG_SEND_BUFFER_SIZE   = "send.buffer.size";
        private const string    MARKETSERVERPROVIDER_XMLTAG_COMPRESSION        = "compression";
        private const string    MARKETSERVERPROVIDER_XMLTAG_BLOCKING_INTERVAL  = "blocking.interval";
        private const string    MARKETSERVERPROVIDER_XMLTAG_DIRECTAPI          = "directapi";
        private const string    MARKETSERVERPROVIDER_XMLTAG_USE_TUNNEL         = "use.tunnel";

        private const string    MARKETSERVERPROVIDER_DEFAULT_HOST              = "localhost";
        /// <summary>
        /// The port is kept as a string because it is read with GetParameterAsStr and passed on to
        /// the endpoint unparsed.
        /// </summary>
        private const string    MARKETSERVERPROVIDER_DEFAULT_PORT              = "9999";
        private const int       MARKETSERVERPROVIDER_DEFAULT_HEARTBEAT_INTERVAL = 10;
        /// <summary>
        /// 4194304 is 4 × 1024 × 1024. Start multiplies this default by
        /// MarketServerCore.Config.LoadFactor when the parameter is absent, so a load factor of 2
        /// gives 8388608; an explicit configured value is used as is.
        /// </summary>
        private const int       MARKETSERVERPROVIDER_DEFAULT_RECEIVE_BUFFER_SIZE= 4194304;
        private const int       MARKETSERVERPROVIDER_DEFAULT_SEND_BUFFER_SIZE   = 4194304;
        private const bool      MARKETSERVERPROVIDER_DEFAULT_COMPRESSION        = false;
        /// <summary>
        /// Start always overwrites m_nBlockingInterval, so this default of 10, not the field
        /// initialiser of 50, is what applies when the parameter is absent.
        /// </summary>
        private const int       MARKETSERVERPROVIDER_DEFAULT_BLOCKING_INTERVAL  = 10;
        private const bool      MARKETSERVERPROVIDER_DEFAULT_DIRECTAPI          = false;

        private ILog log = LoggerFactory.GetLogger("MSProvider");

        /// <summary>
        /// Host and port are first read in the constructor, read again in Start, and read a third
        /// time before every ConnectToServer attempt.
        /// </summary>
        private string          m_strMarketServerHost = null;
        private string          m_strMarketServerPort = null;
		/// <summary>
		/// Built only in the constructor ("localhost:9999" with defaults) or through the
		/// DestinationServer setter; it feeds the status and server-info text and is not used to
		/// connect.
		/// </summary>
		private string			m_strDestinationServer = null;
        private System.Timers.Timer m_timerConnect = null;

        Encoding encodingISO = Encoding.GetEncoding("ISO-8859-15");

        /// <summary>
        /// m_Config is handed to every MarketServerParameterSet built here, for the provider and
        /// for each ProviderService element.
        /// </summary>
        protected MarketServerConfig m_Config = null;
        /// <summary>
        /// Set in Start and re-read by ConnectToServer, so host and port come from the provider
        /// configuration passed to Start and not from the constructor's parameter set.
        /// </summary>
        protected MarketServerParameterSet m_OperatingParmaters = null;

        /// <summary>
        /// Indexed by the service id the server reports, not by the local id given in
        /// CreateStaticProviderServices; ProcessServiceStatusMessage fills it and rejects ids
        /// outside 0..127.
        /// </summary>
        MarketServerProviderService[]   m_MyProviderServices = new MarketServerProviderService[128];
        		
		#region Logon Variables
		/// <summary>
		/// The three logon values are resolved once in Start, provider configuration first and then
		/// the credentials, and are sent unchanged on every reconnect by IssueLogonRequest.
		/// </summary>
		private string                  m_strLogonUserID = null;
		private string                  m_strLogonUserPassword = null;
        private string                  m_strLogonVersion = null;

		#endregion

		#region Member Variables

        /// <summary>
        /// Credentials from Start; the logoff request and the text of system events use them.
        /// </summary>
        MarketServerCredentials         m_msCredentials = null;

		/// <summary>
		/// Guards Start against a second call. Stop does not clear it, so once set, a later Start
		/// call returns true and does nothing.
		/// </summary>
		private bool					m_fInitialised = false;
        /// <summary>
        /// Sent in the logon request and also used by Start to pick the endpoint's compression
        /// algorithm.
        /// </summary>
        private bool                    m_fUseCompression = false;
        private enumCompressionAlgorithm  m_CompressionAlgorithm = enumCompressionAlgorithm.Lzo1x_1;
        private bool                    m_fTunnelingEnabled = false;
        /// <summary>
        /// Passed to the endpoint and reused as the PollOften period, where 0 becomes 5.
        /// </summary>
        private int                     m_nBlockingInterval = 50;

        /// <summary>
        /// Publisher group per server service id, -1 meaning none assigned yet. There are only 32
        /// slots against 128 in m_MyProviderServices, so a service id from 32 to 127 gets a service
        /// slot but no publisher group.
        /// </summary>
        int[]                           m_MyPublisherGroups = new int[32];
		MarketTalkClientEndPoint 		m_ClientEndPoint = null;
        /// <summary>
        /// Maps a request's UniqueKey to its MarketServerRequestID from the moment a release is
        /// sent until the server answers. The Synchronized wrapper covers single calls; the
        /// explicit locks cover enumeration and compound steps. It is cleared whenever a connection
        /// opens or is lost.
        /// </summary>
        Hashtable                       m_htReleasePending = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// The *_this_second counters are bumped on each send or receive, copied into *_last_second
        /// by CalcSecondBasedStatistics and zeroed by ResetSecondBasedStatistics; the long totals
        /// only grow until ResetStatistics.
        /// </summary>
        private int                     m_in_msgs_last_second = 0;
        private int                     m_out_msgs_last_second = 0;
        private int                     m_in_msgs_this_second = 0;
        private int                     m_out_msgs_this_second = 0;
        private long                    m_in_msgs_total = 0;
        private long                    m_out_msgs_total = 0;
 		#endregion	
		
		#region Object Life Cycle

		/// <summary>
		/// All 32 publisher-group slots are set to -1 before anything else, so a service status
		/// message can tell an unassigned slot from an assigned group. The constructor also
		/// composes the destination string, registers with the statistics manager (undone in Stop)
		/// and installs this object as the data source.
		/// </summary>
		public MarketServerProvider(ProviderManager pm, string strName, uint usServiceID, MarketServerConfig msConfig, MarketServerParameterSet msParameterSet)
            : base (pm, strName ,  usServiceID, msParameterSet)
		{
            for(int i=0; i<m_MyPublisherGroups.Length; i++)
            {
                m_MyPublisherGroups[i] = -1;
            }
			m_Config =  msConfig;
			m_strMarketServerHost = msParameterSet.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_HOST, MARKETSERVERPROVIDER_DEFAULT_HOST);
			m_strMarketServerPort = msParameterSet.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_PORT, MARKETSERVERPROVIDER_DEFAULT_PORT);
			m_strDestinationServer = m_strMarketServerHost + ":" + m_strMarketServerPort;
            MarketServerCore.StatisticsManager.RegisterComponent((IStatisticsGenerator)this);
            SetDataSource(this);
		}
		#endregion
	    /// <summary>
	    /// Set once by Stop and never cleared; from then on both poll callbacks and ConnectToServer
	    /// return without touching the endpoint.
	    /// </summary>
	    private bool m_fShutdown = false;
        #region PollSecond/Often


        /// <summary>
        /// Worker-thread callback run every 1000 by the job registered in Start; it drives the
        /// endpoint's per-second work. Exceptions are logged so they do not reach the worker
        /// thread. The result is false in every path.
        /// </summary>
        public bool PollSecond(int nTimerID)
        {
            if (m_fShutdown)
                return false;

            if (m_ClientEndPoint != null)
            {
                try
                {
                    m_ClientEndPoint.PollSecond();
                }
                catch (Exception ex)
                {
                    log.Error("PollSecond Exception: (" + Name + ")" + ex.Message, ex);
                }

            }

            return false;                
        }
        /// <summary>
        /// Job ids returned by AddWorkerThreadEventCallback in Start.
        /// </summary>
        private int m_nPollOftenJobID = 0;
        private int m_nPollSecondJobID = 0;
        /// <summary>
        /// Worker-thread callback run at the blocking-interval period. It returns true only when
        /// the endpoint's PollOften reports activity. An exception is swallowed without logging and
        /// that tick reports no activity.
        /// </summary>
        public bool PollOften(int nTimerId)
        {
            bool fHadActivity = false;
            if (m_fShutdown)
                return fHadActivity;

            if(m_ClientEndPoint != null)
            {
                try
                {
                    fHadActivity |= m_ClientEndPoint.PollOften();
                }
                catch (Exception)
                {
                }
            }


            return fHadActivity;
        }
        #endregion
		#region Start/Stop/Kill 
		/// <summary>
		/// Steps run in a fixed order: read the parameters, create the static services, build the
		/// endpoint, wire its events, register the poll jobs, and only then mark the provider
		/// initialised and connect. Events and jobs must exist before the first connection, or the
		/// logon response would have no handler.
		/// </summary>
		public override bool Start(XmlElement msProviderConfig, MarketServerCredentials msCredentials)
		{
            if (m_fInitialised)
            {
                log.Warn("Start: already initialise");
                return true;
            }
            m_msCredentials = msCredentials;

            // Determine the actual host we should be using
            MarketServerParameterSet msParameterSet = new MarketServerParameterSet(m_Config, msProviderConfig);
            m_OperatingParmaters = msParameterSet;

            m_strMarketServerHost   = msParameterSet.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_HOST, MARKETSERVERPROVIDER_DEFAULT_HOST);
            m_strMarketServerPort   = msParameterSet.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_PORT, MARKETSERVERPROVIDER_DEFAULT_PORT);
 			int nHeartbeatInterval  = msParameterSet.GetParameterAsInt(MARKETSERVERPROVIDER_XMLTAG_HEARTBEAT_INTERVAL, MARKETSERVERPROVIDER_DEFAULT_HEARTBEAT_INTERVAL);

            // Both buffer sizes are only logged and handed to the endpoint constructor; they are
            // not stored on this object.
            int nReceiveBufferSize  = msParameterSet.GetParameterAsInt(MARKETSERVERPROVIDER_XMLTAG_RECEIVE_BUFFER_SIZE, MARKETSERVERPROVIDER_DEFAULT_RECEIVE_BUFFER_SIZE * MarketServerCore.Config.LoadFactor);
            int nSendBufferSize     = msParameterSet.GetParameterAsInt(MARKETSERVERPROVIDER_XMLTAG_SEND_BUFFER_SIZE,    MARKETSERVERPROVIDER_DEFAULT_SEND_BUFFER_SIZE * MarketServerCore.Config.LoadFactor);
            
            // Compression Support
            m_fUseCompression = msParameterSet.GetParameterAsBool(MARKETSERVERPROVIDER_XMLTAG_COMPRESSION, MARKETSERVERPROVIDER_DEFAULT_COMPRESSION);

            m_nBlockingInterval = msParameterSet.GetParameterAsInt(MARKETSERVERPROVIDER_XMLTAG_BLOCKING_INTERVAL, MARKETSERVERPROVIDER_DEFAULT_BLOCKING_INTERVAL);

            //Tunneling Support
            m_fTunnelingEnabled = msParameterSet.GetParameterAsBool(MARKETSERVERPROVIDER_XMLTAG_USE_TUNNEL, true);

            // We try to locate the Logon information as is contained in the provider configuration
            // and if not found, the configuration at the MarketServer level 
            //
            m_strLogonUserID   = msParameterSet.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_LOGON_USERID, msCredentials.User);
            m_strLogonUserPassword = msParameterSet.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_LOGON_PASSWORD, msCredentials.Password);
            // When logon.version is not configured, the fixed string given here is sent as the
            // logon version.
            m_strLogonVersion = msParameterSet.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_LOGON_VERSION, "110");

        	log.Info("Start: host: " + m_strMarketServerHost +" port: " + m_strMarketServerPort + " RecBufSz[" +  nReceiveBufferSize.ToString() + "] SndBufSz [" + nSendBufferSize.ToString() + "]");
        	
	        // The services must exist before the first logon response, because
	        // ProcessServiceStatusMessage finds them by name and ignores status for names it
	        // cannot find.
	        CreateStaticProviderServices(msProviderConfig);

            // A true compression flag always selects Lzo1x_1; no parameter chooses another
            // algorithm.
            if (m_fUseCompression) 
            {
                m_CompressionAlgorithm = enumCompressionAlgorithm.Lzo1x_1;
            } 
            else 
            {
                m_CompressionAlgorithm = enumCompressionAlgorithm.None;
            }
                        
            // The first argument is a display name, for example "ConnectionPoint of
            // P1[localhost:9999]".
            m_ClientEndPoint = new MarketTalkClientEndPoint("ConnectionPoint of " + Name + "[" +  m_strMarketServerHost +":" + m_strMarketServerPort + "]",
                m_strMarketServerHost, m_strMarketServerPort, nHeartbeatInterval, nReceiveBufferSize, nSendBufferSize,
                m_CompressionAlgorithm, m_nBlockingInterval, m_msCredentials, m_fTunnelingEnabled);

            // Parsed messages go to OnClientMessage, parse errors to OnErrorParsed, and socket
            // state changes to OnConnectionAvailable and OnConnectionUnavailable, which starts the
            // logon sequence.
            m_ClientEndPoint.OnMessageParsed         += new MarketTalkEndPoint.MessageParsedHandler(this.OnClientMessage);
            m_ClientEndPoint.OnErrorParsed           += new MarketTalkEndPoint.ErrorParsedHandler(this.OnErrorParsed);
            m_ClientEndPoint.OnConnectionAvailable   += new MarketTalkEndPoint.SocketStatusHandler(this.OnConnectionAvailable);
            m_ClientEndPoint.OnConnectionUnavailable += new MarketTalkEndPoint.SocketStatusHandler(this.OnConnectionUnavailable);
            // 0 means SetTunnelPort was never called before Start; a port set after Start only
            // changes what the server-info methods report.
            if (m_nTunnelPort != 0)
            {
                m_ClientEndPoint.SetTunnelPort(m_nTunnelPort);
            }

            WorkerThreadEventCallback pocb = new WorkerThreadEventCallback(PollOften);
            // Period is m_nBlockingInterval, or 5 when it is 0. The tuple of name, period, 100 and
            // callback follows the worker thread's AddWorkerThreadEventCallback signature.
            m_nPollOftenJobID = m_MyDataPublisher.MyDataPublisherWorkerThread.AddWorkerThreadEventCallback(
                "MarketServerProvider:PollOften:" + Name, 
                m_nBlockingInterval == 0 ? 5 : m_nBlockingInterval,
                100, 
                pocb);
            WorkerThreadEventCallback pscb = new WorkerThreadEventCallback(PollSecond);
            // Registered under a "DataPublisher:PollSecond:" name, with period 1000 and 1 as the
            // third argument.
            m_nPollSecondJobID = m_MyDataPublisher.MyDataPublisherWorkerThread.AddWorkerThreadEventCallback("DataPublisher:PollSecond:" + Name, 1000, 1, pscb);

			// ConnectToServer does not check this flag; it is set first only so that a reentrant
			// Start sees the provider as started.
			m_fInitialised = true;
			ConnectToServer();
			return true;
        }

        /// <summary>
        /// Shutdown proceeds in stages: set m_fShutdown so the polls and reconnects stop,
        /// unregister statistics, stop the timer, mark the provider unavailable, remove the
        /// services and notify the publisher, then log off and stop the endpoint. Each stage has
        /// its own try, so a failure in one does not skip the later ones. Stop always returns true.
        /// </summary>
        public override bool Stop()
		{
            m_fShutdown = true;
            try
            {
                MarketServerCore.StatisticsManager.RemoveComponent((IStatisticsGenerator)this);
            }
            catch (Exception)
            {
            }
			if(m_timerConnect != null)
			{
				m_timerConnect.Stop();
                m_timerConnect = null;
			}

			try
			{
				// Unavailability is set before the services are removed, so IDataSource callers
				// see DataSourceAvailable false during teardown.
				m_fAvailable = false;
                DestroyStaticProviderServices();
	   	        m_MyDataPublisher.ProcessPublisherUnavailable(null);

			}
			catch(Exception ex)
			{
				log.Error("Failed to destroy MarketServerProvider: " + ex.Message, ex);
			}

			try
			{
                if (m_ClientEndPoint != null)           
                {
                    // The logoff is queued, Flush is called, and only then is the endpoint stopped
                    // and dropped; reordering these would stop the endpoint before the logoff had
                    // been flushed.
                    IssueLogoffRequest();
                    m_ClientEndPoint.Flush();
                    m_ClientEndPoint.Stop();
                    m_ClientEndPoint = null;
                }				
			}
			catch(Exception ex)
			{
				log.Error("Failed to stop MarketServerProvider: " + ex.Message, ex);
			}

			return true;
		}

        /// <summary>
        /// Closes the current connection with a reason and marks the provider unavailable. The flag
        /// is cleared even when there is no endpoint or the close throws.
        /// </summary>
        void ForceClose(string strMessage)
        {
            try
            {
                if(m_ClientEndPoint != null)
                {
                    m_ClientEndPoint.ForceClose(strMessage);
                }

            }
            catch (Exception)
            {
            }
            m_fAvailable = false;
        }

        /// <summary>
        /// Kill has no separate path; it is exactly Stop.
        /// </summary>
        public override bool Kill()
        {
            return Stop();
        }



        /// <summary>
        /// Passes null so the admin handler skips its argument check and leaves the retry interval
        /// unchanged, then force-closes.
        /// </summary>
        public void Reconnect()
        {
            OnAdminCommand_Reconnect(null);
        }

        /// <summary>
        /// Triggers a connect attempt; it reports true even when nothing is attempted because of
        /// shutdown or a missing endpoint.
        /// </summary>
        public override bool ManageProvider()
        {
            ConnectToServer();
            return true;
        }

        /// <summary>
        /// Null before Start and after Stop.
        /// </summary>
        public MarketTalkClientEndPoint Connection
        {
            get { return m_ClientEndPoint; }
        }

		#endregion

		#region Connection Management

		/// <summary>
		/// Counts every ConnectToServer call, including those made after shutdown, and appears as
		/// ThreadConnectCount in AdminGenStatus.
		/// </summary>
		private int m_ConnectCount = 0;

        
		/// <summary>
		/// Both counters are incremented before the shutdown check. Before Start the endpoint is
		/// null, so the call only counts. On each attempt host and port are re-read from the
		/// operating parameters, falling back to the current values, and pushed to the endpoint
		/// before it connects. Exceptions are logged and not rethrown.
		/// </summary>
		private void ConnectToServer()
		{
            m_ConnectCount++;
            if (m_ClientEndPoint != null)
            {
                m_ClientEndPoint.m_ConnectCount++;
            }
			try
			{
 				if(m_fShutdown)				
					return;
                if(m_ClientEndPoint != null)
                {

                    //check for new host parameters 
                    if (m_OperatingParmaters != null)
                    {
                        m_strMarketServerHost = m_OperatingParmaters.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_HOST, m_strMarketServerHost);
                        m_strMarketServerPort = m_OperatingParmaters.GetParameterAsStr(MARKETSERVERPROVIDER_XMLTAG_PORT, m_strMarketServerPort);

                    }
                    // The destination must be set before ConnectToServer so a host or port change
                    // in the operating parameters applies to this attempt.
                    m_ClientEndPoint.SetDestinationServer(m_strMarketServerHost, m_strMarketServerPort);
                    m_ClientEndPoint.ConnectToServer();
                }
			}
			catch(Exception ex)
			{
					log.Error("Failed to connect to server: " + Name + " : " +  ex.Message, ex);
			}
		}


        /// <summary>
        /// Runs on every new socket connection. Pending releases from an earlier session are
        /// dropped first, then a logon request is sent. SendMessageToServer fails only when the
        /// endpoint is null; in that case the connection is force-closed.
        /// </summary>
        public void OnConnectionAvailable(object src, EventArgs ea)
        {
            log.System("MarketServerProvider " + Name + " connection available");
            log.Syslog(Severity.Info, Name + " connection available");

            ResetReleasePending();
            bool fSend = IssueLogonRequest();
            if(!fSend)
            {
                ForceClose("Failed to send logon request");
            }
        }
        /// <summary>
        /// Marks the provider unavailable, logs, and raises a ProviderLost system event tagged with
        /// the credential user. It then clears pending releases and takes the provider offline;
        /// each of the last two steps is in its own try so a failure in the first still lets
        /// SetOffline run.
        /// </summary>
        public void OnConnectionUnavailable(object src, ConnectionErrorEventArgs ea)
        {
            m_fAvailable = false;

            log.System("MarketServerProvider :" + Name + " connection lost: " + ea.errorMessage);
            log.Syslog(Severity.Warn, Name + " connection unavailable: " + ea.errorMessage);

            MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.ProviderLost, SystemEvent._SystemEventSeverity.Warning, Name, "[" + m_msCredentials.User + "] " + Name + " connection unavailable: " + ea.errorMessage);

			try
			{
				ResetReleasePending();
			}
			catch(Exception )
			{
			}

            try
            {
                SetOffline();
            }
            catch(Exception )
            {
            }

        }

        static object lockMutex = new System.Threading.Mutex();
        /// <summary>
        /// Static, so it is shared by every provider instance in the process. The ProviderOnLine
        /// event is raised at most once per 30 seconds across all of them. DateTime.MinValue makes
        /// the first accepted logon always raise it.
        /// </summary>
        static DateTime lastLogonEvent = DateTime.MinValue;

        #endregion

        #region Administrative Functions

        /// <summary>
        /// Both commands are registered under "&lt;super&gt;.Provider.&lt;Name&gt;", for example
        /// "MS.Provider.P1.reconnect".
        /// </summary>
        public override void SetupAdminCommands(String strSuperComponent)
        {
            base.SetupAdminCommands(strSuperComponent);

            CommandHandler ch = new CommandHandler(OnAdminCommand_InstrumentRefresh);
            AdminCommandDefinition acd = new AdminCommandDefinition(strSuperComponent + ".Provider." + Name, "instrument.refresh", "refresh instrument", ch);
            MarketServerCore.Admin.RegisterCommand(acd);

            ch = new CommandHandler(OnAdminCommand_Reconnect);
            acd = new AdminCommandDefinition(strSuperComponent + ".Provider." + Name, "reconnect", "reconnect provider to server", ch);
            MarketServerCore.Admin.RegisterCommand(acd);
        }

        /// <summary>
        /// From the admin interface exactly one argument is required, the new retry interval, which
        /// is written to the endpoint before the connection is force-closed. A null cmd, from
        /// Reconnect, skips this step. The success text is returned even if ForceClose throws.
        /// </summary>
        private string OnAdminCommand_Reconnect(AdminCommand cmd)
        {
            if(cmd != null)
            {
                if(cmd.Args.Length == 1)
                {
                    m_ClientEndPoint.ConnectRetryInterval = Convert.ToInt32(cmd.Args[0]);
                }
                else
                {
                    return "Reconnect interval must be specified";    
                }
            }
            try
            {
                ForceClose("Admin user reconnect for provider : " + Name);
            }
            catch
            {
            }
            return "Admin user reconnected for provider : " + Name;
        }

        /// <summary>
        /// Takes a service name and an instrument. For that instrument it sends a snapshot and an
        /// update release, then injects two locally built data-status messages into OnClientMessage
        /// as if the server had sent them, so subscribers receive a status. Send failures are
        /// ignored; a failure while dispatching the statuses returns an error text.
        /// </summary>
        private string OnAdminCommand_InstrumentRefresh(AdminCommand cmd)
        {
            if(cmd.Args.Length != 2)
            {
                return "Invalid Syntax. Usage : instrument.refresh <galsatoService> <instrument>\n";
            }

            string galsatoService = cmd.Args[0];

            string strInstrument = cmd.Args[1];

            try
            {
                // Services are looked up by provider name and service name joined with a colon,
                // for example "P1:PRICE".
                IServiceSubscriber iss = LocateSubscriberServiceByName(Name + ":" + galsatoService);
                MarketServerProviderService mpsvc = iss as MarketServerProviderService;
                if(mpsvc == null)
                {
                    return galsatoService + "not valid service";
                }
                // ServiceID of the located service is used for both the release requests and the
                // injected status messages.
                uint nService = mpsvc.ServiceID;


                MarketTalk mtrelease = MarketTalkMessageBuilder.BuildReleaseRequestMessage(strInstrument, (int)nService, enumDataRequestType.Snapshot, 0);
                MarketTalk mtrelease2 = MarketTalkMessageBuilder.BuildReleaseRequestMessage(strInstrument, (int)nService, enumDataRequestType.Update, 0);
                try
                {
                    SendMessageToServer(mtrelease);                    
                    SendMessageToServer(mtrelease2);                    
                }
                catch (Exception)
                {
                }

                // Because these go through OnClientMessage, they are counted as incoming messages
                // and resolved through the same watch-list lookup as real server statuses.
                MarketTalk fstatus = MarketTalkMessageBuilder.BuildDataStatusMessage(nService, strInstrument, 'k', 'R', "Admin command caused refresh", null, 0);
                MarketTalk uafstatus = MarketTalkMessageBuilder.BuildDataStatusMessage(nService, strInstrument, 'k', 'U', "Admin command caused refresh", null, 0);
                
                try
                {

                    OnClientMessage(fstatus);
                    OnClientMessage(uafstatus);
                }
                catch(Exception ex)
                {
                    return "Exception releasing " + strInstrument + " " + ex.Message;
                }

            }
            catch (Exception ex)
            {
                return "Invalid Syntax. Usage : watchlist.refresh <regex> : " + ex.Message;
            }

            return "Refresh complete for " + strInstrument + " on " + galsatoService;

        }

        /// <summary>
        /// Returns the base status line, the destination and connect count, the endpoint's own
        /// status (when there is an endpoint) and the number of releases still awaiting a server
        /// response.
        /// </summary>
        public override String AdminGenStatus()
        {
            StringBuilder sb = new StringBuilder(8096);
            string s = base.AdminGenStatus() + "[" + m_strDestinationServer + "] ThreadConnectCount [" + m_ConnectCount.ToString() + "]\n";
            sb.Append(s);

            if(m_ClientEndPoint != null)
            {
                sb.Append(m_ClientEndPoint.OnAdminCommand_Status(null));
            }

            sb.Append("Release Pending Count : " + m_htReleasePending.Count.ToString() + "\n");
            return sb.ToString();
        }

        #endregion

        #region Contribution Statistics

        /// <summary>
        /// Produces one semicolon-separated line: Name "P1", 3 requests, 1200 bytes in, 300 bytes
        /// out, 10 messages in and 2 out in the last second give
        /// "P1;rq;3;bi;1200;bo;300;mi;10;mo;2".
        /// </summary>
        public override string GetStatsCSV()
        {
            StringBuilder s = new StringBuilder(512);
            s.AppendFormat("{0};rq;{1};bi;{2};bo;{3};mi;{4};mo;{5}", Name, m_MyDataPublisher.RequestCount, 
                                                                     this.m_ClientEndPoint.BytesReceivedPerSecond,
                                                                     this.m_ClientEndPoint.BytesSentPerSecond,
                                                                     m_in_msgs_last_second, m_out_msgs_last_second );

            return s.ToString();
        }

        #endregion
        #region Subscribe / Unsubscribe

        /// <summary>
        /// The client application string joins the API application name, its version and the server
        /// version string. The out-counters are bumped before sending, so a failed send is still
        /// counted.
        /// </summary>
        public bool IssueLogonRequest()
		{
			string strClientApplication = MarketServerAPI.ClientApplication + MarketServerAPI.ClientAppVersion + " (" + MarketServerVersion.VersionString + ")";
            MarketTalk mtMsg= MarketTalkMessageBuilder.BuildLogonRequest(m_strLogonUserID, m_strLogonUserPassword, m_fUseCompression, strClientApplication, m_strLogonVersion);
            log.Debug("Send Logon Request to " + Name, LoggingComponent.MarketServerAPI);
            ++m_out_msgs_total; ++m_out_msgs_this_second;
			return SendMessageToServer(mtMsg);
		}

        /// <summary>
        /// Built from the credentials passed to Start, not from the resolved logon user id.
        /// </summary>
        public bool IssueLogoffRequest()
		{
            MarketTalk  mtMsg = MarketTalkMessageBuilder.BuildLogoffRequest(m_msCredentials);
            log.Debug("Send Logoff Request to " + Name, LoggingComponent.MarketServerAPI);
            ++m_out_msgs_total; ++m_out_msgs_this_second;
			return SendMessageToServer(mtMsg);
		}

		/// <summary>
		/// True only means the message was handed to the endpoint; delivery is not reported. False
		/// occurs only when there is no endpoint.
		/// </summary>
		private bool SendMessageToServer(MarketTalk msMessage)
		{
			if(m_ClientEndPoint == null)
			{
				log.Error("SendMessageToServer: Failed to send message to " + Name + " (endpoint null)");
				return false;
			}
            m_ClientEndPoint.SendMessageToServer(msMessage);
            return true;
		}

        /// <summary>
        /// Creates one service per child "ProviderService" element, in document order, with local
        /// ids 1, 2, 3 and so on. These ids are unrelated to the server service ids used to index
        /// m_MyProviderServices. A missing or duplicate name throws out of this method and stops
        /// Start.
        /// </summary>
        public override bool CreateStaticProviderServices(XmlElement nodeConfig)
        {
            uint nServiceID = 1;
            XmlNodeList xmlProviderServiceList = nodeConfig.SelectNodes("ProviderService");
            foreach (XmlElement xmlProviderServiceConfig in xmlProviderServiceList)
            {	
				//
				//  Create Service
				//
				MarketServerProviderService mpsService = CreateMarketServerProviderService(Name, nServiceID++, xmlProviderServiceConfig);
                AddSubscriberService(mpsService);
                AddProviderService(mpsService);
            }
            return true;
        }
        /// <summary>
        /// Removes every subscriber service through the base class; it always reports true.
        /// </summary>
        public bool DestroyStaticProviderServices()
        {
            RemoveAllSubscriberService();
            return true;
        }
        /// <summary>
        /// Validates the element's attributes. A missing name, a name already registered, or a
        /// missing type throws MarketServerException with code -100. An unknown type only logs a
        /// warning and creates the service as Invalid. Overridable, so a subclass can supply its
        /// own service type.
        /// </summary>
        public virtual MarketServerProviderService CreateMarketServerProviderService(string strProviderName, uint uServiceID, XmlElement xmlProviderServiceConfig)
        {
            #region Get Name Attribute
            string strAttributeName = null;
            XmlNode xmlNodeAttributeName = xmlProviderServiceConfig.Attributes.GetNamedItem("name");
            if(xmlNodeAttributeName == null)
            {
                MarketServerException e = new MarketServerException("ProviderService: Name not specified. Check configuration", -100);
                throw e;
            }
            strAttributeName = xmlNodeAttributeName.Value;
            // A second ProviderService with the same name attribute is rejected here rather than
            // silently replacing the first.
            if (LocateSubscriberServiceByName(strAttributeName) != null)
            {
                MarketServerException e = new MarketServerException("ProviderService: [" + strAttributeName + "] Multiple Definitions. Check configuration", -100);
                throw e;
            }
            #endregion
            #region Get Type Attribute
            XmlNode xmlNodeAttributeType = xmlProviderServiceConfig.Attributes.GetNamedItem("type");
            if(xmlNodeAttributeType == null)
            {
                MarketServerException e = new MarketServerException("ProviderService: Type incorrectly specified for [" + strAttributeName + "]. Check configuration", -100);
                throw e;
            }

            // Type matching is case-insensitive: "price" and "Price" both become PRICE.
            string strType = xmlNodeAttributeType.Value.ToUpper();
            enumServiceType nServiceType;
            switch(strType)
            {
                case "PRICE":
                    nServiceType = enumServiceType.Price;
                    break;
                case "PDL":
                    nServiceType = enumServiceType.PDL;
                    break;
                case "NEWS":
                    nServiceType = enumServiceType.News;
                    break;
                case "CLIENTNOTIFY":
                    nServiceType = enumServiceType.ClientNotify;
                    break;
                case "CONFIG":
                    nServiceType = enumServiceType.Config;
                    break;
                case "CONTRIB":
                    nServiceType = enumServiceType.Contrib;
                    break;
                default:
                    log.Warn("MarketService [" + strAttributeName + "] has undefined service type : " + strType, LoggingComponent.StartupManager);
                    nServiceType = enumServiceType.Invalid;
                    break;
            }
            #endregion
            #region Read Parameters
            // Each service gets its own parameter set from its own element, with m_Config passed
            // in as for the provider.
            MarketServerParameterSet msParameterSet = new MarketServerParameterSet(m_Config, xmlProviderServiceConfig);
            #endregion
            #region Create Service
            MarketServerProviderService mpsService = null;
            mpsService = new MarketServerProviderService(this, nServiceType, strAttributeName, uServiceID, msParameterSet);
            AddSubscriberService(mpsService);
            #endregion

            return mpsService;
        }

		/// <summary>
		/// Subscribe message
		/// </summary>
        public bool SubscribeDataFromDataSource(IDataSubscriber s, MarketServerRequestID rid, MarketServerCredentials msc, MarketTalk msRequest)
		{
            // The message is counted as outgoing even when no watch entry is found and nothing is
            // sent.
            log.Debug("MarketServerProvider " + Name + " : subscribe :  " + msRequest.UniqueKey, LoggingComponent.MarketServerAPI);
            ++m_out_msgs_total; ++m_out_msgs_this_second;
            WatchListEntry mso = LocateWatchListEntry(msRequest);
            if (mso != null)
            {
                // The request id is replaced with one derived from the watch entry's slot.
                // ProcessDataResponseMessage and ProcessDataStatusMessage fall back to
                // LocateWatchListEntryByIdx(RequestID - 1) when a reply cannot be matched by key.
                msRequest.RequestID = MarketServerCore.GetUniqueRequestID((uint)mso.SlotIdx);
                return SendMessageToServer(msRequest);
            }

            return false;

        }
			
		/// <summary>
		/// Unsubscribe Message
		/// </summary>
        public bool UnsubscribeDataFromDataSource(IDataSubscriber s, MarketServerRequestID rid)
		{
			// A null request id yields false; while the provider is unavailable the release is
			// reported as done without sending anything or adding a pending entry.
			if(rid == null)			
				return false;			

            if (!IsAvailable())
                return true;

            // Turns the request's publisher group back into the server service id by a linear scan
            // of m_MyPublisherGroups.
            int nServiceID = GetServiceIDFromPublishGroupID(rid.PublisherGroup);
            if(nServiceID == -1)
            {
                // nServiceID is -1 at this point, so the log shows -1 rather than the publisher
                // group that failed.
                log.Error("UnsubscribeData: invalid publisher group : " + nServiceID.ToString());
                return false;
            }
			MarketTalk mt = new MarketTalk();

            if (LoggerFactory.Configuration.IsLoggingEnabled(LoggingComponent.MarketServerAPI, Severity.Debug))
                log.Debug("Unsubscribe " + Name + " : unsubscribe : " + rid.UniqueKey, LoggingComponent.MarketServerAPI);
			
            MarketTalk mtrelease = MarketTalkMessageBuilder.BuildReleaseRequestMessage(rid, nServiceID );
            ++m_out_msgs_total; ++m_out_msgs_this_second;
            // The entry goes into the pending table before the release is sent, so data for this
            // key that arrives before the release response is recognised and not logged as an
            // unknown object.
            AddReleasePending(rid);

			return SendMessageToServer(mtrelease);		
		}


        /// <summary>
        /// The server service id for the publisher group is written into the contribution's header
        /// before sending. The result of the send is not checked; true means only that the message
        /// was stamped and handed on.
        /// </summary>
        public bool ContributeDataToDataSource(IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution)
        {
            log.Debug(Name + " : contribute :  " + mtContribution.UniqueKey, LoggingComponent.MarketServerAPI);

            try
            {
                int nServiceID = GetServiceIDFromPublishGroupID(rid.PublisherGroup);
                if (nServiceID == -1)
                {
                    log.Error("ContributeData: " + Name + ": invalid publisher group : " + nServiceID.ToString(), null, LoggingComponent.StartupManager);
                    return false;
                }	
                mtContribution.Header.SetField(MTProtocol.VMT_FID_SERVICEID, nServiceID);
                ++m_out_msgs_total; ++m_out_msgs_this_second;

                SendMessageToServer(mtContribution);
            }
            catch (MarketServerException mse)
            {
                throw mse;
            }

            return true;
        }



		#endregion

        #region IDataSource

        public string DataSourceName
        {
            // For example "TCPDataSource:P1".
            get { return "TCPDataSource:" + Name; }
        }

        public bool DataSourceAvailable
        {
            // Set true only by an accepted logon; cleared by Stop, ForceClose and a lost
            // connection.
            get { return m_fAvailable; }
        }

        #endregion
		#region ConnectionPoint Events

        /// <summary>
        /// Logs the parser's reason together with the raw bytes that could not be parsed.
        /// </summary>
        void OnErrorParsed(object src, ErrorParsedEventArgs ea)
        {              
            string      strReason = ea.GetErrorMessage();
            byte[]      bufErrorData = ea.GetErrorBytes();
           
            log.Error("Error during message parsing : reason [" + strReason + "]", null, LoggingComponent.MarketServerAPI);
            LoggingUtils.LogBytes(log, Severity.Error, LoggingComponent.MarketServerAPI, bufErrorData);
        }


		/// <summary>
		/// Central entry for every parsed message, and for the synthetic ones injected by the admin
		/// refresh. Each message is counted, then dispatched on its type. Disconnect and
		/// reset-queue messages are accepted and ignored. Unknown types are logged as an error and
		/// then dumped as a warning.
		/// </summary>
		private void OnClientMessage(MarketTalk mt)
		{
            //
            // Stats Update
            //
			++m_in_msgs_this_second;
			++m_in_msgs_total;


		
            //				
			// Process Client Message by type
			//
            switch (mt.MessageType)
            {
                case MTProtocol.VMT_MSG_DATA_RESPONSE:
                    {
                        ProcessDataResponseMessage(mt);
                        break;
                    }
                case MTProtocol.VMT_MSG_BROADCAST:
                    {
                        ProcessBroadcastMessage(mt);
                        break;
                    }
                case MTProtocol.VMT_MSG_DATA_STATUS_RESPONSE:
                    {
                        ProcessDataStatusMessage(mt);
                        break;
                    }
                case MTProtocol.VMT_MSG_DISCONNECT:
                case MTProtocol.VMT_MSG_RESET_QUEUE:
                    {
                        break;
                    }
                case MTProtocol.VMT_MSG_LOGON_RESPONSE:
                    {
                        ProcessLogonResponseMessage(mt);
                        break;
                    }
             
                case MTProtocol.VMT_MSG_SERVICE_STATUS:
                    {
                        ProcessServiceStatusMessage(mt);
                        break;
                    }
                case MTProtocol.VMT_MSG_RELEASE_REQUEST:
                    {
                        ProcessReleaseRequestMessage(mt);
                        break;
                    }
                case MTProtocol.VMT_MSG_RELEASE_RESPONSE:
                    {
                        ProcessReleaseResponseMessage(mt);
                        break;
                    }
                default:
                    {
                        log.Error("Unknown Message Received : " + mt.MessageType.ToString(), null, LoggingComponent.MarketServerAPI);
                        ProcessUnknownMessage(mt);
                        break;
                    }
            }
		}
		#endregion

		#region Message Processing


        private bool ProcessUnknownMessage(MarketTalk msMessage)
        {
            log.Warn("ProcessUnknownMessage: Unknown message received.");
            LoggingUtils.LogBytes(log, Severity.Warn, LoggingComponent.MarketServerAPI, msMessage.AsBytes());
            return true;
        }

        /// <summary>
        /// Clears the pending-release entry for the answered request. The key comes from
        /// BuildUniqueKey of the request and data type, so removal succeeds only when that yields
        /// the same string as the UniqueKey stored by AddReleasePending. An empty request or status
        /// returns false; a key not found is only logged at debug level.
        /// </summary>
        private bool ProcessReleaseResponseMessage(MarketTalk msMessage)
        {
            string strStatus = msMessage.Header.GetField(78);
            string strStatusMsg = msMessage.Header.GetField(MTProtocol.VMT_FID_TEXT);
            string strRequest = MarketServerCore.BuildUniqueKey(msMessage.Request, msMessage.DataRequestType);

            if (LoggerFactory.Configuration.IsLoggingEnabled(LoggingComponent.MarketServerAPI, Severity.Debug))
                log.Debug(Name + " :VMT_MSG_RELEASE_RESPONSE : " + strRequest + " : " + strStatus, LoggingComponent.MarketServerAPI);

            if (strRequest.Length == 0)
            {
                log.Error("ProcessReleaseResponseMessage:" + Name + ": Request NULL", null, LoggingComponent.MarketServerAPI);
                return false;
            }


            if (strStatus.Length == 0)
            {
                log.Error("ProcessReleaseResponseMessage: " + Name + ": invalid status : Status NULL : " + strRequest);
                return false;
            }

            char cStatus = strStatus[0];

            if (LoggerFactory.Configuration.IsLoggingEnabled(LoggingComponent.MarketServerProvider, Severity.Debug))
                log.Debug("MarketServer Provider Msg : ObjectStatus :  : (Request)" + strRequest + " : " + strStatusMsg, LoggingComponent.MarketServerProvider);

            bool fRemoved = RemoveReleasePending(strRequest);
            if (!fRemoved)
            {
                if (LoggerFactory.Configuration.IsLoggingEnabled(LoggingComponent.MarketServerAPI, Severity.Debug))
                    log.Debug(Name + " : error removing from pending list : not found : " + strRequest + ": " + strStatusMsg, LoggingComponent.MarketServerAPI);
            }
            return true;
        }

        /// <summary>
        /// Applies one service status. A message carrying a service table is handed to
        /// ProcessServiceTable instead. Otherwise the server id (0..127) selects the slot in
        /// m_MyProviderServices, filled with the configured service named "&lt;Name&gt;:&lt;service
        /// name&gt;". A publisher group is assigned the first time the id is seen, an exchange
        /// table becomes the service's request filter, and only a change in availability goes on to
        /// SetOnline or SetOffline.
        /// </summary>
        private bool ProcessServiceStatusMessage(MarketTalk msMessage)
        {
		    bool	fAvailable = false; 
		
		    string	strName       = msMessage.Header.GetField(MTProtocol.VMT_FID_SERVICE_NAME);
		    string	strServiceID  = msMessage.ServiceID.ToString();
		    string	strStatus     = msMessage.Header.GetField(MTProtocol.VMT_FID_SERVICE_STATUS);
		    string  strStatusMsg = msMessage.Header.GetField(MTProtocol.VMT_FID_TEXT);
		    string  strType       = msMessage.Header.GetField(MTProtocol.VMT_FID_SERVICE_TYPE);
		    string  strExchangeTable = msMessage.Header.GetField(MTProtocol.VMT_FID_EXCHANGE_TABLE);
            string  strServiceTable = msMessage.Header.GetField(MTProtocol.VMT_FID_SERVICE_TABLE);

            // ServiceID is converted through its string form to an int for the range checks and
            // array indexing.
            int nServiceID = Convert.ToInt32(strServiceID);

            if (nServiceID < 0 || nServiceID >= m_MyProviderServices.Length)
            {
                log.Error(Name + " : VMT_MSG_SERVICE_STATUS : " + strName + " : invalid service id : " + strServiceID, null, LoggingComponent.MarketServerAPI);
                return false;
            }

            char cStatus = strStatus[0];
          
            log.Debug(Name + " : VMT_MSG_SERVICE_STATUS : " + strName + " : (ID)" + strServiceID + " : " + strStatusMsg, LoggingComponent.MarketServerAPI);

            // ProcessServiceTable builds status messages without a service-table field, so this
            // recursion ends after one level.
            if (!String.IsNullOrEmpty(strServiceTable))
            {
                log.Debug(Name + " : VMT_MSG_SERVICE_STATUS : " + strName + " : (ID)" + strServiceID + " : Processing Service Table", LoggingComponent.MarketServerAPI);
                return ProcessServiceTable(strServiceTable);
            }

            // Only the AVAILABLE status gives true; pending, unavailable and any other character
            // all give false.
            switch(cStatus)
            {
                case  MTProtocol.VMT_SERVICE_STATUS_AVAILABLE : 
                    {
                        fAvailable = true;
                        break;
                    }
                case MTProtocol.VMT_SERVICE_STATUS_PENDING :
                    {
                        fAvailable = false;
                        break;
                    }
                case MTProtocol.VMT_SERVICE_STATUS_UNAVAILABLE:    
                    {
                        fAvailable = false;
                        break;
                    }
                default:
                    {
                        fAvailable = false;
                        break;
                    }
            }


			IServiceSubscriber iss = this.LocateSubscriberServiceByName(Name + ":" + strName);
			MarketServerProviderService mpsv = iss as MarketServerProviderService;
            // The slot is written even when the lookup fails, so an id whose service is not
            // configured loses any earlier mapping.
            m_MyProviderServices[nServiceID] = mpsv;
            if (mpsv == null)
            {
                log.Debug("Service : " + strName + " not configured : ignoring status", LoggingComponent.MarketServerAPI);
                return false;
            }
			
			mpsv.nSourceServiceID = nServiceID;

            // Ids 32 to 127 pass the first range check but stop here, after the service slot and
            // source id have been set but before a publisher group is assigned.
            if (nServiceID >= m_MyPublisherGroups.Length)
            {
                log.Error(Name + " : VMT_MSG_SERVICE_STATUS : " + strName + " : service id out of range : " + strServiceID, null, LoggingComponent.MarketServerAPI);
                return false;
            }

            // A group, once assigned, is never reset, so the same service id keeps its publisher
            // group across reconnects.
            if (m_MyPublisherGroups[nServiceID] == -1)
            {
                m_MyPublisherGroups[nServiceID] = PublisherGroupManager.AssignPublisherGroupID();
            }

			if(!String.IsNullOrEmpty(strExchangeTable))
			{	
				ExchangeTable xmlExchangeTable = new ExchangeTable("ExchangeRoutingTableOf : " + mpsv.Name, strExchangeTable);
				mpsv.ActiveRequestFilter = xmlExchangeTable.GenerateRequestFilter();
			}
            // A repeated status with the same availability returns here, after the slot, source id
            // and exchange filter have still been refreshed.
            if (mpsv.IsAvailable() == fAvailable)
            {
                log.Debug("MarketServerProvider Service Status : no change in status : available[" + fAvailable.ToString() + "]", LoggingComponent.MarketServerAPI);
                return true;
            }

            if (fAvailable == true)
            {
                mpsv.SetOnline();
            }
            else
            {
                // Going offline first releases every watch in the service's publisher group, then
                // marks the service offline, then drops pending releases of that group, since no
                // response for them is expected once the service is down.
                int nReleased = ReleasePublisherGroupID(m_MyPublisherGroups[nServiceID]);
                log.Debug("MarketServerProvider SetOffline : Released Watchcount : " + nReleased.ToString(), LoggingComponent.MarketServerAPI);
                mpsv.SetOffline();
                RemoveReleasePending(m_MyPublisherGroups[nServiceID]);
            }          
            
            return true;
        }

        /// <summary>
        /// Delivers a data status to the subscriber of the matching watch entry. The entry is found
        /// by key first, then by index RequestID - 1, with the same reconciliation of Request and
        /// MetaData type as ProcessDataResponseMessage. An unknown object is logged unless its key
        /// is release-pending. Two status reasons are rewritten before publishing.
        /// </summary>
        private bool ProcessDataStatusMessage(MarketTalk msMessage)
        {
            string  strMessageType = msMessage.Header.GetField(MTProtocol.VMT_FID_DATA_STATUS);    
            string  strStatusMsg = msMessage.Header.GetField(MTProtocol.VMT_FID_TEXT);
            string  strKey = msMessage.UserData;
            string  strRequest = msMessage.Request;
            long    nRequestID = msMessage.RequestID;
            uint    uService = msMessage.ServiceID;
            
			
            if(String.IsNullOrEmpty(strMessageType))
            {
                log.Error(Name + ": ProcessDataStatusMessage : Status Message NULL : " + strRequest, null, LoggingComponent.MarketServerAPI);
                return false;                
            }
			
			if(String.IsNullOrEmpty(strStatusMsg))
			{
				strStatusMsg = "";
			    log.Error(Name + ": ProcessDataStatusMessage : StatusMsg NULL : " + strRequest, null, LoggingComponent.MarketServerAPI);
			}

            // An unavailable provider only produces a log entry here; processing continues.
            if(!m_fAvailable)
            {
                log.Error(Name + " MarketServerProvider : ProcessDataResponseMessage  :  Drop update (not available) : " + strRequest, null, LoggingComponent.MarketServerAPI);
            }

            char cMessageType = strMessageType[0];

            if (LoggerFactory.Configuration.IsLoggingEnabled(LoggingComponent.MarketServerAPI, Severity.Debug))
                log.Debug(Name + " : MarketServer Provider Msg : ObjectStatus :  : (ID)" + uService.ToString() + " : (Request)" + strRequest + " : " + strStatusMsg, LoggingComponent.MarketServerAPI);

            uint    uSlot = uService - 1;


            WatchListEntry xmlWatchListEntry = LocateWatchListEntry(msMessage);
            if( xmlWatchListEntry == null)
            {
                if (msMessage.RequestID != 0)
                {
                    // For example RequestID 8 selects watch-list index 7.
                    xmlWatchListEntry = LocateWatchListEntryByIdx(msMessage.RequestID - 1);    // Remove the magic number
                    if (xmlWatchListEntry == null)
                    {
                        string str = MarketServerCore.BuildUniqueKey(msMessage.Request, msMessage.DataRequestType); 
                        if (IsReleasePending(str))
                        {
                        }
                        else
                        {
                            log.Error("Msg : ProcessDataStatusMessage : Unknown object  : (ID)" + uService.ToString() + " : (Request)" + msMessage.UniqueKey, null, LoggingComponent.MarketServerAPI);
                        }
                        return false;
                    }
                    else
                    {
                        // An entry without an original request cannot be reconciled, so the status
                        // is dropped without a log entry.
                        if (xmlWatchListEntry.OriginalRequest != null)
                        {
                            //
                            // clear the request in case this message came without one
                            // and it will be reconstructed below
                            //
                            if (String.IsNullOrEmpty(msMessage.Request))
                            {
                                msMessage.Request = xmlWatchListEntry.OriginalRequest.Request;
                            }
                            //
                            // The Status msg may not have been filled 
                            //

                            if (msMessage.Request != xmlWatchListEntry.OriginalRequest.Request)
                            {
                                log.Error("Msg : ProcessDataStatusMessage : Slot Mismatch  : (watch)" + xmlWatchListEntry.OriginalRequest.Request + " : (ID)" + uService.ToString()
                            + " : (status Request)" + msMessage.UniqueKey + " : (status RequestID)" + msMessage.RequestID.ToString(), null, LoggingComponent.MarketServerAPI);
                                return false;
                            }
                            else
                            {
                                msMessage.Request = xmlWatchListEntry.OriginalRequest.Request;
                                if (xmlWatchListEntry.OriginalRequest.DataRequestType == enumDataRequestType.MetaData)
                                {
                                    msMessage.DataRequestType = enumDataRequestType.MetaData;
                                }
                            }

                        }
                        else
                        {
                            return false;
                        }
                    }
                    if (xmlWatchListEntry == null)
                    {
                        string str = MarketServerCore.BuildUniqueKey(msMessage.Request, msMessage.DataRequestType); 
                        if (IsReleasePending(str))
                        {
                        }
                        else
                        {
                            log.Error("Msg : ProcessDataStatusMessage : Unknown object  : (ID)" + uService.ToString() + " : (Request)" + msMessage.UniqueKey, null, LoggingComponent.MarketServerAPI);
                        }
                        return false;
                    }
                }
            }
            if (xmlWatchListEntry == null)
            {
                return false;
            }
            MarketServerRequestStatus  msStatusMessage = new MarketServerRequestStatus(msMessage);

            // A status saying the request was already made triggers a release of that request on
            // the server. Subscribers then receive it as a service outage whose text names the
            // core credential user.
            if (msStatusMessage.Status == enumRequestStatus.ReasonAlreadyRequested)
            {
                log.Warn("Msg : ProcessDataStatusMessage : Already requested -> Service outage : (ID)" + uService.ToString() + " : (Request)" + msMessage.UniqueKey, LoggingComponent.MarketServerAPI);
                MarketTalk mtrelease = MarketTalkMessageBuilder.BuildReleaseRequestMessage(msMessage.Request, (int)msMessage.ServiceID, msMessage.DataRequestType, msMessage.RequestID);
                SendMessageToServer(mtrelease);
                MarketServerRequestStatus newStatus = new MarketServerRequestStatus(msStatusMessage, enumRequestStatus.ReasonServiceOutage, MarketServerCore.Credentials.User + " : Already requested -> Service outage");
                msStatusMessage = newStatus;
            }
            else if (msStatusMessage.Status == enumRequestStatus.ReasonNoInstrumentsMatched)
            {
                // For a Trade service, "no instruments matched" is replaced by a locally built
                // completion status for the same request and request id; other service types
                // publish it unchanged.
                MarketServerProviderService mpsv = LocateProviderService(msStatusMessage.ServiceID);
                if (mpsv != null && mpsv.ServiceType == enumServiceType.Trade)
                {
                    msStatusMessage = new MarketServerRequestStatus(MarketTalkMessageBuilder.BuildDataStatusMessage(msStatusMessage.ServiceID, msStatusMessage.Request, 'a', 'U', "Request Completed for " + msStatusMessage.Request, null, msMessage.RequestID));
                }
            }
            // The status goes out under the watch entry's published request id, not the id the
            // server sent.
            OnPublishDataStatus(xmlWatchListEntry.PublishedRequestID, msStatusMessage);
            return true;
        }

        /// <summary>
        /// Delivers an update to the subscriber of the matching watch entry. When the key lookup
        /// fails, a non-zero RequestID is used as index RequestID - 1. An empty Request is filled
        /// from the entry's original request, a different Request rejects the message as a slot
        /// mismatch, and a MetaData original request forces the message's type to MetaData so
        /// downstream keys match.
        /// </summary>
        bool ProcessDataResponseMessage(MarketTalk msMessage)
		{
            if (LoggerFactory.Configuration.IsLoggingEnabled(LoggingComponent.MarketServerAPI, Severity.Debug))
            {
                string  strKey = msMessage.UserData;
                log.Debug(Name + " MarketServerProvider : ProcessDataResponseMessage " + msMessage.Request + " : (ID)" + msMessage.Header.ServiceID.ToString() + " : (echo)" + strKey, LoggingComponent.MarketServerAPI);
            }
			//
			// At this point, the datastatus is UPDATE
			//
            if (!m_fAvailable)
            {
                log.Error(Name + " MarketServerProvider : ProcessDataResponseMessage  :  Drop update (not available) : " + msMessage.Request, null, LoggingComponent.MarketServerAPI);
            }

            WatchListEntry xmlWatchListEntry = LocateWatchListEntry(msMessage);
			if( xmlWatchListEntry == null)
			{				
				//
				// See if we can recover the watchlist entry from the request id
				//
				if (msMessage.RequestID != 0)
				{
					xmlWatchListEntry = LocateWatchListEntryByIdx(msMessage.RequestID - 1);	// Remove the magic number
					if (xmlWatchListEntry == null)
					{
                        // Unlike the status path, the pending check here uses the message's own
                        // UniqueKey rather than a key rebuilt with BuildUniqueKey.
                        if (!IsReleasePending(msMessage.UniqueKey))
                        {
                            log.Warn("Msg : ProcessDataResponseMessage : Unknown object  : (ID)" + msMessage.ServiceID.ToString() + " : (key)" + msMessage.UniqueKey, LoggingComponent.MarketServerAPI);
                        }
                        return false;
					}
					else
                    {
                        if (xmlWatchListEntry.OriginalRequest != null)
                        {
                            //
                            // clear the request in case this message came without one
                            // and it will be reconstructed below
                            //
                            if (String.IsNullOrEmpty(msMessage.Request))
                            {
                                msMessage.Request = xmlWatchListEntry.OriginalRequest.Request;
                            }
                            //
                            // The update msg may not have been filled by this provider
                            //
                            if (msMessage.Request != xmlWatchListEntry.OriginalRequest.Request)
                            {
                                log.Warn("Msg : ProcessDataUpdateMessage : Slot Mismatch  : (watch)" + xmlWatchListEntry.OriginalRequest.Request + " : (watch slotidx)" + xmlWatchListEntry.SlotIdx.ToString() + " : (ServiceID)" + msMessage.ServiceID.ToString()
                            + " : (update Request)" + msMessage.UniqueKey + " : (update RequestID)" + msMessage.RequestID.ToString(), LoggingComponent.MarketServerAPI);
                                return false;
                            }
                            else
                            {
                                msMessage.Request = xmlWatchListEntry.OriginalRequest.Request;
                                if (xmlWatchListEntry.OriginalRequest.DataRequestType == enumDataRequestType.MetaData)
                                {
                                    msMessage.DataRequestType = enumDataRequestType.MetaData;
                                }
                            }

                        }
                        else
                        {
                            return false;
                        }
                    }

                    if (xmlWatchListEntry == null)
                    {
                        //
                        // Based on traffic watching, this happens because a client just releases a request and consequently
                        // the master puts it in the release pending list only for a short while.
                        // Recieving messages in the meantime will cause this exception to trigger.
                        // It still should not happen during the entitlement phase
                        //
                        if (!IsReleasePending(msMessage.UniqueKey))
                        {
                            log.Warn("Msg : ProcessDataResponseMessage : Unknown object  : (ID)" + msMessage.ServiceID.ToString() + " : (key)" + msMessage.UniqueKey, LoggingComponent.MarketServerAPI);
                        }
                        return false;
                    }
				}
			}

            if (xmlWatchListEntry == null)
            {
                return false;
            }
            // Published under the watch entry's published request id.
            OnPublishDataUpdate(xmlWatchListEntry.PublishedRequestID, msMessage);
			return true;
		}


        /// <summary>
        /// Returns the milliseconds between the source timestamp and now, using local time on both
        /// sides: source 10:00:00.000 read at 10:00:00.250 gives 250. Non-snapshot responses and an
        /// empty timestamp give 0. A timestamp DateTime.Parse rejects, including null, gives -1.
        /// </summary>
        private int CalcInternalLatency(MarketTalk msUpdate)
		{
			// Calc Internal Latency
			if(msUpdate.DataResponseType != enumDataResponseType.Snapshot)
				return 0;

            string strSourceTimestamp = msUpdate.Header.GetField(MTProtocol.VMT_FID_SOURCE_TIMESTAMP);
			if(strSourceTimestamp != "")
			{
				DateTime dtSourceTime = DateTime.Now;
								
				try
				{
					dtSourceTime = DateTime.Parse(strSourceTimestamp);
				}
				catch(Exception)
				{
					return -1;
				}
				DateTime dtNow = DateTime.Now;
				TimeSpan tsDurationOfLastUpdate = dtNow - dtSourceTime;

				return (int)tsDurationOfLastUpdate.TotalMilliseconds;
			}
			return 0;
		}


        /// <summary>
        /// Broadcasts are not tied to a watch entry; they go to the provider service at the server
        /// service id, which handles them itself. A missing service or an exception only logs, and
        /// the method reports true in every case.
        /// </summary>
        private bool ProcessBroadcastMessage(MarketTalk msMessage)
        {

            if (LoggerFactory.Configuration.IsLoggingEnabled(LoggingComponent.MarketServerProvider, Severity.Debug))
            {
                string strKey = msMessage.UserData;
                log.Debug(Name + " MarketServerProvider: ProcessBroadcastMessage " + msMessage.Request + " : (ID)" + msMessage.Header.ServiceID.ToString() + " : (echo)" + strKey, LoggingComponent.MarketServerProvider);
            }

            if (!m_fAvailable)
            {
                log.Error(Name + " MarketServerProvider : ProcessBroadcastMessage  :  Drop update (not available) : " + msMessage.Request, null, LoggingComponent.MarketServerAPI);
            }

            try
            {
                MarketServerProviderService mpsv = LocateProviderService(msMessage.ServiceID);
                if (mpsv != null)
                {
                    mpsv.ProcessBroadcast(this, msMessage);
                }
                else
                {
                    log.Error(Name + " MarketServerProvider : ProcessBroadcastMessage  :  Drop update (invalid service id) : " + msMessage.Request + " : " + msMessage.ServiceID.ToString(), null, LoggingComponent.MarketServerAPI);
                }
            }
            catch (Exception ex)
            {
                log.Error(Name + " MarketServerProvider : ProcessBroadcastMessage  :  Drop update (exception) : " + msMessage.Request + " : " + ex.Message, ex, LoggingComponent.MarketServerAPI);
            }
            return true;
        }
   

		#region Logon Processing (includes creating ProviderServices)


        /// <summary>
        /// Handles the server's answer to IssueLogonRequest. A missing status or any code other
        /// than 'A' counts as a rejection and force-closes the connection. Some codes also adjust
        /// the endpoint's retry interval. On acceptance the provider goes online and the service
        /// table in the same message is processed, which maps and brings up the individual
        /// services.
        /// </summary>
        bool ProcessLogonResponseMessage(MarketTalk msMessage)
		{
			string strStatus = msMessage.Header.GetField(MTProtocol.VMT_FID_LOGON_STATUS);
			string strReason = msMessage.Header.GetField(MTProtocol.VMT_FID_TEXT);
            string strServiceDetails = msMessage.Header.GetField(MTProtocol.VMT_FID_SERVICE_TABLE);
            log.Debug(Name + " : VMT_MSG_LOGON_RESPONSE : " + strStatus + " : " + strReason, LoggingComponent.MarketServerAPI);


			bool fRejected = false;

			if(String.IsNullOrEmpty(strStatus))
			{	
				fRejected = true;
			} 
			else
			{

				switch(strStatus[0])
				{
					#region  LogOn Statii

					case 'A' : // Accepted
					{
						log.System( Name + " : VMT_MSG_LOGON_RESPONSE : Accepted : "  + strReason);
						// Set to 1 here and then to 10 further down, so after an accepted logon
						// the retry interval is 10.
						m_ClientEndPoint.ConnectRetryInterval = 1;		// Reset Connect Retry Interval
						          			
                        m_fAvailable = true;
                        
			            PrecisionTimer timer = new PrecisionTimer();
                        timer.Start();  

                        // SetOnline is timed with PrecisionTimer and the duration logged at debug
                        // level; the service table is timed the same way below.
                        SetOnline();
                        
                        timer.Stop();
                        log.Debug("ProcessLogonResponseMessage:SetOnline took " + timer.DurationMs + "ms.", LoggingComponent.Shell); 

                        if(m_ClientEndPoint == null)
                        {
                            log.Error(Name + " : MyClientEndPoint is NULL", null, LoggingComponent.MarketServerAPI);
                        }
                        else
                        {
                            log.Debug(Name + " : MyClientEndPoint Status : " + m_ClientEndPoint.GetShortStatistics(), LoggingComponent.MarketServerAPI);
                        }
                        m_ClientEndPoint.ConnectRetryInterval = 10;
                        // Elapsed time since the last ProviderOnLine event across all instances;
                        // within 30 seconds no event is raised.
                        TimeSpan ts = TimeSpan.FromTicks(DateTime.Now.Ticks - lastLogonEvent.Ticks);
                        if (ts.TotalSeconds > 30)
                        {
                            MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.ProviderOnLine, SystemEvent._SystemEventSeverity.Info, Name, strReason);
                            lastLogonEvent = DateTime.Now;
                        }
                        break;
					}
					case 'P' : // Not permissioned
					{
						log.System(Name + ": VMT_MSG_LOGON_RESPONSE: Not Permissioned : " + strReason, Severity.Error);
						log.Error("Login failed because not permissioned. This is most probably a duplicate login or a wrong entitlement of that customer ID!");
                        log.Syslog(Severity.Error, Name + " [" + m_msCredentials.User + "]: Logon failed: Not permissioned.");

                        MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.ErrorNotPermissioned, SystemEvent._SystemEventSeverity.Warning, Name, strReason);

						if(m_ClientEndPoint != null)
						{
							// Each 'P' doubles the interval, capped at 300: from 10 it goes 20,
							// 40, 80, 160, then 320 clipped to 300.
							m_ClientEndPoint.ConnectRetryInterval = m_ClientEndPoint.ConnectRetryInterval * 2;
                            if (m_ClientEndPoint.ConnectRetryInterval > 300)
							{
								m_ClientEndPoint.ConnectRetryInterval = 300;
							}
							log.Info(Name + " will retry connect in " + m_ClientEndPoint.ConnectRetryInterval +" seconds", LoggingComponent.MarketServerAPI);
						}
						fRejected = true;
						break;
					}
                    case 'S' : // Invalid Serial
                    {
                        log.System(Name + ": VMT_MSG_LOGON_RESPONSE: Invalid Serial : " + strReason, Severity.Error);
                        MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.WarningNotPermissioned, SystemEvent._SystemEventSeverity.Error, Name, strReason);

                        if(m_ClientEndPoint != null)
                        {
                            // Invalid serial goes straight to the 300 cap with no doubling.
                            m_ClientEndPoint.ConnectRetryInterval = 300;
                        }
                        fRejected = true;
                        break;
                    }
					case 'F' : // Connection Rejected Service outage
					case 'I' : // Connection Rejected Service outage
					case 'L' : // Connection Rejected Load shed
					case 'N' : // Connection Rejected No Services
					case 'R' : // Rejected Form error
					case 'U' : // Rejected Incorrect Login
                    {
                        log.System(Name + " : VMT_MSG_LOGON_RESPONSE : Rejected : " + strReason);
                        MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.ProviderLogonRejected, SystemEvent._SystemEventSeverity.Warning, Name, strReason);
                        fRejected = true;
                        break;
                    }
					#endregion
					
					default :
					{
                        log.Error(Name + " : VMT_MSG_LOGON_RESPONSE : Error Parsing Status : " + strStatus);
						fRejected = true;
						break;
					}
				}
			}

			// ForceClose marks the provider unavailable; true is returned because the message
			// itself was handled.
			if(fRejected == true)
			{
				ForceClose("VMT_MSG_LOGON_RESPONSE : Logon Failed : " + strReason);
                return true;
			}

			//
			// Create Provider Services
			//	
		    PrecisionTimer timer2 = new PrecisionTimer();
            timer2.Start();  			
            ProcessServiceTable(strServiceDetails);
            timer2.Stop();
            log.Debug("ProcessLogonResponseMessage:ProcessServiceTable took " + timer2.DurationMs + "ms.", LoggingComponent.Shell); 
			return true;
        }

        /// <summary>
        /// Parses the service table XML and turns each /ServiceStatusTable/ServiceStatus element
        /// into a synthetic service-status message, so table entries and individual status messages
        /// share ProcessServiceStatusMessage. The expected shape is
        /// &lt;ServiceStatusTable&gt;&lt;ServiceStatus name=".." id=".." type=".." status=".."
        /// message=".."&gt;&lt;Exchanges&gt;…&lt;/Exchanges&gt;&lt;/ServiceStatus&gt;&lt;/ServiceStatusTable&gt;.
        /// Null or empty input returns false; malformed XML force-closes the connection.
        /// </summary>
        bool ProcessServiceTable(string _serviceTable)
        {            
            if (String.IsNullOrEmpty(_serviceTable))
                return false;

            XmlDocument xmlTable = new XmlDocument();

            try
            {
                xmlTable.InnerXml = _serviceTable;
            }
            catch (Exception ex)
            {
                log.Error("Msg : ProcessLogonMessage : Error Parsing Service Table : " + ex.Message, ex);
                ForceClose("Invalid LOGON_REPONSE received from server : Error parsing servicetable : " + ex.Message);
                return false;
            }


            // The XPath is absolute, so the root element must be ServiceStatusTable or no services
            // are found.
            XmlNodeList xmlServices = xmlTable.DocumentElement.SelectNodes("/ServiceStatusTable/ServiceStatus");
            foreach (XmlElement xmlStatus in xmlServices)              
            {
                XmlNode nodeName = xmlStatus.GetAttributeNode("name");
                XmlNode nodeID = xmlStatus.GetAttributeNode("id");
                XmlNode nodeType = xmlStatus.GetAttributeNode("type");
                XmlNode nodeStatus = xmlStatus.GetAttributeNode("status");
                XmlNode nodeMessage = xmlStatus.GetAttributeNode("message");
                XmlNode nodeExchanges = xmlStatus.SelectSingleNode("Exchanges");
                MarketTalkBuilder mb = new MarketTalkBuilder();

                mb.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, MTProtocol.VMT_MSG_SERVICE_STATUS);
                mb.AddField(MTProtocol.VMT_FID_SERVICEID, nodeID.InnerText);
                mb.AddField(MTProtocol.VMT_FID_SERVICE_NAME, nodeName.InnerText);
                mb.AddField(MTProtocol.VMT_FID_SERVICE_TYPE, nodeType.InnerText);
                mb.AddField(MTProtocol.VMT_FID_SERVICE_STATUS, nodeStatus.InnerText);
                mb.AddField(MTProtocol.VMT_FID_TEXT, nodeMessage.InnerText);
                // The optional Exchanges element is passed on whole as outer XML;
                // ProcessServiceStatusMessage turns it into the service's request filter.
                if (nodeExchanges != null)
                {
                    mb.AddField(MTProtocol.VMT_FID_EXCHANGE_TABLE, nodeExchanges.OuterXml);
                }
                ProcessServiceStatusMessage(new MarketTalk(mb));
            }
            return true;


        }

		#endregion
		#endregion

		#region Releasing Watchlist Entries

        bool ProcessReleaseRequestMessage(MarketTalk msMessage)
        {
            return false;
        }

		#endregion

		#region PublisherGroupHandling

        /// <summary>
        /// Returns -1 for a service id outside 0..31, and also for an id whose slot has no group
        /// assigned yet.
        /// </summary>
        public override int GetPublishGroupID(MarketTalk msMsg)
		{
			long nServiceID = msMsg.ServiceID;
			if (nServiceID < 0 || nServiceID >= m_MyPublisherGroups.Length)
				return -1;
			int nGroupID = m_MyPublisherGroups[nServiceID];			
			return nGroupID;
 		}

        /// <summary>
        /// Null for ids outside 0..127 and for ids whose status named a service that is not
        /// configured.
        /// </summary>
        private MarketServerProviderService LocateProviderService(long nServiceID)
        {
            if (nServiceID < 0 || nServiceID >= m_MyProviderServices.Length)
                return null;
            return m_MyProviderServices[nServiceID];
        }
		
		/// <summary>
		/// Reverse of the publisher-group table by linear scan, first match wins: with slot 3
		/// holding group 17, group 17 gives service id 3; a group in no slot gives -1.
		/// </summary>
		public int GetServiceIDFromPublishGroupID(int nPublishGroup)
		{
			for(int i=0;i<m_MyPublisherGroups.Length;++i)
			{
				if(m_MyPublisherGroups[i] == nPublishGroup)
				{
					return i;
				}
			}
			return -1;
		}
        /// <summary>
        /// Called on every connect and disconnect; exceptions are logged so the connection handlers
        /// carry on.
        /// </summary>
        void ResetReleasePending()
        {
            try
            {
                lock (m_htReleasePending)
                    m_htReleasePending.Clear();
            }
            catch (Exception ex)
            {
                log.Error(Name + " : error during ResetReleasePending: " + ex.Message, ex);
            }

        }
        /// <summary>
        /// A duplicate key is logged and then overwritten, so the table holds the newest
        /// MarketServerRequestID for that key.
        /// </summary>
        public bool AddReleasePending(MarketServerRequestID rid)
        {
            string strKey = rid.UniqueKey;
            lock (m_htReleasePending)
            {
            if (m_htReleasePending[strKey] != null)
                {
                    log.Debug(Name + " : add to release pending list : already in list : " + strKey, LoggingComponent.MarketServerAPI);
                }
                m_htReleasePending[strKey] = rid;
            }
            log.Debug(Name + ": add to release pending list : " + strKey + " : Release Pending Entries : " + m_htReleasePending.Count, LoggingComponent.MarketServerAPI);
            return true;

        }
        /// <summary>
        /// Returns false when the key is absent; the debug count is logged before removal, so it
        /// includes the entry being removed.
        /// </summary>
        public bool RemoveReleasePending(string strKey)
        {
            if (m_htReleasePending[strKey] == null)
                return false;
            log.Debug(Name + " : removed from pending list : " + strKey + " : Release Pending Entries : " + m_htReleasePending.Count, LoggingComponent.MarketServerAPI);
            lock (m_htReleasePending)
            {
                m_htReleasePending.Remove(strKey);
            }
 			return true;
        }

        bool IsReleasePending(string strKey)
        {
            lock (m_htReleasePending)
            {
                return m_htReleasePending[strKey] != null;
            }
        }

        /// <summary>
        /// Runs in two phases: collect matching keys under the lock, then remove them one by one.
        /// Removing from a Hashtable while enumerating its Keys throws InvalidOperationException.
        /// Keys are collected as rid.UniqueKey, which is the form AddReleasePending stores. The
        /// method always reports true.
        /// </summary>
        public bool RemoveReleasePending(int nGroupID)
        {
            ArrayList alReleaseList = new ArrayList();
 			//
			// Build List of Releasables
			//
            try
            {
                MarketServerRequestID rid; 
                string strID;
                lock (m_htReleasePending)
                {

                    foreach (string requestKey in m_htReleasePending.Keys)
                    {
                        rid = (MarketServerRequestID)m_htReleasePending[requestKey];
                        if (rid == null)
                            continue;
                        if (rid.PublisherGroup == nGroupID)
                        {
                            strID = rid.UniqueKey;
                            alReleaseList.Add(strID);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                log.Error(Name + ": Exception detected while building release list : " + e.Message, e, LoggingComponent.MarketServerAPI);
            }
			//
			// Remove the collected entries from the release pending list
			//
            try
            {
                foreach (string str in alReleaseList)
                {
                    if (str == null)
                        continue;
                    log.Debug(Name + " : removed from pending list : " + str + " : Release Pending Entries : " + m_htReleasePending.Count, LoggingComponent.MarketServerAPI);
                    if (str != null)
                    {
                        lock (m_htReleasePending)
                        {
                            m_htReleasePending.Remove(str);
                        }
                    }
                }
 
            }
            catch (Exception e)
            {
                log.Error(Name + ": Exception detected while releasing release list : " + e.Message, e, LoggingComponent.MarketServerAPI);
            }
			
			return true;
		}
		#endregion

        #region  ServerConfigInfo
        /// <summary>
        /// The tunnel is reported only when a proxy is in use, it uses SSL, the HTTP tunnel manager
        /// is active and tunnelling is enabled for this provider. Otherwise only the destination is
        /// shown, for example &lt;server name="P1"&gt;localhost:9999&lt;/server&gt;.
        /// </summary>
        public override string GetServerConfigurationInfoXML()
        {
            bool fUsingTunnel = MarketServerCore.Config.DefaultProxyConfig.ProxyInUse && MarketServerCore.Config.DefaultProxyConfig.UseSSL && MarketServerCore.HTTPTunnelManager.Active && m_fTunnelingEnabled;
            if (fUsingTunnel)
            {
                return "<server name=\"" + Name + "\">" + m_strDestinationServer + "+SSL Tunnel[" + m_nTunnelPort.ToString() + "]</server>";
            }
            else
            {
                return "<server name=\"" + Name + "\">" + m_strDestinationServer + "</server>";
            }
        }

        /// <summary>
        /// Same rule as the XML form without the element, for example "localhost:9999+SSL
        /// Tunnel[8443]".
        /// </summary>
        public override string GetServerConfigurationInfo()
        {
            bool fUsingTunnel = MarketServerCore.Config.DefaultProxyConfig.ProxyInUse && MarketServerCore.Config.DefaultProxyConfig.UseSSL && MarketServerCore.HTTPTunnelManager.Active && m_fTunnelingEnabled;
            if (fUsingTunnel)
            {
                return  m_strDestinationServer + "+SSL Tunnel[" + m_nTunnelPort.ToString() + "]";
            }
            else
            {
                return m_strDestinationServer;
            }
        }

        #endregion # 
        #region Statistics 


        /// <summary>
        /// Values are read without locking, so the totals and per-second counters may come from
        /// slightly different moments.
        /// </summary>
        public override string GetShortStatistics()
        {
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Statistics MarketServerProvider[{0}] Time. {1} {2}\n",Name, System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString());
			sb.AppendFormat("total  : in_msgs[{0}] out_msgs[{1}]\n", m_in_msgs_total, m_out_msgs_total);
			sb.AppendFormat("second : in_msgs[{0}] out_msgs[{1}] \n\n", m_in_msgs_last_second, m_out_msgs_last_second);
            sb.AppendFormat("Releases Pending [{0}] \n\n", m_htReleasePending.Count.ToString());

            if (m_ClientEndPoint != null)
            {
                sb.Append( m_ClientEndPoint.GetShortStatistics());
            }

            return sb.ToString();
		}

        /// <summary>
        /// There is no separate long form; both text forms are identical.
        /// </summary>
        public override string GetLongStatistics()
        {
            return GetShortStatistics();
		}

        #endregion # 
        #region XMLStatistics 



        public override string xmlGetShortStatistics()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<ProviderStatistics type=\"MarketServerProvider\" name = \"{0}\">", Name);
            sb.Append("<Messages><Total>");
            sb.AppendFormat("<in_msgs>{0}</in_msgs><out_msgs>{1}</out_msgs>", m_in_msgs_total, m_out_msgs_total);
            sb.Append("</Total>");
            sb.AppendFormat("<Second time=\"{0} {1}\">", System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString());
            sb.AppendFormat("<in_msgs>{0}</in_msgs><out_msgs>{1}</out_msgs>", m_in_msgs_last_second, m_out_msgs_last_second);
            sb.Append("</Second></Messages>");


            if (m_ClientEndPoint != null)
            {
                sb.Append(m_ClientEndPoint.xmlGetShortStatistics());
            }

            sb.Append("</ProviderStatistics>");            
            return sb.ToString();
        }

        /// <summary>
        /// As with the text statistics, the long XML form is the short one.
        /// </summary>
        public override string xmlGetLongStatistics()
        {
            return xmlGetShortStatistics();
        }



        /// <summary>
        /// Copies the counters of the current second into the last-second fields that statistics
        /// and CSV output report. It must run before ResetSecondBasedStatistics in each cycle; in
        /// the opposite order the reported per-second values would always be zero.
        /// </summary>
        public override void CalcSecondBasedStatistics()
        {
			m_in_msgs_last_second = m_in_msgs_this_second;
			m_out_msgs_last_second  = m_out_msgs_this_second;
        }

        public override void ResetSecondBasedStatistics()
        {
			m_in_msgs_this_second = 0;
			m_out_msgs_this_second = 0;
        }

        /// <summary>
        /// Clears all counters, the per-second pair through ResetSecondBasedStatistics and the
        /// last-second and total values directly.
        /// </summary>
        public override void ResetStatistics()
        {
			ResetSecondBasedStatistics();
			m_in_msgs_last_second = 0;
			m_out_msgs_last_second   = 0;
			m_in_msgs_total = 0;
			m_out_msgs_total = 0;

        }

        #endregion


        #region StateTransition

        /// <summary>
        /// Marks the provider forced offline, raises the endpoint's retry interval to int.MaxValue,
        /// and then closes the connection.
        /// </summary>
        public override bool ForceOffline()
        {
            m_fForcedOffline = true;
            if(m_ClientEndPoint != null)
            {
                m_ClientEndPoint.ConnectRetryInterval = int.MaxValue;
            }
            ForceClose("Forcing MarketServerProvider offline");
            return true;
        }

        /// <summary>
        /// Only lowers the retry interval to 1 and clears the forced-offline flag; no connection is
        /// opened here.
        /// </summary>
        public override bool ForceOnline()
        {
            if(m_ClientEndPoint != null)
            {
                log.Info("ForceOnline(): Set Retry interval to 1.");
                m_ClientEndPoint.ConnectRetryInterval = 1;
            }
            m_fForcedOffline = false;
            return true;
        }


        #endregion
        #region Destination Server
        /// <summary>
        /// Setting this changes only what status and server-info output show; the endpoint keeps
        /// connecting to the host and port from the operating parameters.
        /// </summary>
        public string DestinationServer
        {
            get { return m_strDestinationServer; }
            set { m_strDestinationServer = value; }
        }

        /// <summary>
        /// Only the value present when Start runs reaches the endpoint; later calls change just the
        /// reported tunnel port.
        /// </summary>
        public void SetTunnelPort(int nPort)
        {
            m_nTunnelPort = nPort;
        }


        #endregion
        /// <summary>
        /// 0 means no tunnel port has been set.
        /// </summary>
        int m_nTunnelPort = 0;	
	}
}
