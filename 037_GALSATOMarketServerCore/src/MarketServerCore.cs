/*
 * Starts, holds and stops the market server's shared core services, and offers helper routines
 * that other components call through static members. Start configures log4net first, looking for
 * the config file in the working directory, then beside the assembly, then in an embedded
 * resource. It then logs system details, brings up the subsystems in a fixed order, records host
 * identity and addresses, and registers admin commands. Stop takes the subsystems down again and
 * swallows their errors. The helpers cover URL loading with primary/secondary failover, gzip and
 * native zlib compression, DES string encryption, ID generation, byte scanning and system-event
 * dispatch. All state is static, and Config, Credentials and the thread pool stay null until Start
 * has run.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Management;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

using log4net.Config;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Static facade over the core subsystems; every member except the constructor is static, so
	/// each application domain has one set of core state.
	/// </summary>
	public class MarketServerCore
	{
        /// <summary>
        /// Passed to the ThreadPool constructor in Start together with the operating parameter set.
        /// </summary>
        private const int DEFAULT_THREAD_COUNT = 2;

        /// <summary>
        /// Usable from type initialisation onward, but its output reaches files only after Start
        /// has configured log4net.
        /// </summary>
        private static ILog log = LoggerFactory.GetLogger("MarketServer");
        /// <summary>
        /// Set to true in Start when the Mono.Runtime type resolves, and read through IsMono.
        /// </summary>
        static bool m_mono = false;

		/// <summary>
		/// Only needed in Start, which builds an instance to reach this assembly through GetType
		/// when loading the embedded logging configuration.
		/// </summary>
		public MarketServerCore()
		{
		}
        #region static members

            #region Native DLL compression / decompression
            /// <summary>
            /// Native zlib compress from the 32-bit library, called only when System32Bit is true;
            /// the length arguments are 32-bit to match that build.
            /// </summary>
            [DllImport("galsato.MarketServer.ZLib.Win32.dll", EntryPoint="compress", SetLastError=true, CharSet=CharSet.Ansi)]
            private static extern int compress32(byte[] dest, ref uint uLen, byte[] src, uint srcLen);
            
            /// <summary>
            /// 64-bit counterpart of compress32 with ulong lengths, chosen whenever the pointer
            /// size is not 4.
            /// </summary>
            [DllImport("galsato.MarketServer.Zlib.x64.dll", EntryPoint="compress", SetLastError=true, CharSet=CharSet.Ansi)]
            private static extern int compress64(byte[] dest, ref ulong uLen, byte[] src, ulong srcLen);

            /// <summary>
            /// Native zlib uncompress for 32-bit processes, used by Decompress_Zlib; the length is
            /// in/out, holding the capacity on entry and the written size on return.
            /// </summary>
            [DllImport("galsato.MarketServer.ZLib.Win32.dll", EntryPoint="uncompress", SetLastError=true, CharSet=CharSet.Ansi)]
            private static extern int decompress32(byte[] dest, ref uint uLen, byte[] src, uint srcLen);

            /// <summary>
            /// 64-bit uncompress, selected by Decompress_Zlib when System32Bit is false.
            /// </summary>
            [DllImport("galsato.MarketServer.Zlib.x64.dll", EntryPoint="uncompress", SetLastError=true, CharSet=CharSet.Ansi)]
            private static extern int decompress64(byte[] dest, ref ulong uLen, byte[] src, ulong srcLen);
            #endregion

        /// <summary>
        /// Id of the current process, captured in Start and embedded in every session ID; it stays
        /// 0 before Start.
        /// </summary>
        private static int m_UniqueProcessID;
        private static object m_objLockCRC = new object();
		/// <summary>
		/// Guards both m_lUniqueID and m_usUniqueSessionID, so request and session counters are
		/// incremented under the same lock.
		/// </summary>
		private static object m_objLockID = new object();
		private static object m_objLockCompress = new object();
		private static object m_objLockDecompress = new object();

        /// <summary>
        /// Built in Start as up to two IPv4 addresses, each followed by a colon, and concatenated
        /// into session IDs; null before Start, which concatenates as empty.
        /// </summary>
        private static string m_MyIPAddress;
        /// <summary>
        /// Makes Start and Stop idempotent; it is set only at the end of Start, so an exception
        /// part-way through leaves it false and a later Start reruns every step.
        /// </summary>
        private static bool m_fStarted = false;
        /// <summary>
        /// Created and loaded afresh on each Start, and exposed through FilterTables, which returns
        /// null before that.
        /// </summary>
        private static FilterTableManager m_FilterTables	= null;
        /// <summary>
        /// Readonly trace log that Stop closes last and UpdateStats writes statistics lines into.
        /// </summary>
        public static readonly MarketServerTraceLog TraceLog	= new MarketServerTraceLog();
		/// <summary>
		/// Null until Start creates it; the thread pool admin commands dereference it, so they need
		/// a started core.
		/// </summary>
		public static ThreadPool m_ThreadPool		= null;
        /// <summary>
        /// Created at type initialisation; Stop sets it to null and Start recreates it, which
        /// allows a restart.
        /// </summary>
        public static JobScheduler m_JobScheduler = new JobScheduler();
        /// <summary>
        /// Null means none has been assigned; the StatisticsManager getter then substitutes a
        /// DummyStatisticsManager.
        /// </summary>
        private static IStatisticsManager m_StatisticManager = null;
        
        // character encoding for our TCP/IP pump (ANSI-PEA-ISO)
        private static Encoding m_MarketServerEncoding = Encoding.GetEncoding(1252);
        
        /// <summary>
        /// Created on the first Start only and kept across Stop/Start cycles.
        /// </summary>
        private static ProcessExplorerManager m_peManager = null;

        /// <summary>
        /// Created at type initialisation so that command registration and IssueAdminCommand have
        /// an instance; Start must call its Start before SetupAdminCommands registers handlers.
        /// </summary>
        private static AdminManager m_admin = new AdminManager();

        /// <summary>
        /// Request ID counter; incremented before being read, so the first ID handed out is 1.
        /// </summary>
        private static long m_lUniqueID 	= 0;
        /// <summary>
        /// Session counter shared by both GetUniqueSessionID overloads, so numbers are unique
        /// across users within the process.
        /// </summary>
        private static int m_usUniqueSessionID = 0;

        /// <summary>
        /// Hashed host identity computed once in Start; empty before that.
        /// </summary>
        private static string m_HostId = "";
        /// <summary>
        /// Unhashed text the HostId was computed from, or "N/A" when computing it failed.
        /// </summary>
        private static string m_HostIdInformation = "";

        // A copy of all the start up parameters we received on MarketServerCore.Start


		private static MarketServerCredentials m_MyCredentials = null;

		/// <summary>
		/// Set only in Start; the Config property returns it, and the HTTP branches of the URL
		/// loaders read proxy settings from it, so they need Start to have run.
		/// </summary>
		private static MarketServerConfig m_MyConfig = null;

		// Our permissioning system module
        private static galsatoPermissioningSystem m_PermissioningSystem = new galsatoPermissioningSystem();

		// Table of all the version tags for all our client/admin/server components

		private static Hashtable m_htVersions = new Hashtable();

        // Handle to TunnelManager
        private static TunnelManager m_TunnelManager = null;

        //Buffer used to read in usage report
        private static byte[] m_MyUsageReportBuffer = new byte[263168];

        /// Operating parameters
        private static MarketServerParameterSet m_htOperatingParameters = null;
        
        /// CPU Usage & Memory Usage
        public static PerformanceCounter cpuUsage = null;
        /// <summary>
        /// Set by InitPerformanceStats; CPUUsage and MEMUsage dereference these counters directly,
        /// so that call must have succeeded before either property is read.
        /// </summary>
        public static PerformanceCounter memUsage = null;

        
        #region Encryption/Decryption
        /// <summary>
        /// DES key and IV, 8 bytes each, overwritten by InitKey on every EncryptData and
        /// DecryptData call with bytes from the key string's SHA-1 hash.
        /// </summary>
        private static byte[] m_Key     = new byte[8];
        private static byte[] m_IV      = new byte[8];
        #endregion
        #endregion

        #region Public API
        /// <summary>
        /// Starts the MarketServer
        /// </summary>
        ///
        /// <param name="msConfig">
        /// MarktServerConfig object which holds static data
        /// </param>
        /// 
        /// <param name="msCredentials">
        /// MarketServerCredentials object which represents the clients net logon
        /// credentials
        /// </param>
        public static void Start(MarketServerConfig msConfig, MarketServerCredentials msCredentials)
        {
            // Records that the embedded configuration was used, so a warning can be logged once
            // logging is live further down.
            bool fFallbackLoggingConfiguration = false;

            // A second call while started returns at once without touching any subsystem.
            if (m_fStarted)
                return;

            // Missing config or credentials makes Start a silent no-op, and the core stays not
            // started.
            if (msConfig == null || msCredentials == null)
                return;


            #region (1) configure Logging using provided config file
            //
            // configure logging system ... update filename of the configuration file
            // if it was not found in the specified location. This mechanism makes
            // it possible to put the log configuration file in the same directory
            // as the assembly itself.

            if (String.IsNullOrEmpty(msConfig.LogDirectory))
                msConfig.LogDirectory = "log";              // default relative logging directory (relative to startup folder)


            // Published to the log4net global context before configuring, so the configuration
            // file can refer to the directory as a property.
            log4net.GlobalContext.Properties["LogDirectory"] = msConfig.LogDirectory;

            // A relative name, so the first lookup is against the current working directory.
            string config_file = "log_marketserver.config";
            if (!File.Exists(config_file))
            {
                // Second lookup: the directory holding the executing assembly, which lets the
                // config sit beside the DLL.
                string DllPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                config_file = DllPath + Path.DirectorySeparatorChar + config_file;
            }

            // Still missing after both lookups, so fall back to the resource compiled into the
            // assembly.
            if (!File.Exists(config_file))
            {
                Trace.WriteLine("MSA: Could not find logging configuration file " + config_file);
                Trace.WriteLine("MSA: Trying fallback with embedded default configuration");
                try
                {
                    // An instance is built only to obtain this assembly through GetType.
                    System.Reflection.Assembly assembly = new MarketServerCore().GetType().Assembly;
                    var resources = assembly.GetManifestResourceNames();
                    // Takes the first manifest resource; with no resources the index throws, the
                    // catch below runs and log4net stays unconfigured.
                    Stream stream = assembly.GetManifestResourceStream(resources[0]);
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string text = reader.ReadToEnd();

                        // Very dirty way to read a string - but it works...
                        XmlDocument doc = new XmlDocument();
                        // The resource text is parsed into a DOM because XmlConfigurator.Configure
                        // accepts an XmlElement here.
                        doc.LoadXml(text);

                        log4net.Config.XmlConfigurator.Configure( doc.DocumentElement );
                        // Set only after Configure returns, so a failed fallback does not produce
                        // the embedded-config warning.
                        fFallbackLoggingConfiguration = true;
                    }
                    Trace.WriteLine("MSA: Configured from embedded default config file.");
                }
                catch ( Exception ) 
                {
                    // Any failure here leaves log4net without configuration; Start carries on
                    // regardless.
                    Trace.WriteLine("MSA: MarketServer-Logfiles will be empty.");
                }
            }
            else
            {
                Trace.WriteLine("MSA: Initialize logging from configuration file " + config_file);
                // The file found on disk takes precedence and the embedded resource is not read.
                log4net.Config.XmlConfigurator.Configure(new FileInfo(config_file));
            }



            #endregion

            #region (2) Identify this process & Start all Modules

            // Pointer size 8 means a 64-bit process; it reflects the process, not the operating
            // system.
            bool fIsArchitechture64 = (IntPtr.Size == 8);

            
            log.Info("=============================================================================================================", Logging.Component.None);
            log.Info("Starting GALSATO Market Server core systems. Showing system information", Logging.Component.None);
            log.Info("MarketServer Version : " + MarketServerVersion.VersionString, Logging.Component.None);
            
            // operating system
            log.Info("Operating System     : " + GetWinOsVersion(), Logging.Component.None);

            // dotnet
            log.Info(".NET CLR             : " + Environment.Version.ToString(), Logging.Component.None);
            log.Info("Architecture         : " + (fIsArchitechture64 ? "64bit" : "32bit"), Logging.Component.None);
            log.Info("Processors           : " + Environment.ProcessorCount + " CPU", Logging.Component.None);
            // Mono is detected by whether the Mono.Runtime type can be resolved.
            if (Type.GetType("Mono.Runtime") != null)
            {
                log.Info("Running on Mono Runtime!", Logging.Component.None);
                m_mono = true;
            }
            // Queries WMI for processor details and logs them; failures are swallowed inside.
            GetCpuInformation();

            log.Info("=============================================================================================================", Logging.Component.None);

            // Emitted only now, because the fallback happened before the banner and logging was
            // not confirmed until then.
            if (fFallbackLoggingConfiguration)
            {
                log.Warn("Logging configuration was initialized from embedded configuration file - configuration file '"+config_file+"' not found on disk.", Logging.Component.None);
            }


            // initialize the logging system
            LoggerFactory.Configuration.InitializeFromConfiguration(msConfig);

			// Process explorer manager instance
			if( m_peManager == null)
			{
				// Created once; later Start calls reuse the existing manager.
				m_peManager = new ProcessExplorerManager();
			}

		
			// Needed because Stop nulls the scheduler; a restart after Stop gets a new instance
			// here.
			if (m_JobScheduler == null)
			{
				// A fresh scheduler, initialised and started further down in this method.
				m_JobScheduler = new JobScheduler();
			}
		
			// Start statistics subsystem
            StatisticsManager.Start();

            // Must run before the ThreadPool is built below, which reads m_htOperatingParameters.
            LoadOperatingParameters(msConfig);
            
            // Initialize CRC32 feature
			CRC32.Init();
		
			// Load filter tables
			m_FilterTables = new FilterTableManager();
			// Tables are loaded from the supplied configuration before the admin interface starts.
			m_FilterTables.LoadTables(msConfig);
		
			// Start admin i/face
			m_admin.Start(msConfig);

            // Runs after m_admin.Start so the core's handlers are registered with a running admin
            // manager.
            SetupAdminCommands();
            

            // Gather process id
            m_UniqueProcessID           = System.Diagnostics.Process.GetCurrentProcess().Id;

			// Our Address (up to two IPv4 addresses)
				int addressCount = 0;
				// Resolves this machine's own name; IPv6 addresses are skipped below.
				System.Net.IPHostEntry hostEntry = Dns.GetHostEntry( Dns.GetHostName());
				foreach (IPAddress ip in hostEntry.AddressList) 
				{
					// IPv6 entries are skipped and do not count toward the two-address limit.
					if (ip.AddressFamily == AddressFamily.InterNetworkV6)
                    	continue;
				
				    // Appends with a trailing colon; for two addresses A and B the field becomes
				    // "A:B:".
				    m_MyIPAddress = m_MyIPAddress + ip.ToString() + ":";
					++addressCount;
					// Stops after the second IPv4 address; a third is never included.
					if (addressCount > 1)
						break;
                }


            string strOSVersion;
            // Fills both the hash and its raw input in one call; on failure they become "ERR" and
            // "N/A".
            m_HostId = GetHostId(out strOSVersion);
            m_HostIdInformation = strOSVersion;

			// Store credentials
			m_MyCredentials	= msCredentials;
			// From here Config returns the supplied object; the URL helpers need this for proxy
			// settings.
			m_MyConfig	= msConfig;

            // Start permissioning system
            m_PermissioningSystem.Start(m_MyCredentials, m_MyConfig);

            // initialize jobscheduler
            m_JobScheduler.Initialise(msConfig);
            // Initialise must precede Start for the scheduler to use the configuration.
            m_JobScheduler.Start();
            
            // Uses the parameter set loaded earlier plus DEFAULT_THREAD_COUNT; the admin thread
            // pool commands read this instance.
            m_ThreadPool = new ThreadPool(m_htOperatingParameters, "process", DEFAULT_THREAD_COUNT);

            // Initialize Tunnel Manager
            m_TunnelManager = new TunnelManager();
            // The tunnel manager becomes reachable through HTTPTunnelManager only after this
            // point.
            m_TunnelManager.Initialise(msConfig);
            
            // Mark core as up and running

            m_fStarted = true;
            // Reports the process bitness using the same pointer-size test as the zlib wrappers.
            if ( System32Bit)
            {
                log.Info("market server core started successfully (running in 32 bit)", Logging.Component.None);
            }
            else
            {
                log.Info("market server core started successfully (running in 64 bit)", Logging.Component.None);
            }
            #endregion

            // Runs after m_fStarted is set, letting the configuration object register its own
            // admin commands.
            msConfig.SetupAdminCommands();
        }

        /// <summary>
        /// Overload for callers that need only the hash; the raw input string is discarded.
        /// </summary>
        private static string GetHostId()
        {
            string auxiliaryInformation = "";
            return GetHostId(out auxiliaryInformation);
        }

        /// <summary>
        /// Hashes machine, user, domain and every network interface's physical address into a
        /// compact identifier, with a prefix for terminal sessions; on any exception it returns
        /// "ERR".
        /// </summary>
        private static string GetHostId(out string auxiliaryInformation)
        {
            try
            {
                // Reads the "sessionname" environment variable; when it is absent the value is
                // null.
                String sessionname = Environment.GetEnvironmentVariable("sessionname");
                String strhostinfo = "";   
                bool remoteSession = false;
                // Anything other than exactly "Console", including null, is treated as a terminal
                // session.
                if (sessionname != "Console")
                {
                    //terminal session
                    remoteSession = true;
                    // The session name is prepended directly to the machine name with no
                    // separator.
                    strhostinfo = sessionname + Environment.MachineName + ";" + Environment.UserName + ";" + Environment.UserDomainName;

                    // collect mac addresses
                    foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // One entry per interface, including those with an empty physical address,
                        // which add an empty field.
                        strhostinfo = strhostinfo + ";" + nic.GetPhysicalAddress().ToString();
                    }
                }
                else
                {
                    //local session
                    strhostinfo = Environment.MachineName + ";" + Environment.UserName + ";" + Environment.UserDomainName;
                    
                    // collect mac addresses
                    foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    {
                        strhostinfo = strhostinfo + ";" + nic.GetPhysicalAddress().ToString();
                    }
                }

                // MD5 over the ASCII bytes; characters outside ASCII are encoded as '?' before
                // hashing.
                byte[] data = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(strhostinfo));
                // A 16-byte MD5 digest always encodes to 24 Base64 characters, so the HostId has
                // 24 characters, or 25 with the "T" prefix.
                String hostid = Convert.ToBase64String(data, 0, data.Length);

                if (remoteSession)
                    hostid = "T" + hostid;

                log.Info("Using HostId '" + hostid + "'" + (remoteSession ? " (Running in a terminal session)" : ""), Logging.Component.None);
                // The raw input appears only at debug level; the info line above shows just the
                // hash.
                log.Debug("HostId raw data: " + strhostinfo, Logging.Component.None);

                auxiliaryInformation = strhostinfo;

                return hostid;
            }
            catch (Exception ex)
            {
                // The exception is logged and the method falls back to placeholder values.
                log.Error("GetHostId(): Error: " + ex.Message, ex, Logging.Component.None);
                auxiliaryInformation = "N/A";
            // Callers get "ERR" as the HostId and "N/A" as its information.
            return "ERR";
            }

            }

        /// <summary>
        /// Logs the name, speed, id and core counts of each WMI Win32_Processor object; a missing
        /// property makes ToString throw, which ends the loop silently.
        /// </summary>
        private static void GetCpuInformation()
        {
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                ManagementObjectCollection servers = mos.Get();
                foreach (ManagementObject server in servers) 
                {    
                    log.Info("Processor Name       : " + server["Name"].ToString(), Logging.Component.None);    
                    log.Info("Processor Speed      : " + server["MaxClockSpeed"].ToString() + " MHz", Logging.Component.None);
                    log.Info("Processor Id         : " + server["ProcessorId"].ToString(), Logging.Component.None);
                    log.Info("Proc. Cores (pysical): " + server["NumberOfCores"].ToString(), Logging.Component.None);
                    log.Info("Proc. Cores (logical): " + server["NumberOfLogicalProcessors"].ToString(), Logging.Component.None);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reports the Windows version from the registry, preferring the numeric major and minor
        /// values and otherwise the CurrentVersion string.
        /// </summary>
        static string GetWinOsVersion()
        {
            // Adapted from http://msdn.microsoft.com/en-us/library/windows/desktop/ms724429%28v=vs.85%29.aspx
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion"))
            {
                // A missing key yields null, which the start-up banner prints as empty.
                if (rk == null) return null;
                // When the numeric major value exists it is used; otherwise CurrentVersion
                // supplies the whole version string.
                object major = rk.GetValue("CurrentMajorVersionNumber");
                if (major == null)
                {
                    object version = rk.GetValue("CurrentVersion");
                    return version != null ? version.ToString() : null;
                }

                object minor = rk.GetValue("CurrentMinorVersionNumber");
                // With major 10 and minor 0 this returns "10.0"; without a minor value only "10".
                return minor == null ? major.ToString() : String.Format("{0}.{1}", major, minor);
            }
        }
        
        /// <summary>
        /// Stops the MarketServer. Releases allocated resources used by the
        /// MarketServer and provides a full shutdown of the service.
        /// </summary>
        public static void Stop()
        {
            // Stopping a core that never started does nothing.
            if (!m_fStarted)
                return;

            // Each subsystem is stopped in its own try, so one failure does not keep the later
            // ones running.
            try
            {
                // The thread pool stops first, then admin, statistics, scheduler, permissions, and
                // the trace log last.
                if (m_ThreadPool != null)
                    try { m_ThreadPool.Stop(); } catch (Exception) { }
            
                // stop the admin i/face
                try { m_admin.Shutdown(); }
                catch (Exception) { }

                if (m_StatisticManager != null)
                {
                    try { m_StatisticManager.Stop(); }  catch (Exception ) { }
                    // Clearing it makes the StatisticsManager getter hand out a dummy until a new
                    // manager is assigned.
                    m_StatisticManager = null;
                }

                if (m_JobScheduler != null)
                {
                    try { m_JobScheduler.Stop(); }
                    catch (Exception ) { }
                    // Nulled so the next Start creates a new scheduler instead of reusing a
                    // stopped one.
                    m_JobScheduler = null;
                }

                try { m_PermissioningSystem.Stop(); }
                catch (Exception ) { }

                // Finally close our trace log
                TraceLog.Stop();
            }
            catch (Exception ) { }

            // Reset even if shutdown threw, so Start can run the full sequence again.
            m_fStarted = false;
        }

        /// <summary>
        /// True only after Start has found the Mono runtime.
        /// </summary>
        public static bool IsMono
        {
            get { return m_mono; }
        }

        /// <summary>
        /// Null before the first Start.
        /// </summary>
        public static FilterTableManager FilterTables
		{
			get { return m_FilterTables;}
		}

        public static IStatisticsManager StatisticsManager 
        {
            // Lazily substitutes a DummyStatisticsManager so callers never get null; creation is
            // not locked.
            get { if ( m_StatisticManager == null ) { m_StatisticManager = new DummyStatisticsManager(); } return m_StatisticManager; }
            set { m_StatisticManager = value; }
        }

		/// <summary>
		/// Replacing the encoding affects every later reader of this property.
		/// </summary>
		public static Encoding MarketServerEncoding 
        { 
            get { return m_MarketServerEncoding; } 
            set { m_MarketServerEncoding = value; } 
        }

        /// <summary>
        /// Provides access to the internal Admin manager
        /// </summary>
        public static AdminManager Admin
        {
            // Available before Start, because the manager is created at type initialisation.
            get { return m_admin; }
        }

        /// <summary>
        /// Registers a set of admin command handlers with the administration commander instance.
        /// </summary>
        private static void SetupAdminCommands()
        {
            // Tracelog options
            CommandHandler cmd_handler = null;
            // Each definition pairs a command group and a command name with help text and a
            // handler delegate.
            AdminCommandDefinition cmd_def = null;

            // Handles "tracelog setoption"; the handler prints its own full usage when the
            // argument count is wrong.
            cmd_handler = new CommandHandler(OnAdminCommand_TracelogSetOption);
            cmd_def = new AdminCommandDefinition("tracelog", "setoption",
                                                 "tracelog setoption <admin|api|proto|upd|sub|pub|parse|raw> <on|off>",
                                                 cmd_handler);
            m_admin.RegisterCommand(cmd_def);


            // Basic core status objects
            cmd_handler = new CommandHandler(OnAdminCommand_CoreStatus);
            // "marketserver.core status" prints the component version table and the exception
            // count.
            cmd_def = new AdminCommandDefinition("marketserver.core", "status",
                                                    "Show MarketServer Core status",
                                                    cmd_handler);

            m_admin.RegisterCommand(cmd_def);
            
            cmd_handler = new CommandHandler(OnAdminCommand_ThreadPoolStatus);
            // Takes an optional worker index to report one worker thread instead of the whole
            // pool.
            cmd_def = new AdminCommandDefinition("marketserver.core.threadpool", "status",
                                                 "Show MarketServer ThreadPool status",
                                                 cmd_handler);
           // Registered after the core status command; both belong to the marketserver.core
           // family.
           m_admin.RegisterCommand(cmd_def);



            // Core status methods
            cmd_handler = new CommandHandler(OnAdminCommand_TracelogList);
            // Dumps cached log entries, with the arguments parsed by the handler.
            cmd_def = new AdminCommandDefinition("tracelog", "list.log", 
                                                 "tracelog list.log <startindex> <linecount>",
                                                 cmd_handler);
            m_admin.RegisterCommand(cmd_def);
            
            cmd_handler = new CommandHandler(OnAdminCommand_SystemMessages);
            // Returns the logger cache's system entries as one string; arguments are ignored.
            cmd_def = new AdminCommandDefinition("tracelog", "list.system", "tracelog list.system <startindex> <linecount>",
                                                 cmd_handler);
            m_admin.RegisterCommand(cmd_def);


            // Configuration
            cmd_handler = new CommandHandler(OnAdminCommand_ReloadConfig);
            // Delegates to the configuration object's Reload; it answers differently before Start.
            cmd_def = new AdminCommandDefinition("config", "reload",
                                                 "Reload the component configuration",
                                                 cmd_handler);
            m_admin.RegisterCommand(cmd_def);
            
            cmd_handler = new CommandHandler(OnAdminCommand_ThreadStatus);
            // Lists every operating-system thread of the current process.
            cmd_def = new AdminCommandDefinition("thread", "status",
                                                 "status of threads for this process",
                                                 cmd_handler);
            m_admin.RegisterCommand(cmd_def);
        }

        /// <summary>
        /// Admin command  to show generic core stuff and internals
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private static string OnAdminCommand_CoreStatus(AdminCommand cmd)
        {
            // Lists the entries in the Hashtable's enumeration order, which is unspecified,
            // followed by the exception count.
            StringBuilder sb = new StringBuilder();
            sb.Append("MarketServer.Core Status.\n\n");
            sb.Append("Version Table.\n");

            foreach (string strKey in m_htVersions.Keys) {
                sb.AppendFormat( " - {0} : {1}\n", strKey, m_htVersions[strKey]);
            }
            sb.Append("\n\n");

            sb.AppendFormat("MarketServerException Count : {0}", MarketServerException.ExceptionCount);
            return sb.ToString();
        }
        
        /// <summary>
        /// Shows the current status of the thread pool used to handle I/O callbacks globally.
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private static string OnAdminCommand_ThreadPoolStatus(AdminCommand cmd)
        {
            // A single argument selects a worker thread; a non-numeric value makes Convert.ToInt32
            // throw back to the admin manager.
            if (cmd.Args.Length == 1)       // optional parameter containing index of worker thread
            {
                int nWorkerThreadIndex = Convert.ToInt32(cmd.Args[0]);
                return m_ThreadPool.WorkerThreadStatus(nWorkerThreadIndex);
            }

            // Both paths dereference m_ThreadPool, so the command needs a started core.
            return m_ThreadPool.PoolStatus();
        }
        
        private static string OnAdminCommand_TracelogList(AdminCommand cmd)
        {
            StringBuilder sb = new StringBuilder();
            
            // Defaults apply when the command is given no arguments.
            int nStartIndex      = 0;
            // The loop below breaks once count exceeds this, so the default returns at most 2001
            // entries.
            int nLines = 2000;  // default maximum output
            try
            {
                // Argument 0 is parsed as the start index and argument 1 as the line count;
                // further arguments are ignored.
                for (int idx = 0; idx < cmd.Args.GetLength(0); idx++)
                {
                    switch (idx)
                    {
                        case 0:
                            // StartIndex
                            nStartIndex = Convert.ToInt32(cmd.Args[idx]);
                        break;
                        
                        case 1:
                            // Count
                            nLines = Convert.ToInt32(cmd.Args[idx]);
                            break;
                    }
                }
            }
            catch
            {
                // Any non-numeric argument ends the command with this usage text.
                return "usage: tracelog list.log <StartIndex> <Count>";
            }

            StringBuilder output = new StringBuilder(32000);
            // Entries come from the logger cache, not from files on disk.
            List<String> ts = LoggerFactory.Cache.GetLogEntries();
            int count = 0;
            // Walks from the last list element back to the first, so output is in reverse list
            // order.
            for (int i = ts.Count - 1; i >= 0; i-- )
            {
                if ( count > nLines)
                    break;
                
                output.AppendLine(ts[i]);
                count++;
            }
            return output.ToString();
        }

        private static string OnAdminCommand_SystemMessages(AdminCommand cmd)
        {
            // Output is exactly what the cache formats; no arguments are used.
            return LoggerFactory.Cache.GetSystemEntriesAsString();
        }

        private static string OnAdminCommand_ReloadConfig(AdminCommand cmd)
        {
            // Before Start m_MyConfig is null and only the "not reloaded" message is returned.
            if (m_MyConfig != null) {
                m_MyConfig.Reload();
                return "Configuration reloaded";
            }
            else
                return "Configuration not reloaded";
            }

        
        /// <summary>
        /// ThreadState and WaitReason here are the System.Diagnostics thread types from
        /// Process.Threads, not managed threads.
        /// </summary>
        private static string OnAdminCommand_ThreadStatus(AdminCommand cmd)
        {
            StringBuilder sb = new StringBuilder();
            Process p = Process.GetCurrentProcess();
            foreach (ProcessThread t in p.Threads)
            {
                // WaitReason is read only for waiting threads, because ProcessThread throws when
                // it is queried in any other state.
                if (t.ThreadState == ThreadState.Wait)
                    sb.AppendFormat("Thread [{0}] state[{1}] waitreason[{2}]", t.Id, t.ThreadState.ToString(), t.WaitReason.ToString());
                else
                    sb.AppendFormat("Thread [{0}] state[{1}]", t.Id, t.ThreadState.ToString());
            }

            // Entries are appended without separators.
            return sb.ToString();
        }

        /// <summary>
        /// Command handler to master on/off MarketSErver.Core tracelog functionality
        /// </summary>
        /// <param name="cmd">The command and it's options</param>
        /// <returns></returns>
        private static string OnAdminCommand_TracelogSetOption(AdminCommand cmd)
        {
            // Expects exactly two arguments, an option name and a value; any other count prints
            // usage plus the current level of every component.
            StringBuilder sb = new StringBuilder();

            if (cmd.Args.GetLength(0) != 2)
            {
                sb.AppendLine("tracelog SetOption : invalid syntax");
                sb.AppendLine("usage : tracelog setoption <all|admin|api|core|parse|perm|pub|sub|proto|upd|raw> <debug|info|warn|on|off>");
                sb.AppendLine("");

                sb.AppendLine("current settings:");
                sb.AppendLine(" admin     : " + LoggerFactory.Configuration.GetLogLevel(Component.Admin).ToString());
                sb.AppendLine(" api       : " + LoggerFactory.Configuration.GetLogLevel(Component.Api).ToString());
                sb.AppendLine(" core      : " + LoggerFactory.Configuration.GetLogLevel(Component.Core).ToString());
                sb.AppendLine(" parser    : " + LoggerFactory.Configuration.GetLogLevel(Component.Parser).ToString());
                sb.AppendLine(" permission: " + LoggerFactory.Configuration.GetLogLevel(Component.Permission).ToString());
                sb.AppendLine(" publisher : " + LoggerFactory.Configuration.GetLogLevel(Component.Publisher).ToString());

                sb.AppendLine(" subscriber: " + LoggerFactory.Configuration.GetLogLevel(Component.Subscriber).ToString());
                sb.AppendLine(" updates   : " + LoggerFactory.Configuration.GetLogLevel(Component.Update).ToString());

                sb.AppendLine(" protocol  : " + (LoggerFactory.Configuration.LogProtocol ? "on" : "off"));
                sb.AppendLine(" raw proto : " + (LoggerFactory.Configuration.LogRawProtocol ? "on" : "off"));

                return sb.ToString();
            }

            // Both arguments are uppercased and trimmed, so "Api" and " api " match the same case.
            String strOptionName = cmd.Args[0].ToUpper().Trim();
            String strOptionValue = cmd.Args[1].ToUpper().Trim();

            // WARN is only the placeholder when the value is not a severity; bValidSeverity
            // records whether it was one.
            Severity severity = Severity.WARN;
            bool bValidSeverity = true;

            if ( strOptionValue == "DEBUG" )
                severity = Severity.DEBUG;
            else if ( strOptionValue == "INFO" )
                severity = Severity.INFO;
            else if ( strOptionValue == "WARN" )
                severity = Severity.WARN;
            else
                bValidSeverity = false;

            // Only "ON" enables; "OFF" or any other word disables the PROTO and RAW switches.
            bool bIsOnOff = (strOptionValue == "ON");

            // For ALL and the component names, a value that is not DEBUG, INFO or WARN changes
            // nothing and returns an empty string; for example "api on" is ignored.
            switch ( strOptionName )
            {
                // Sets one level for all components through SetGlobalLogLevel.
                case "ALL":
                    if ( bValidSeverity )
                    {
                        log.Warn( "Changed global logging severity to " + severity.ToString(), Component.None );
                        LoggerFactory.Configuration.SetGlobalLogLevel(severity);
                        sb.Append( "tracelog set option " + strOptionName + " : " + strOptionValue );
                    }
                    break;

                // The protocol switches take on/off, not a severity.
                case "PROTO":
                    log.Warn("Changed logging of protocol to " + bIsOnOff.ToString(), Component.None);
                    LoggerFactory.Configuration.LogProtocol = bIsOnOff;
                    sb.Append("tracelog set option " + strOptionName + " : " + bIsOnOff.ToString());
                    break;

                case "RAW":
                    log.Warn("Changed logging of raw protocol to " + bIsOnOff.ToString(), Component.None);
                    LoggerFactory.Configuration.LogRawProtocol = bIsOnOff;
                    sb.Append("tracelog set option " + strOptionName + " : " + bIsOnOff.ToString());
                    break;

                // The component cases follow one pattern: log the change at warn level, set that
                // component's level, and echo the option.
                case "ADMIN":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Admin component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Admin, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;

                case "API":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Api component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Api, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;

                case "CORE":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Core component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Core, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;

                case "PARSER":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Parser component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Parser, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;

                case "PERM":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Permission component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Permission, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;

                case "PUB":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Publisher component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Publisher, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;

                case "SUB":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Subscriber component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Subscriber, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;

                case "UPD":
                    if (bValidSeverity)
                    {
                        log.Warn("Changed logging severity for Updates component to " + severity.ToString(), Component.None);
                        LoggerFactory.Configuration.SetLoggingLevel(Component.Update, severity);
                        sb.Append("tracelog set option " + strOptionName + " : " + strOptionValue);
                    }
                    break;
                
                // Unknown option names leave every setting unchanged and say so.
                default:
                    sb.AppendLine("traclog set option : unrecognized option '"+strOptionName+"'. Nothing changed");
                    break;
            }

            return sb.ToString();
        }
		/// <summary>
		/// Returns a new unique Request ID for market data subsystems
		/// </summary>
		/// <returns></returns>
		public static uint	GetUniqueRequestID(uint nWatchListSlot)
        { 
            // Stateless: returns the slot plus one, so slot 0 gives 1 and a given slot always maps
            // to the same ID.
            return nWatchListSlot + 1; 
        }

		/// <summary>
		/// Returns a new unique Request ID
		/// </summary>
		/// <returns></returns>
		public static long GetUniqueRequestID()
		{
			// Increment and read happen under one lock, so concurrent callers never receive the
			// same value.
			lock(m_objLockID)	{
				m_lUniqueID++;
				// The first call returns 1 and each later call returns one more.
				return m_lUniqueID;
			}
		}	

		/// <summary>
		/// Returns a new unique session ID
		/// </summary>
		/// <returns></returns>
		public static string GetUniqueSessionID()
		{
			// Format is user "." addresses pid "." counter, e.g. user "u", addresses "A:B:", pid
			// 42 and counter 7 give "u.A:B:42.7"; it reads Credentials, so Start must have run.
			lock(m_objLockID)	{
				m_usUniqueSessionID++;	

				return  m_MyCredentials.User + "." + m_MyIPAddress + m_UniqueProcessID.ToString() + "." + m_usUniqueSessionID.ToString(); 
			}			
		}		

		/// <summary>
		/// Returns a new unique session ID
		/// </summary>
		/// <returns></returns>
		public static string GetUniqueSessionID(string strUser)
		{
			// Same format as the overload above but with a caller-supplied user, so Credentials is
			// not needed; before Start the address part is empty and the pid is 0.
			lock(m_objLockID)	{
				m_usUniqueSessionID++;	
				return strUser + "." + m_MyIPAddress + m_UniqueProcessID.ToString() + "." + m_usUniqueSessionID.ToString(); 
			}			
		}		
		
		/// <summary>
		/// Formats a request according to convention's as agreed to by
		/// the MarketServer
		/// </summary>
		/// <param name="strRequest">RIC</param>
		/// <returns>Formatted RIC </returns>
		public static string FormatRequest(string strRequest)
		{	
			// Trims, then uppercases, e.g. " abc.de " becomes "ABC.DE"; a null request throws.
			strRequest = strRequest.Trim();
			strRequest = strRequest.ToUpper();

			return strRequest;
		}

        public static galsatoPermissioningSystem PermissioningSystem { get { return m_PermissioningSystem; } }

        public static void RegisterComponentVersion(string strComponent, string strVersion)
		{
            // Assigning through the indexer adds or overwrites, so registering a component again
            // replaces its version.
            m_htVersions[strComponent] = strVersion;
		}
		 
		public static Hashtable GetVersionTable()
		{
			// Returns the live table, so callers see later registrations and can modify it.
			return m_htVersions;
		}

		 public static string GetVersion(string strComponent)
		{
			// The Hashtable indexer yields null for an unknown key, which is reported as an empty
			// string.
			if (m_htVersions[strComponent] == null) {
				return "";
			}
			// The cast relies on values being strings, as RegisterComponentVersion stores them.
			return (string) m_htVersions[strComponent];
		}

		/// <summary>
		/// Helper method for building unique keys. [DONT CALL]
		/// </summary>
		/// <param name="strRequest"></param>
		/// <param name="mode"></param>
		/// <returns>The unique key</returns>
        public static string BuildUniqueKey(string strRequest, enumDataRequestType mode)
		{
			// Any mode without its own case keeps the "[*]" prefix.
			string strHead = "[*]";
			switch	(mode)	
			{
				// Example: "ABC" with Recap becomes "[R]ABC", and with RecapAndUpdates "[U]ABC".
				case enumDataRequestType.Recap:	
					strHead = "[R]";
					break;
				case enumDataRequestType.RecapAndUpdates:
					strHead = "[U]";
					break;
                case enumDataRequestType.Updates:
					strHead = "[O]";
					break;
                case enumDataRequestType.Execute:
					strHead = "[X]";
					break;
			}
			// The request text is appended unchanged, so callers normalise it first if they want
			// matching keys.
			strHead += strRequest;

			return strHead;
		}

        /// <summary>
        /// HTTP Tunnel Manager property.
        /// </summary>
        public static TunnelManager HTTPTunnelManager
        {
            get
            {
                // Null until Start has created the tunnel manager.
                return m_TunnelManager;
            }
        }

        /// <summary>
        /// Retrieves a url with support for primary and secondary urls if applicable.
        /// </summary>
        /// <param name="urlp">The `URLPair` object which describes the primary and secondary URL.</param>
        /// <param name="fServerAuthenticationRequired">Does the request require server authentication ?</param>
        /// <param name="strUser">Server side authentication user (ignore if last param == false)</param>
        /// <param name="strPassword">Server side authentication password (ignore if last para == false)</param>
        /// <returns>The requested user or null on unspecified error.</returns>
		public static string GetURL(URLPair urlp, bool fServerAuthenticationRequired, string strUser, string strPassword)
		{
            // Null means nothing was loaded yet; an empty string from the primary counts as loaded
            // and is returned without trying the secondary.
            string strDocument = null;

            try
            {
                //first attempt
                strDocument = MarketServerCore.GetURL(urlp.PrimaryURL.URL, fServerAuthenticationRequired, strUser, strPassword, urlp.PrimaryURL.UseProxy);
            }
            catch (Exception)
            {
                //fail silent so we can try the second url
            }

            // Only a null result, whether from a swallowed exception or a null return, leads to
            // the secondary URL.
            if (strDocument == null) 
            {
                // With no secondary configured the failure surfaces only as null.
                if (urlp.SecondaryURL.URL != "")
                {
                    // Exceptions from the secondary are not caught and propagate to the caller.
                    strDocument = MarketServerCore.GetURL(urlp.SecondaryURL.URL, fServerAuthenticationRequired, strUser, strPassword, urlp.SecondaryURL.UseProxy);
                    if (!String.IsNullOrEmpty(strDocument))
                    {
                        // A successful secondary is promoted, so later calls with this pair try it
                        // first.
                        urlp.SwapPrimarySecondary();
                        return strDocument;
                    }
                    return null;
                }
                else
                {
                    return null;
                }
            }

            return strDocument;
		}
		
		/// <summary>
		/// Binary counterpart with a size cap; unlike the string version it does not swap the URLs
		/// when the secondary succeeds.
		/// </summary>
		public static byte[]  GetBinaryURL(URLPair urlp, bool fServerAuthenticationRequired, string strUser, string strPassword, int nMaxLen)
        {  
            byte[] data = null;

            try
            {
                //first attempt
                data = MarketServerCore.GetBinaryURL(urlp.PrimaryURL.URL, fServerAuthenticationRequired, strUser, strPassword, nMaxLen);
            }
            catch (Exception)
            {
                //fail silent so we can try the second url
            }

            if (data == null)
            {
                if (urlp.SecondaryURL.URL != "")
                {
                    // Exceptions from the secondary propagate uncaught.
                    return MarketServerCore.GetBinaryURL(urlp.SecondaryURL.URL, fServerAuthenticationRequired, strUser, strPassword, nMaxLen);
                }
                else
                {
                    return null;
                }
            }

            return data;
        }

        /// <summary>
        /// Retrieves a url with support for primary and secondary urls if applicable.
        /// </summary>
        /// <param name="urlp">The `URLPair` object which describes the primary and secondary URL</param>
        /// <returns>The requested url or  null on error</returns>
        /// <exception cref="MarketServerException">MarketServerException</exception>
		public static string GetURL(URLPair urlp)
        {
            // This overload never uses server authentication; proxy use follows each URL's own
            // flag.
            string strDocument = null;
            // Holds the primary's exception, later replaced by the secondary's if that also
            // throws.
            Exception exResult = null;

            try
            {
                //first attempt
                strDocument = MarketServerCore.GetURL(urlp.PrimaryURL.URL, false, null, null, urlp.PrimaryURL.UseProxy);

                // Success requires a non-empty document.
                if (!String.IsNullOrEmpty(strDocument))
                    return strDocument;
            }
            catch (Exception e)
            {
                // The exception is kept so it can be rethrown or wrapped if the secondary cannot
                // rescue the call.
                exResult = e;
                //fail silent so we can try the second url
            }

            // An empty primary result with no exception skips this block and ends in a
            // MarketServerException with no inner exception.
            if (exResult != null || strDocument == null)
            {
                if (urlp.SecondaryURL.URL != "")
                {
                    try
                    {
                        // Tries the secondary without authentication, with its own proxy flag.
                        strDocument = MarketServerCore.GetURL(urlp.SecondaryURL.URL, false, null, null, urlp.SecondaryURL.UseProxy);
                        
                        // success ?
                        if (!String.IsNullOrEmpty(strDocument))
                        {
                            // Swaps the URLs so later calls try the one that just worked.
                            urlp.SwapPrimarySecondary();
                            return strDocument;
                        }
                        
                        // A secondary that returns null or empty yields null, not an exception.
                        return null;
                    }
                    catch (Exception ex)
                    {
                        // forward the exception of the secondary url
                        exResult = ex;
                    }
                }
            }

            // Outcomes are a non-empty document, null from an empty secondary, or an exception; a
            // MarketServerException is rethrown as is.
            if (exResult is MarketServerException)
            {
                // throw the original market server exception
                throw exResult;
            }
            else
            {
                // Other failures are wrapped with reason code -140, quoting the current primary
                // URL.
                throw new MarketServerException("Failed to load URL:" + urlp.PrimaryURL.URL, -140, exResult);
            }
		}

        /// <summary>
        /// Loads a url and forwards a byte array instead of a string.
        /// </summary>
        /// <param name="urlp">The `URLPair` object which describes the primary and secondary URL</param>
        /// <returns>The loaded binary data or null on error</returns>
        public static byte[] GetBinaryURL(URLPair urlp)
		{
            // Null signals failure of the primary, whether by exception or a null return.
            byte[] data = null;

            try
            {
                //first attempt
                data = MarketServerCore.GetBinaryURL(urlp.PrimaryURL.URL);
            }
            catch (Exception)
            {
                //fail silent so we can try the second url
            }

            if (data == null)
            {
                if (urlp.SecondaryURL.URL != "")
                {
                    // Uses the default size cap; exceptions from the secondary propagate.
                    return MarketServerCore.GetBinaryURL(urlp.SecondaryURL.URL);
                }
                else
                {
                    return null;
                }
            }

            return data;
		}

        // GetURL - public static string
        // Overloaded form providing no dynamic authentication
        // and proxy configuration from the Core.
        // (!all authentication is provided statically by the Core).
		public static string GetURL(string strURL)
		{
			// No credentials, no timeout, and no proxy, since fUseProxy is false.
			return GetURL(strURL, false, null, null, false);
		}

        // GetBinaryURL - public static byte[]
        // Overloaded form providing no dynamic authentication
        // or proxy configuration from the Core.
        // (!all authentication is provided statically by the Core)
		public static byte[] GetBinaryURL(string strURL)
		{
			// Documents are read up to 2072576 bytes; anything longer is cut off without an error.
			return GetBinaryURL(strURL, false, null, null, 2072576);
		}
		
		///<summary>
		/// This method retrives a URL from the internet 
		/// and returns the data as a string.
		///</summary>
		///<param name="strURL">
		//	URL at which file is located
		//</param>
		///<param name="fServerAuthenticationRequired">
		//	Set to true if server authentication is requied to access the URL
		//</param>
		//<param name="strUser">
		//	Username for server authentication. Ignore if fServerAuthenticationRequired == false
		//</param>
		///<param name="strPassword">
		//	Password for server authentication. Ignore if fServerAuthenticationRequired == false
		//</param>
		///<returns>
		///String with URL contents
		///</returns>
        public static string GetURL(string strURL, bool fServerAuthenticationRequired, string strUser, string strPassword, bool fUseProxy)
        {
            // A timeout of 0 leaves the WebRequest default untouched.
            return GetURL(strURL, fServerAuthenticationRequired, strUser, strPassword, 0, fUseProxy);
        }

        /// <summary>
        /// Loads file and HTTP URLs as text; creation errors, file errors and unsupported schemes
        /// return null, while HTTP WebExceptions become a MarketServerException so the URLPair
        /// overloads can fall back to the secondary.
        /// </summary>
        public static string GetURL(string strURL, bool fServerAuthenticationRequired, string strUser, string strPassword, uint usTimeout, bool fUseProxy)
        {
            WebRequest wrq = null;

            // The level check avoids building the message when debug logging is off.
            if (LoggerFactory.Configuration.IsLoggingEnabled( Component.Core, Severity.DEBUG))
            {
                log.Debug("GET URL " + strURL, Component.Core);
            }

            if (fServerAuthenticationRequired)
            {
                // Logs the user name only; the password is never written.
                log.Debug("GET URL requires server  authentication : " + strUser, Component.Core);
            }
		
		    try 
		    {
		        wrq = WebRequest.Create(strURL);
                if (usTimeout != 0)
                {
                    // The value is in milliseconds, since WebRequest.Timeout uses milliseconds.
                    wrq.Timeout = (int)usTimeout;
                }
		    }
		    catch(Exception e)
		    {
		        log.Error("Failed to create WebRequest for URL '" + strURL + "': " + e.Message, e, Component.None);
		        // Malformed URLs and unregistered schemes end here as null.
		        return null;
		    }
            
            // The request type is compared by name, so only these two concrete classes are
            // handled; "https" URLs also create an HttpWebRequest.
            if (wrq.GetType().Name == "FileWebRequest")
            {
                // attempt to load content from disk :(
                try
                {
                    FileWebRequest fwr = (FileWebRequest) wrq;
                    WebResponse resp = fwr.GetResponse();
                    Stream dataStream = resp.GetResponseStream();
                    // The StreamReader default encoding detection decides how the file bytes
                    // become text.
                    StreamReader sr = new StreamReader(dataStream);
                    string strData = sr.ReadToEnd();
                    sr.Close();
                    return strData;
                }
                catch (Exception e)
                {
                    log.Error("Error reading file " + e.Message, e, Component.None);
                    return null;
                }
            }
            else if (wrq.GetType().Name == "HttpWebRequest")
            {
                HttpWebRequest hwr = (HttpWebRequest) wrq;

				// Reads Config, which is null before Start, so the HTTP branch requires a started
				// core.
				string userAgent = MarketServerCore.Config.DefaultProxyConfig.UserAgent;
				hwr.UserAgent = userAgent;
				
                // Servers
				if (fServerAuthenticationRequired)
				{
					// Server credentials are attached only when the caller asks for
					// authentication.
					NetworkCredential auth = new NetworkCredential( strUser, strPassword);
					hwr.Credentials = auth;
				}
				
                // Proxy servers - only if the proxy is in use and fUseProxy flag is on.
                if (Config.DefaultProxyConfig.ProxyInUse && fUseProxy)
                {
                    // Proxying happens only when the configuration enables a proxy and the
                    // caller's fUseProxy flag is set.
                    WebProxy p = new WebProxy();
                    if (Config.DefaultProxyConfig.UseSystemProxy)
                    {
                        // The system proxy settings replace any explicit host, port or PAC file.
                        hwr.Proxy = WebRequest.GetSystemWebProxy();
                    }
                    else
                    {
                        //only set the url if found, otherwise we can infere that
                        // the proxy.pac was not found or was in error
                        if (Config.DefaultProxyConfig.PACInUse)
                        {
                            //this path will only be taken if the primary url points to a false
                            // location. we will still attempt to use the locally configured proxy.pac
                            PropertyInfo pacURLPropInfo = typeof(WebProxy).GetProperty("ScriptLocation", BindingFlags.Instance | BindingFlags.NonPublic);
                            // The PAC location is written through a non-public WebProxy property
                            // found by reflection, so this path depends on that member existing in
                            // the running framework.
                            Uri url = new Uri(Config.DefaultProxyConfig.PACAddress);
                            pacURLPropInfo.SetValue(p, url, null);
                        }
                        else
                        {
                            //the standard way is just specifying the proxy host and port
                            string proxy = string.Format("http://{0}:{1}", Config.DefaultProxyConfig.ProxyHost, Config.DefaultProxyConfig.ProxyPort);
                            Uri uriProxy = new Uri(proxy);
                            p.Address = uriProxy;
                        }

                        // The same WebProxy carries either the PAC location or the explicit
                        // address.
                        hwr.Proxy = p;
                    }
                }
                else
                {
                    // A null proxy makes the request connect directly instead of through a default
                    // proxy.
                    hwr.Proxy = null;
                }

				// Lets credentials go with later requests to the same URI without first waiting
				// for a challenge.
				hwr.PreAuthenticate = true;

				// Proxy servers
                if (Config.DefaultProxyConfig.AuthenticationRequired && fUseProxy)
				{
                    // Proxy credentials are set on whichever proxy object was assigned above,
                    // either the configured defaults or an explicit user, password and domain.
                    if (Config.DefaultProxyConfig.UseDefaultCredentials)
                    {
                        hwr.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                    else
                    {
						hwr.Proxy.Credentials = new NetworkCredential(Config.DefaultProxyConfig.UserName, Config.DefaultProxyConfig.Password, Config.DefaultProxyConfig.Domain);
					}
				}
				
                // Technicals
				try
                {
                    // The whole body is read into one string before the response is closed.
                    HttpWebResponse response = (HttpWebResponse)hwr.GetResponse();
                    Stream dataStream = response.GetResponseStream();
                    StreamReader sr = new StreamReader(dataStream);
                    string strData = sr.ReadToEnd();
                    response.Close();
                    return strData;
				}
				catch (WebException e)
				{
                    // Every failure keeps code -140 except a 404, which becomes -40.
                    int nReasonCode = -140;
                    log.Error("GetURL : Failed to get URL : " + strURL + " : reason : " + e.Message, e, Component.Core);
                    
                    switch (e.Status)
                    {
                        case WebExceptionStatus.ProtocolError:
                            // Protocol errors may carry the server response; without one the
                            // default code stands.
                            HttpWebResponse r = (HttpWebResponse)e.Response;
                            if (r != null)
                            {
                               switch (r.StatusCode)
                               {
                                   // Only a 404 changes the reason code for text URLs.
                                   case HttpStatusCode.NotFound:
                                       nReasonCode = -40;
                                       break;

                                   case HttpStatusCode.ProxyAuthenticationRequired:
                                   case HttpStatusCode.BadGateway:
                                       nReasonCode = -140;
                                       break;
                               }
                            }
                            break;

                        default:
                       
                        break;
                    }
                    // Map WebException to MarketServerException
                    MarketServerException ex = new MarketServerException("GETURL: Cannot request URL: " + e.Message + ":" + strURL, nReasonCode, e);
					
                    //throw a new exception so we can catch later and use the secondary url
                    throw ex;
                }
            }
            else
            {
                // Other schemes, such as ftp, produce other request types and return null with a
                // warning.
                log.Warn("Unsupported URI : " + strURL, Component.None);
                return null;
            }
		}

		///<summary>
		/// This method retrives a URL from the internet 
		/// and returns the data as a binary array
		///</summary>
		///<param name="sURL">
		/// URL at which file is located
		///</param>
		///<param name="fServerAuthenticationRequired">
		/// Set to true if server authentication is requied to access the URL
		///</param>
		///<param name="strUser">
		/// Username for server authentication. Ignore if fServerAuthenticationRequired == false
		///</param>
		///<param name="strPassword">
		/// Password for server authentication. Ignore if fServerAuthenticationRequired == false
		///</param>
		///<param name="nMaxDocumentSize">
		/// Maximum document size in bytes
		///</param>
		///<returns>
		/// Byte array with URL contents
		///</returns>
		public static byte[] GetBinaryURL(string strURL, bool fServerAuthenticationRequired, string strUser, string strPassword, int nMaxDocumentSize)
		{
            // Binary counterpart of GetURL with a size cap; it has no timeout parameter or
            // fUseProxy flag and maps more WebException statuses to distinct reason codes.
            WebRequest wrq = null;

			// Logged at debug without a level check, unlike GetURL.
			log.Debug("GET URL " + strURL, Component.Core);
			
            try 
            {
                wrq = WebRequest.Create(strURL);
            }
            catch (Exception e)
            {
                log.Error("Error requesting binary URL '" + strURL + "': " + e.Message, e, Component.None);
                return null;
            }
            
            if (wrq.GetType().Name == "FileWebRequest")
            {
                // attempt to load content from disk :(
                try
                {
                    FileWebRequest fwr = (FileWebRequest)wrq;
                    WebResponse resp = fwr.GetResponse();
                    Stream dataStream = resp.GetResponseStream();

                    BinaryReader br = new BinaryReader(dataStream);
                    // ReadBytes returns at most nMaxDocumentSize bytes; a shorter file gives a
                    // shorter array and a longer one is truncated.
                    byte[] data = br.ReadBytes(nMaxDocumentSize);

                    br.Close();
                    resp.Close();
                    return data;
                }
                catch (Exception e)
                {
                    log.Error("Error reading file for URL'" + strURL + "': " + e.Message, e, Component.None);
                    return null;
                }
            }
            else if (wrq.GetType().Name == "HttpWebRequest")
            {
                // Config is read below, so this branch also needs Start to have run.
                HttpWebRequest hwr = (HttpWebRequest)wrq;

				string userAgent = MarketServerCore.Config.DefaultProxyConfig.UserAgent;
				hwr.UserAgent = userAgent;
				
                // Servers
				if (fServerAuthenticationRequired)
				{
					NetworkCredential auth = new NetworkCredential(strUser, strPassword);
					// Set on wrq, which is the same object as hwr.
					wrq.Credentials = auth;
				}
				
                // Proxy Servers - only set if Proxy is to be used
                WebProxy p = new WebProxy();
                // The proxy is attached whenever the configuration enables it; otherwise hwr keeps
                // its default proxy instead of being forced to a direct connection.
                if (Config.DefaultProxyConfig.ProxyInUse)
                {
                    string proxy = string.Format("http://{0}:{1}", Config.DefaultProxyConfig.ProxyHost, Config.DefaultProxyConfig.ProxyPort);
                    Uri uriProxy = new Uri(proxy);
                    hwr.Proxy = p;
                    p.Address = uriProxy;
                    hwr.Proxy = p;
                }
				
                hwr.PreAuthenticate = true;

                // Proxy Servers - Auth is shared
                if (Config.DefaultProxyConfig.UseDefaultCredentials)
                {
                    // Credentials go on the WebProxy whether or not it was attached, so they take
                    // effect only when a proxy is in use.
                    p.Credentials = CredentialCache.DefaultCredentials;
                }
                else
                {
                    p.Credentials = new NetworkCredential(Config.DefaultProxyConfig.UserName, Config.DefaultProxyConfig.Password, Config.DefaultProxyConfig.Domain);
                }
				


                // Technicals
				try
                {
					HttpWebResponse response = (HttpWebResponse)hwr.GetResponse();
					Stream dataStream = response.GetResponseStream();

					BinaryReader br = new BinaryReader(dataStream);
					byte[] data = br.ReadBytes(nMaxDocumentSize);

					br.Close();
					response.Close();
					return data;
				}
				catch (WebException e)
				{
					// Codes: 404 and unmatched statuses give -40, 407, 502 and proxy name failures
					// give -130, and DNS or connection failures give -120.
					int nReasonCode = -40;
                    log.Error("GetBinaryURL : Failed to get URL '" + strURL + "': " + e.Message, e, Component.None);
	
                    // Map WebException to MarketServerException
					switch(e.Status)
					{
						// Request not found - 404
						case WebExceptionStatus.ProtocolError:
                            HttpWebResponse r = (HttpWebResponse) e.Response;
                            if (r != null)
                            {
                               switch (r.StatusCode)
                               {
                                   case HttpStatusCode.NotFound:
                                       nReasonCode = -40;
                                       break;

                                   case HttpStatusCode.ProxyAuthenticationRequired:
                                   case HttpStatusCode.BadGateway:
                                       nReasonCode = -130;
                                       break;
                               }
                            }
                            break;

						// Cannot map to proxy
						case WebExceptionStatus.ProxyNameResolutionFailure:
							nReasonCode = -130;
							break;

						// Name resolution or connection failure
						case WebExceptionStatus.NameResolutionFailure:
						case WebExceptionStatus.ConnectFailure:
							nReasonCode = -120;
							break;
					}

                    // The message does not include the URL and no inner exception is attached, so
                    // the reason code is the main detail callers get.
                    MarketServerException ex = new MarketServerException("GETURL:Start:Cannot request URL : " + e.Message, nReasonCode);
					throw ex;
				}
            }
            else
            {
                // Unsupported schemes are logged as errors here, not warnings.
                log.Error("Unsupported URI : " + strURL, null, Component.None);
                return null;
            }
		}


        /// <summary>
        /// Calculates the CRC32 for an array of bytes
        /// </summary>
        /// <param name="bytes">Actual Data</param>
        /// <returns></returns>
        public static uint CalcCRC32(byte[] bytes)
        {
            // Computes the checksum over the whole array through the CRC32 helper that Start
            // initialises.
            return CRC32.Crc32(bytes);
        }

        /// <summary>
        /// Compresses a string
        /// </summary>
        /// <param name="strData">String data to compress</param>
        /// <returns>The result or null on error.</returns>
		public static string CompressAndEncode64(string strData)
		{
			// Any failure, including a null input, yields null instead of an exception.
			try
			{
			    // The text is compressed as UTF-8 bytes, so DecompressAndDecode64 must decode
			    // UTF-8.
			    byte[] data = Encoding.UTF8.GetBytes(strData);
                
                using (MemoryStream zipStream = new MemoryStream())
                {
                    // leaveOpen is true so disposing the GZipStream flushes the gzip trailer while
                    // zipStream stays usable for ToArray.
                    using (GZipStream compress = new GZipStream(zipStream, CompressionMode.Compress, true))
                    {
                        compress.Write(data, 0, data.Length);
                    }

                    // Read after the gzip stream is disposed, so the encoded bytes include the
                    // complete trailer.
                    string strResult = Convert.ToBase64String(zipStream.ToArray());

                    return strResult;
			    }
            }
		    catch(Exception )
		    {
		    }
			
            return null;
		}

        /// <summary>
        /// Decompress a zipped base64 encoded string
        /// </summary>
        /// <param name="strCompressedText">See above</param>
        /// <returns>The decompressed and decoded stirng or null on error</returns>
		public static string DecompressAndDecode64(string strCompressedText)
		{
			try
			{
                // Invalid Base64 throws and returns null through the catch.
                Byte[] data = System.Convert.FromBase64String(strCompressedText);

				using (MemoryStream inStream = new MemoryStream(data))
                {
                    // Throws when the decoded data is shorter than four bytes, so such inputs
                    // return null.
                    int nActualWritten  = BitConverter.ToInt32(data, 0);
   
                    // Decompression restarts at the beginning of the data.
                    inStream.Position = 0;

					int readPosition = 0;
                    using (GZipStream decompress = new GZipStream(inStream, CompressionMode.Decompress))
                    {
                        int nRead;
                        // Output collects in the static buffer of 263168 bytes; reading stops when
                        // the stream ends or the buffer is full, so longer text is cut at that
                        // size.
                        while (readPosition < m_MyUsageReportBuffer.Length &&
                               (nRead = decompress.Read(m_MyUsageReportBuffer, readPosition, m_MyUsageReportBuffer.Length - readPosition)) > 0)
                        {
                            readPosition += nRead;
                        }
                    }

					// must chop result for string ctor
					byte[] resultBuffer = new byte[readPosition];
					// Copies exactly the decompressed bytes so no stale buffer content reaches the
					// string.
					Array.Copy(m_MyUsageReportBuffer, resultBuffer, readPosition);
                    // Matches the UTF-8 encoding used by CompressAndEncode64.
                    return Encoding.UTF8.GetString(resultBuffer);
                }
			}
		    catch(Exception )
		    {
		    }

		    return null;
		}
	
        /// <summary>
        /// Enable access to native libz library
        /// </summary>
        /// <param name="src">Your source buffer</param>
        /// <param name="nSrcLen">your buffer length</param>
        /// <param name="dest">destination buffer</param>
        /// <param name="crc">output CRC</param>
        /// <param name="outlen">output length of the destination buffer</param>
        /// <returns>The size of the written destination buffer</returns>
        public static int Compress_Zlib(byte[] src, uint nSrcLen, byte[] dest, out uint crc, out int outlen)
        {
            // Returns the compressed length and its CRC, or -1; with a 1000-byte source and zlib
            // writing 300 bytes, outlen and the result are 300 and crc covers those 300 bytes.
            int res = 0;
			// crc stays 0 on failure because it is computed only after success.
			crc = 0;
			
			// 32 bit
            if (System32Bit)
            {
                // The whole destination array is offered as capacity; zlib replaces it with the
                // bytes actually written.
                uint usLen = (uint)dest.Length;
                
                res = compress32(dest, ref usLen, src, nSrcLen);
                outlen = (int)usLen;
            }
			// 64 bit
            else
            {
                ulong usLen = (ulong)dest.Length;
                
                // The 32-bit source length widens to ulong for the 64-bit entry point.
                res = compress64(dest, ref usLen, src, nSrcLen);
                outlen = (int)usLen;
            }

            // error || destination buffer still contains no data
            if (res != 0 || outlen == 0)
            {
                // A nonzero zlib status or an empty result both give -1; outlen still holds what
                // zlib reported.
                return -1;
            }
            
            // The checksum covers the compressed output, not the source.
            crc = CRC32.Crc32(dest, 0, outlen);
            return outlen;
        }

        /// <summary>
        /// Uncompress native zlib data
        /// </summary>
        /// <param name="dest">destination buffer</param>
        /// <param name="nDestLen">destination buffersize</param>
        /// <param name="src">source buffer</param>
        /// <param name="srcLen">source buffersize</param>
        /// <param name="outlen">output length of the decompressed buffer</param>
        /// <returns>The size of the decompressed buffer</returns>
        public static int Decompress_Zlib(byte[] dest, int nDestLen, byte[] src, int srcLen, out int outlen)
        {
            // nDestLen is the capacity given to zlib and must not exceed dest.Length.
            int res = 0;
            if (System32Bit)
            {
                uint usLen = (uint)nDestLen;
                
				res = decompress32(dest, ref usLen, src, (uint) srcLen);
                // zlib replaces the capacity with the decompressed size.
                outlen = (int)usLen;
            }
            else
            {
                ulong usLen = (uint)nDestLen;
                res = decompress64(dest, ref usLen, src, (uint) srcLen);

                outlen = (int)usLen;
            }

            // Any nonzero zlib status, such as a destination too small for the data, gives -1.
            if (res != 0 || outlen == 0)
            {
                return -1;
            }

            return outlen;
        }

        /// <summary>
        /// Loads MarketServer operating parameters
        /// </summary>
        /// <param name="msConfig"></param>
        /// <returns></returns>
        private static bool LoadOperatingParameters(MarketServerConfig msConfig)
        {
            // Locate the xml configuration element holding all parameters
            XmlNode ndMS_OperatingParameters = msConfig.LocatePath("//MarketServerConfig/MarketServerCore/OperatingParameters");
            // Without the OperatingParameters element a set of built-in defaults is used.
            if (ndMS_OperatingParameters == null)
            {
                // No configuration file section of operation parameters available
                // Create a new empty set which uses all hardcoded defaults
                m_htOperatingParameters = new MarketServerParameterSet();
            }
            else
            {
                // create and populate set via config-file
                m_htOperatingParameters = new MarketServerParameterSet(msConfig, ndMS_OperatingParameters);
            }

            // Always true; failures while parsing the section surface as exceptions from the
            // parameter set constructor.
            return true;
        }

        #region extern fast but simple functions
        /// <summary>
        /// Linear scan from idxStart to the end; e.g. {1,2,3,2}, value 2 and start 2 return 3; no
        /// match returns -1 and a negative start throws.
        /// </summary>
        public static int MyIndexOf(byte[] src, byte bSearchForMe, int idxStart)
        {
            int length = src.Length;
            int idx = idxStart;

            while (  idx < length )
            {
                if ( src[idx] == bSearchForMe ) 
                    return idx;

                idx++;
            }
            return -1;
        }

        /// <summary>
        /// Pinned scan of nLen bytes from idxStart that returns an absolute index; nLen must be at
        /// least 1 and idxStart + nLen must not exceed src.Length, or taking the element address
        /// throws.
        /// </summary>
        public static unsafe int MyIndexOf(byte[] src, byte bSearchForMe, int idxStart, int nLen)
        {
            // pEnd points at the last byte in range, so the loop condition below is inclusive.
            fixed (byte *pEnd = &src[idxStart + (nLen-1)])
            fixed (byte *pSrc = &src[idxStart])
            {
                byte *p = pSrc;

                // search for our symbol
                while ( p <= pEnd)
                {
                    if ( *p == bSearchForMe ) {
                        // The pointer offset plus idxStart gives the array index, e.g. a match 3
                        // bytes past index 10 returns 13.
                        return (int)(p - pSrc) + idxStart;
                    }
                    p++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Unchecked pointer scan over nLen bytes that returns the matching address, or null when
        /// absent or when nLen is 0; the caller must guarantee the range is valid.
        /// </summary>
        public static unsafe byte * MyIndexOf(byte *pSrc, byte bSearchForMe, int nLen)
        {
            byte *pEnd = pSrc+nLen;
            byte *p = pSrc;

            while ( p < pEnd)
            {
                if ( *p == bSearchForMe )
                    return p;
                p++;
            }
            return null;
        }

        /// <summary>
        /// http://blogs.msdn.com/b/clrcodegeneration/archive/2009/09/02/force-inlining-when-ngen-profile-is-not-enough.aspx
        /// http://blogs.msdn.com/b/clrcodegeneration/archive/2009/08/07/array-bounds-check-elimination-in-the-clr.aspx
        /// </summary>
        /// <param name="pSrc"></param>
        /// <param name="pDest"></param>
        /// <param name="nLen"></param>
        public static unsafe void MyCopy(byte *pSrc, byte *pDest, int nLen)
        {
            while (nLen >= 8)
            {
                *(long*)pDest = *(long*)pSrc;
                pDest += 4;
                pSrc += 4;
                nLen -= 4;
            }

            // Copies the remaining bytes one at a time until nLen reaches exactly zero, so nLen
            // must not be negative.
            while (nLen != 0)
            {
                *pDest = *pSrc;
                pDest++; pSrc++; nLen--;
            }
        }

        /// <summary>
        /// http://www.codeproject.com/Articles/12475/C-Tips-and-Tricks-Convert-an-Int-to-a-String
        /// </summary>
        /// <param name="pSrc"></param>
        /// <param name="nLen"></param>
        /// <returns></returns>
        public static unsafe int ConvertToInt(byte *pSrc, int nLen)
        {
            // Parses ASCII digits right to left with no sign or validation, e.g. '0','4','2' gives
            // 2 + 4*10 + 0*100 = 42; nLen must be at least 1.
            int iNumber = (pSrc[nLen - 1] - 48);
            int iMultiplier = 10;
            for (int i = nLen - 2; i >= 0; --i)
            {
                iNumber += (pSrc[i] - 48) * iMultiplier;
                iMultiplier *= 10;
            }
            return iNumber;
        }

        /// <summary>
        /// Unsigned twin of ConvertToInt; "17" gives 7 + 1*10 = 17, and non-digit bytes give
        /// meaningless values.
        /// </summary>
        public static unsafe uint ConvertToUInt(byte* pSrc, int nLen)
        {
            uint iNumber = (uint) (pSrc[nLen - 1] - 48);
            uint iMultiplier = 10;
            for (int i = nLen - 2; i >= 0; --i)
            {
                iNumber += (uint) ((pSrc[i] - 48) * iMultiplier);
                iMultiplier *= 10;
            }
            return iNumber;
        }
        #endregion

        #region SystemEvents

        /// <summary>
        /// Delegate for SystemEventHandler
        /// </summary>
        /// <param name="se"></param>
        public delegate void SystemEventHandler(SystemEvent se);

        /// <summary>
        /// SystemEventHandler is used to intercept MarketServer.Core internal events which may affect data quality or other settings.
        /// </summary>
        public static event SystemEventHandler OnSystemEvent;

        /// <summary>
        /// Notifies error handlers ("OnSystemEvent") about current error condition
        /// </summary>
        /// <param name="set">Event type</param>
        /// <param name="strSource">Where did it happen</param>
        /// <param name="strMessage">Detailed message</param>
        public static void IssueSystemEvent(SystemEvent._SystemEventType set, SystemEvent._SystemEventSeverity ses, string strSource, string strMessage)
        {
            // The event object is filled before logging so handlers and the log see the same data.
            SystemEvent se = new SystemEvent();
            se.EventType = set;
            se.EventSeverity = ses;
            se.Message = strMessage;
            se.Source = strSource;

            // log error or not
            log.System("SystemEvent: " + set.ToString() + " : " + strSource + ": " + strMessage );

            // With no subscribers the event is only logged.
            if (OnSystemEvent != null)
            {
                try
                {
                    PrecisionTimer timer = new PrecisionTimer();
                    timer.Start();

                    // Handlers run synchronously on the caller's thread; if one throws, the
                    // handlers after it in the invocation list are not called.
                    OnSystemEvent(se);      // notify all error handlers

                    timer.Stop();
                    // The handler duration is logged at debug level to flag slow subscribers.
                    log.Debug("MarketServerCore:OnSystemEvent took " + timer.DurationMs + "ms.", Component.Core);
                }
                catch (Exception ex)
                {
                    // Handler exceptions are logged and never reach the caller.
                    log.Error("Exception occured while executing OnSystemEvent callback: " + ex.Message, ex, Component.None);
                }

            }
        }

        #endregion



        //
        // base64 encoded, DES encrypted string
        // format: "E1:chipertext"
        // E1 = Encoding Version 1
        //
        public static string EncryptData(string strData)
        {
            // Uses the class's built-in key string; DecryptData(string) uses the same string, so
            // the two single-argument forms round-trip.
            return EncryptData("ENCRYPTION_KEY_PLACEHOLDER", strData);
        }

        /// <summary>
        /// This key can be used to perform encryption
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static string EncryptData(string strKey, string strData)
        {
            // Already-encrypted input comes back unchanged, which makes the call idempotent.
            if (strData.StartsWith("E1:"))
                return strData; // already encrypted

            //Do the validation on the data first
            if(strData.Length > (1024 *90))
            {
                // The limit of 92160 characters keeps the length prefix within five digits; errors
                // come back as plain text, not exceptions.
                return "Error. Data String too large. Keep within 90Kb.";
            }//if()

            // A null key makes InitKey fail and this error text is returned.
            if(!InitKey(strKey))
            {
                return "Error. Fail to generate key for encryption";
            }//if()
            
            // A five-digit zero-padded length prefix lets DecryptData drop padding, e.g. "hello"
            // becomes "00005hello".
            strData = String.Format("{0,5:00000}", strData.Length) + strData;

            byte[] dataToEn = new byte[strData.Length];
            ASCIIEncoding myASCIIEncoding = new ASCIIEncoding();
            // ASCII encoding gives one byte per character; characters outside ASCII become '?' and
            // do not round-trip.
            myASCIIEncoding.GetBytes(strData, 0, strData.Length, dataToEn, 0);

            DESCryptoServiceProvider desEncrypt =new DESCryptoServiceProvider();
            // DES with the key and IV from InitKey; the provider's default CBC mode and PKCS7
            // padding round the output up to a multiple of 8 bytes.
            ICryptoTransform encryptor = desEncrypt.CreateEncryptor(m_Key,m_IV);

            MemoryStream msEncrypt = new MemoryStream(dataToEn);
            // A read-mode CryptoStream pulls plaintext from msEncrypt and yields ciphertext in the
            // loop below.
            CryptoStream csEncrypt = new CryptoStream(msEncrypt,encryptor,
                                                      CryptoStreamMode.Read);
            MemoryStream msEncryptOut = new MemoryStream();
            int       byteRead ;
            byte[] buffer = new byte[1024];
            do
            {
                byteRead = csEncrypt.Read(buffer,0,1024);
                if(byteRead != 0)
                    msEncryptOut.Write(buffer,0,byteRead);
            }
            while(byteRead > 0);

            string encryptedData;
            if(msEncryptOut.Length==0)
                encryptedData="";
            else
                encryptedData = Convert.ToBase64String(msEncryptOut.GetBuffer(),0,(int)msEncryptOut.Length);

            // Example: "hello" gives 10 plaintext bytes, padded to 16, which encode to 24 Base64
            // characters after "E1:".
            return "E1:" + encryptedData;
        }

        public static string DecryptData(string strData)
        {
            return DecryptData("ENCRYPTION_KEY_PLACEHOLDER", strData);
        }

        
        /// <summary>
        /// Strings without the "E1:" prefix pass through unchanged, so plain and encrypted values
        /// can be mixed in a configuration.
        /// </summary>
        public static string DecryptData(string strKey, string strData)
        {
            // start with E1:0000 is encryption, 
            if(!strData.StartsWith("E1:"))
                return strData;
            
            // Removes the three-character version prefix before Base64 decoding.
            strData = strData.Substring(3);
            
            if(!InitKey(strKey))
            {
                return "Error. Fail to generate key for decryption";
            }//if()

            int numRetrieved = 0;

            DESCryptoServiceProvider desDecrypt =new DESCryptoServiceProvider();
            ICryptoTransform decryptor = desDecrypt.CreateDecryptor(m_Key, m_IV);
            MemoryStream msDecrypt = new MemoryStream();
            CryptoStream csDecrypt = new CryptoStream(msDecrypt,decryptor,
                                                      CryptoStreamMode.Write);

            byte[] dataToDec = new byte[strData.Length];
            try
            {
                // Malformed Base64 returns an error string instead of throwing.
                dataToDec = Convert.FromBase64CharArray(strData.ToCharArray(), 0, strData.Length);
            }
            catch(Exception)
            {
                return "Error. Input Data is not base64 encoded.";
            }
            
            try 
            {
                csDecrypt.Write(dataToDec,0,dataToDec.Length);
                // FlushFinalBlock strips the padding; a wrong key usually fails here and is
                // reported by the catch below.
                csDecrypt.FlushFinalBlock();

                ASCIIEncoding myASCIIEncoding =new ASCIIEncoding();

            
                strData = myASCIIEncoding.GetString(msDecrypt.GetBuffer(),0,(int) msDecrypt.Length);
                // The first five characters hold the original length written by EncryptData.
                string sTemp = strData.Substring(0,5);
                int  actualLen = Convert.ToInt32(sTemp);
                // The substring drops any trailing bytes, e.g. "00005hello" gives "hello"; a
                // prefix that does not match the data throws into the catch.
                strData = strData.Substring(5,actualLen);

                numRetrieved = (int)msDecrypt.Length;

            }
            catch(Exception)
            {
                // Errors are returned as text, so callers can only tell them from data by content.
                return "Error. Decryption Failed. Possibly due to incorrect Key or corrputed data";
            }
            

            return strData;

        }//DecryptData()


        /// <summary>
        /// Derives the DES key and IV from the SHA-1 hash of the key string's ASCII bytes,
        /// overwriting the shared arrays; it returns false on any exception.
        /// </summary>
        private static bool InitKey(string strKey)
        {
            try
            {
                //Convert the key into byte array
                byte[] bDataToHash = new byte[strKey.Length];
                ASCIIEncoding myASCIIEncoding = new ASCIIEncoding();
                myASCIIEncoding.GetBytes(strKey, 0, strKey.Length, bDataToHash, 0);

                //Get the SHA1 hash code.
                SHA1CryptoServiceProvider md5Hasher = new SHA1CryptoServiceProvider () ;
                byte [] hashedBytes;
                // SHA-1 yields 20 bytes; bytes 0 to 7 become the key, 8 to 15 the IV, and 16 to 19
                // are unused.
                hashedBytes = md5Hasher.ComputeHash(bDataToHash);

                //Use the first 8 bytes as the encrption key
                int i=0;
                for (i = 0; i < 8; i++)
                    m_Key[i] = hashedBytes[i];

                //Use the next 8 bytes as the IV
                for (i = 8; i < 16; i++)
                    m_IV[i-8] = hashedBytes[i];

                // The same key string always gives the same key and IV, which is what lets
                // DecryptData reverse EncryptData.
                return true;
            }
            catch(Exception )
            {
                return false;
            }
        }//InitKey()

        #region PerfStats
        public static void InitPerformanceStats()
        {
            try
            {
                cpuUsage = new PerformanceCounter("Processor", "% Processor Time", "_Total");

                cpuUsage = new PerformanceCounter();
                cpuUsage.CategoryName = "Processor";
                cpuUsage.CounterName = "% Processor Time";
                cpuUsage.InstanceName = "_Total";

                // Tracks available physical memory in megabytes; creating counters can fail
                // without permissions, which is logged and leaves the fields as they were.
                memUsage = new PerformanceCounter("Memory", "Available MBytes");
            }
            catch (Exception ex)
            {
                log.Error("Statistics disabled becasue of user permissioning : " + ex.Message, ex, Component.None);
            }
        }

        public static float CPUUsage 
        {
            // The first NextValue on a rate counter such as processor time returns 0, since it
            // needs two samples.
            get { return cpuUsage.NextValue(); }
        }

        public static float MEMUsage 
        {
            get { return memUsage.NextValue(); }
        }


        /// <summary>
        /// Timer-style handler that collects CPU, memory and admin command output into one
        /// statistics line for the trace log.
        /// </summary>
        private static void UpdateStats(Object sender, System.Timers.ElapsedEventArgs e)
        {
            string connCount = MarketServerCore.Admin.IssueAdminCommand("pub.clientmanager status.csv");
            string pmgrCount = MarketServerCore.Admin.IssueAdminCommand("sub.providermanager status.csv");
            string latency = MarketServerCore.Admin.IssueAdminCommand("pub latency.csv");

            // Produces, for example, "cpu;12.5;mem;2048", to which the bracketed command outputs
            // are appended.
            string msg = string.Format("cpu;{0};mem;{1}", CPUUsage, MEMUsage);

            // Client mode reports only the provider manager; other modes add client manager and
            // latency output.
            if (MarketServerCore.Config.OperatingMode == MarketServerConfig.enumOperatingMode.operatingmodeClient)
            {
                msg += ";pmgr;[" + pmgrCount + "]";
            }
            else
            {
                msg += ";cmgr;[" + connCount + "]";
                msg += ";pmgr;[" + pmgrCount + "]";
                msg += ";lat;[" + latency + "]";
            }

            // strip lineendings
            msg = msg.Replace('\r',' ');
            // Line endings become spaces so multi-line command output stays on one statistics
            // line.
            msg = msg.Replace('\n',' ');

            MarketServerCore.TraceLog.LogStatistic(msg);
        }


        /// <summary>
        /// Collects each bracketed value, trimmed, each preceded by a comma; e.g. "a[ 1 ]b[2]"
        /// gives ",1,2", and tokens with no closing bracket are skipped.
        /// </summary>
        private static string ParseNumbers(string strInput)
        {
            string res = "";
            int count = 0;
            string[] tokens = strInput.Split('[');

            foreach (string token in tokens)
            {
                if (token == "")
                    continue;

                int end  = token.IndexOf("]");
                if (end == -1)
                    continue;

                // Text after the closing bracket is ignored, so "1 ]b" contributes just "1".
                string n = token.Substring(0, end).TrimStart().TrimEnd();

                res = res + "," + n;
                count++;
            }
            return res;
        }


        #endregion

        
        /// <summary>
        /// Null until Start loads the parameters.
        /// </summary>
        public static MarketServerParameterSet OperatingParameters { get { return m_htOperatingParameters; } }

        /// <summary>
        /// Null after Stop until the next Start recreates the scheduler.
        /// </summary>
        public static JobScheduler JobScheduler { get { return m_JobScheduler;  } }



        // Static access method to the configuration mananager instance
        public static MarketServerConfig Config { get { return m_MyConfig; } }


        // Static access method to the MS Credentials property
        public static MarketServerCredentials Credentials { get { return m_MyCredentials; } }


        // Is the system running a 32 bit architecture ?
        public static bool System32Bit { get { return IntPtr.Size == 4; } }


        // Is the system running a 64 bit architecture ?
        public static bool System64Bit { get { return IntPtr.Size == 8; } }


        // Immutable hostid for client.
        public static string HostId { get { return m_HostId; } }
        /// <summary>
        /// The unhashed text the HostId was computed from, "N/A" after a failure, and empty before
        /// Start.
        /// </summary>
        public static string HostIdInformation { get { return m_HostIdInformation; } }
        #endregion
	}
}
