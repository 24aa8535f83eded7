using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Diagnostics;
using System.Timers;
using System.Xml.XPath;
using GALSATO.MarketServer.Core.Logging;
using System.Security;

namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Abstracts the handling of the configuration from the MarketServer remote service
    /// </summary>
    public class MarketServerConfig
    {
        //
        //  ENUMERATIONS ---------------------------------
        //
        public enum enumConfigSource
        {
            sourceFile,
            sourceHTTP,
            sourceConfigServer,
        }

        public enum enumOperatingMode
        {
            operatingmodeServer,
            operatingmodeClient,
        	LOADFACTORED
        }

        private ILog log = LoggerFactory.GetLogger("MSConfig");

        /// <summary>
        /// XPATH Value
        /// </summary>
        private const string CONFIG_XPATH_MARKETSERVERCONFIG = "/MarketServerConfig";

        //
        // XML Parameter Tags ----------------
        //

        /// <summary>
        /// Size of the watch list
        /// </summary>
        public const string XML_TAG_WATCHLISTSIZE = "WatchList.Size";

        /// <summary>
        /// Maximum number which we can iniate simulteously for client
        /// </summary>
        public const string XML_TAG_MAXINPROGRESS = "WatchList.MaxInProgress";

        /// <summary>
        /// Containers request for filtering
        /// </summary>
        public const string XML_TAG_REQUESTFILTER = "RequestFilter";

        /// <summary>
        /// Timeout related to pending watchlist entries
        /// </summary>
        public const string XML_TAG_REQUEST_TIMEOUT = "Request.Timeout";

        /// <summary>
        /// Load Factor to be used for balancing
        /// </summary>
        public const string XML_TAG_LOAD_FACTOR = "Load.Factor";

        /// <summary>
        /// Xpath for default publisher(s)
        /// </summary>
        public const string XML_TAG_DEFAULTPUBLISHER = "Default.Publisher";

        /// <summary>
        /// Name attribute for service type
        /// </summary>
        public const string XML_ATTR_NAME = "name";

        /// <summary>
        /// Type attribute for service type
        /// </summary>
        public const string XML_ATTR_TYPE= "type";

        /// <summary>
        /// Balancemode attribute for service type
        /// </summary>
        public const string XML_ATTR_BALANCEMODE = "balancemode";

        /// <summary>
        /// Rebalance attribute for service type
        /// </summary>
        public const string XML_ATTR_REBALANCE = "rebalance";

        /// <summary>
        /// Load balancemode 
        /// </summary>
        public const string XML_BALANCE_MODE_FAILOVER = "FAILOVER";

        /// <summary>
        /// Load balancemode 
        /// </summary>
        public const string XML_BALANCE_MODE_LOADBALANCE = "LOADBALANCE";

        /// <summary>
        /// Load balancemode 
        /// </summary>
        public const string XML_BALANCE_MODE_ROUTER = "ROUTER";

        //
        //  CONSTANTS --------------------------------------
        //

        //
        // Default Directory Locations
        //

        /// <summary>
        /// default root directory
        /// </summary>
        private const string MARKETSERVER_DEFAULT_ROOTDIR = @".";

        /// <summary>
        /// default directory for configuration
        /// </summary>
        private const string MARKETSERVER_DEFAULT_CONFIGDIR = @".";

        /// <summary>
        /// default directory for log
        /// </summary>
        private const string MARKETSERVER_DEFAULT_LOGDIR = @"log";

        /// <summary>
        /// Load factor to consider unknown
        /// </summary>
        public const int LOAD_FACTOR_UNKNOWN = -1;

        /// <summary>
        /// Load factor to consider default client
        /// </summary>
        public const int LOAD_FACTOR_DEFAULT_CLIENT = 1;

        /// <summary>
        /// Load factor to consider default server
        /// </summary>
        public const int LOAD_FACTOR_DEFAULT_SERVER = 4;


        //
        //  PRIVATE MEMBERS ------------------------------------
        //

        /// <summary>
        /// Where the config(s) are stored
        /// </summary>
        private string m_strConfigDirectory = System.IO.Directory.GetCurrentDirectory() + @"\" + MARKETSERVER_DEFAULT_CONFIGDIR;

        /// <summary>
        /// Directory for logs
        /// </summary>
        private string m_strLogDirectory = System.IO.Directory.GetCurrentDirectory() + @"\" + MARKETSERVER_DEFAULT_LOGDIR;

        /// <summary>
        /// Directory of Marketserver root folder (EXE)
        /// </summary>
        private string m_strRootDirectory = System.IO.Directory.GetCurrentDirectory() + @"\" + MARKETSERVER_DEFAULT_ROOTDIR;

        /// <summary>
        /// The xml documment that stores the MarketServer config
        /// </summary>
        private XmlDocument m_xmlConfig = new XmlDocument();

        /// <summary>
        /// Credentials
        /// </summary>
        private MarketServerCredentials m_msCredentials = null;

        /// <summary>
        /// Actual market config
        /// </summary>
        private XmlNode m_xmlMarketServerRoot = null;


        /// <summary>
        /// Cursor used when we are looping over sections and interrogating...
        /// </summary>
        private XmlNodeList m_xmlParseList = null;

        /// <summary>
        /// Proxy configuration
        /// </summary>
        private MarketServerProxyConfig m_ProxyConfig = new MarketServerProxyConfig();

        /// <summary>
        /// Where did the config come from
        /// </summary>
        private enumConfigSource m_enumConfigSource = MarketServerConfig.enumConfigSource.sourceFile;

        /// <summary>
        /// Config filename
        /// </summary>
        private string m_strConfigFilename = "";

        /// <summary>
        /// External Configuration Parameters
        /// </summary>
        private ExternalParameterSet m_ExternalParameterSet = new ExternalParameterSet();

        /// <summary>
        /// URL Cache
        /// </summary>
        private Hashtable m_htURLCache = new Hashtable();


        /// <summary>
        /// load factor
        /// </summary>
        public int m_nLoadFactor = LOAD_FACTOR_UNKNOWN;

        /// <summary>
        /// Mode that MarketServerCore is running in
        /// </summary>
        private enumOperatingMode m_OperatingMode = enumOperatingMode.operatingmodeClient;

        /// <summary>
        /// Constructor for all configurations
        /// </summary>
        public MarketServerConfig()
        {
        }


        /// <summary>
        /// Initialise by file contents
        /// </summary>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        public bool Initialise(string strFilename, MarketServerCredentials msCredentials)
        {
            // Every call records the file name and credentials so that Reload can repeat the same
            // initialisation later.
            m_enumConfigSource = MarketServerConfig.enumConfigSource.sourceFile;
            m_strConfigFilename = strFilename;
            m_msCredentials = msCredentials;

            try
            {
                // Loading replaces the whole document, and any edits made by WriteParameter that
                // were not committed are lost.
                m_xmlConfig.Load(strFilename);
            }
            catch (Exception ex)
            {
                // -30 is the error code this class uses for a configuration that cannot be parsed.
                MarketServerException msErrorParsing = new MarketServerException("Failed to parse configuration : " + strFilename + " : " + ex.Message, -30, ex);
                throw msErrorParsing;
            }




            // The return value is ignored, and when the root is missing every later lookup returns
            // null instead of failing here.
            Reset();
            
            // Start the MarketServer Core
            MarketServerCore.Start(this, msCredentials);
            // External parameters are set up after the core starts, with this configuration passed
            // in.
            m_ExternalParameterSet.Initialise(msCredentials, this);


            return true;
        }

        /// <summary>
        /// Reloads the config file
        /// </summary>
        /// <returns></returns>
        public bool Reload()
        {
            return this.Initialise(m_strConfigFilename, m_msCredentials);
        }


        /// <summary>
        /// Initialise by URL.  Not supported.
        /// </summary>
        /// <param name="strURL"></param>
        /// <returns></returns>
        public bool Initialise(Uri uriConfig, string strHost, string strPort, MarketServerCredentials msCredentials)
        {
            // -60 is the code used for unimplemented functions, and it is also used by
            // SetParameter.
            MarketServerException msErrorParsing = new  MarketServerException("Function not implemented", -60);

            throw msErrorParsing;
        }


        /// <summary>
        /// setup Administrative Commands
        /// </summary>
        public void SetupAdminCommands()
        {
            String strHelpString;
            CommandHandler cmdHandler;
            AdminCommandDefinition cmdDef;

            cmdHandler = new CommandHandler(this.OnAdminCommand_ConfigDisplay);

            strHelpString = "Show market server configuration for this component";
            // The fourth argument, "configuration", is an extra value that only this registration
            // passes.
            cmdDef = new AdminCommandDefinition("config", "get.configuration.xml", strHelpString, "configuration", cmdHandler);
            MarketServerCore.Admin.RegisterCommand(cmdDef);

            //
            // Reload of external parameters
            //
            cmdHandler = new CommandHandler(this.OnAdminCommand_ReloadExternalParameters);
            strHelpString = "Reload External Configuration Parameters";
            cmdDef = new AdminCommandDefinition("marketserver.core", "reload.extconfig", strHelpString, cmdHandler);
            MarketServerCore.Admin.RegisterCommand(cmdDef);
        }

        /// <summary>
        /// Callback for Reloading External Parameters
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private string OnAdminCommand_ReloadExternalParameters(AdminCommand cmd)
        {
            m_ExternalParameterSet.Reload();
            return "Reloading External Configuration Parameters...";
        }


        /// <summary>
        /// Gets the configuration as XML
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private string OnAdminCommand_ConfigDisplay(AdminCommand cmd)
        {

            StringBuilder strConfig = new StringBuilder();

            strConfig.Append("<configuration>");

            strConfig.Append("<directory>");
            strConfig.AppendFormat("<configdirectory>{0}</configdirectory>\n", ConfigDirectory);
            strConfig.AppendFormat("<rootdirectory>{0}</rootdirectory>\n", RootDirectory);
            strConfig.AppendFormat("<logdirectory>{0}</logdirectory>\n", LogDirectory);
            strConfig.AppendFormat("<configfile>{0}</configfile>\n", ConfigFile);
            strConfig.Append("</directory>");

            //
            // Show the external parameters
            //
            strConfig.AppendFormat("\n<externalparameters>\n");
            // Keys and values are inserted without XML escaping, so a quote or angle bracket in a
            // value makes the output malformed.
            foreach(string key in ExternalParameterSets.Keys)
            {
                strConfig.AppendFormat("<parameter name=\"{0}\" value=\"{1}\"/>\n", key, ExternalParameterSets.Values[key]);
            }
            strConfig.AppendFormat("\n</externalparameters>\n");

            //
            // OUTPUT THE XML FILE AS DECODED
            //
            strConfig.AppendFormat("\n<configurationfile>\n");

            // This throws if the root was never found, because m_xmlMarketServerRoot is null then.
            strConfig.Append(m_xmlMarketServerRoot.OuterXml);
            strConfig.AppendFormat("\n</configurationfile>\n");
            strConfig.Append("</configuration>");

            return strConfig.ToString();
        }

        /// <summary>
        /// Set a dynamic parameter
        /// </summary>
        /// <param name="strXMLPath"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public bool SetParameter(string strXMLPath, string strValue)
        {
            MarketServerException msErrorParsing = new MarketServerException("Function not implemented", -60);
            throw msErrorParsing;
        }


        /// <summary>
        /// reset to beginning
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            // The path is absolute, so it matches only when the document element is
            // MarketServerConfig.
            m_xmlMarketServerRoot = m_xmlConfig.DocumentElement.SelectSingleNode(CONFIG_XPATH_MARKETSERVERCONFIG);
            if (m_xmlMarketServerRoot == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Locate a particular section in the configuration
        /// </summary>
        /// <param name="strXMLPath"></param>
        /// <returns></returns>
        public XmlNode LocatePath(string strXMLPath)
        {
            if (m_xmlMarketServerRoot == null)
            {
                return null;
            }

            // Relative paths are resolved against the MarketServerConfig element, while absolute
            // ones start from the document.
            return m_xmlMarketServerRoot.SelectSingleNode(strXMLPath);
        }


        /// <summary>
        /// Locate a particular section in the configuration
        /// </summary>
        /// <param name="strXMLPath"></param>
        /// <returns></returns>
        public XmlNodeList LocateList(string strXMLPath)
        {
            if (m_xmlMarketServerRoot == null)
            {
                return null;
            }

            // The path is evaluated from the document element rather than the stored root, and the
            // result also replaces the shared parse cursor.
            m_xmlParseList = m_xmlConfig.DocumentElement.SelectNodes(strXMLPath);
            return m_xmlParseList;
        }


        /// <summary>
        /// Get an attribute of a node - always returns null
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public string GetAttribute(XmlNode node, string attribute)
        {
            return null;
        }


        /// <summary>
        /// Get data - always returns null
        /// </summary>
        /// <returns></returns>
        public string GetData()
        {
            return null;
        }


        /// <summary>
        /// Mainly a useful debug function to aid in dumping out the structure of the configuration
        /// </summary>
        /// <param name="node"></param>
        public void DumpCurrentLocation()
        {
            log.Debug("XMLDumpCurrentLocation:Start", Component.Core);

            if (m_xmlMarketServerRoot == null)
            {
                log.Debug("NULL", Component.Core);
            }
            else
            {
                foreach (XmlNode n in m_xmlMarketServerRoot.ChildNodes)
                {
                    DumpNode(n);
                }
            }

            log.Debug("XMLDumpCurrentLocation:End", Component.Core);
        }


        /// <summary>
        /// Mainly a useful debug function to aid in dumping out the structure of the configuration
        /// </summary>
        /// <param name="node"></param>
        public void DumpNode(XmlNode node)
        {
            XmlNodeType nodeType = node.NodeType;

            if (nodeType == XmlNodeType.XmlDeclaration)
            {
                log.Debug("Declaration:" + node.Name.ToString(), Component.Core);
            }

            if (nodeType == XmlNodeType.Comment)
            {
                log.Debug("Comment:" + node.Name.ToString(), Component.Core);
            }

            if (nodeType == XmlNodeType.Attribute)
            {
                log.Debug("Attribute:" + node.Name.ToString(), Component.Core);
            }

            if (nodeType == XmlNodeType.Element)
            {
                log.Debug("Element:" + node.Name.ToString(), Component.Core);
            }

            if (nodeType == XmlNodeType.Entity)
            {
                log.Debug("Entity:" + node.Name.ToString(), Component.Core);
            }

            // Entity nodes satisfy both checks, so each one is logged twice.
            if (nodeType == XmlNodeType.Entity)
            {
                log.Debug("Entity:" + node.Name.ToString(), Component.Core);
            }

            if (nodeType == XmlNodeType.DocumentType)
            {
                log.Debug("Document:" + node.Name.ToString(), Component.Core);
            }


            if (nodeType == XmlNodeType.Whitespace)
            {
                log.Debug("WhiteSpace:" + node.Name.ToString(), Component.Core);
            }

        }


        /// <summary>
        /// Set the URL in the cache
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool URLCacheSet(URLPair url)
        {
            try
            {
                // The name is the key, so setting a name that is already cached replaces the
                // earlier entry.
                m_htURLCache[url.Name] = url;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get URL 
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strDefaultURL"></param>
        /// <returns></returns>
        public URLPair URLCacheGet(string strName, string strDefaultURL)
        {
            // Only entries stored through URLCacheSet are found here, because lookups below are
            // never added to the cache.
            URLPair url = (URLPair)m_htURLCache[strName];
            if (url != null)
            {
                return url;
            }

            //
            // Look for the url
            //

            XmlNode urlNode = LocatePath("/MarketServerConfig//URLs//URL[@name='" + strName +"']");
            if (urlNode == null)
            {
                // Look for root entry - backwards compatibility
                if (strDefaultURL != null)
                {
                    URLPair newURL = new URLPair();

                    newURL.PrimaryURL.URL = strDefaultURL;
                    newURL.Name = strName;
                    return newURL;
                }
                return null;
            }

            URLPair urlPair = new URLPair();

            // Copy over name
            urlPair.Name = strName;

            // Set the primary url
            XmlNode urlNodePrimary = urlNode.SelectSingleNode("Primary");
            if (urlNodePrimary != null)
            {
                // A Primary element defaults to the shared proxy, and only the exact value "NONE"
                // turns the proxy off, so any other value still means the default proxy.
                urlPair.PrimaryURL.URL = urlNodePrimary.InnerText;

                urlPair.PrimaryURL.UseProxy = true;
                urlPair.PrimaryURL.Proxy = "DEFAULT";

                // Check if must not use default proxy
                XmlAttribute attrPrimaryProxy = urlNodePrimary.Attributes["Proxy"];
                if (attrPrimaryProxy != null)
                {
                    if (attrPrimaryProxy.InnerText == "NONE")
                    {
                        urlPair.PrimaryURL.UseProxy = false;
                        urlPair.PrimaryURL.Proxy = "NONE";
                    }
                }
            }
            else
            {
                // An entry without a Primary child takes its own text as the URL, leaving out
                // the text of children such as the Timeout.
                XmlNode urlNodeText = urlNode.SelectSingleNode("text()[normalize-space()]");
                urlPair.PrimaryURL.URL = (urlNodeText != null) ? urlNodeText.Value.Trim() : "";
            }

            // Set the secondary url
            XmlNode urlNodeSecondary = urlNode.SelectSingleNode("Secondary");
            if (urlNodeSecondary != null)
            { 
                // The secondary follows the same proxy rule as the primary and stays at its
                // defaults when it is absent.
                urlPair.SecondaryURL.URL = urlNodeSecondary.InnerText;

                urlPair.SecondaryURL.UseProxy = true;
                urlPair.SecondaryURL.Proxy = "DEFAULT";

                // Check if must not use default proxy
                XmlAttribute attrSecondaryProxy = urlNodeSecondary.Attributes["Proxy"];
                if (attrSecondaryProxy != null)
                {
                    if (attrSecondaryProxy.InnerText == "NONE")
                    {
                        urlPair.SecondaryURL.UseProxy = false;
                        urlPair.SecondaryURL.Proxy = "NONE";
                    }
                }
            }

            // Set the timeout
            XmlNode urlNodeTimeout = urlNode.SelectSingleNode("Timeout");
            if (urlNodeTimeout != null)
            {
                try
                {
                    // A negative or non-numeric timeout becomes 0, and a missing Timeout element
                    // leaves the URLPair default.
                    urlPair.Timeout = Convert.ToUInt32(urlNodeTimeout.InnerText);
                }
                catch (Exception)
                {
                    urlPair.Timeout = 0;
                }
            }

            return urlPair;
        }


        /// <summary>
        /// Writes the configuration source, proxy settings and directories to the log.
        /// </summary>
        public void EchoConfigToTraceLog()
        {
            if (m_enumConfigSource == enumConfigSource.sourceFile)
            {
                log.Info("Configuration File                    : " + m_strConfigFilename, Component.Core);
            }
            else
            {
                // Only file sources are ever set by Initialise, so this branch should never run.
                Debug.Assert(false, "Config other than file : Not supported");
            }

            log.Info("Proxy Configuration", Component.Core);
            log.Info("Proxy: InUse                          : " + this.DefaultProxyConfig.ProxyInUse, Component.Core);
            if (this.DefaultProxyConfig.ProxyInUse == true)
            {
                if (this.DefaultProxyConfig.PACInUse == true)
                {
                    log.Info("Proxy: PAC script   : " + this.DefaultProxyConfig.PACAddress, Component.Core);
                }
                log.Info("Proxy: Host                          : " + this.DefaultProxyConfig.ProxyHost, Component.Core);
                log.Info("Proxy: Port                          : " + this.DefaultProxyConfig.ProxyPort, Component.Core);
                log.Info("Proxy: UserAgent                     : " + this.DefaultProxyConfig.UserAgent, Component.Core);
                log.Info("Proxy: Authenticate                  : " + this.DefaultProxyConfig.AuthenticationRequired, Component.Core);
                if (this.DefaultProxyConfig.AuthenticationRequired == true)
                {
                    log.Info("Proxy: Username                      : " + this.DefaultProxyConfig.UserName, Component.Core);
                    log.Info("Proxy: Domain                        : " + this.DefaultProxyConfig.Domain, Component.Core);
                }
                log.Info("Proxy: UseSSL                        : " + this.DefaultProxyConfig.UseSSL, Component.Core);

                // The directories are logged only when a proxy is in use.
                log.Info("Directory: Root Directory            : " + this.RootDirectory, Component.Core);
                log.Info("Directory: Log Directory             :  " + this.LogDirectory, Component.Core);
            }
        }


        /// <summary>
        /// Get ProxyConfig
        /// </summary>
        public MarketServerProxyConfig DefaultProxyConfig
        {
            get { return m_ProxyConfig; }
        }



        /// <summary>
        /// Root directory where all other sub-directories are relative to...
        /// </summary>
        public string RootDirectory
        {
            get
            {
                return m_strRootDirectory;
            }
            set
            {
                // Setters store absolute paths, resolved against the current directory at the time
                // of the call.
                m_strRootDirectory = System.IO.Path.GetFullPath(value);
            }
        }

        /// <summary>
        /// LogDirectory
        /// </summary>
        public string LogDirectory
        {
            get
            {
                return m_strLogDirectory;
            }
            set
            {
                m_strLogDirectory = System.IO.Path.GetFullPath(value);
            }
        }

        /// <summary>
        /// ConfigDirectory
        /// </summary>
        public string ConfigDirectory
        {
            get
            {
                return m_strConfigDirectory;
            }
            set
            {
                m_strConfigDirectory = System.IO.Path.GetFullPath(value);
            }
        }

        /// <summary>
        /// ConfigFile
        /// </summary>
        public string ConfigFile
        {
            get
            {
                return m_strConfigFilename;
            }
        }

        /// <summary>
        /// Configuration Parameters
        /// </summary>
        public ExternalParameterSet ExternalParameterSets
        {
            get
            {
                return m_ExternalParameterSet;
            }
        }

        /// <summary>
        /// LoadFactor
        /// </summary>
        public int LoadFactor
        {
            get
            {
                return m_nLoadFactor;
            }
            set
            {
                m_nLoadFactor = value;
            }
        }



        /// <summary>
        /// OperatingMode - do we function as a client or as a server
        /// </summary>
        public enumOperatingMode OperatingMode
        {
            get
            {
                return m_OperatingMode;
            }
            set
            {
                m_OperatingMode = value;
            }
        }

        /// <summary>
        /// The section is found with LocatePath, then its ParameterSet child and that set's
        /// Parameter with a matching name, creating either one if it is missing; the change is
        /// written to disk only when fCommit is true.
        /// </summary>
        public bool WriteParameter(string strXPathSection, String strParameterName, string strValue, bool fCommit)
        {
            XmlNode n = LocatePath(strXPathSection);
            if (n == null)
            {
                log.Warn("Couldn't find entry for X-Path '" + strXPathSection + "' in config file " + this.ConfigFile, Component.None);
                return false;
            }
            
            XmlNode n1 = n.SelectSingleNode("ParameterSet");
            if (n1 == null)
            {
                // Need to add a parameterset
                n1 = m_xmlConfig.CreateElement("ParameterSet");
                n.AppendChild(n1);
            }

            // The name goes into the XPath without escaping, so an apostrophe in it breaks the
            // lookup.
            XmlNode n2 = n1.SelectSingleNode("Parameter[@name='" + strParameterName + "']");
            if (n2 == null)
            {
                // Need to add a parameter
                n2 = m_xmlConfig.CreateElement("Parameter");
                ((XmlElement)n2).SetAttribute(XML_ATTR_NAME, strParameterName);
                ((XmlElement)n2).SetAttribute("value", strValue);
                // New parameters are appended after any existing ones in the set.
                n1.AppendChild(n2);
            }
            else
            {
                ((XmlElement)n2).SetAttribute(XML_ATTR_NAME, strParameterName);
                ((XmlElement)n2).SetAttribute("value", strValue);
            }

            
            if (fCommit == true)
            {            
                try
                {
                    // Save a backup
                    String strBackupFile = m_strConfigFilename + ".backup";
                    try
                    {              
                        // Delete if file already exists
                        if (File.Exists(strBackupFile) == true)
                            File.Delete(strBackupFile);

                        // Make the backup
                        File.Move(m_strConfigFilename, strBackupFile);
                    }
                    catch (Exception ex)
                    {
                        // A failed backup is logged but does not stop the write, so the file is
                        // still overwritten without a backup.
                        log.Warn("Failed to make backup copy in " + strBackupFile + ":" + ex.Message, Component.None);
                    }

                    // When writing fails after the move, the only copy of the configuration left
                    // on disk is the .backup file.
                    XmlTextWriter xmlConfig = new XmlTextWriter(m_strConfigFilename, MarketServerCore.MarketServerEncoding);

                    // for readability...
                    xmlConfig.Indentation = 4;
                    xmlConfig.Formatting = Formatting.Indented;

                    m_xmlConfig.WriteTo(xmlConfig);
                    xmlConfig.Flush();
                    xmlConfig.Close();

                }
                catch (Exception ex)
                {
                    log.Error("WriteParameter(): Failed to write config file:" + ex.Message, ex, Component.None);
                    // The document held in memory keeps the new value even when saving fails.
                    return false;
                }
            }

            return true;
        }

    }
}
