/*
 * Keeps a client connection open to one configured host and port, either by a direct TCP connect
 * or through an HTTP CONNECT tunnel, and hands each connected socket to the base ring through
 * StartSocketProcessing. The public ConnectToServer() is driven by repeated calls: each call while
 * disconnected counts one tick, and a connect is tried only once the tick count reaches the retry
 * interval. A failed direct connect lengthens that interval by one, up to 600, and any success
 * resets it to 1. Kill and the base class's connection-unavailable event both clear the connected
 * flag, so the next tick starts reconnecting.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace GALSATO.MarketServer.Core
{

    public class MarketTalkClientEndPointRing : MarketTalkEndPointRing
    {
        public const int DEFAULT_CONNECT_RETRY_INTERVAL = 1; // 1 second


        string m_strDestHost;
        string m_strDestPort;

        bool m_fConnected = false;
        /// <summary>
        /// Wait between attempts, counted in calls to ConnectToServer(). Only a failed direct
        /// connect raises it.
        /// </summary>
        int m_nConnectRetryInterval = 1;
        int m_nSecondsSinceLastConnect = 0;

        // SSL and Proxy stuff
        bool m_fConnectViaSSLProxy=false;
        /// <summary>
        /// Sent to the HTTP CONNECT path as a string. It stays 0 until SetTunnelPort is called.
        /// </summary>
        public int m_nTunnelPort=0;

        public MarketTalkClientEndPointRing(String strName, String strHost, String strPort,
                    int nHeartbeatInterval, int nReceiveBufferSz, int nSendBufferSz, enumCompressionAlgorithm CompressionAlgorithm, int nBlockingInterval, MarketServerCredentials msCredentials,
                    bool fTunnelingEnabled):
            base(enumEndPointType.EndPoint_Client, strName, nReceiveBufferSz, nSendBufferSz, nHeartbeatInterval,CompressionAlgorithm,nBlockingInterval,msCredentials)
        {
            m_strDestHost = strHost;
            m_strDestPort = strPort;

            // ProxySetting. If set as desired, connect through the SSL tunnel.
            if ((MarketServerCore.Config.DefaultProxyConfig.ProxyInUse) &&
                (MarketServerCore.Config.DefaultProxyConfig.UseSSL) &&
                (MarketServerCore.HTTPTunnelManager.Active) &&
                fTunnelingEnabled
                )
            {
                // Chosen once, at construction, from the global proxy settings. Later changes to
                // those settings do not move an existing endpoint between paths.
                m_fConnectViaSSLProxy = true;
            }
            else m_fConnectViaSSLProxy = false;
            

            // Waaaay before connection life, give proper state.
            m_fConnected = false;

            // Without this handler a lost connection would leave m_fConnected true, and
            // ConnectToServer() would never try again.
            OnConnectionUnavailable += new SocketStatusHandler(MarketTalkClientEndPoint_OnConnectionUnavailable);           
        }

        public void Stop()
        {
            base.Stop();
            // Passes false for fGenerateEvent. The Kill override below also clears m_fConnected.
            this.Kill(this.Name + " ClientEndPoint Shutdown...", false);
        }

        void MarketTalkClientEndPoint_OnConnectionUnavailable(object src, EventArgs ea)
        {
            m_fConnected = false;
        }


        /// <summary>
        /// Each of the three failure paths clears the flag and returns false. Unlike the direct
        /// path, none of them raises m_nConnectRetryInterval, so tunnel retries keep the current
        /// pace.
        /// </summary>
        bool ConnectViaHTTPConnect(String strServerHost, String strServerPort, String strTunnelPort)
        {
            HTTPConnectSocket hSocket = new HTTPConnectSocket();

            Socket sck = null;

            try
            {
                sck = hSocket.Connect(strServerHost, strServerPort, strTunnelPort);
            }
            catch (Exception)
            {
                m_fConnected = false;
                return false;
            }

            if (sck == null)
            {
                m_fConnected = false;
                return false;
            }

            if (!sck.Connected)
            {
                m_fConnected = false;
                return false;
            }

            // Success
            m_nConnectRetryInterval = 1;
            m_fConnected = true;

            StartSocketProcessing(sck);

            return true;
        }

        void ConnectToServer(String strServerHost, String strPort)
        {
            Socket sck = null;

            if (m_fConnected)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Lowest, "Cannot connect : already connected " + strServerHost, new object[0]);
                return;
            }

            m_fConnected = false;

            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(strServerHost);
                Int32 nPort = Convert.ToInt32(strPort);
                // Only the first resolved address is tried. If it refuses the connection, the
                // other addresses are not attempted.
                IPEndPoint end = new IPEndPoint(hostEntry.AddressList[0], nPort);
                sck = new Socket(end.AddressFamily, SocketType.Stream, ProtocolType.Tcp);


                sck.Connect(end);
            }
            catch (Exception )
            {
                // Growth stops at 600. An interval set above that through the property is left
                // unchanged.
                if (m_nConnectRetryInterval < 600) // don't go over 10 minutes
                {
                    m_nConnectRetryInterval++;
                }
                return;
            }

            if (sck == null)
            {
                // Returns without touching the flag or the interval.
                return;
            }

            if (!sck.Connected)
            {
                m_fConnected = false;
                return;
            }

            // Success
            m_nConnectRetryInterval = 1;
            m_fConnected = true;

            StartSocketProcessing(sck);
        }

        public override void Kill(String strErrorMessage, bool fGenerateEvent)
        {
            base.Kill(strErrorMessage, fGenerateEvent);

            // Cleared after the base shutdown so the next ConnectToServer() tick may reconnect.
            m_fConnected = false;
        }


        public bool PollOften()
        {
            return base.PollOften();
        }


        public bool PollSecond()
        {
            // Per-second base processing runs only while a socket is connected. Otherwise the
            // method reports false.
            if (m_fConnected)
            {
                return base.PollSecond();
            }

            return false;
        }

        public void ConnectToServer()
        {

            if (m_fConnected)
            {
                return;
            }


            // Example: with the interval at 1, the first call raises the counter from 0 to 1 and
            // returns, and the second call attempts a connect. With an interval of 6, one call in
            // seven makes an attempt.
            if (m_nSecondsSinceLastConnect < m_nConnectRetryInterval)
            {
                m_nSecondsSinceLastConnect++;
                return;
            }

            if (m_fConnectViaSSLProxy)
            {
                ConnectViaHTTPConnect(m_strDestHost, m_strDestPort,m_nTunnelPort.ToString());
            }
            else ConnectToServer(m_strDestHost, m_strDestPort);

            // Reset after every attempt, whether it succeeded or failed.
            m_nSecondsSinceLastConnect = 0;

            return;
        }
        public int ConnectRetryInterval
        {
            get { return m_nConnectRetryInterval; }
            // The setter does no range check. A value of 0 or less makes every call while
            // disconnected attempt a connect.
            set { m_nConnectRetryInterval = value; }
        }


        public void SetTunnelPort(int nPort)
        {
            m_nTunnelPort = nPort;
            return;
        }

    }

}
