/*
 * Starts, looks up and shuts down a market data subscriber session. Start checks the config and
 * credentials, starts the shared core and hooks its system events. It then builds a
 * ProviderManager and one MarketService per configured XML element, links each service to its
 * named provider services, registers admin commands and, if permissioned, starts a timer that
 * sends usage reports through a config service. Services sit in a fixed array of 32 slots, where a
 * service's ID minus one is its slot, and m_uStaticMarketServiceCount bounds every loop over them.
 * Client name, version, app ID, config and threading model are static, so every instance shares
 * them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

using log4net;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Subscriber
{
	//==========================================================================
	// MarketServerAPI
	// This class is the market server subscriber api
	//==========================================================================

	public class MarketServerAPI : IMarketServiceStatus
	{
		/// <summary>
		/// Static, so each Start overwrites it for every instance; the Config property and
		/// InitialiseSystem read it.
		/// </summary>
		private static MarketServerConfig m_Config = null;
		/// <summary>
		/// Start reads this to decide whether InitialiseSystem runs on its own thread, so it must
		/// be set through ThreadingModel before Start.
		/// </summary>
		private static enumThreadingModel m_ThreadingModel = default(enumThreadingModel);
		/// <summary>
		/// These three identity values keep their defaults until a public Start overload overwrites
		/// them; the static properties near the end expose them.
		/// </summary>
		private static string m_strClientAppVersion = "Unknown";
		private static string m_strClientApp = "Unknown";
		private static string m_strAppID = "0";
		/// <summary>
		/// Holds the thread that ran InitialiseSystem in the multithreaded model; Stop joins it and
		/// clears it.
		/// </summary>
		private Thread m_MainThread = null;
		private GALSATO.MarketServer.Core.Logging.ILog log = GALSATO.MarketServer.Core.Logging.LoggerFactory.GetLogger(typeof(MarketServerAPI).Name);

		private ProviderManager m_ProviderManager = null;
		/// <summary>
		/// Becomes true only at the very end of InitialiseSystem, once providers have started. Stop
		/// and the finalizer check it to skip teardown, and Stop sets it back to false.
		/// </summary>
		private bool m_fInitialised;
		/// <summary>
		/// Kept so that Stop can remove exactly the delegate that Start added to the static core
		/// event.
		/// </summary>
		private MarketServerCore.SystemEventHandler m_MySystemEventDelegate;

		/// <summary>
		/// Capacity of m_MarketServices; valid service IDs run from 1 up to this value.
		/// </summary>
		public const int MARKETSERVICE_MAX_MARKETSERVICE_COUNT = 32;

		public event ServiceStatusHandler OnServiceStatusChange;
		public delegate void RequestUpdateHandler( MarketService ms, MarketServerUpdateEventArgs objectUpdate );
		public delegate void RequestStatusHandler( MarketService ms, MarketServerStatusEventArgs objectStatus );
		public delegate void ServiceStatusHandler( MarketService ms, MarketSvcStatusEventArgs serviceStatus );
		public delegate void ReleaseRequestIDHandler( MarketService ms, MarketServerReleaseRIDEventArgs releaseRID );

		/// <summary>
		/// Function selectors checked against the core permissioning system: the first in
		/// InitialiseSystem, the second in InitialiseUsageReporting.
		/// </summary>
		public const string FUNCTION_SELECTOR_SINGLELOGIN	= "2169" ;
		public const string FUNCTION_SELECTOR_USAGEREPORTING= "2278" ;

		/// <summary>
		/// Number of filled slots at the front of m_MarketServices. Polling, lookups, status output
		/// and teardown all loop up to this bound.
		/// </summary>
		private uint m_uStaticMarketServiceCount = 0;
		/// <summary>
		/// Slot i holds the service whose ID is i+1, because CreateMarketServices passes count+1 as
		/// the ID and then stores the service at index count.
		/// </summary>
		private MarketService[] m_MarketServices = new Core.MarketService[MARKETSERVICE_MAX_MARKETSERVICE_COUNT];

		private MarketServerCredentials m_Credentials = null;

		public const string MARKETSERVICE_PRREFIX = "MarketService:";

		/// <summary>
		/// Matched against the upper-cased "type" attribute in CreateMarketService. GENERIC has no
		/// case there, so it ends up as SVC_UNDEFINED.
		/// </summary>
		public const string MARKETSERVER_SERVICE_TYPE_PRICE			= "PRICE";
		public const string MARKETSERVER_SERVICE_TYPE_PDL			= "PDL";
		public const string MARKETSERVER_SERVICE_TYPE_NEWS			= "NEWS";
		public const string MARKETSERVER_SERVICE_TYPE_CLIENTNOTIFY	= "CLIENTNOTIFY";
		public const string MARKETSERVER_SERVICE_TYPE_CONFIG		= "CONFIG";
		public const string MARKETSERVER_SERVICE_TYPE_CONTRIB		= "CONTRIB";
		public const string MARKETSERVER_SERVICE_TYPE_EXCHANGE		= "EXCHANGESUBSCRIBE";
		public const string MARKETSERVER_SERVICE_TYPE_GENERIC		= "GENERIC";
		public const string MARKETSERVER_SERVICE_TYPE_SYMBOLSEARCH	= "SYMBOLSEARCH";

		public const string MARKETSERVER_OPERATINGPARAM_SUBSCRIBER_APP = "subscriber.api.application";

		/// <summary>
		/// Handed by value to each MarketService when it is created, so changing EventMode after
		/// Start does not reach existing services.
		/// </summary>
		private enumEventMode m_EventMode	= enumEventMode.MODE_ASYNCHRONOUS;
		/// <summary>
		/// Set in InitialiseSystem only when all three single-login conditions hold; the public
		/// setter can change it afterwards.
		/// </summary>
		private bool m_fSingleSessionInUse	= false;
		private bool m_fSingleSessionAccepted = false;
		/// <summary>
		/// Taken when the object is constructed rather than at Start; the admin status commands
		/// report it as the initialisation time.
		/// </summary>
		private DateTime m_timedateStarted	= DateTime.Now;

		/// <summary>
		/// Passed to the ProviderManager in InitialiseSystem, so it must be assigned before Start.
		/// </summary>
		private IMarketServerProvider m_UserProvider = null;
		/// <summary>
		/// When false, an invalid serial is only logged and start carries on; when true, Start
		/// throws instead.
		/// </summary>
		private bool m_fCheckSerial			= false;

		private bool m_fCacheActive			= false;

		#region Usage Reporting Members
		/// <summary>
		/// Stays null until usage reporting is permissioned; every Generate method returns false
		/// while it is null.
		/// </summary>
		private UsageReport m_MyUsageReport			= null;
		private System.Timers.Timer m_UsageReportManager = null;
		private MarketService m_MyConfigService		= null;
		/// <summary>
		/// Day of year when the object was constructed. The timer compares it with the current day
		/// to detect midnight, which also catches the year end, since for example day 365 differs
		/// from day 1.
		/// </summary>
		private int m_nCurrentDay					= DateTime.Now.DayOfYear;
		#endregion

		public MarketServerAPI()
		{
			m_fInitialised = false;
		}

		/// <summary>
		/// Runs Stop for an instance that was started and never stopped; for any other instance
		/// Stop returns at once.
		/// </summary>
		~MarketServerAPI()
		{
			if (m_fInitialised)
			{
				Stop();
			}
		}

		#region APIEntrys

		//======================================================================
		//	GetVersion()
		//======================================================================        
		public void GetVersion( out int nMajorVersion, out int nMinorVersion, out string strVersionString )
		{
			// Copied from the static version values, with the numeric parts cast to int.
			nMajorVersion	= (int)MarketServerVersion.MajorVersion;
			nMinorVersion	= (int)MarketServerVersion.MinorVersion;
            strVersionString= MarketServerVersion.VersionString;
		}

		//======================================================================
		//	Start()
		//======================================================================        
		public int Start( MarketServerConfig msConfig, MarketServerCredentials msCredentials, string strClientApplication, string strClientVersion, bool fCacheActive=false)
		{
			// Supplies "0" as the application ID, the same as the default value of m_strAppID.
			return Start( msConfig, msCredentials, strClientApplication, strClientVersion, "0", fCacheActive );
		}

		public int Start( MarketServerConfig msConfig, MarketServerCredentials msCredentials, string strClientApplication, string strClientAppVersion, string strAppID, bool fCacheActive )
		{
			// Checked before the static identity fields are written, so a rejected call leaves the
			// earlier values in place and reports a status code instead of throwing.
			if (msConfig == null || msCredentials == null)
			{
				log.Error("Start(): Both credentials and config is null!");
				return MTProtocol.MS_STS_INTERNALERROR;
			}

			m_strClientApp			= strClientApplication;
			m_strClientAppVersion	= strClientAppVersion;
			m_strAppID				= strAppID;
			m_fCacheActive			= fCacheActive;

			// Passes control to the private overload, which repeats the null check and does the
			// actual startup.
			return Start( msConfig, msCredentials );
		}

		private int Start( MarketServerConfig msConfig, MarketServerCredentials msCredentials )
		{
			string strApiVersion = MarketServerVersion.VersionString;

			if (msConfig==null || msCredentials==null )
				return MTProtocol.MS_STS_INTERNALERROR;

			// Critical for correct Negative LoadFactor operation
			if (msConfig.LoadFactor == -1)
			{
				// A LoadFactor of -1 becomes 1, and the operating mode is forced to LOADFACTORED.
				// This changes the caller's config object in place.
				msConfig.LoadFactor = 1;
				msConfig.OperatingMode = MarketServerConfig.enumOperatingMode.LOADFACTORED;
			}

			// This is set before the default below is applied, so an empty LogDirectory reaches
			// TraceLog as given, while the config afterwards holds "log".
			MarketServerCore.TraceLog.RootDirectory = msConfig.LogDirectory;

			// set log directory
			if(string.IsNullOrEmpty(msConfig.LogDirectory))msConfig.LogDirectory = "log";

			// Registers the version before the core starts.
			MarketServerCore.RegisterComponentVersion("sub.api", MarketServerVersion.VersionString);

			// The core must start before InitialiseSystem and InitialiseUsageReporting, because
			// both query MarketServerCore.PermissioningSystem.
			MarketServerCore.Start(msConfig, msCredentials);

			log.System("Starting market server subscriber api : " + MarketServerVersion.VersionString);
			log.System("Client Application                    : " + m_strClientApp);
			log.System("Client Application Version            : " + m_strClientAppVersion);
			log.System("Client UserID                         : " + msCredentials.User);
			log.System("Configuration Directory               : " + msConfig.ConfigDirectory);
			log.System("Configuration file                    : " + msConfig.ConfigFile);
			log.System("Logging Directory                     : " + msConfig.LogDirectory);

			log.Debug("galsatoMarketServer:API: version[" + strApiVersion + "]", Component.API);
			log.Debug("galsatoMarketServer:API: ThreadingModel[" + m_ThreadingModel.ToString() + "]", Component.API);

			// Both must be stored before InitialiseSystem runs, since it asserts they are non-null
			// and passes them to the ProviderManager.
			m_Credentials	= msCredentials;
			m_Config		= msConfig;

			// check serial number
			if ( !SerialNumber.IsValid(m_Credentials.User, m_Credentials.Password))
			{
				log.Error("galsato market server API:Start User : Invalid Serial : " + m_Credentials.User );
				// Start throws here with MS_STS_INVALIDPASSWORD only when CheckSerial was set to
				// true before Start; otherwise the error log is the only effect.
				if (m_fCheckSerial)
				{
					Stop();
					MarketServerException ex = new MarketServerException("galsato market server API:Start:Invalid serial for user " + m_Credentials.User, MTProtocol.MS_STS_INVALIDPASSWORD); 
					throw ex;
				}
			}

			// The delegate is kept in a field so that Stop can unsubscribe this same instance.
			m_MySystemEventDelegate = new MarketServerCore.SystemEventHandler(MarketServerCore_OnSystemEvent);
			MarketServerCore.OnSystemEvent += m_MySystemEventDelegate;

			// In the multithreaded model, InitialiseSystem runs on a background thread and Start
			// waits for it before SetupAdminCommands below reads m_ProviderManager and the
			// service array. An exception thrown on that thread is passed on to the caller of Start.
			if (m_ThreadingModel == enumThreadingModel.MT_MULTITHREADED)
			{
				Exception initError = null;
				// The closure records the exception in initError. Join returns only after the
				// thread ends, so the check below sees whatever it stored.
				m_MainThread = new Thread( new ThreadStart(delegate { try { InitialiseSystem(); } catch (Exception e) { initError = e; } }) );
				m_MainThread.IsBackground = true;
				m_MainThread.Name = "MarketServerMain";
				m_MainThread.Start();
				m_MainThread.Join();
				if (initError != null)
					throw initError;
			}
			else
			{
				// In the single-threaded model InitialiseSystem runs on the caller's thread, and
				// its exceptions reach the caller directly.
				InitialiseSystem();
			}

			// setup admin commands
			SetupAdminCommands();

			// Reached only if InitialiseSystem did not throw, since SetupAdminCommands above reads
			// the services and the provider manager that it builds.
			log.System("market server subscriber started successfully.");

			//
			// Usage reporting support
			InitialiseUsageReporting();

			// The result of InitialiseUsageReporting is ignored, so Start returns OK even when
			// reporting failed to set up.
			return MTProtocol.MS_STS_OK;
		}

		/// <summary>
		/// Providers are built first because CreateMarketServices resolves provider services by
		/// name through m_ProviderManager, and the providers are started only after every service
		/// is routed. Any configuration failure is thrown as a MarketServerException with
		/// MS_STS_CONFIGERROR, which leaves m_fInitialised false.
		/// </summary>
		private void InitialiseSystem()
		{
			bool fResult = true;

			// dump the configuration settings
			EchoMarketServerConfigToTraceLog();

			System.Diagnostics.Debug.Assert(m_Config != null);
			System.Diagnostics.Debug.Assert(m_Credentials != null);

			// All three must hold: the single-login selector is allowed, exactly one concurrent
			// login is permitted, and permissioning is in Legacy mode. Any other combination gives
			// false.
			m_fSingleSessionInUse = ((MarketServerCore.PermissioningSystem.IsFunctionPermissioned(FUNCTION_SELECTOR_SINGLELOGIN) == enumPermissionState.PERMISSION_ALLOWED)
													   && (MarketServerCore.PermissioningSystem.ConcurrentUserLogins() == 1)
													   && (MarketServerCore.PermissioningSystem.PermissioningMode == enumPermissioningMode.Legacy));

			log.Info("SingleSignOnMode                      : " + m_fSingleSessionInUse.ToString(), Component.API);

			// provider manager creates the providers required and responsible for connection establishment
			// and will setup the connection to the provider.
			m_ProviderManager = new ProviderManager();
			// The user provider has to reach the manager before Initialise, which creates the
			// providers.
			m_ProviderManager.UserProvider = m_UserProvider;
			fResult = m_ProviderManager.Initialise( this, m_Config, m_Credentials );
			if ( fResult==false )
			{
				MarketServerException ex = new MarketServerException("MarketServerAPI:Start:ProviderConfig:Please check configuration", MTProtocol.MS_STS_CONFIGERROR); 
				throw ex;
			}

			// which services are available will depend on the setups above.
			fResult = CreateMarketServices();
			// CreateMarketServices either returns true or throws, so its configuration errors
			// arrive as exceptions from that call.
			if ( fResult==false )
			{
				MarketServerException ex = new MarketServerException("MarketServerAPI:Start:MarketServices:Please check configuration", MTProtocol.MS_STS_CONFIGERROR); 
				throw ex;
			}

			// now finish off the providers...
			// routing/masterdata etc...
			m_ProviderManager.Start();

			// set status to signal end of init
			m_fInitialised			= true;
		}

		//======================================================================
		//	Stop()
		//======================================================================        
		public void Stop()
		{
			// This early return makes a second Stop, or a Stop before Start, do nothing; the
			// finalizer relies on it.
			if (m_fInitialised == false)
				return;

			log.System("Stopping market server subscriber api");

			// Unhooked first, so session-reject handling does not call into providers while they
			// are being stopped.
			if(this.m_MySystemEventDelegate != null)
			{
				MarketServerCore.OnSystemEvent -= m_MySystemEventDelegate;
			}

			// The thread was already joined in Start, so this Join returns at once. Clearing the
			// field lets a later Start create a new thread.
			if (m_MainThread != null)
			{
				log.Info("Shutting down Main Thread...");
				m_MainThread.Join();
				m_MainThread = null;
			}

			log.Info("Shutting down ProviderManager...");
			if (m_ProviderManager != null)
			{
				m_ProviderManager.Stop();
			}

			log.Info("Destroying MarketServices...");
			// Passing false stops the services without raising an unavailable status for each of
			// them.
			DestroyMarketServices(false);

			log.Info("Shutting down MarketServer Core...");
			// The core stops last, after providers and services that may still use it.
			MarketServerCore.Stop();

			m_fInitialised = false;
		}

		//======================================================================
		//	PollEvents()
		//======================================================================        
		public bool PollMarketServiceEvents()
		{
			// Polls each filled slot in order and ORs the results, so the method returns true if
			// any service processed events, and false when there are no services.
			bool fEventsProcessed = false;

			for (int i = 0; i < m_uStaticMarketServiceCount; i++)
			{
				MarketService ms = m_MarketServices[i];
				fEventsProcessed |= ms.PollEvents();
			}

			return fEventsProcessed;
		}
		#endregion

		#region MarketServices

		//======================================================================
		//	CreateMarketService()
		//======================================================================
		protected virtual MarketService CreateMarketService(enumServiceType msType, uint uServiceID, string strServiceName, MarketServerParameterSet operatingParmaters, bool fCacheActive )
		{
			// Virtual factory hook, so a subclass can return a derived MarketService. It hands
			// over the current m_EventMode and the cache flag.
			return new MarketService(this, msType, uServiceID, strServiceName, operatingParmaters, m_EventMode, fCacheActive);
		}

		//======================================================================
		//	CreateMarketServices()
		//======================================================================
		protected bool CreateMarketServices()
		{
			// Builds one service per MarketService element in document order and routes it, or
			// throws on the first invalid definition.
			bool fResult=false;

			// Get MarketService configuration elements
			XmlNodeList servicelist = m_Config.LocateList("//MarketServerConfig//MarketServerSubscriber/MarketServices/MarketService");

			// Reset so that filling starts at slot 0.
			m_uStaticMarketServiceCount = 0;

			foreach ( XmlElement marketservice in servicelist )
			{
				// The ID is count+1, so the third element gets ID 3 and goes into slot 2. The
				// duplicate-name check inside only sees services stored before this one, because
				// the count is not yet incremented.
				MarketService newMarketService = CreateMarketService(m_uStaticMarketServiceCount+1, m_Config, marketservice );
				// Stored before routing. If routing throws, the count is never incremented, so
				// this slot is not counted.
				m_MarketServices[m_uStaticMarketServiceCount] = newMarketService;

				//Get their ProviderService elements. Those define the routing of the ProviderService to another
				XmlNodeList nodelistProviderService = marketservice.SelectNodes("ProviderService");

				// Setup Routing of the Master to the Slave
				fResult = SetupServiceRouting(newMarketService, nodelistProviderService);
				if (fResult==false)
				{
					MarketServerException ex = new MarketServerException("MarketService [" + newMarketService.Name + "]: Invalid ProviderService. Check configuration", MTProtocol.MS_STS_CONFIGERROR); 
					throw ex;
				}

				// Incremented last, so the count covers only services that are both created and
				// routed.
				m_uStaticMarketServiceCount++;
			}

			return true;
		}

		//======================================================================
		//	DestroyMarketServices()
		//======================================================================
		private void DestroyMarketServices(bool fGenerateEvent)
		{
			// Any exception is caught and logged. It ends the loop, and the later slots and the
			// count are left as they were.
			try
			{
				for (int i = 0; i < m_uStaticMarketServiceCount; i++)
				{
					MarketService ms = m_MarketServices[i];

					if (ms != null)
					{
						if (fGenerateEvent)
						{
							// generate an unavailable event for this service
							ms.ProcessServiceStatus(false, false);
						}

						ms.Stop();
					}
					// The slot is cleared even when it already held null.
					m_MarketServices[i] = null;
				}
				m_uStaticMarketServiceCount = 0;
			}
			catch (Exception exc)
			{
				log.Error( "FATAL: While destroying MarketService: " + exc.Message, exc);
			}
		}

		//======================================================================
		//	SetupServiceRouting()
		//======================================================================

		private bool SetupServiceRouting(MarketService ms, XmlNodeList nodelistProviderServices)
		{
			// now try and fix up the publishers for this service...
			foreach ( XmlElement node in nodelistProviderServices )
			{
				// The element text names a provider service known to the ProviderManager.
				string strProviderService = node.InnerText;

				// locate publisher service by name...
				ProviderService pubsvc = m_ProviderManager.LocateProviderService(strProviderService);
				// Unknown names are logged and skipped, so routing never fails and the method
				// returns true in every case.
				if (pubsvc != null)
				{
					// Add master service
					ms.MSDataServicePublisher.SubscribePublisherService(pubsvc);

					// Add slave service
					pubsvc.AddSubscriberService(ms.MSDataServicePublisher);

				}
				else
				{
					log.Error( "MarketService : " + ms.Name + " : could not find ProviderService : " + strProviderService );
				}
			}
			// calculate cache priorities
			ms.MSDataServicePublisher.CalcPublisherAvailability();
			ms.MSDataServicePublisher.DumpRelations(ms.MSDataServicePublisher);


			return true;
		}


		//======================================================================
		//	StaticMarketService()
		//======================================================================
		public MarketService StaticMarketService( uint idx)
		{
			// For a uint, idx>=0 is always true; the upper bound limits results to filled slots.
			// The index is zero-based, unlike a service ID.
			if ((idx>=0)&&(idx<m_uStaticMarketServiceCount))
				return m_MarketServices[idx];
			else
				return null;
		}

		//======================================================================
		//	CreateMarketService()
		//======================================================================
		protected virtual MarketService CreateMarketService(uint uServiceID, MarketServerConfig msConfig, XmlElement xmlMarketServiceConfig)
		{
			// Reads the name, balancemode, rebalance and type attributes from one MarketService
			// element, builds the parameter set, and creates the service through the virtual
			// factory.
			string strServiceName;
			enumServiceType msType;

			// Defaults that apply when an attribute is absent: failover balancing and no
			// rebalancing.
			DataPublisher.enumBalanceMode ePublisherBalanceMode				= DataPublisher.enumBalanceMode.BALANCEMODE_FAILOVER;
			bool fPublisherRebalanceServiceLevel							= false;

			XmlNode namenode = xmlMarketServiceConfig.Attributes.GetNamedItem("name");
			if (namenode == null)
				throw new MarketServerException("MarketService: Name not specified. Check configuration", MTProtocol.MS_STS_CONFIGERROR); ;

			// get service name
			strServiceName = namenode.Value;
			log.Info( "Loading configuration for MarketService [" + strServiceName + "].");

			// get the balance mode
			XmlNode balancemode = xmlMarketServiceConfig.Attributes.GetNamedItem("balancemode");
			if (balancemode != null)
			{
				// Matching is case-insensitive because of ToUpper. LOADBALANCE maps to round robin
				// and ROUTER to single-service round robin; any other value falls back to failover
				// without a warning.
				if (balancemode.Value.ToUpper() == "FAILOVER")
				{
					ePublisherBalanceMode = DataPublisher.enumBalanceMode.BALANCEMODE_FAILOVER;
				}
				else if (balancemode.Value.ToUpper() == "LOADBALANCE")
				{
					ePublisherBalanceMode = DataPublisher.enumBalanceMode.BALANCEMODE_ROUNDROBIN;
				}
				else if (balancemode.Value.ToUpper() == "ROUTER")
				{
					ePublisherBalanceMode = DataPublisher.enumBalanceMode.BALANCEMODE_ROUND_ROBIN_SINGE_SERVICE;
				}
				else
				{
					ePublisherBalanceMode = DataPublisher.enumBalanceMode.BALANCEMODE_FAILOVER;
				}
			}
			log.Info( "Set BalanceMode  to [" +ePublisherBalanceMode.ToString() + "]");

			// get the rebalance mode
			XmlNode rebalancemode = xmlMarketServiceConfig.Attributes.GetNamedItem("rebalance");
			if (rebalancemode != null)
			{
				// Only "true", in any letter case, enables rebalancing; every other value disables
				// it.
				if (rebalancemode.Value.ToUpper()== "TRUE")
				{
					fPublisherRebalanceServiceLevel = true;
				}
				else
				{
					fPublisherRebalanceServiceLevel = false;
				}
			}
			// The check that follows compares names case-insensitively against services already
			// stored, so "Prices" and "PRICES" count as multiple definitions.
			log.Info( "Set rebalance to [" + fPublisherRebalanceServiceLevel.ToString() + "]");

			// check to see if already exists
			if (MarketServiceByName(strServiceName) != null)
				throw new MarketServerException("MarketService: [" + strServiceName + "] Multiple Definitions. Check configuration", MTProtocol.MS_STS_CONFIGERROR);

			// get service type
			XmlNode typenode = xmlMarketServiceConfig.Attributes.GetNamedItem("type");
			if (typenode == null)
				throw new MarketServerException("MarketService: Type incorrectly specified for [" + strServiceName + "]. Check configuration", MTProtocol.MS_STS_CONFIGERROR);

			// Upper-cased so that "price" matches PRICE. Types that match no case still produce a
			// service, of type SVC_UNDEFINED, after a warning.
			string strType = typenode.Value.ToUpper();
			switch (strType)
			{
				case MARKETSERVER_SERVICE_TYPE_EXCHANGE:	msType = enumServiceType.SVC_EXCHANGE;			break;
				case MARKETSERVER_SERVICE_TYPE_PRICE:		msType = enumServiceType.SVC_PRICE;				break;
				case MARKETSERVER_SERVICE_TYPE_PDL:			msType = enumServiceType.SVC_PDL;				break;
				case MARKETSERVER_SERVICE_TYPE_NEWS:		msType = enumServiceType.SVC_NEWS;				break;
				case MARKETSERVER_SERVICE_TYPE_CONFIG:		msType = enumServiceType.SVC_CONFIG;			break;
				case MARKETSERVER_SERVICE_TYPE_CONTRIB:		msType = enumServiceType.SVC_CONTRIB;			break;
				case MARKETSERVER_SERVICE_TYPE_CLIENTNOTIFY:msType = enumServiceType.SVC_CLIENT_NOTIFY;		break;
				case MARKETSERVER_SERVICE_TYPE_SYMBOLSEARCH:msType = enumServiceType.SymbolSearch;		break;
				default:
					log.Warn("MarketService [" + strServiceName + "] has undefined service type : " + strType);
					msType = enumServiceType.SVC_UNDEFINED;
					break;
			}

			// Params
			MarketServerParameterSet operatingParmaters=new MarketServerParameterSet(msConfig, xmlMarketServiceConfig); 

			MarketService msNew;
			// Goes through the virtual overload, so a subclass override applies; m_fCacheActive
			// comes from the public Start.
			msNew = CreateMarketService(msType, uServiceID, strServiceName, operatingParmaters, m_fCacheActive);

			// Set the publisher balance mode
			msNew.BalanceMode = ePublisherBalanceMode;
			// Balance and rebalance settings are applied after construction rather than passed to
			// the factory.
			msNew.Rebalance = fPublisherRebalanceServiceLevel;

			// we are done...
			return msNew;
		}


		//======================================================================
		//	UpdateServiceStatus()
		//======================================================================
		public bool UpdateServiceStatus(MarketServiceStatus msServiceStatus)
		{
			// Service IDs are one-based, so ID 3 maps to slot 2. The log below uses the service's
			// own Available flag, not the status that was passed in.
			uint idx					= msServiceStatus.ServiceID-1;
			MarketService ms			= m_MarketServices[idx];

			if (ms==null)
				return false;

			if (ms.Available)
			{
				log.Info( "MarketService : " + ms.Name + " : Service Status  : available " );
			}
			else
			{
				log.Info( "MarketService : " + ms.Name + " : Service Status  : unavailable " );
			}

			// do we have a handler???
			if (OnServiceStatusChange!=null)
			{
				// The handler runs synchronously on the caller's thread with the status wrapped in
				// event args.
				MarketSvcStatusEventArgs e = new MarketSvcStatusEventArgs(msServiceStatus);
				OnServiceStatusChange(ms, e);
			}

			// Returns true whenever the slot holds a service, whether or not a handler is
			// attached.
			return true;
		}


		//======================================================================
		//	MarketServiceByName()
		//======================================================================
		public MarketService MarketServiceByName( string strServiceName )
		{
			// Compares names case-insensitively by upper-casing both sides, returns the first
			// match in slot order, and returns null when nothing matches.
			for (int i = 0; i < m_uStaticMarketServiceCount; i++)
			{
                MarketService ms = m_MarketServices[i];

				if ( ms.ServiceName.ToUpper().CompareTo( strServiceName.ToUpper() ) == 0 )
					return m_MarketServices[i];
			}

			return null;
		}
		//======================================================================
		//	MarketServiceByServiceID()
		//======================================================================
		public MarketService MarketServiceByServiceID( uint uServiceID )
		{
			try
			{
				// The ID is one-based. For ID 0, the uint subtraction wraps to uint.MaxValue, and
				// any out-of-range index throws; that exception is swallowed and null is returned.
				MarketService ms = this.m_MarketServices[uServiceID - 1];

				return ms;
			}
			catch (Exception )
			{
			}

			return null;

		}

		//======================================================================
		//	MarketServiceByIDX()
		//======================================================================
		public MarketService MarketServiceByIDX( uint uServiceID )
		{
			try
			{
				// The index is zero-based and is not checked against the count, so an unused slot
				// gives back null.
				MarketService ms = this.m_MarketServices[uServiceID];

				return ms;
			}
			catch (Exception)
			{
			}

			return null;

		}

		//======================================================================
		//	MarketServiceCount
		//======================================================================
		public uint MarketServiceCount
		{
			get { return m_uStaticMarketServiceCount; }
		}

		#endregion

		#region UserReporting

		/// <summary>
		/// Builds a contribution request whose header carries the message type, the object name,
		/// the service ID and the request type. The body holds a single dataset with field 1 set to
		/// the report XML.
		/// </summary>
		private MarketTalk BuildContribRequest(string strRequest, uint uServiceID, UsageReport _ur, bool _CommitNonCommittedOnly)
		{
			log.Debug("MarketServerPublisher:Contribute Usage Report : " + strRequest ) ;
			MarketTalkBuilder mtBuilder = new MarketTalkBuilder();
			mtBuilder.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, MTProtocol.VMT_MSG_CONTRIB_REQUEST );
			mtBuilder.AddField(MTProtocol.VMT_FID_OBJECTNAME, strRequest);
			mtBuilder.AddField(MTProtocol.VMT_FID_SERVICEID, uServiceID.ToString());
			mtBuilder.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, 'R');

			//Build body
			mtBuilder.StartBody();

			FastFieldDataSet dataset = new FastFieldDataSet();
			dataset.Permission = new galsatoSelectorPermission("0");

			// The flag decides what DumpAsXML includes in the XML.
			dataset.AddField(1, _ur.DumpAsXML(_CommitNonCommittedOnly));

			mtBuilder.AddBodyDataSet(dataset);

			mtBuilder.EndMessage();
			return new MarketTalk(mtBuilder);
		}

		/// <summary>
		/// Initialize Usage reporting
		/// </summary>
		/// <returns>success</returns>
		private bool InitialiseUsageReporting()
		{
			// Returns true when usage reporting is not permissioned, since that is not an error.
			// It returns false only when the config service is missing or setup throws.
			if(MarketServerCore.PermissioningSystem == null ||
				MarketServerCore.PermissioningSystem.IsFunctionPermissioned(FUNCTION_SELECTOR_USAGEREPORTING) != enumPermissionState.PERMISSION_ALLOWED)
			{
				log.Debug("Usage Reporting not enabled (by entitlement)");
				return true;
			}

			try
			{
				log.Debug("Usage Reporting enabled (by permissioning).");
				if(m_MyUsageReport == null)
				{
					// The report is created only once; the config service lookup happens only
					// together with that first creation.
					m_MyUsageReport = new UsageReport(UsageReport.enumUsageReportType.SUBSCRIBER, MarketServerCore.Credentials.User, "MSAPI." + MarketServerCore.Credentials.User, "NotDefined", "MMF");

					// When the lookup fails, the report object stays, so the Generate methods keep
					// adding events, but no timer is started to send them.
					m_MyConfigService	= MarketServiceByName("galsatoConfig");

					if(m_MyConfigService == null)
					{
						log.System("Usage Reporting Permissioned but DISABLED : Config service could not be located");
						return false;
					}
				}

				m_UsageReportManager = new System.Timers.Timer();
				// 10000 ms gives a tick every 10 seconds. Elapsed runs on a thread-pool thread,
				// alongside callers of the Generate methods.
				m_UsageReportManager.Interval = 10000;
				m_UsageReportManager.Elapsed+=new System.Timers.ElapsedEventHandler(OnUsageReportManager);
				m_UsageReportManager.Start();
				return true;
			}
			catch(Exception ex)
			{
				log.Error("InitializeUsageReporting(): Failed to initialize: " + ex.Message, ex);
				return false;
			}
		}

		public UsageReport GetUsageReport() { return m_MyUsageReport;	}

		/// <summary>
		/// Returns false when usage reporting has not been set up.
		/// </summary>
		public bool GenerateSelectorUsageEvent(string _strSelector, string _strQuality)
		{
			if(m_MyUsageReport != null)
			{
				UsageEvent e = new UsageEvent();
				e.CreateSelectorUsageEvent(_strSelector, _strQuality);

				m_MyUsageReport.AddEvent(e);
				return true;
			}

			return false;
		}

		public bool GenerateSelectorUsageEvent(MarketTalk _mtUpdate)
		{
			if(m_MyUsageReport == null)
			{
				return false;
			}

			// A single-selector permission records one event. Otherwise, one event is recorded for
			// each selector in the list, all with the same quality.
			if(_mtUpdate.Permission.Type == PermissionType.SELECTOR)
			{
				UsageEvent e = new UsageEvent();
				e.CreateSelectorUsageEvent(_mtUpdate.Permission.Selector.ToString(), _mtUpdate.Permission.Quality.ToString());
				m_MyUsageReport.AddEvent(e);
			}
			else foreach(string sSel in _mtUpdate.Permission.SelectorList)
				{
					galsatoPermission per = new galsatoPermission(sSel, _mtUpdate.Permission.Quality);

					UsageEvent e = new UsageEvent();
					e.CreateSelectorUsageEvent(sSel, _mtUpdate.Permission.Quality.ToString());
					m_MyUsageReport.AddEvent(e);
				}
			return true;
		}

		public bool GenerateStatisticUsageEvent(string _strName, string _strValue)
		{
			if(m_MyUsageReport != null)
			{
				UsageEvent e = new UsageEvent();
				// Records a named statistic value as a usage event; it returns false when no
				// report exists.
				e.CreateStatisticUserEvent(_strName, _strValue);

				m_MyUsageReport.AddEvent(e);
				return true;
			}
			return false;
		}

		/// <summary>
		/// On a day change, the tick commits, resets and records the new day, then returns. On the
		/// other ticks it commits only when non-committed events exist. For example, a last tick on
		/// day 120 and a next tick on day 121 lead to a commit, then MidnightReset, then
		/// m_nCurrentDay becomes 121.
		/// </summary>
		private void OnUsageReportManager(object sender, System.Timers.ElapsedEventArgs e)
		{
			if(m_MyUsageReport == null)
				return;


			//
			// Detect Change of Day
			if(m_nCurrentDay != DateTime.Now.DayOfYear)
			{
				// NEW DAY ?

				// commit all - just to make sure
				CommitUsageReport(true);

				// force the midnight reset
				m_MyUsageReport.MidnightReset();

				// remember the new day
				m_nCurrentDay = DateTime.Now.DayOfYear;
				return;
			}

			// Both calls below pass true, so only non-committed events are dumped.
			int nNCCount = m_MyUsageReport.NonCommittedCount();

			if(nNCCount > 0)
			{
				CommitUsageReport(true);
			}

		}

		/// <summary>
		/// Returns false when there is no report or the config service is unavailable. It returns
		/// true when there is nothing to send, and also after any send attempt.
		/// </summary>
		private bool CommitUsageReport(bool _CommitNonCommittedOnly)
		{

			// no usage reporting
			if(m_MyUsageReport == null)
				return false;

			// nothing to report
			if(m_MyUsageReport.EventCount == 0)
				return true;

			// No Service to send to
			if(m_MyConfigService.Available == false)
				return false;

			log.Debug("galsatoMarketServer:API: Commit usage report : " + m_MyUsageReport.EventCount.ToString() + " events. CommitNonCommittedOnly : " + _CommitNonCommittedOnly.ToString());
			// The status is set to COMMITTED before the request is sent.
			m_MyUsageReport.Status = UsageReport.enumUsageReportStatus.COMMITTED;

			// The object name is a fixed prefix plus the report's UniqueKey. The Release below
			// builds the same name so that it refers to this request.
			MarketTalk mtContrib = BuildContribRequest("VWDSTAT\\CONTRIBUSAGE\\" + m_MyUsageReport.UniqueKey, (uint)m_MyConfigService.m_uServiceID, m_MyUsageReport, _CommitNonCommittedOnly);

			if(m_MyConfigService.Available)
			{
				// reset status
				try
				{
					m_MyConfigService.Request(mtContrib);
					m_MyUsageReport.SetCommittedStatus(true);
				}
				catch(MarketServerException we)
				{
					log.Error("galsatoMarketServer:API: Failed to commit usage report  : " + we.Message, we);
					// When the same one-shot request is still outstanding, the report is marked
					// not committed and that request is released, so the next tick can send again.
					if(we.ErrorCode == MTProtocol.MS_STS_ALREADYREQUESTED)
					{
						m_MyUsageReport.SetCommittedStatus(false);
						// release the request to allow next timer callback to commit the data
						MarketServerRequestID rid = new MarketServerRequestID();
						rid.Request = "VWDSTAT\\CONTRIBUSAGE\\" + m_MyUsageReport.UniqueKey;
						rid.DataRequestType = enumDataRequestType.ONESHOTRID;
						m_MyConfigService.Release(rid);
					}
				}
				catch(Exception e)
				{
					log.Error("galsatoMarketServer:API: Failed to commit usage report  : " + e.Message, e);
					// Any other failure only resets the committed status.
					m_MyUsageReport.SetCommittedStatus(false);
				}
			}
			return true;
		}

		#endregion

		#region SystemEvents

		////-----------------------System Event Handler-----------------------------------
		private void MarketServerCore_OnSystemEvent(SystemEvent se)
		{
			// Only session rejection is handled; other event types are ignored. Exceptions are
			// caught here so they do not pass back into the core's event raiser.
			if (se.EventType == SystemEvent._SystemEventType.SYSTEM_EVT_SESSIONREJECT)
			{
				try
				{
					log.Debug("SystemEvent:SessionReject:ForceOffline Start Processing");
					log.Warn("===============================================================================");
					log.Warn("SystemEvent: Session rejected - will force to go offline!");
					log.Warn("===============================================================================");
					log.System("Session rejected - will force to go offline!");
					
					PrecisionTimer pt = new PrecisionTimer(); 
					pt.Start();
						// The forced offline call is timed with a PrecisionTimer for the debug log
						// below.
						m_ProviderManager.ForceOffline();
					pt.Stop();
					
					log.Debug("ForceOffline took " + pt.DurationMs + "ms.");
				}
				catch (Exception exc)
				{
					log.Error("Exception while going offline: " + exc.Message, exc);
				}
			}
		}

		public void ReestablishSession()
		{
			// Reverses a forced offline; the reestablish admin command calls this as well.
			m_ProviderManager.ForceOnline();
		}
		#endregion

		#region AdminCommands

		/// <summary>
		/// Registers status commands under "sub" and session commands under "marketserver.core",
		/// then adds commands for each service and for the provider manager. It reads the service
		/// array and m_ProviderManager, so it must run after InitialiseSystem.
		/// </summary>
		private void SetupAdminCommands()
		{
			CommandHandler handler;
			AdminCommandDefinition def;

			// status
			handler = new CommandHandler(OnAdminCommand_Status);
			def = new AdminCommandDefinition("sub", "status", "Show Subscriber API status", handler);
			MarketServerCore.Admin.RegisterCommand(def);

			// status.xml
			handler = new CommandHandler(OnAdminCommand_StatusXML);
			def = new AdminCommandDefinition("sub", "status.xml", "Show Subscriber API status", "subscriberstatus", handler);
			MarketServerCore.Admin.RegisterCommand(def);

			// re-establish session
			handler = new CommandHandler(OnAdminCommand_ReestablishSession);
			def = new AdminCommandDefinition("marketserver.core", "reestablish", "reestablish an offline session", handler);
			MarketServerCore.Admin.RegisterCommand(def);

			// force session offline
			handler = new CommandHandler(OnAdminCommand_ForceOffline);
			def = new AdminCommandDefinition("marketserver.core", "forceoffline", "force a session offline", handler);
			MarketServerCore.Admin.RegisterCommand(def);

			for (int i = 0; i < m_uStaticMarketServiceCount; i++)
			{
                MarketService ms = m_MarketServices[i];

				ms.SetupAdminCommands("sub");
			}

			// now setup the provider manager specific stuff...
			m_ProviderManager.SetupAdminCommands("sub");
		}


		private string OnAdminCommand_GarbageCollection(AdminCommand cmd)
		{
			StringBuilder writer		= new StringBuilder(8096);

			// show memory beforehand
			Int64 MemBefore = GC.GetTotalMemory(false);
			writer.AppendFormat("Memory heap before gc : {0} bytes \n", MemBefore.ToString() );

			// now collect
			Int64 MemAfter;
			PrecisionTimer pt = new PrecisionTimer();

			pt.Start();
			GC.Collect();
			pt.Stop();

			// anf after..
			MemAfter = GC.GetTotalMemory(false);
			writer.AppendFormat("Memory heap after gc : {0} bytes \n", MemAfter.ToString());
			writer.AppendFormat("Memory Released  by gc : {0} bytes \n", (MemBefore - MemAfter).ToString());
			writer.Append("Garbage Collection Completed : duration : " + pt.Duration * 1000 + " ms, released " + (MemBefore - MemAfter).ToString());

			return writer.ToString();
		}


		/// <summary>
		/// Plain-text status: version, start time, service count, then a short status line from
		/// each non-null service.
		/// </summary>
		private string OnAdminCommand_Status(AdminCommand cmd)
		{
			StringBuilder sb=new StringBuilder(8096);
			sb.Append(MarketServerVersion.VersionString + ".\n");
			sb.Append("Initialised " + m_timedateStarted.ToLongDateString() + " " + m_timedateStarted.ToLongTimeString()  + "\n");

			sb.Append("MarketServices Count[" + m_uStaticMarketServiceCount.ToString() + "].\n\n");
			for (int i = 0; i < m_uStaticMarketServiceCount; i++)
			{
                MarketService ms = m_MarketServices[i];

				if (ms != null)
				{
					sb.Append(ms.BuildShortStatus());
				}
			}

			return sb.ToString();
		}

		public string OnAdminCommand_ReestablishSession(AdminCommand cmd)
		{
			ReestablishSession();
			return "Establish Session....";
		}

		public string OnAdminCommand_ForceOffline(AdminCommand cmd)
		{
			m_ProviderManager.ForceOffline();
			return "Forcing offline....";
		}

		public string OnAdminCommand_StatusXML(AdminCommand cmd)
		{
			StringBuilder sb=new StringBuilder(8096);

			// The provider manager's XML is appended after the closing marketservices tag, inside
			// the root element.
			sb.Append("<subscriberstatus>");

			sb.AppendFormat("<version>{0}</version>\n", MarketServerVersion.VersionString);
            sb.AppendFormat("<initialised>{0}</initialised>\n", m_timedateStarted.ToShortDateString() + " " + m_timedateStarted.ToLongTimeString());
            sb.AppendFormat("<marketservices count = \"{0}\">", m_uStaticMarketServiceCount.ToString()); 
			
			for (int i = 0; i < m_uStaticMarketServiceCount; i++)
			{
                MarketService ms = m_MarketServices[i];

				if (ms != null)
				{
					sb.Append(ms.BuildStatusXML());
				}
			}
			sb.Append("</marketservices>");

			sb.Append(m_ProviderManager.OnAdminCommand_StatusXML(cmd));

			sb.Append("</subscriberstatus>");

			return sb.ToString();
		}

		#endregion

		public void SetOnline()
		{
			// Passes straight through to the provider manager; it must only be called once Start
			// has created it.
			m_ProviderManager.SetOnline();
		}

		//======================================================================
		//	ClientAppVerison
		//======================================================================        
		public static string ClientAppVersion
		{
			get { return m_strClientAppVersion; }
		}

		//======================================================================
		//	ClientApplication
		//======================================================================        
		public static string ClientApplication
		{
			get { return m_strClientApp; }
		}

		//======================================================================
		//	ClientAppID
		//======================================================================        
		public static string ClientAppID
		{
			get { return m_strAppID; }
		}


		//======================================================================
		//	ThreadingModel
		//======================================================================        
		public static enumThreadingModel ThreadingModel
		{
			// Static, so setting it affects every instance, and it only takes effect for a Start
			// that comes afterwards.
			get { return m_ThreadingModel; }
			set { m_ThreadingModel = value;}
		}

		//======================================================================
		//  EventMode
		//======================================================================
		public enumEventMode EventMode
		{
			get { return m_EventMode; }
			set { m_EventMode = value; }
		}
		//======================================================================
		//	SingleSessionMode
		//======================================================================        
		public bool SingleSessionModeEnabled
		{
			// InitialiseSystem recomputes this during Start, so a value set earlier is
			// overwritten.
			get { return m_fSingleSessionInUse; }
			set { m_fSingleSessionInUse = value; }
		}

		//======================================================================
		//	SingleSessionAccepted
		//======================================================================        
		public bool SingleSessionAccepted
		{
			get { return m_fSingleSessionAccepted; }
			set { m_fSingleSessionAccepted = value; }
		}

		//======================================================================
		//	Credentials Accessor
		//======================================================================        
		public MarketServerCredentials Credentials
		{
			get { return m_Credentials; }
		}

		//======================================================================
		//	Config Accessor
		//======================================================================        
		public MarketServerConfig Config
		{
			get { return m_Config; }
		}

		//======================================================================
		//	EchoMarketServerConfigToTraceLog
		//======================================================================        
		private void EchoMarketServerConfigToTraceLog()
		{
			// m_Config must already be set; InitialiseSystem calls this first.
			m_Config.EchoConfigToTraceLog();
		}


		public ProviderManager MyProvider
		{
			// Null until InitialiseSystem has run.
			get { return m_ProviderManager; }
		}

		//======================================================================
		//	UserProvider
		//======================================================================        

		public IMarketServerProvider UserProvider
		{
			get { return m_UserProvider; }
			set { m_UserProvider = value; }
		}

		//======================================================================
		//	CheckSerial
		//======================================================================        

		public bool CheckSerial
		{
			get { return m_fCheckSerial; }
			set { m_fCheckSerial = value; }
		}

		//======================================================================
		//	StaticMarkets Count Map
		//======================================================================        

		public uint StaticMarketServiceCount
		{
			// The setter changes the bound used by every loop over m_MarketServices and by
			// StaticMarketService.
			get { return m_uStaticMarketServiceCount; }
			set { m_uStaticMarketServiceCount = value; }
		}

	}
}
