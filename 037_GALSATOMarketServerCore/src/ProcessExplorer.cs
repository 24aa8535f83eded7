/*
 * Exposes the running market server to an admin front end through ten XML-returning admin
 * commands, and keeps a rolling buffer of recent log entries for that front end to poll. The
 * constructor registers every handler with MarketServerCore.Admin under one module name and
 * subscribes TraceLogUpdate to the logger cache, so entries begin to accumulate as soon as an
 * instance exists. Most handlers build their replies by wrapping the output of other admin
 * commands, configuration values or logger state in fixed XML tags. The tracelog settings command
 * writes the display flags and filter, and TraceLogUpdate reads them on every log entry.
 * TraceLogUpdate fills the debug and error lists, and the display command drains them, each list
 * under a lock on itself.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Management;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core {
    /// <summary>
    /// Process UI Manager
    /// </summary>
    public class ProcessExplorerManager {
        // Member Variables
        private ILog  log = LoggerFactory.GetLogger("PEManager");
        /// <summary>
        /// True until the first tracelog-settings command. StartTracelog uses it to reset the
        /// display flags and filter exactly once, then clears it, so later calls keep whatever
        /// tokens were applied.
        /// </summary>
        bool        m_fStartTrace          = true;
        /// <summary>
        /// When true, TraceLogUpdate copies each log entry that passes the filter into
        /// messagesDebug. The "20" settings token changes it.
        /// </summary>
        bool        m_fDisplayDebug        = true;
        /// <summary>
        /// When true, FATAL and ERROR entries are also copied into messagesError. The "21" settings
        /// token changes it.
        /// </summary>
        bool        m_fDisplayError        = true;
        /// <summary>
        /// A message must contain this text to enter the debug list, and an empty value means no
        /// filtering. The "22" token sets it to whatever follows the two-digit prefix.
        /// </summary>
        string      m_strTraceLogFilter    = "";
        /// <summary>
        /// Upper bound on each message list, read once from the logger cache at construction. When
        /// an add pushes a list past it, the oldest entry is dropped.
        /// </summary>
        int         listSize               = LoggerFactory.Cache.EntriesInCache;
        /// <summary>
        /// Debug entries waiting to be fetched. The logging callback adds to this list and the
        /// display command drains it, both while holding a lock on the list itself.
        /// </summary>
        private List<string> messagesDebug = new List<string>();
        /// <summary>
        /// Error entries waiting to be fetched. It follows the same locking and size rules as
        /// messagesDebug but is filled independently of the debug flag and filter.
        /// </summary>
        private List<string> messagesError = new List<string>();

        /// <summary>
        /// Constructor, register all admin commands with MarketServerCore
        /// </summary>
        public ProcessExplorerManager() {
            // Register cmd for pub
            RegisterAdminCommands();

            // Register logging event handler (receive new log entries from logger)
            LoggerFactory.Cache.OnNewLogEntry += new LoggerCache.NewLogEntry(TraceLogUpdate);
        }

        /// <summary>
        /// Registers ten commands, all under the module name pub.processexplorermanager and each
        /// with its own permission name. The same two locals are reused for every definition, so
        /// each definition must be passed to RegisterCommand before the next assignment replaces
        /// it.
        /// </summary>
        private void RegisterAdminCommands() {
            CommandHandler fnHandler;
            AdminCommandDefinition coCmdDef;

            // -------------------------------------------------------------
            // Status infos
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_StatusXML);
            // Arguments are positional: module, command name as sent by the client, description,
            // permission name and the handler to run.
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "status.xml",                   // Command
                                                    "Status for ProcessExplorer (xml)",  // CommandInfo
                                                    "PE_Status",                    // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Get/Set tracelog settings
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_TracelogSettingsXML);
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "tracelogsettings.xml",         // Command
                                                    "Get or set tracelog settings (xml)",// CommandInfo
                                                    "PE_TracelogSettings",          // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Display tracelog
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_DisplayTracelogXML);
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "displaytracelog.xml",          // Command
                                                    "Display tracelog (xml)",       // CommandInfo
                                                    "PE_DisplayTracelog",           // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Get permissiong informations
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_GetPermissioningXML);
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "get.permissioning.xml",        // Command
                                                    "Get permissioning informations (xml)",  // CommandInfo
                                                    "PE_Permissions",               // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Get configuration informations
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_GetConfigurationXML);
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "get.configuration.xml",        // Command
                                                    "Get configuration informations (xml)",  // CommandInfo
                                                    "PE_Configuration",             // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Get system messages informations
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_GetSystemMessagesXML);
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "get.systemmessages.xml",       // Command
                                                    "Get system messages informations (xml)",  // CommandInfo
                                                    "PE_SystemMessages",             // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Get cache version
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_GetVersionXML);
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "version.xml",                  // Command
                                                    "Get market server cache install version (xml)",  // CommandInfo
                                                    "PE_Version",                   // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Get/set Proxy Settings 
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_ProxyConfigXML);
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "proxyconfig.xml",              // Command
                                                    "Get or set market server cache proxy settings (xml)",  // CommandInfo
                                                    "PE_ProxyConfig",               // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Market server cache logon (password only for PE)
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_Logon);
            // The logon handler only compares its argument with the configured password and
            // reports true or false. It changes no state.
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "logon",                        // Command
                                                    "Market server cache logon (xml)",       // CommandInfo
                                                    "PE_Logon",                     // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
            // -------------------------------------------------------------
            // Perform admin command
            // -------------------------------------------------------------
            fnHandler = new CommandHandler(OnAdminCommand_AdminCommand);
            // Forwards an arbitrary admin command line, so one front end can drive both pub and
            // sub commands.
            coCmdDef = new AdminCommandDefinition("pub.processexplorermanager", // Module
                                                    "admincommand.xml",             // Command
                                                    "Perform Market server cache admin command (xml)", // CommandInfo
                                                    "PE_AdminCommand",              // Requested Permission
                                                    fnHandler);                     // Command handler
            MarketServerCore.Admin.RegisterCommand(coCmdDef);
        }

        /// <summary>
        /// Admin command handler for querrying status information
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_StatusXML(AdminCommand cmd) {
            // 32000 is only the initial capacity. The StringBuilder grows past it if a reply is
            // longer.
            StringBuilder strBuf = new StringBuilder(32000);
            // Reply layout is user, sub and pub API versions, then one status element. That
            // element holds "sub status" output in client mode, or "pub status" output in any
            // other mode, followed by the provider lines that FilterProviderStatus extracts from
            // "sub.providers status".
            strBuf.Append("<pe_status>");
            // Add version, user and operatingmode
            strBuf.Append("<user>" + MarketServerCore.Credentials.User + "</user>");
            strBuf.Append("<version_sub>" + MarketServerCore.GetVersion("sub.api") + "</version_sub>");
            strBuf.Append("<version_pub>" + MarketServerCore.GetVersion("pub.api") + "</version_pub>");
            // PubStatus or SubStatus
            if (MarketServerCore.Config.OperatingMode == MarketServerConfig.enumOperatingMode.operatingmodeClient)
                strBuf.Append("<status>" + MarketServerCore.Admin.IssueAdminCommand("sub status") + FilterProviderStatus( MarketServerCore.Admin.IssueAdminCommand("sub.providers status")) + "</status>");
            else
                strBuf.Append("<status>" + MarketServerCore.Admin.IssueAdminCommand("pub status") + FilterProviderStatus(MarketServerCore.Admin.IssueAdminCommand("sub.providers status")) + "</status>");

            strBuf.Append("</pe_status>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Keep only the provider lines of a provider status output
        /// </summary>
        /// <param name="strStatus">provider status output</param>
        /// <returns>filtered provider lines</returns>
        private string FilterProviderStatus(string strStatus)
        {
            string strOut = "";
            // Splitting on both '\n' and '\r' leaves an empty string between the two characters of
            // each CRLF. That empty string matches neither keyword and is dropped.
            string[] strLines = strStatus.Split(new char[] { '\n', '\r' });
            bool firstLine = true;
            foreach (string line in strLines)
            {
                // A line containing "Provider " with the trailing space starts a provider block.
                // The word "Providerservice" alone does not match, since an 's' rather than a
                // space follows "Provider". A line containing both words is treated as a provider
                // line because this test runs first.
                if (line.IndexOf("Provider ") != -1)
                {
                    // Each provider block after the first is preceded by a blank line. Example:
                    // lines "Provider A", "Providerservice x", "Provider B" yield "Provider A\n
                    // Providerservice x\n\nProvider B\n".
                    if (!firstLine)
                    {
                        strOut += "\n";
                    }
                    firstLine = false;
                    strOut += line + "\n";
                }
                else if (line.IndexOf("Providerservice") != -1)
                {
                    // Service lines are indented by four spaces under their provider, and all
                    // other lines are discarded. Input with no matches returns "".
                    strOut += "    " + line + "\n";
                }
            }
            return strOut;
        }

        /// <summary>
        /// Apply tracelog settings and return the current settings
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_TracelogSettingsXML(AdminCommand cmd) {
            // Apply settings
            StartTracelog();
            // StartTracelog has already run, so on the very first call the flags are reset before
            // the tokens apply. Each argument is one setting token applied in order, and a later
            // token for the same setting overrides an earlier one. With no arguments the command
            // only reports the current settings.
            for (int i = 0; i < cmd.Args.Length; ++i) {
                SetTracelogSettings(cmd.Args[i]);
            }

            // Return current settings
            StringBuilder strBuf = new StringBuilder(32000);
            strBuf.Append("<pe_tracelogsettings>");
            // The reply always reflects the state after the tokens above were applied.
            strBuf.Append(GetTracelogSettings());
            strBuf.Append("</pe_tracelogsettings>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Retrieve debug tracelog information
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_DisplayTracelogXML(AdminCommand cmd) {
            StringBuilder   strBuf = new StringBuilder(32000);
            int             idx;
            string          strMsg;
            
            // Each call drains both lists: an entry is returned once and then cleared, so a poller
            // sees only what arrived since its previous call.
            strBuf.Append("<pe_displaytracelog>");
            // Serialize debug logging
            strBuf.Append("<debugtrace><![CDATA[");
            {
                // Locking the list itself matches the lock in TraceLogUpdate. Because of this, no
                // entry can be added between the read loop and Clear, and none is lost.
                lock (messagesDebug)
                {
                    for (idx = 0; idx < messagesDebug.Count; idx++)
                    {
                        strMsg = (string)messagesDebug[idx];
                        // Control characters 0x3 and 0x2 are replaced with spaces before the text
                        // goes into the CDATA section. Entries are joined with ';'.
                        strMsg = strMsg.Replace((char)0x3, ' ');
                        strMsg = strMsg.Replace((char)0x2, ' ');
                        strBuf.Append(strMsg + ";");
                    }
                    // The list is cleared inside the same lock, so the next call starts from
                    // entries logged after this one.
                    messagesDebug.Clear();
                }
            }
            strBuf.Append("]]></debugtrace>");
            // Serialize error logging
            strBuf.Append("<errortrace><![CDATA[");
            {
                // The error list is drained the same way, under its own lock. A FATAL or ERROR
                // entry may therefore appear in both sections.
                lock (messagesError)
                {
                    for (idx = 0; idx < messagesError.Count; idx++)
                    {
                        strMsg = (string)messagesError[idx];
                        strMsg = strMsg.Replace((char)0x3, ' ');
                        strMsg = strMsg.Replace((char)0x2, ' ');
                        strBuf.Append(strMsg + ";");
                    }
                    messagesError.Clear();
                }
            }
            strBuf.Append("]]></errortrace>");

            strBuf.Append("</pe_displaytracelog>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Get permissioning informations
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_GetPermissioningXML(AdminCommand cmd) {
            StringBuilder strBuf = new StringBuilder(32000);
            strBuf.Append("<pe_permissioning>");
            // Server permissioning mode lists permissions through "pub.perm list.cache". Any other
            // mode is reported as Client and uses "sub.perm display".
            if (MarketServerCore.PermissioningSystem.PermissioningMode == enumPermissioningMode.PermissioningMode_Server) {
                strBuf.Append("<mode>Server</mode>");
                strBuf.Append("<permissions>" + MarketServerCore.Admin.IssueAdminCommand("pub.perm list.cache") + "</permissions>");
            }
            else {
                strBuf.Append("<mode>Client</mode>");
                strBuf.Append("<permissions>" + MarketServerCore.Admin.IssueAdminCommand("sub.perm display") + "</permissions>");
            }
            strBuf.Append("</pe_permissioning>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Retrieve configuration informations
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_GetConfigurationXML(AdminCommand cmd) {
            StringBuilder strBuf = new StringBuilder(32000);

            strBuf.Append("<pe_configuration>");
            
            // External parameters are a flat "key;value|" string inside the element, not nested
            // XML.
            strBuf.Append("<externalParameters>" + GetExternalParameters()+ "</externalParameters>");

            strBuf.Append("<configContent>" + GetConfiguration() + "</configContent>");
            
            strBuf.Append("</pe_configuration>");

            return strBuf.ToString();
        }
        
        /// <summary>
        /// Builds "key;value|" for each key in the order the set enumerates them. Example: A=1 and
        /// B=2 give "A;1|B;2|". A null Config, a null parameter set or an empty set gives "".
        /// </summary>
        private string GetExternalParameters()
        {
            string result = string.Empty;

            if (MarketServerCore.Config == null || MarketServerCore.Config.ExternalParameterSets == null)
            {
                return result;
            }

            foreach (string key in MarketServerCore.Config.ExternalParameterSets.Keys)
            {
                // Each value is fetched through Lookup by its key rather than taken from the
                // enumeration.
                string val = MarketServerCore.Config.ExternalParameterSets.Lookup(key);

                result = result + key + ";" + val + "|";
            }

            return result;
        }

        /// <summary>
        /// Builds a run of XML elements from the default proxy config and core settings. Any
        /// exception returns what was built up to that point, so the result may be partial.
        /// </summary>
        private string GetConfiguration()
        {
            string result = string.Empty;
            try
            {
                // With no Config or no default proxy config, the result is an empty string.
                if (MarketServerCore.Config == null
                    || MarketServerCore.Config.DefaultProxyConfig == null)
                {
                    return result;
                }

                MarketServerProxyConfig proxySettings = MarketServerCore.Config.DefaultProxyConfig;

                // Config settings
                result = result + "<proxyInUse>" +
                          proxySettings.ProxyInUse.ToString().ToUpper() + "</proxyInUse>";
                result = result + "<useSystemProxy>" +
                          proxySettings.UseSystemProxy.ToString().ToUpper() + "</useSystemProxy>";

                // Host and port are emitted only when a proxy is in use.
                if (proxySettings.ProxyInUse)
                {
                    result = result + "<proxyHost>" +
                              proxySettings.ProxyHost + "</proxyHost>";

                    result = result + "<proxyPort>" +
                              proxySettings.ProxyPort + "</proxyPort>";
                }

                result = result + "<userAgent>" +
                          proxySettings.UserAgent + "</userAgent>";

                // SSL and authentication details are emitted only when a proxy is in use.
                // Credentials are nested one level further, under AuthenticationRequired.
                if (proxySettings.ProxyInUse)
                {
                    result = result + "<useSSL>" +
                              proxySettings.UseSSL.ToString().ToUpper() + "</useSSL>";
                    result = result + "<authRequired>" +
                              proxySettings.AuthenticationRequired.ToString().ToUpper() + "</authRequired>";

                    if (proxySettings.AuthenticationRequired)
                    {
                        result = result + "<useDefaultCred>" +
                                  proxySettings.UseDefaultCredentials.ToString().ToUpper() + "</useDefaultCred>";

                        // With default credentials, no user name is emitted. Otherwise the element
                        // holds Domain\UserName when a domain is set, or the bare user name when
                        // it is not.
                        if (proxySettings.UseDefaultCredentials)
                        {
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(proxySettings.Domain))
                            {
                                result = result + "<userName>" +
                                     proxySettings.Domain + "\\" + proxySettings.UserName + "</userName>";
                            }
                            else
                            {
                                result = result + "<userName>" +
                           proxySettings.UserName + "</userName>";
                            }
                        }
                    }
                }

                // Primary and secondary hosts are read from the operating parameters rather than
                // from Config.
                result = result + "<primHost>" +
                     MarketServerCore.OperatingParameters.GetParameterAsStr("PrimaryHost", "check configuration") +
                     "</primHost>";
                result = result + "<secHost>" +
                         MarketServerCore.OperatingParameters.GetParameterAsStr("SecondaryHost", "check configuration") +
                         "</secHost>";
                result = result + "<conFile>" +
                         MarketServerCore.Config.ConfigFile + "</conFile>";
                result = result + "<logDir>" +
                         MarketServerCore.Config.LogDirectory + "</logDir>";
                result = result + "<rootDir>" +
                         MarketServerCore.Config.RootDirectory + "</rootDir>";
                result = result + "<confDir>" +
                         MarketServerCore.Config.ConfigDirectory + "</confDir>";
                result = result + "<admTcp>" +
                         MarketServerCore.Admin.TCPServerEnabled.ToString().ToUpper() + "</admTcp>";
                // The admin port is emitted only when the admin TCP server is enabled.
                if (MarketServerCore.Admin.TCPServerEnabled == true) {
                    result = result + "<admPort>" +
                             MarketServerCore.Admin.ServerPort.ToString() + "</admPort>";
                }

                // httpActive is TRUE only when a proxy is in use and the tunnel manager reports
                // itself active. The status element below is written under exactly the same two
                // conditions.
                result = result + "<httpActive>" +
                         (MarketServerCore.Config.DefaultProxyConfig.ProxyInUse &&
                          MarketServerCore.HTTPTunnelManager.Active).ToString().ToUpper() + "</httpActive>";

                if (MarketServerCore.Config.DefaultProxyConfig.ProxyInUse)
                {
                    if (MarketServerCore.HTTPTunnelManager.Active)
                    {
                        result = result + "<httpStatus>" +
                                 MarketServerCore.HTTPTunnelManager.Status + "</httpStatus>";
                    }
                }
            }
            catch (Exception)
            {
                return result;
            }
            return result;
        }
       
        /// <summary>
        /// Obtain system messages from LoggerCache
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_GetSystemMessagesXML(AdminCommand cmd) {
            StringBuilder strBuf = new StringBuilder(32000);
            strBuf.Append("<pe_systemmessages>");
            strBuf.Append("<messages>");
            // System entries come as one preformatted string from the logger cache and are
            // inserted as is.
            strBuf.Append(LoggerFactory.Cache.GetSystemEntriesAsString());
            strBuf.Append("</messages>");
            strBuf.Append("</pe_systemmessages>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Get market server cache version
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_GetVersionXML(AdminCommand cmd) {
            StringBuilder strBuf = new StringBuilder(32000);
            strBuf.Append("<pe_version>");
            // The install version comes from MarketServerVersion, while the pub and sub versions
            // come from the core per API name, as in the status reply.
            string instVersion = MarketServerVersion.VersionString;
            strBuf.Append("<inst_version>galsato market server install v" + instVersion + "</inst_version>");
            strBuf.Append("<pub_version>" + MarketServerCore.GetVersion("pub.api") + "</pub_version>");
            strBuf.Append("<sub_version>" + MarketServerCore.GetVersion("sub.api") + "</sub_version>");
            strBuf.Append("</pe_version>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Query/set proxy settings 
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_ProxyConfigXML(AdminCommand cmd) {
            // Exactly one argument is treated as serialized settings and applied before the reply
            // is built, and any other count only reads. The returned settings therefore always
            // reflect the state after a change.
            if (cmd.Args.Length == 1) {
                SetProxySettings(cmd.Args[0]);
            }
            StringBuilder strBuf = new StringBuilder(32000);
            strBuf.Append("<pe_proxyconfig>");

            // A new MarketServerProxyConfig is built from the current default and serialized with
            // the static ToString, the counterpart of the FromString used when settings are
            // applied.
            MarketServerProxyConfig pr = new MarketServerProxyConfig(MarketServerCore.Config.DefaultProxyConfig);
            strBuf.Append("<settings>" + MarketServerProxyConfig.ToString(pr) + "</settings>");

            strBuf.Append("</pe_proxyconfig>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Market server cache logon for PE
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_Logon(AdminCommand cmd) {
            string password = string.Empty;
            // Only a single argument is taken as the password. Any other count leaves the local at
            // its initial value.
            if (cmd.Args.Length == 1) {
                password = cmd.Args[0];
            }
            StringBuilder strBuf = new StringBuilder(32000);
            strBuf.Append("<pe_logon><success>");
            if (password == MarketServerCore.Credentials.Password) strBuf.Append("true");
            else strBuf.Append("false");
            strBuf.Append("</success></pe_logon>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Perform admin command (one world for pub and sub)
        /// </summary>
        /// <param name="cmd">command instance</param>
        /// <returns>string to send back</returns>
        private string OnAdminCommand_AdminCommand(AdminCommand cmd) {
            // With no arguments, an empty CDATA content is returned without running anything.
            if (cmd.Args.Length == 0) {
                return "<pe_admincommand><content><![CDATA[]]></content></pe_admincommand>";
            }
            string adminCommand = cmd.Args[0];
            // Arguments are rejoined with single spaces into one command line. For example, "sub"
            // and "status" become "sub status", which ProcessAdminCommand then runs, and its
            // output is wrapped in CDATA.
            for (int i = 1; i < cmd.Args.Length; ++i) {
                adminCommand = adminCommand + " " + cmd.Args[i];
            }
            StringBuilder strBuf = new StringBuilder(32000);
            strBuf.Append("<pe_admincommand><content><![CDATA[");
            strBuf.Append(MarketServerCore.Admin.ProcessAdminCommand(adminCommand));
            strBuf.Append("]]></content></pe_admincommand>");
            return strBuf.ToString();
        }

        /// <summary>
        /// Apply proxy settings to the current session and the config file
        /// </summary>
        /// <param name="_settings">serialized proxy settings</param>
        private void SetProxySettings(string _settings)
        {
            // The parsed settings are applied to the live default config first and then persisted.
            // The same parsed object goes to both CopySettings and CommitProxySettings.
            MarketServerProxyConfig pr = MarketServerProxyConfig.FromString(_settings);

            // commit changes to current session 
            MarketServerCore.Config.DefaultProxyConfig.CopySettings(pr);
            // and to configfile
            CommitProxySettings(pr);
        }


        /// <summary>
        /// Writes proxy parameters under XPATH_PROXY_CONFIG. The last WriteParameter call on each
        /// path passes true and every earlier one passes false. Returns true in every case,
        /// including a null argument, which writes nothing.
        /// </summary>
        private bool CommitProxySettings(MarketServerProxyConfig pr)
        {
            if (pr != null)
            {
                // config file
                if (pr.ProxyInUse)
                {
                    MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.InUse", 
                        "true", false);
                    MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.Host", 
                        pr.ProxyHost, false);
                    MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.Port", 
                        pr.ProxyPort, false);
                }
                else // disabled, don't write other parameters
                {
                    // When the proxy is disabled, only InUse is written and the method returns at
                    // once. Host, port and credential values already stored are left as they are.
                    MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.InUse", 
                        "false", true);
                    return true;
                }

                MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.AuthenticationRequired", 
                    pr.AuthenticationRequired.ToString(), false);

                // With default credentials, only that flag is written. Otherwise the user, the
                // encrypted password and the domain are written.
                if (pr.AuthenticationRequired)
                {
                    if (pr.UseDefaultCredentials)
                    {
                        MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.Proxy.UseDefaultCredentials",
                            pr.UseDefaultCredentials.ToString(), false);
                    }
                    else
                    {
                        MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.User", 
                            pr.UserName, false);

                        // in config file encrypt password
                        string encryptedPW = MarketServerCore.EncryptData(pr.Password);

                        MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.Password", 
                            encryptedPW, false);
                        MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.Domain", 
                            pr.Domain, false);
                    }
                }

                MarketServerCore.Config.WriteParameter(XPATH_PROXY_CONFIG, "Proxy.UseSSL", 
                    pr.UseSSL.ToString(), true);
                   
            }
            return true;
        }
        /// <summary>
        /// XPath of the DefaultProxy element under which every proxy parameter is written.
        /// </summary>
        private const string XPATH_PROXY_CONFIG               = @"/MarketServerConfig/Application/DefaultProxy";
        /// <summary>
        /// Start tracelog if configured
        /// </summary>
        private void StartTracelog() {
            // Only on the first call are both displays switched on and the filter cleared. The
            // flag is cleared on every call, so later calls leave the current settings untouched.
            if (m_fStartTrace)  {
                m_fDisplayDebug     = true;
                m_fDisplayError     = true;
                m_strTraceLogFilter = "";
            }
            m_fStartTrace = false;
        }

        /// <summary>
        /// Callback registered with the logger cache for each new entry. List changes are locked
        /// because the display command drains the same lists, while the flags and filter are read
        /// without a lock.
        /// </summary>
        public void TraceLogUpdate(object message, string logger, Component component, Severity level)
        {
            if (m_fDisplayDebug)
            {
                // Entry format is "date time | LEVEL | message" using DateTime.Now with
                // culture-dependent formatting, for example "<date> <time> | ERROR | Connection
                // lost".
                string strEntry = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " | " +
                                  level.ToString() + " | " + message;

                // An empty filter admits every message while debug display is on.
                if (m_strTraceLogFilter == "")
                {
                    lock (messagesDebug)
                    {
                        messagesDebug.Add(strEntry);
                        // After each add, the oldest entry is dropped if the count exceeds
                        // listSize, so the list holds at most listSize entries. With listSize 3
                        // and entries a, b, c, adding d leaves b, c, d.
                        if (messagesDebug.Count > listSize)
                            messagesDebug.RemoveAt(0);
                    }
                }
                else
                {
                    // The message is upper-cased before the search, so the filter is compared
                    // against upper-case message text. The filter itself is stored exactly as the
                    // "22" token sent it.
                    if (message.ToString().ToUpper().IndexOf(m_strTraceLogFilter) != -1)
                    {
                        lock (messagesDebug)
                        {
                            messagesDebug.Add(strEntry);
                            if (messagesDebug.Count > listSize)
                                messagesDebug.RemoveAt(0);
                        }
                    }
                }
            }

            // Errors are collected regardless of the debug flag and the filter, so the same entry
            // can land in both lists.
            if (m_fDisplayError &&
                (level == Severity.FATAL || level == Severity.ERROR))
            {
                string strEntry = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " | " +
                                    level.ToString() + " | " + message;
                lock (messagesError)
                {
                    messagesError.Add(strEntry);
                    if (messagesError.Count > listSize)
                        messagesError.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Depending on _configSetting enable/disable specific logging settings
        /// </summary>
        /// <param name="_configSetting">format: <ConfigValue><TRUE|FALSE></param>
        /// <returns></returns>
        private void SetTracelogSettings(string _configSetting) 
        {
            // Each token is logged at Warn level before it is applied, including tokens that turn
            // out to do nothing.
            log.Warn("Setting log level via AdminConsole with argument " + _configSetting, Component.None);

            // ALLON and ALLOFF set the global level to DEBUG or INFO. Other tokens are matched by
            // a two-digit prefix, and for component tokens only the exact suffix TRUE selects
            // DEBUG. For example, "03TRUE" sets Parser to DEBUG, while "03FALSE" or "03X" sets it
            // to INFO.
            if (_configSetting == "ALLON")
            {
                LoggerFactory.Configuration.SetGlobalLogLevel(Severity.DEBUG);
            }
            else if (_configSetting == "ALLOFF")
            {
                LoggerFactory.Configuration.SetGlobalLogLevel(Severity.INFO);
            }
            else if (_configSetting.StartsWith("00"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Admin, (_configSetting == "00TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("01"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Api, (_configSetting == "01TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("02"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Core, (_configSetting == "02TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("03"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Parser, (_configSetting == "03TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("04"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Permission, (_configSetting == "04TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("05"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Publisher, (_configSetting == "05TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("06"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Subscriber, (_configSetting == "06TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("07"))
            {
            
            }
            else if (_configSetting.StartsWith("08"))
            {
                LoggerFactory.Configuration.SetLoggingLevel(Component.Update, (_configSetting == "08TRUE" ? Severity.DEBUG : Severity.INFO));
            }
            else if (_configSetting.StartsWith("10"))
            {
            }
            else if (_configSetting.StartsWith("11"))
            {
            }
            else if (_configSetting.StartsWith("12"))
            {
            }
            else if (_configSetting.StartsWith("13"))
            {
                // The 13 and 14 tokens switch protocol and raw-protocol logging flags rather than
                // a component level. Prefixes 07, 10, 11 and 12 are accepted with no effect, and
                // unknown tokens are ignored apart from the warning log.
                LoggerFactory.Configuration.LogProtocol = (_configSetting == "13TRUE");
            }
            else if (_configSetting.StartsWith("14"))
            {
                LoggerFactory.Configuration.LogRawProtocol = (_configSetting == "14TRUE");
            }
            // Misc settings
            else if (_configSetting.StartsWith("20"))		// Display debug tracelog ?
            {
                // The 20 and 21 tokens change only what this manager captures for display, not the
                // logger levels.
                m_fDisplayDebug = (_configSetting == "20TRUE") ? true : false;
            }
            else if (_configSetting.StartsWith("21"))		// Display error tracelog ?
            {
                m_fDisplayError = (_configSetting == "21TRUE") ? true : false;;
            }
            else if (_configSetting.StartsWith("22"))		// Tracelog filter setting
            {
                // A bare "22" clears the filter, and "22ORDER" sets it to "ORDER".
                if (_configSetting.Length > 2)
                    m_strTraceLogFilter = _configSetting.Substring(2);
                else
                    m_strTraceLogFilter = "";
            }
        }

        /// <summary>
        /// Retrieve current tracelog settings
        /// </summary>
        /// <returns></returns>
        private string GetTracelogSettings() 
        {
            // The first four elements are always TRUE. The deb elements report whether DEBUG is
            // enabled for each component that the 00 to 08 tokens control, and debProt and debRawP
            // mirror the 13 and 14 flags.
            string strResult = string.Empty;

            strResult = strResult + "<enableLog>" + "TRUE" + "</enableLog>";
            strResult = strResult + "<logLocked>" + "TRUE" + "</logLocked>";
            strResult = strResult + "<flush>" + "TRUE" + "</flush>";
            strResult = strResult + "<echo>" + "TRUE" + "</echo>";

            strResult = strResult + "<debAdmin>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Admin,                Severity.DEBUG).ToString().ToUpper() + "</debAdmin>";
            strResult = strResult + "<debAPI>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Api,                Severity.DEBUG).ToString().ToUpper() + "</debAPI>";
            strResult = strResult + "<debCore>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Core,               Severity.DEBUG).ToString().ToUpper() + "</debCore>";
            strResult = strResult + "<debPars>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser,             Severity.DEBUG).ToString().ToUpper() + "</debPars>";
            strResult = strResult + "<debPerm>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Permission,         Severity.DEBUG).ToString().ToUpper() + "</debPerm>";
            strResult = strResult + "<debPub>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Publisher,           Severity.DEBUG).ToString().ToUpper() + "</debPub>";
            strResult = strResult + "<debSub>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Subscriber,          Severity.DEBUG).ToString().ToUpper() + "</debSub>";
            strResult = strResult + "<debUpd>" + LoggerFactory.Configuration.IsLoggingEnabled(Component.Update,              Severity.DEBUG).ToString().ToUpper() + "</debUpd>";
            
            strResult = strResult + "<debProt>" + LoggerFactory.Configuration.LogProtocol.ToString().ToUpper() + "</debProt>";
            strResult = strResult + "<debRawP>" + LoggerFactory.Configuration.LogRawProtocol.ToString().ToUpper() + "</debRawP>";

            return strResult;
        }
    }

    class ReportMeta 
    {
    }
}
