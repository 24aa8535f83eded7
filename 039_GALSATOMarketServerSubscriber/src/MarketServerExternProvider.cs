using System;
using System.Xml;
using System.Text;
using System.Runtime.Remoting;
using System.Collections;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Subscriber
{
	/// <summary>
	/// Plugin provider. 
	/// Allow plugin provider to be completely independant from market server
	/// The plugin provider implements the IMarketServerProvider interface
	/// The provider can load any assembly and type that implements this interface
	/// 
	/// </summary>
	public class MarketServerExternProvider : Provider, IMarketServerProviderContainer
	{
		//
		// XML tag names 
		//

		private const string MARKETSERVEREXTERNPROVIDER_XMLTAG_PLUGIN_ASSEMBLY_NAME = "PlugIn.Assembly";
		private const string MARKETSERVEREXTERNPROVIDER_XMLTAG_PLUGIN_TYPE_NAME		= "PlugIn.TypeName";
		private const bool	 MARKETSERVEREXTERNPROVIDER_DEFAULT_DIRECTAPI			= false;

		//
        private System.Text.Encoding encodingISO = System.Text.Encoding.GetEncoding("ISO-8859-15");
        private ILog log = LoggerFactory.GetLogger("MSExtern");

		private Hashtable					m_RequestList			= new Hashtable();
		private ProviderManager				m_ProviderManager		= null;
		private MarketServerConfig			m_Config				= null;
		private MarketServerCredentials		m_msCredentials			= null;
		private bool						m_fInitialised			= false;

		// Plugin
		private string						m_strPlugInAssemblyName	= "PlugInAssembly.dll";
		private string						m_strPlugInTypeName		= "GALSATO.MarketServer.Provider";
		private IMarketServerProvider		m_PlugInProvider		= null;

		// Statistics
		private int							m_in_msgs_last_second	= 0;
		private int							m_out_msgs_last_second	= 0;
		private int							m_in_msgs_this_second	= 0;
		private int							m_out_msgs_this_second	= 0;
		private int							m_in_msgs_total			= 0;
		private int							m_out_msgs_total		= 0;

        // --------------------------

        public MarketServerExternProvider(                                
				ProviderManager				pm,
				string						strProviderName,                                
				uint						usServiceID,
				MarketServerConfig			msConfig,
				MarketServerParameterSet	msParameterSet) : base(pm, strProviderName, usServiceID, msParameterSet)
		{
			m_Config				= msConfig;                                
			m_ProviderManager		= pm;


			//
			// Plugin DLL
			//


			// Name : plugin assembly
			m_strPlugInAssemblyName = msParameterSet.GetParameterAsStr(MARKETSERVEREXTERNPROVIDER_XMLTAG_PLUGIN_ASSEMBLY_NAME, "");
			// An empty value is the default passed above, so a missing PlugIn.Assembly entry fails
			// construction here rather than later when Start tries to load the plugin.
			if (m_strPlugInAssemblyName == "")
			{
				MarketServerException mse = new MarketServerException(
					"Provider [" + strProviderName + "]. Invalid PlugIn.Assembly Specified: Check configuration",
					-100);
				throw mse;
			}
				
			// Name : Type name
			m_strPlugInTypeName = msParameterSet.GetParameterAsStr(MARKETSERVEREXTERNPROVIDER_XMLTAG_PLUGIN_TYPE_NAME, "");
			// A missing PlugIn.TypeName is rejected the same way, so Start never reaches Activator
			// with an empty type name.
			if (m_strPlugInTypeName == "")
			{
				MarketServerException mse = new MarketServerException(
					"Provider [" + strProviderName + "]. Invalid PlugIn.TypeName Specified: Check configuration",
					-100);
				throw mse;
			}


			// StatusManager
			MarketServerCore.StatisticsManager.RegisterComponent(this);
		}


		public galsatoPermissioningSystem GetPermissioningSystem()
		{
			return MarketServerCore.PermissioningSystem;
		}

		public bool SetProviderOnline(string strMessage)
		{
			return SetOnline();
		}

		public bool SetProviderOffline(string strMessage)
		{
			return SetOffline();
		}		

		public bool SetProviderServiceStatus(uint usServiceID, string strMessage, bool fAvailable)
		{
			// This returns null for an unknown service ID, and the calls below do not check for
			// it, so the plugin must only report IDs it was given through CreateProviderService.
			MarketServerExternProviderService  msepSvc = LocateSubscriberServiceByServiceID(usServiceID);

			if (fAvailable)
			{
				msepSvc.SetOnline();
			}
			else
			{
				msepSvc.SetOffline();
			}

			return true;
		}

		public MarketServerExternProviderService LocateSubscriberServiceByServiceID(uint uServiceID)
		{
			foreach (IServiceSubscriber ss in this.ServiceSubscribers)
			{
				// The cast assumes every registered subscriber service is a
				// MarketServerExternProviderService; a subscriber of any other type throws
				// InvalidCastException here.
				if (((MarketServerExternProviderService)ss).ServiceID == uServiceID)
				{
					return ((MarketServerExternProviderService)ss);
				}
			}
			return null;
		}



		public bool PublishData(MarketTalk mt)
		{
            return ProcessDataResponseMessage(mt);
		}



        public bool PublishStatus(MarketTalk mt)
        {
            return ProcessStatusMessage(mt);
        }


		public bool Release()
		{
			return false;
		}


		public bool RegisterAdminCommand(AdminCommandDefinition acd)
		{
            return MarketServerCore.Admin.RegisterCommand(acd);
		}


		public MarketService GetMarketServiceByName(string strMarketServiceName)
		{
			for (uint i=0; i<m_ProviderManager.MarketServerAPI.MarketServiceCount; i++)
			{
				// Names are compared without regard to case. Each loop reads MarketServiceCount
				// and StaticMarketService again, so the count is fetched on every step.
				if (strMarketServiceName.ToUpper() == m_ProviderManager.MarketServerAPI.StaticMarketService(i).Name.ToUpper() )
				{
					return m_ProviderManager.MarketServerAPI.StaticMarketService((uint)i);
				}
			}
			return null;
		}




		private bool LoadPlugIn()
		{
			log.Info("MarketServerExternProvider Start: Loading Assembly " + m_strPlugInAssemblyName);

			try
			{
				// load the assembly
				System.Runtime.Remoting.ObjectHandle oh = Activator.CreateInstanceFrom(m_strPlugInAssemblyName, m_strPlugInTypeName);
				// The "as" cast yields null when the type loads but does not implement
				// IMarketServerProvider. No exception is thrown for that case, so Start fails
				// later on its first call through m_PlugInProvider.
				m_PlugInProvider = oh.Unwrap() as IMarketServerProvider;
			}
			catch (Exception e)
			{
				// Invalid creation parameters. The assembly could not be loaded!
				MarketServerException mse = new MarketServerException(
					"Provider [" + m_strPlugInAssemblyName + "]. Could not load plugin"	+ m_strPlugInAssemblyName + ":" + e.Message,
					-100);
				throw mse;
			}				

			log.Info("Successfully Loaded Assembly " + m_strPlugInAssemblyName);

			return true;
		}




		public override bool Start(XmlElement msProviderConfig, MarketServerCredentials msCredentials)
		{
			// A second Start does nothing and still reports success, so the plugin is loaded and
			// its services are created only once.
			if (m_fInitialised)
			{
				// Log Error
				log.Warn("MarketServerExternProvider Start: already initialise");
				return true;
			}

			//
			// Save the credentials
			//
			m_msCredentials = msCredentials;

			//
			// Load plugin
			//

			LoadPlugIn();

			//
			// Start my provider layer
			//

			m_PlugInProvider.Start(Name, msCredentials, msProviderConfig, this);

			//
			// Create services running in my category
			//			

			CreateStaticProviderServices(msProviderConfig);


			//
			// We are now ready to do some work.
			//
			m_fInitialised = true;

			return true;
		}

        public override void OnMarketServerInitialised()
        {
            this.m_PlugInProvider.OnMarketServerInitialised();
            return;
        }

		public override bool Stop()
		{
			//
			// Release plugin
			//
			
			if (m_PlugInProvider != null)
			{
				// Dropping the reference does not unload the plugin assembly, since
				// Activator.CreateInstanceFrom loads it into the current AppDomain. m_fInitialised
				// is cleared and the services removed, so a later Start loads the plugin again.
				m_PlugInProvider=null;
			}
			m_fInitialised = false;
			RemoveAllSubscriberService();
			ProviderServices.Clear();

			// unregister me from the status
			try
			{
				MarketServerCore.StatisticsManager.RemoveComponent(this);
			}
			catch (Exception)
			{
			}

			return true;
		}


		public override bool Kill()
		{
			return Stop();
		}

		private void Kill(string strMessage)
		{
		}




		/// <summary>
		/// Set up the admin commands of the base provider and of the plugin
		/// </summary>
		public override void SetupAdminCommands(string strSuperComponent)
		{
			base.SetupAdminCommands(strSuperComponent);

			// This must run after Start, because m_PlugInProvider is null until LoadPlugIn has
			// succeeded.
			m_PlugInProvider.AdminSetupCommands(strSuperComponent);
		}

		public override string AdminGenStatus()
		{
			return m_PlugInProvider.AdminGenStatus();
		}


		/// <summary>
		/// Create all static Provider Services owned by me
		/// </summary>
		public override bool CreateStaticProviderServices(XmlElement nodeConfig)
		{
			// Service IDs are numbered 1, 2, 3 in the order the ProviderService elements appear,
			// so reordering the configuration changes which ID each service gets. An ID is used up
			// even when the plugin refuses the service.
			uint nNextServiceID = 1;

			// Find all ProviderService
			XmlNodeList xl = nodeConfig.SelectNodes("ProviderService");

			foreach (XmlElement xmlProviderServiceNode in xl)
			{
				// This can return null when the plugin refuses a service, and that service is
				// then skipped.
				MarketServerExternProviderService msePs = 
					CreateMarketServerExternProviderService(Name, 
															nNextServiceID++, 
															xmlProviderServiceNode);

				// CreateMarketServerExternProviderService has already added this service as a
				// subscriber, so it is added a second time here.
				if (msePs != null)
				{
					AddSubscriberService(msePs);
					AddProviderService(msePs);
				}
			}

			return true;
		}



		/// <summary>
		/// Create a provider service from its configuration and register it with the plugin
		/// </summary>
		/// <param name="strProviderName"></param>
		/// <param name="nServiceID"></param>
		/// <param name="xmlProviderServiceConfig"></param>
		/// <returns></returns>
		public virtual MarketServerExternProviderService CreateMarketServerExternProviderService(string strProviderName, 
                                                                                                 uint nServiceID, 
                                                                                                 XmlElement xmlProviderServiceConfig)
		{
          
			//
			// Service Name [Attribute] : mandatory 
			//

			string Name;
            XmlNode nodeAtt = xmlProviderServiceConfig.Attributes.GetNamedItem("name");

			if (nodeAtt == null)
			{				
				MarketServerException mse = new MarketServerException(
                       					    "ProviderService: Name not specified. Check configuration", 
											-100);
				throw mse;
			}
			Name = nodeAtt.Value;


			// A name that is already registered throws, so each service name must be unique within
			// this provider.
			if (LocateSubscriberServiceByName(Name) != null)
			{				
				// ERROR:2:2:Multiple servers with same name
				MarketServerException mse = new MarketServerException("ProviderService: [" + Name + "] Multiple Definitions. Check configuration",
										    -100);
				throw mse;
			}


			//
			// Determine Service Type
			//

			XmlNode nodeAtt2 = xmlProviderServiceConfig.Attributes.GetNamedItem("type");

			if (nodeAtt2 == null)
			{
				// ERROR:2:11:No type specified
				MarketServerException mse = new MarketServerException("ProviderService: Type incorrectly specified for [" + Name + "]. Check configuration",
										    -100);
				throw mse;
			}

			// The type is matched without regard to case. An unknown type only logs a warning, and
			// the service is still created as UndefinedSubscriber.
			string svcTypeStr = nodeAtt2.Value.ToUpper();
			enumServiceType eServiceType;

			if (svcTypeStr == "EXCHANGESUBSCRIBE")
			{

				eServiceType = enumServiceType.ExchangeSubscribe;
              
            }
			else if (svcTypeStr == "PRICE")
			{
				eServiceType = enumServiceType.Price;
			}
			else if (svcTypeStr == "PDL")
			{
				eServiceType = enumServiceType.PdL;
			}
			else if (svcTypeStr == "NEWS")
			{
				eServiceType = enumServiceType.NewsFlash;
			}
			else
			{
				log.Warn("ProviderService [" + Name + "] has undefined service type : " + svcTypeStr);
				eServiceType = enumServiceType.UndefinedSubscriber;
			}

			//
			// Retrieve Service Parameters
			//

			MarketServerParameterSet msParameterSet = new MarketServerParameterSet(m_Config, xmlProviderServiceConfig);


			//
			// Create the provider service
			//

			MarketServerExternProviderService msePs = null;
			
			msePs = new MarketServerExternProviderService(this, eServiceType, Name, nServiceID, msParameterSet);
			// The service is registered before the plugin is asked, so it can already be found by
			// ID or name while the plugin creates it.
			AddSubscriberService(msePs);
			
			//
			// Call plugin
			//
			bool fSuccess = m_PlugInProvider.CreateProviderService(Name, nServiceID, eServiceType, msParameterSet);

			if (fSuccess == false)
			{
				// Plugin could not create service, delete it!
				log.Warn("ProviderService [" + Name + "] not created successfully");
				// When the plugin refuses, the registration above is undone so that no service is
				// left with nothing behind it.
				RemoveSubscriberService(msePs);
				return null;
			}
		
			return msePs;
		}


		
		public override MarketServerRequestID SubscribeData(IDataSubscriber s, 
														    MarketServerCredentials msc, 
														    MarketTalk msRequest)
		{		
			MarketServerRequestID msRequestID = null;

			// DEBUG ONLY
			log.Debug(Name + " : subscribe :  " + msRequest.UniqueKey);

			try
			{
			    //
			    // We call our parent class to handle main subscription duties. 
                // Parent Subscribeto will call CreateDataRequest which will call our direct API
			    //

			    msRequestID =  base.SubscribeData(s, null, msRequest);

			    //
			    // Call plugin to subscribe to this item
                //
			    if (msRequestID != null)
			    {
                    // Statistics
                    m_out_msgs_total++;
                    m_out_msgs_this_second++;

                    m_PlugInProvider.Request(msRequest);
			    }
            }
            catch(MarketServerException mse)
			{
				// Rethrowing with "throw mse" resets the stack trace to this line.
				throw mse;
			}

			// Return instance.
			return msRequestID;
		}


		public override bool UnsubscribeData(IDataSubscriber   s, 
                                             MarketServerRequestID rid)
		{
			if (rid == null)						
				return false;

			try
			{
				//
				// Unsubscribe forwards to market data provider ServiceID
				//

				MarketTalkBuilder mtb = new MarketTalkBuilder();
				// The release message carries the request in field 8 and the request type in field
				// 73, so the plugin can match it to the original subscription.
				mtb.AddField(8,  rid.Request);
				mtb.AddField(73, MarketTalkUtils.EnumToMarketServerDataRequest(rid.DataRequestType));				
				// The plugin is released before the base unsubscribe runs. If Release throws a
				// MarketServerException, the base unsubscribe is skipped.
				m_PlugInProvider.Release(new MarketTalk(mtb));

				base.UnsubscribeData(s, rid);

			}
			catch(MarketServerException mse)
			{
                // Only log server is running, Else shutdown in progress
                if (IsAvailable())
                {
                    log.Error(this.Name + " : failed to UnsubscribeData : " + mse.Message, mse);
                }
			}


			// During shutdown the method returns before the Map entry in m_RequestList is removed.
			if (IsAvailable() == false)
			{
				// subscriber is going down, get out of here!
				return true;
			}


            // overhead of possible lookup doubling because
            // UnsubscribeData is not done due to invalid key
            // is negligible, see issue 2864
            if (rid.DataRequestType == enumDataRequestType.Map)
            {
                m_RequestList.Remove(rid.Request);
            }

			return true;
		}


		public override bool ContributeData(IDataSubscriber s, 
											MarketServerRequestID rid, 
											MarketTalk mt)
		{
			try
			{
				// Forward contribution to the plugin
				m_PlugInProvider.Contribute(mt);
			}
			catch
			{
				return false;
			}

			return true;
		}


		


		//
        // PUBLISH
		//

		

		private bool ProcessDataResponseMessage(MarketTalk msMessage)
		{						
			// None of the statistics counters are updated on this path, so in_msgs stays at zero
			// unless something else changes it.
			string strProviderID = msMessage.ServiceID.ToString();
			string strUserData   = msMessage.UserData;
			string strRequest    = msMessage.Request;
			
            // DEBUG ONLY
			log.Debug(Name + " : DataResponse : " + msMessage.UniqueKey + 
					" drt: " + msMessage.DataResponseType.ToString() + 
					" ID:" + strProviderID + " UserData: " + strUserData,
					Component.Publisher);

            //
            // Safeguards : message must contain data
            //

            if (msMessage.DataFieldCount == 0)
            {
                // No data to publish		

                log.Error("Msg : Response " + strRequest + 
                                                " : (ID)" + strProviderID + 
                                                " : Dropping update : zero data fields");
                return false;
            }


			// Use ServiceID/UserData for unique identification of subscribed service
			WatchListEntry wle = LocateWatchListEntry(msMessage);

			// The entry is looked up by ServiceID and UserData. Updates for a request that has
			// already been released are logged and dropped.
			if (wle == null)
			{
				//
                // We cannot located original request... hmm, odd! It may have been unsubscribed...
				// Ignore the message..
				//


                string strUK = MarketServerCore.BuildUniqueKey(msMessage.Request, msMessage.DataRequestType);
				log.Error(Name + "Msg : Response " + strRequest + 
                                                " : (ID)" + strProviderID + 
                                                " : Dropping update : could not locate in watchlist : " + strUK);
				return false;
			}

			//
			// Wowee, we found the original request. Publish data... 
			//
			OnPublishDataUpdate(wle.PublishedRequestID, msMessage);

			return true;
		}


        private bool ProcessStatusMessage(MarketTalk msMessage)
        {
            string strProviderID = msMessage.ServiceID.ToString();
            string strUserData = msMessage.UserData;
            string strRequest = msMessage.Request;

			// The log text is built only when publisher logging is enabled at low severity, so the
			// concatenation costs nothing on this path otherwise.
			if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Publisher, Severity.Low))
			{
                log.Debug(Name + " : DataResponse : " + msMessage.UniqueKey +
                        " drt: " + msMessage.DataResponseType.ToString() +
                        " ID:" + strProviderID + " UserData: " + strUserData,
                        Component.Publisher);
            }

			
			//
            // Use ServiceID/UserData for unique identification of subscribed service
            //
            WatchListEntry wle = LocateWatchListEntry(msMessage);

            if ((wle) == null)
            {
                //
                // We cannot located original request... hmm, odd! It may have been unsubscribed...
                // Ignore the message..
                //


                string strUK = MarketServerCore.BuildUniqueKey(msMessage.Request, msMessage.DataRequestType);
                log.Error(Name + "Msg : Response " + strRequest +
                                                " : (ID)" + strProviderID +
                                                " : Dropping update : could not locate in watchlist : " + strUK);
                return false;
            }

            //
            // Wowee, we found the original request. Publish status... 
            //
            OnPublishDataStatus(wle.PublishedRequestID, new MarketServerRequestStatus(msMessage));

            return true;
        }


		public override string GetShortStatistics()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("Statistics MarketServerExternProvider[" + Name + "] Time. " + 
				String.Format("{0} {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString()) + "\n");					
			sb.Append("total  : in_msgs[" + m_in_msgs_total + "] " + "out_msgs[" + m_out_msgs_total + "]\n");
			sb.Append("second : in_msgs[" + m_in_msgs_last_second + "] " + "out_msgs[" + m_out_msgs_last_second + "] \n\n");
	
			return sb.ToString();
		}

        public override String GetLongStatistics()
        {
            // The long statistics report is the same as the short one.
            return (this as StatisticsGeneratorObject).GetShortStatistics();
        }


		public override string xmlGetShortStatistics()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("<MarketServerExternProvider type=\"MarketServerExternProvider\">");
				sb.Append("<Total>");		
					sb.Append(String.Format("<in_msgs type=\"int\">{0}</in_msgs><out_msgs>{1}</out_msgs>", m_in_msgs_total, m_out_msgs_total));
				sb.Append("</Total>");
				// The reported time is the moment the report is generated, not the moment the
				// per-second counters were captured.
				sb.Append(String.Format("<Second time=\"{0} {1}\">", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString()));
					sb.Append(String.Format("<in_msgs>{0}</in_msgs><out_msgs>{1}</out_msgs>", m_in_msgs_last_second, m_out_msgs_last_second));
				sb.Append("</Second>");
			sb.Append("</MarketServerExternProvider>");
			
			return sb.ToString();
		}

        public override String xmlGetLongStatistics()
        {
            return (this as StatisticsGeneratorObject).xmlGetShortStatistics();
        }


		//
		// Statistics Framework methods
		//

		public override void CalcSecondBasedStatistics()
		{
			// This copies the counters for the second that just ended. It has to run before
			// ResetSecondBasedStatistics, or the last-second values would read 0.
			m_in_msgs_last_second	= m_in_msgs_this_second;
			m_out_msgs_last_second	= m_out_msgs_this_second;	
		}
		public override void ResetSecondBasedStatistics()
		{
			m_in_msgs_this_second	= 0;
			m_out_msgs_this_second	= 0;
		}

		public override void ResetStatistics()
		{
            (this as StatisticsGeneratorObject).ResetSecondBasedStatistics();
			m_in_msgs_last_second	= 0;
			m_out_msgs_last_second	= 0;
			m_in_msgs_total			= 0;
			m_out_msgs_total		= 0;
		}




	}
}
