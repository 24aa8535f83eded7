/*
 * Sets up HTTP tunneling through the configured proxy for the primary and secondary market server
 * providers. Initialise reads the enabled flag and base port from the configuration, and it must
 * run before Start, which uses the stored configuration. Start passes the proxy and provider
 * settings to the native utility wrapper as string options. It then adds an external parameter set
 * that sends both providers to local tunnel ports, and starts the tunnel. Stop ends the tunnel
 * only when the proxy is in use, the same condition Start requires. Status text is written to
 * MarketServerCore.HTTPTunnelManager.
 */
using System;
using System.Xml;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    public class TunnelManager
    {
        //
        // SSL Tunneling support
        //
        private bool     m_fActive = false;
        /// <summary>
        /// Used when the configuration has no TunnelManager node or no BasePort parameter.
        /// </summary>
        private int      m_nBasePort = 5130;
        private string   m_strStatus = "Not Active";

        MarketServerConfig    m_Config = null;
        ILog    log = LoggerFactory.GetLogger("TunnelMgr");

        public TunnelManager()
        {
        }

        public bool Initialise(MarketServerConfig msConfig)
        {
            // When the node is missing, the enabled flag and base port keep their defaults, and
            // Initialise still returns true.
            XmlNode nTunnelManager = msConfig.LocatePath("//MarketServerConfig/TunnelManager");

            if (nTunnelManager != null)
            {
                MarketServerParameterSet mspsTunnelManager = new MarketServerParameterSet(msConfig, nTunnelManager);

                m_fActive = mspsTunnelManager.GetParameterAsBool("Enabled", false);
                m_nBasePort = mspsTunnelManager.GetParameterAsInt("BasePort", 5130);
            }

            m_Config = msConfig;
            return true;
        }

        public bool Start()
        {
            // Without a proxy no options are set, nothing is started, and the result is false.
            if (!m_Config.DefaultProxyConfig.ProxyInUse)
            {
                MarketServerCore.HTTPTunnelManager.Status = "TunnelManager : Proxy not in use";
                return false;
            }

            try
            {
                galsatoUtilsWrapper.vwdutil_SetOption("PROXYINUSE", "TRUE");
                galsatoUtilsWrapper.vwdutil_SetOption("PROXYHOST", m_Config.DefaultProxyConfig.ProxyHost);
                galsatoUtilsWrapper.vwdutil_SetOption("PROXYPORT", m_Config.DefaultProxyConfig.ProxyPort);

                if (m_Config.DefaultProxyConfig.AuthenticationRequired)
                {
                    galsatoUtilsWrapper.vwdutil_SetOption("AUTHENTICATION", "TRUE");

                    if (m_Config.DefaultProxyConfig.Domain != "")
                    {
                        galsatoUtilsWrapper.vwdutil_SetOption("USERNAME", m_Config.DefaultProxyConfig.Domain + "\\" + m_Config.DefaultProxyConfig.UserName);
                    }
                    else
                    {
                        galsatoUtilsWrapper.vwdutil_SetOption("USERNAME", m_Config.DefaultProxyConfig.UserName);
                    }
                    galsatoUtilsWrapper.vwdutil_SetOption("PASSWORD", m_Config.DefaultProxyConfig.Password);
                }
                else
                {
                    galsatoUtilsWrapper.vwdutil_SetOption("AUTHENTICATION", "FALSE");
                }

                // The bool is sent as "TRUE" or "FALSE".
                galsatoUtilsWrapper.vwdutil_SetOption("USESSL", m_Config.DefaultProxyConfig.UseSSL.ToString().ToUpper());
                galsatoUtilsWrapper.vwdutil_SetOption("USERAGENT", m_Config.DefaultProxyConfig.UserAgent);


                XmlNode n1 = m_Config.LocatePath("/MarketServerConfig/MarketServerSubscriber/Providers/Provider[@name='PrimaryMarketServer']");
                XmlNode n2 = m_Config.LocatePath("/MarketServerConfig/MarketServerSubscriber/Providers/Provider[@name='SecondaryMarketServer']");

                // Both named providers must exist; if either is missing nothing is started and the
                // result is false.
                if (n1 == null || n2 == null)
                {
                    log.Error("Cannot activate http tunnel for non-standard configuration", null, Logging.Component.Subscriber);
                    MarketServerCore.HTTPTunnelManager.Status = "Cannot activate http tunnel for non-standard configuration";
                    return false;
                }

                MarketServerParameterSet mspsP = new MarketServerParameterSet(m_Config, n1);
                MarketServerParameterSet mspsS = new MarketServerParameterSet(m_Config, n2);

                // A missing host or port parameter falls back to localhost and 443.
                string strHostP = mspsP.GetParameterAsStr("host", "localhost");
                string strPortP = mspsP.GetParameterAsStr("port", "443");
                string strHostS = mspsS.GetParameterAsStr("host", "localhost");
                string strPortS = mspsS.GetParameterAsStr("port", "443");

                galsatoUtilsWrapper.vwdutil_SetOption("HOSTP", strHostP);
                galsatoUtilsWrapper.vwdutil_SetOption("HOSTS", strHostS);

                galsatoUtilsWrapper.vwdutil_SetOption("PORTP", strPortP);
                galsatoUtilsWrapper.vwdutil_SetOption("PORTS", strPortS);

                galsatoUtilsWrapper.vwdutil_SetOption("BASEPORT", BasePort.ToString());

                // For example, with BasePort 5130 the providers become localhost:5130 and
                // localhost:5140, while the Tunnel.* keys keep the real hosts and ports, and
                // PrimaryHost reads "Tunnel[5130][host:port]".
                System.Collections.Hashtable hashMSSubPS = new System.Collections.Hashtable();
                hashMSSubPS["Tunnel.Provider.PrimaryMarketServer.Host"] = strHostP;
                hashMSSubPS["Tunnel.Provider.SecondaryMarketServer.Host"] = strHostS;
                hashMSSubPS["Tunnel.Provider.PrimaryMarketServer.Port"] = strPortP;
                hashMSSubPS["Tunnel.Provider.SecondaryMarketServer.Port"] = strPortS;

                hashMSSubPS["Provider.PrimaryMarketServer.Host"] = "localhost";
                hashMSSubPS["Provider.SecondaryMarketServer.Host"] = "localhost";
                hashMSSubPS["Provider.PrimaryMarketServer.Port"] = BasePort.ToString();
                // The secondary provider is always 10 ports above the base port.
                hashMSSubPS["Provider.SecondaryMarketServer.Port"] = (BasePort + 10).ToString();

                hashMSSubPS["PrimaryHost"] = "Tunnel[" + BasePort.ToString() + "][" + strHostP + ":" + strPortP  + "]";
                hashMSSubPS["SecondaryHost"] = "Tunnel[" + (BasePort + 10).ToString() + "][" + strHostS + ":" + strPortS + "]";


                // The set is added before the tunnel starts, so it is already registered if the
                // start then fails.
                m_Config.ExternalParameterSets.AddExternalParameterSet(hashMSSubPS);

                log.Info("Starting Tunneling Server on BasePort : " + BasePort.ToString(), Logging.Component.Subscriber);
                bool res = galsatoUtilsWrapper.vwdutil_StartTunneling();

                if (!res)
                {
                    log.Error("Failed to start Tunneling Server on BasePort : " + BasePort.ToString(), null, Logging.Component.Subscriber);
                    MarketServerCore.HTTPTunnelManager.Status = "Failed to start HTTP Tunneling mode...";

                    MarketServerException mex = new MarketServerException("Failed to start tunneling HTTP component:Please check configuration", -100);
                    // This exception is caught by the handler below, which throws a new one with
                    // this message appended to its own.
                    throw mex;
                }

                MarketServerCore.HTTPTunnelManager.Status = "HTTP Tunneling mode active...";

            }
            catch (Exception e)
            {
                // Any failure, including one from the native wrapper, ends as a
                // MarketServerException with code -100.
                MarketServerCore.HTTPTunnelManager.Status= "Failed to start HTTP Tunneling mode...";
                MarketServerException mex  = new MarketServerException("Failed to start tunneling HTTP component:Please check configuration : " + e.Message,-100);
                throw mex;
            }

            return true;
        }

        private void DeactivateTunnelingLibrary()
        {
            MarketServerCore.HTTPTunnelManager.Status = "HTTP Tunnel shutdown";

            // The status is set to shutdown first, even when no tunnel was started.
            if (!m_Config.DefaultProxyConfig.ProxyInUse)
                return;

            try
            {
                galsatoUtilsWrapper.vwdutil_StopTunneling();
            }
            catch (Exception e)
            {
                log.Error("Cannot deactivating http tunnel : " + e.Message, e, Logging.Component.Subscriber);
            }
        }

        /// <summary>
        /// Any exception from shutting down is swallowed, so Stop never throws.
        /// </summary>
        public void Stop()
        {
            try
            {
                DeactivateTunnelingLibrary();
            }
            catch (Exception)
            {
            }
        }


        #region Public properties

        public bool Active
        {
            get { return m_fActive; }
        }

        public int BasePort
        {
            get { return m_nBasePort; }
        }

        /// <summary>
        /// Reads and writes the same field as BasePort, so setting it changes the ports Start uses.
        /// </summary>
        public int TunnelBasePort
        {
            get { return m_nBasePort; }
            set { m_nBasePort = value; }
        }

        public String Status
        {
            get { return m_strStatus; }
            set { m_strStatus = value; }
        }
        #endregion

    }
}
