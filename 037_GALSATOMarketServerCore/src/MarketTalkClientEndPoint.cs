/*
 * Keeps a client-side connection to one destination host and port, connecting either directly over
 * TCP within a fixed timeout or through an HTTP CONNECT tunnel when an SSL proxy is configured and
 * tunneling is enabled. The public ConnectToServer is meant to be called repeatedly. Each
 * PollSecond call while disconnected adds one to a seconds counter, and an attempt only proceeds
 * once that counter reaches the retry interval. The connected and connecting flags block
 * overlapping attempts. They are cleared by the connection-unavailable event, ForceClose and Kill,
 * which lets a later call reconnect. A successful socket is handed to the base class through
 * StartSocketProcessing.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO;
using System.Xml.Serialization;
using System.Net.Sockets;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core {
    /// <summary>
    /// Provides connectivity to the marketserver.
    /// </summary>
    public class MarketTalkClientEndPoint : MarketTalkEndPoint {      
        public static Int64 m_UniqueID = 0;
        ILog log = LoggerFactory.GetLogger("MTClEndPoint");

        private string m_strDestHost;
        private string m_strDestPort;    

        private bool m_fConnected = false;			// connected, or not?	
        private bool m_fConnecting = false;			// currently attempting to connect or not?	
        private volatile bool m_fShutdown = false;
        /// <summary>
        /// Starts at 1. Each failed direct connect raises it by one until it reaches 30, which
        /// spaces out retries more and more.
        /// </summary>
        private int m_nConnectRetryInterval = 1;    // in seconds	
        /// <summary>
        /// Counts PollSecond calls while disconnected. ConnectToServer() resets it to 0 after every
        /// attempt it lets through.
        /// </summary>
        private int m_nSecondsSinceLastConnect = 0;
        /// <summary>
        /// Fixed in the constructor. It selects the tunnel path or the direct path for every later
        /// attempt.
        /// </summary>
        private bool m_fConnectViaSSLProxy = false;

        /// <summary>
        /// Sent as text as the third argument of the HTTP CONNECT request, and only on the proxy
        /// path.
        /// </summary>
        public int m_nTunnelPort = 0;                 // > 0 => tunneling request

        public const int DEFAULT_CONNECT_RETRY_INTERVAL = 1;  // seconds
        public const int DEFAULT_CONNECT_TIMEOUT_MS = 14000;
        public int m_ConnectCount = 0;

        public MarketTalkClientEndPoint(string strName, string strHost, string strPort, 
                                                int nHeartbeatInterval, int nReceiveBufferSz, int nSendBufferSz, 
                                                enumCompressionAlgorithm CompressionAlgorithm,int nBlockingInterval,
                                                MarketServerCredentials msCredentials, bool fTunnelingEnabled)
            : base(enumEndPointType.EndPoint_Client, strName, nReceiveBufferSz, nSendBufferSz, 
                        nHeartbeatInterval, CompressionAlgorithm, nBlockingInterval, msCredentials)
        {
            string strMessage = string.Format("Create MarketTalkClientEndPoint[{0}] Host[{1}] Port[{2}] HbIntvl[{3}] block[{4}] Compress[{5}]",
                            strName, strHost, strPort, nHeartbeatInterval, nBlockingInterval, CompressionAlgorithm);
            log.Info(strMessage, Component.Core);

            m_strDestHost = strHost;
            m_strDestPort = strPort;
            // All three conditions must hold: the proxy is in use, the proxy uses SSL, and the
            // caller enabled tunneling. Otherwise every attempt connects directly.
            m_fConnectViaSSLProxy = MarketServerCore.Config.DefaultProxyConfig.ProxyInUse && 
                                    MarketServerCore.Config.DefaultProxyConfig.UseSSL &&
                                    fTunnelingEnabled;

            if (strHost == "localhost" && m_fConnectViaSSLProxy) {
                log.Info("Disabled configured proxy because connecting against localhost.", Component.None);
                m_fConnectViaSSLProxy = false;
            }
            m_fConnected = false;
            // Lets a connection loss reported by the base class clear both flags, so the retry
            // logic in ConnectToServer() can run again.
            OnConnectionUnavailable += new SocketStatusHandler(MarketTalkClientEndPoint_OnConnectionUnavailable);
        }

        /// <summary>
        /// Stops the base class first, then calls Kill with no event; Kill also clears the
        /// connection flags.
        /// </summary>
        public void Stop() {
            base.Stop();
            this.Kill(this.Name+ " ClientEndPoint Shutdown...", false);
        }

        /// <summary>
        /// Callback from SocketEndpoint to indicate loss of connection.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="ea"></param>
        void MarketTalkClientEndPoint_OnConnectionUnavailable(object src, EventArgs ea) {
            // Clearing the connecting flag as well matters, because otherwise the guard in the
            // private ConnectToServer would refuse every later attempt.
            m_fConnected = false;
            m_fConnecting = false;
            log.Debug(this.Name + "OnConnectionUnavailable(): Connected= " + m_fConnected, Component.None);
        }

        /// <summary>
        /// Simple socket connection to HTTP-Proxy server. Send HTTP-Connect request.
        /// </summary>
        /// <param name="strServerHost">Remote server</param>
        /// <param name="strServerPort">Remote port</param>
        /// <param name="strTunnelPort">Target port</param>
        /// <returns></returns>
        private bool ConnectViaHTTPConnect(string strServerHost, string strServerPort, string strTunnelPort)
        {
            log.Info("Connect to " + strServerHost + ":" + strServerPort + " via proxy server " + MarketServerCore.Config.DefaultProxyConfig.ProxyHost + ":" + MarketServerCore.Config.DefaultProxyConfig.ProxyPort, Component.None);

            HTTPConnectSocket httpConnectIO = new HTTPConnectSocket();
            Socket s = null;

            try
            {
                // The proxy connect can throw or hand back a null or disconnected socket. Each of
                // these outcomes leaves m_fConnected false and returns false.
                s = httpConnectIO.Connect(strServerHost, strServerPort, strTunnelPort);
            }
            catch (Exception ex)
            {
                log.Error("HTTP-Connect to  " + strServerHost + " : failed to connect : " + ex.Message, ex, Component.None);
                MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.Provider_ConnectionError, SystemEvent._SystemEventSeverity.inf, this.Name, "Failed to connect to " + strServerHost + ":" + strServerPort + " : reason : " + ex.Message);
                m_fConnected = false;
                return false;
            }

            if (s == null)
            {
                m_fConnected = false;
                return false;
            }
            else if (!s.Connected)
            {
                log.Error("Interal error: Socket ist not anymore connected. Abort.", null, Component.None);
                m_fConnected = false;
                return false;
            }

            // Unlike the direct path, this path issues no Provider_Connected event and leaves the
            // retry interval unchanged.
            log.Info("Connected via HTTP Connect to " + this.Name, Component.None);
            m_fConnected = true;
            StartSocketProcessing(s);
            return true;
        }

        /// <summary>
        /// Connect to remote server
        /// </summary>
        /// <param name="strServerHost"></param>
        /// <param name="strPort"></param>
        private void ConnectToServer(string strServerHost, string strPort)                  
        {
            Socket s = null;
        
            // This guard and the next one stop a second socket from being opened while one is
            // active or being set up.
            if (this.m_fConnected) {                                    // Already connected? back out!
                log.Info(Name + " cannot connect : already connected " + strServerHost, Component.Core);
                return;											
            }

            if (this.m_fConnecting)  {                                  // Already connecting? back out too
                log.Info(Name + " cannot connect : already connecting " + strServerHost, Component.Core);
                return;
            }

            log.Debug(this.Name + " ConnectToServer " + strServerHost, Component.Core);
            // Set before the attempt, so any call that overlaps it backs out at the guard above.
            m_fConnecting = true;
            m_fConnected = false;													// dont flag connected until actually connected
            log.Info(Name + " connecting to " + strServerHost +":"+strPort, Component.None);

                try {
                    // A port that is not numeric throws a FormatException here. The general catch
                    // below handles it and still raises the retry interval.
                    int nPort = Convert.ToInt32(strPort);

                    // Attempt to connect
                    s = new Socket(AddressFamily.InterNetwork, SocketType.Stream,ProtocolType.Tcp);
                    // Starts an asynchronous connect and blocks for at most 14000 ms. The result
                    // of the wait is not used; the socket's Connected state decides the outcome
                    // instead.
                    IAsyncResult result = s.BeginConnect(strServerHost, nPort, null, null);
                    bool success = result.AsyncWaitHandle.WaitOne(DEFAULT_CONNECT_TIMEOUT_MS, true);

                    // Any not-connected state after the wait, whether from a timeout or another
                    // failure, is closed and rethrown as a TimedOut SocketException for the catch
                    // below.
                    if (!s.Connected) {										// Timed out, force the issue
                        log.Error("Timeout while connecting to " + strServerHost + ":" + nPort, null, Component.None);
                        s.Close();
                        throw new SocketException((int)SocketError.TimedOut);
                    }
                }

                catch (SocketException ex) {							    // Failed to connect
                    m_fConnecting = false;
                    log.Error("Failed to connect to " + strServerHost+":"+strPort + ": " + ex.Message, null, Component.None);				
                    MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.Provider_ConnectionError, SystemEvent._SystemEventSeverity.inf, Name, "Failed to connect to " + strServerHost + ":" + strPort + " : reason : " + ex.Message );
                    // Example: after the first failure the interval goes from 1 to 2, so the next
                    // attempt waits for two PollSecond calls. Once the interval is at 30 it stays
                    // there.
                    if (m_nConnectRetryInterval < 30)
                    m_nConnectRetryInterval++;
                    return;
                }

                catch (Exception ex) {									    // Failed to connect
                    m_fConnecting = false;
                    log.Error("Failed to connect to " + strServerHost + ":" + strPort + " : reason : " + ex.Message, ex, Component.None);				
                    MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.Provider_ConnectionError, SystemEvent._SystemEventSeverity.inf, Name, "Failed to connect to " + strServerHost + ":" + strPort + " : reason : " + ex.Message);
                    if (m_nConnectRetryInterval < 30)
                        m_nConnectRetryInterval++;
                    return;
                }

                // Anything but success is an error
                if (s == null) {
                    log.Error("Connect returned null socket : " + strServerHost+":"+strPort, null, Component.None);
                    m_fConnecting = false;
                    return;
                }

                if (!s.Connected) {
                    log.Error("Connected returned not connected : " + strServerHost+":"+strPort, null, Component.None);
                    m_fConnecting = false;
                    m_fConnected = false;
                    return;
                }

            //If the connect succeeded, set up for a new session
            log.Info("Successfully connected to " + Name, Component.None);				
            // The flags change before StartSocketProcessing, so the endpoint already counts as
            // connected when processing begins.
            m_fConnecting = false;
            m_fConnected = true;

            StartSocketProcessing(s);

            // The Provider_Connected system event is issued only from this direct-connect path.
            MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.Provider_Connected, SystemEvent._SystemEventSeverity.inf, Name, Name + "  : Connected to " + strServerHost +":"+strPort);
        }

        /// <summary>
        /// Kill connection, mark disconnected.
        /// </summary>
        /// <param name="strErrorMessage"></param>
        public override void ForceClose(string strErrorMessage)
        {
            // The flags are cleared before the base class closes the socket, so the next
            // ConnectToServer() call is free to reconnect.
            m_fConnected = false;
            m_fConnecting = false;
            base.ForceClose(strErrorMessage);
        }

        /// <summary>
        /// Kill connection, mark disconnected.
        /// </summary>
        /// <param name="strErrorMessage"></param>
        /// <param name="fGenerateEvent"></param>
        public override void Kill(string strErrorMessage, bool fGenerateEvent)
        {
            log.Info("Kill Endpoint '" + Name + "': " + strErrorMessage, Component.Core);
            // Same flag reset as ForceClose. It runs before the base Kill so a retry is allowed
            // afterwards.
            m_fConnected = false;
            m_fConnecting = false;
            base.Kill(strErrorMessage, fGenerateEvent);
        }
        /// <summary>
        /// Calls base class method.
        /// </summary>
        /// <returns></returns>
        public  Boolean PollOften()
        {
            return base.PollOften();
        }

        /// <summary>
        /// Update counter to trigger reconnect.
        /// </summary>
        public void  PollSecond()
        {
            // Time spent connected never counts toward the retry delay. The counter only advances
            // while disconnected.
            if (m_fConnected == false) {
                m_nSecondsSinceLastConnect++;
            }
            base.PollSecond();
        }

        /// <summary>
        /// Connects to the server. 
        /// Depending on configuration, create tunnel via proxy or directly connect.
        /// </summary>
        public void ConnectToServer()
        {   
            if (m_fConnected) {
                return;												
            }

            // Check retry timer
            if (m_nSecondsSinceLastConnect < m_nConnectRetryInterval) {
                return;
            }

            if (m_fConnectViaSSLProxy) {
                ConnectViaHTTPConnect(this.m_strDestHost, this.m_strDestPort, m_nTunnelPort.ToString());
            }
            else {
                    ConnectToServer(this.m_strDestHost, this.m_strDestPort);
            }
            // Reset after every attempt that gets this far, whatever the outcome. It also happens
            // when the private method backed out because another connect was still in progress.
            m_nSecondsSinceLastConnect = 0;
        }

        /// <summary>
        /// Implements admin command status. Calls base class method as well to build overall picture.
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public  string  OnAdminCommand_Status(AdminCommand cmd)         
        {
            string strStatus = "";
            strStatus += " Status " + this.Name + ".\n";
            // Reports the raw flags and counters so an operator can see where the retry cycle
            // stands.
            strStatus += "Connected["+m_fConnected + "] Connecting["+m_fConnecting + "] Shutdown["+m_fShutdown; 
            strStatus += "] ConnectRetryInterval\n[" + m_nConnectRetryInterval + "] SecSinceLastRetry[" + m_nSecondsSinceLastConnect + "] Count" + this.m_ConnectCount + "\n\n";

            // The base class adds its own socket and session status after the client-specific
            // lines.
            string strFromBase = base.OnAdminCommand_Status(cmd);

            return strStatus+strFromBase;
        }

        /// <summary>
        /// Change destination (probably for switching to backup server).
        /// </summary>
        /// <param name="_host"></param>
        /// <param name="_port"></param>
        public  void SetDestinationServer(string _host, string _port)  
        {        
            // Only the next connection attempt uses the new destination. An open connection stays
            // as it is. The proxy decision, including the localhost check, is not re-evaluated.
            this.m_strDestHost = _host;
            this.m_strDestPort = _port;
        }

        /// <summary>
        /// Property. Changing property allows cown or up reconnect interval.
        /// </summary>
        public int ConnectRetryInterval {
            get { return this.m_nConnectRetryInterval; }
            // A value written here is kept as it is. Failed direct attempts only raise the
            // interval while it is below 30, so a value set above 30 is not reduced.
            set { this.m_nConnectRetryInterval = value; }
        }

        public void SetTunnelPort( int nPort)
        {
            // Takes effect on the next tunneled attempt. On the direct path the tunnel port is not
            // used.
            this.m_nTunnelPort = nPort;
        }
    }
}
