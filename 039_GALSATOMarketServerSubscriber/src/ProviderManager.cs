/*
 * Keeps the API, configuration and credentials passed to Initialise, together with the providers
 * in configuration order. Calls must come in this order: Initialise creates and starts the
 * providers, Start notifies them and starts a timer, and Stop disposes the timer before stopping
 * each provider. The provider list is read both from timer threads and from the threads that call
 * the online, offline and admin methods, so it is filled only by Initialise.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Subscriber
{
	/// <summary>
	/// Creates the providers named by the Provider elements of the configuration
	/// (SubscriberConfig.CONFIG_XPATH_PROVIDERS), starts them so that their provider services
	/// exist before MarketServerAPI routes its market services to them, and hands the API's calls
	/// (online, offline, stop, admin status) on to every provider.
	/// The type attribute picks the class: MarketServer, TELDETRA, Extern or User. Once started,
	/// it lets every provider manage its connection each second (ManageProvider: a provider that
	/// is down connects again when its retry interval has passed).
	/// </summary>
	public class ProviderManager
	{
		private ILog log = LoggerFactory.GetLogger("ProviderManager");

		private MarketServerAPI m_MarketServerAPI = null;
		private MarketServerConfig m_Config = null;
		private MarketServerCredentials m_Credentials = null;
		private IMarketServerProvider m_UserProvider = null;
		private ArrayList m_Providers = new ArrayList();
		private System.Threading.Timer m_ManageTimer = null;

		public ProviderManager()
		{
		}

		public MarketServerAPI MarketServerAPI
		{
			get { return m_MarketServerAPI; }
		}

		public IMarketServerProvider UserProvider
		{
			get { return m_UserProvider; }
			set { m_UserProvider = value; }
		}

		public ArrayList Providers
		{
			get { return m_Providers; }
		}

		public bool Initialise(MarketServerAPI api, MarketServerConfig msConfig, MarketServerCredentials msCredentials)
		{
			m_MarketServerAPI = api;
			m_Config = msConfig;
			m_Credentials = msCredentials;

			// Without a providers list the whole setup fails; a list with no elements returns true
			// with no providers.
			XmlNodeList providerList = msConfig.LocateList(SubscriberConfig.CONFIG_XPATH_PROVIDERS);
			if (providerList == null)
				return false;

			uint uProviderID = 1;
			// Every node the XPath yields must be an element, or the cast in foreach throws
			// InvalidCastException.
			foreach (XmlElement xmlProvider in providerList)
			{
				string strName = xmlProvider.GetAttribute("name");
				// The type is upper-cased, so "Teldetra" and "teldetra" both pick
				// TELDETRAProvider. A missing type attribute reads as "" and falls to the default
				// error case.
				string strType = xmlProvider.GetAttribute("type").ToUpper();
				// A missing name attribute also reads as "" and stops the setup.
				if (strName == "")
				{
					log.Error("Provider without name. Check configuration");
					return false;
				}

				MarketServerParameterSet msParameterSet = new MarketServerParameterSet(msConfig, xmlProvider);
				Provider provider = null;
				switch (strType)
				{
					case "MARKETSERVER":
						provider = new MarketServerProvider(this, strName, uProviderID, msConfig, msParameterSet);
						break;
					case "TELDETRA":
						provider = new TELDETRAProvider(this, strName, uProviderID, msConfig, msParameterSet);
						break;
					case "EXTERN":
						provider = new MarketServerExternProvider(this, strName, uProviderID, msConfig, msParameterSet);
						break;
					case "USER":
						MarketServerUserProvider userProvider = new MarketServerUserProvider(this, strName, uProviderID, msConfig, msParameterSet);
						// The plugin must be set through UserProvider before Initialise runs;
						// otherwise the user provider starts without it.
						if (m_UserProvider != null)
							userProvider.SetupPlugin(m_UserProvider);
						provider = userProvider;
						break;
					default:
						log.Error("Provider [" + strName + "] has undefined type : " + strType + ". Check configuration");
						return false;
				}
				// Providers are numbered 1, 2, 3 and so on in configuration order, and the number
				// becomes the service ID passed to each constructor.
				uProviderID++;

				// The provider is added before Start, so after a failed start it stays in
				// m_Providers, along with the providers already started before it.
				m_Providers.Add(provider);
				if (!provider.Start(xmlProvider, msCredentials))
				{
					log.Error("Provider [" + strName + "] failed to start");
					return false;
				}
			}
			return true;
		}

		public bool Start()
		{
			foreach (Provider p in m_Providers)
			{
				p.OnMarketServerInitialised();
			}
			// The first tick comes after one second and then one every second. Ticks run on
			// thread-pool threads and can overlap when ManageProviders takes longer than a second.
			m_ManageTimer = new System.Threading.Timer(o => ManageProviders(), null, 1000, 1000);
			return true;
		}

		private void ManageProviders()
		{
			foreach (Provider p in m_Providers)
			{
				// Each provider's exception is logged and the loop goes on, so one failing
				// connection does not keep the others from being managed. An exception escaping a
				// timer callback would end the process.
				try
				{
					p.ManageProvider();
				}
				catch (Exception e)
				{
					log.Error("Provider [" + p.Name + "] failed to manage its connection: " + e.Message, e);
				}
			}
		}

		public bool Stop()
		{
			if (m_ManageTimer != null)
			{
				// Dispose does not wait for a tick that is already running, so ManageProvider can
				// still be running while the providers are stopped below.
				m_ManageTimer.Dispose();
				m_ManageTimer = null;
			}
			foreach (Provider p in m_Providers)
			{
				try
				{
					p.Stop();
				}
				catch (Exception e)
				{
					log.Error("Provider [" + p.Name + "] failed to stop: " + e.Message, e);
				}
			}
			return true;
		}

		public ProviderService LocateProviderService(string strName)
		{
			foreach (Provider p in m_Providers)
			{
				// The first match wins, searching providers in order and then each provider's
				// services in order.
				ProviderService ps = p.LocateProviderService(strName);
				if (ps != null)
					return ps;
			}
			return null;
		}

		public bool SetOnline()
		{
			foreach (Provider p in m_Providers)
			{
				// Unlike the timer's loop, this loop catches nothing, so an exception from one
				// provider ends it and reaches the caller.
				p.ManageProvider();
			}
			return true;
		}

		public bool ForceOffline()
		{
			foreach (Provider p in m_Providers)
			{
				p.ForceOffline();
			}
			return true;
		}

		public bool ForceOnline()
		{
			foreach (Provider p in m_Providers)
			{
				p.ForceOnline();
			}
			return true;
		}

		public void SetupAdminCommands(string strSuperComponent)
		{
			foreach (Provider p in m_Providers)
			{
				p.SetupAdminCommands(strSuperComponent);
			}
		}

		public string OnAdminCommand_StatusXML(AdminCommand cmd)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<providers>");
			foreach (Provider p in m_Providers)
			{
				sb.Append(p.OnAdminCommand_StatusXML(cmd));
			}
			sb.Append("</providers>");
			return sb.ToString();
		}
	}
}
