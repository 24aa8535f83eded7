/*
 * Connects a plug-in IMarketServerProvider to the server's Provider framework. The provider acts
 * as its own data source: subscribe, release and contribute requests go to the plug-in, and the
 * plug-in's data and status messages come back through PublishData and PublishStatus to the base
 * publish methods. SetupPlugin must be called before Start, because without a plug-in Start
 * creates no services. When MaxUpdatesPerSecond is non-zero, data updates are throttled through a
 * queue shared, under one lock, between ProcessDataResponseMessage and a one-second timer. The in
 * and out counters are reported to the statistics manager.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using Logging = GALSATO.MarketServer.Core.Logging;
using System.Timers;

namespace GALSATO.MarketServer.Subscriber
{
	public class MarketServerUserProvider : Provider, IMarketServerProviderContainer, IDataSource
	{
        private Logging.ILog log = Logging.LoggerFactory.GetLogger("MSUserProv");
        System.Text.Encoding encodingISO = System.Text.Encoding.GetEncoding("ISO-8859-15");
		/// <summary>
		/// Zero disables throttling; Start reads the value from the MaxUpdatesPerSecond setting.
		/// </summary>
		private uint			m_usMaxUpdateToSendPerSecond = 0;
		/// <summary>
		/// Updates sent in the current one-second window; each timer tick resets it to zero.
		/// </summary>
		private uint			m_usUpdatesThisSecond = 0;
		/// <summary>
		/// Keyed by request string; Normal requests are removed from it on unsubscribe.
		/// </summary>
		private Hashtable		m_RequestList = new Hashtable();

		private ProviderManager			m_ProviderManager = null;

		private MarketServerConfig			m_Config = null;
		private MarketServerCredentials	m_msCredentials = null;
		/// <summary>
		/// Set by Start so that a second Start returns early.
		/// </summary>
		private bool					m_fInitialised = false;

		private IMarketServerProvider	m_PlugInProvider = null;

		/// <summary>
		/// Throttled updates waiting for a later window, oldest first.
		/// </summary>
		private LinkedList<MarketTalk>	m_updateQueue = new LinkedList<MarketTalk>();
		/// <summary>
		/// Guards both the queue and m_usUpdatesThisSecond, because System.Timers.Timer raises
		/// Elapsed on a thread-pool thread.
		/// </summary>
		private object					m_lockUpdateQueue = new object();
		private System.Timers.Timer		m_timerProcessUpdates = new System.Timers.Timer();

		public MarketServerUserProvider(ProviderManager pm, string strProviderName, uint uServiceID, MarketServerConfig msConfig, MarketServerParameterSet msParameterSet)
			: base(pm, strProviderName, uServiceID, msParameterSet)
		{
			m_Config = msConfig;
			m_ProviderManager = pm;

			//
			// register as statistics provider
			//
			MarketServerCore.StatisticsManager.RegisterComponent(this);
			// The provider registers itself as its own data source, so the IDataSource methods
			// below handle requests for it.
			this.SetDataSource(this);
		}

		public galsatoPermissioningSystem GetPermissioningSystem()
		{
			return MarketServerCore.PermissioningSystem;
		}

		public bool SetProviderOnline( string strMessage )
		{
			return SetOnline();
		}

		public bool SetProviderOffline( string strMessage )
		{
			return SetOffline();
		}

		/// <summary>
		/// The ID must match a service this provider created. After the service changes state, the
		/// provider's publisher availability is recomputed.
		/// </summary>
		public bool SetProviderServiceStatus( uint usServiceID, string strMessage, bool fAvailable )
		{
			MarketServerUserProviderService svc = LocateSubscriberServiceByServiceID(usServiceID);
			if (fAvailable)
			{
				svc.SetOnline();
			}
			else
			{
				svc.SetOffline();
			}

			CalcPublisherAvailability();
			return true;
		}

		/// <summary>
		/// Linear scan that returns null when no ID matches; the cast relies on every subscriber
		/// service being a MarketServerUserProviderService.
		/// </summary>
		public MarketServerUserProviderService LocateSubscriberServiceByServiceID( uint uServiceID )
		{
			foreach (IServiceSubscriber iss in this.ServiceSubscribers)
			{
				if (((MarketServerUserProviderService)iss).ServiceID == uServiceID)
				{
					return (MarketServerUserProviderService)iss;
				}
			}
			return null;
		}

		public bool PublishData( MarketTalk mt )
		{
			return ProcessDataResponseMessage(mt);
		}

		public bool PublishStatus( MarketTalk mt )
		{
			return ProcessStatusMessage(mt);
		}

		public bool Release()
		{
			return false;
		}

		public bool RegisterAdminCommand( AdminCommandDefinition acd )
		{
			return MarketServerCore.Admin.RegisterCommand(acd);
		}

		public MarketService GetMarketServiceByName(string strMarketServiceName)
		{
			for (uint nIndex = 0; nIndex < m_ProviderManager.MarketServerAPI.MarketServiceCount; nIndex++)
			{
				// Both sides are upper-cased, so "price" matches a service named "Price"; the
				// first match wins.
				if (strMarketServiceName.ToUpper() == m_ProviderManager.MarketServerAPI.StaticMarketService(nIndex).Name.ToUpper())
				{
					return m_ProviderManager.MarketServerAPI.StaticMarketService(nIndex);
				}
			}
			return null;
		}

		/// <summary>
		/// Only msRequest is forwarded. The outbound counters are incremented before the call, so
		/// requests that then fail are still counted. A plug-in exception is logged and reported as
		/// false.
		/// </summary>
		public bool SubscribeDataFromDataSource( IDataSubscriber s, MarketServerRequestID rid, MarketServerCredentials msc, MarketTalk msRequest )
		{
			log.Debug("MarketServerProvider " + Name + " : subscribe :  " + msRequest.UniqueKey, Logging.Component.MarketServer_Subscriber);

			try
			{
				m_nOutMsgsTotal++;
				m_nOutMsgsThisSecond++;
				m_PlugInProvider.Request(msRequest);
			}
			catch ( Exception ex )
			{
                log.Error("Failed to subscribe " + msRequest.UniqueKey + ": " + ex.Message, ex, Logging.Component.General);
				return false;
			}

			return true;
		}


		public bool UnsubscribeDataFromDataSource( IDataSubscriber s, MarketServerRequestID rid )
		{
			if (rid == null)
			{
				return false;
			}

			try
			{
				MarketTalkBuilder mtb = new MarketTalkBuilder();
				// The release message carries field 8 from the request and field 73 from the
				// request type, converted by EnumToMarketServerDataRequest.
				mtb.AddField(8, rid.Request);
				mtb.AddField(73, MarketServer.Core.MarketTalkUtils.EnumToMarketServerDataRequest(rid.DataRequestType));
				m_PlugInProvider.Release(new MarketTalk(mtb));
			}
			catch ( MarketServerException ex )
			{
				// only raise this if this publisher is up
				if (IsAvailable())
				{
                    // Only MarketServerException is caught here; other exceptions from Release
                    // propagate to the caller.
                    log.Error(Name + " : failed to UnsubscribeData : " + ex.Message, ex, Logging.Component.MarketServer_Subscriber);
				} 
			}

			if (!IsAvailable())
			{
				return true; // don't bother processing unsubscribe for the following reasons.
				// Provider is down so it won't be able to handle it.
				// Once provider is up again, the restock mechanism will process all unsubscribes automatic
				// Below prevents a race condition as stock mechanism will hav restocked the request list and hence it will try
				// to unsubscribe items exported
			}

			// now remove
			if (rid.DataRequestType == enumDataRequestType.Normal)
			{
				// Only Normal requests are tracked in m_RequestList, so other types have nothing
				// to remove.
				m_RequestList.Remove(rid.Request);
			}
			return true;
		}

		public bool ContributeDataToDataSource( IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution )
		{
			return m_PlugInProvider.Contribute(mtContribution);
		}

		public string DataSourceName
		{
			get { return "UserDataSource:" + Name; }
		}

		public bool DataSourceAvailable
		{
			get { return m_fAvailable; }
		}

		public bool SetupPlugin( IMarketServerProvider MyPlugInProvider )
		{
			m_PlugInProvider = MyPlugInProvider;
			return true;
		}

		////////////////////////////////////////////////////////////
		// IProvider implementation
		////////////////////////////////////////////////////////////
		public override bool Start(XmlElement msProviderConfig, MarketServerCredentials msCredentials)
		{
			// A repeated call logs a warning and reports success without doing anything.
			if (m_fInitialised)
			{
                log.Warn("MarketServerUserProvider Start: already initialised", Logging.Component.MarketServer_Subscriber);
				return true;
			}

			m_msCredentials = msCredentials;

			// Without a plug-in the method returns true but leaves m_fInitialised false, so Start
			// can run again after SetupPlugin.
			if (m_PlugInProvider == null)
			{
                log.Warn("MarketServerUserProvider Start: Plugin not configured", Logging.Component.MarketServer_Subscriber);
				return true;
			}

			// The plug-in must be started first, because creating each service calls the plug-in's
			// CreateProviderService.
			m_PlugInProvider.Start(Name, msCredentials, msProviderConfig, this);
			CreateStaticProviderServices(msProviderConfig);

			m_fInitialised = true;

			MarketServerParameterSet msParameterSet = new MarketServerParameterSet(null, msProviderConfig);
			// The value is cast to uint, so a negative setting such as -1 becomes 4294967295 and
			// sets no practical limit.
			m_usMaxUpdateToSendPerSecond = (uint)msParameterSet.GetParameterAsInt("MaxUpdatesPerSecond", 0);
			if(m_usMaxUpdateToSendPerSecond != 0)
			{
				// Each 1000 ms tick resets the window counter and drains queued updates.
				this.m_timerProcessUpdates = new System.Timers.Timer();
				this.m_timerProcessUpdates.Interval = 1000;
				this.m_timerProcessUpdates.Elapsed += new ElapsedEventHandler(OnTimerProcessUpdates);
				this.m_timerProcessUpdates.Start();
			}

			return true;
		}

		public override void OnMarketServerInitialised()
		{
			if (m_PlugInProvider != null)
			{
				m_PlugInProvider.OnMarketServerInitialised();
			}
		}

		/// <summary>
		/// Only the plug-in reference is dropped and statistics registration removed, with removal
		/// failures ignored. m_fInitialised stays true, so a later Start returns early.
		/// </summary>
		public override bool Stop()
		{
			if (m_PlugInProvider != null)
			{
				m_PlugInProvider = null;
			}

			try
			{
				MarketServerCore.StatisticsManager.RemoveComponent(this);
			}
			catch (Exception )
			{
			}

			return true;
		}

		private void Kill(string strMessage)
		{
		}

		public override bool Kill()
		{
			return Stop();
		}

        public override void SetupAdminCommands(string strSuperComponent)
        {
            base.SetupAdminCommands(strSuperComponent);
			if (m_PlugInProvider != null)
			{
				m_PlugInProvider.AdminSetupCommands(strSuperComponent);
			}
        }
		
		public override string AdminGenStatus()
		{
			// Status text comes from the plug-in when one is set, otherwise from the base
			// provider.
			return m_PlugInProvider == null ? base.AdminGenStatus() : m_PlugInProvider.AdminGenStatus();
		}



		public override bool CreateStaticProviderServices( XmlElement nodeConfig)
		{
			// IDs are assigned from 1 in document order of the ProviderService children and
			// advance even for skipped entries; if the second of three fails, the others get 1 and
			// 3.
			uint nServiceID = 1;

			XmlNodeList svcList = nodeConfig.SelectNodes("ProviderService");
			foreach(XmlElement provSvc in svcList)
			{
				MarketServerUserProviderService pps = CreateMarketServerUserProviderService(Name, nServiceID++, provSvc);
				if (pps == null)
				{
					continue;
				}

				AddSubscriberService(pps);
				base.AddProviderService(pps);
			}

			return true;
		}

		/// <summary>
		/// Throws MarketServerException with code -100 when the name is missing, the name is
		/// already used, or the type is missing. The type is matched case-insensitively, and an
		/// unknown type is logged and created as Undefined.
		/// </summary>
		public virtual MarketServerUserProviderService CreateMarketServerUserProviderService( string strProviderName, uint nServiceID, XmlElement xmlProviderServiceConfig )
		{

			////////////////////////////////////////////////////////////////////////////////////////////////
			// Get Service Name and Type
			////////////////////////////////////////////////////////////////////////////////////////////////
			XmlNode xNameNode = xmlProviderServiceConfig.Attributes.GetNamedItem("name");
			if (xNameNode == null)
			{
				MarketServerException msException = new MarketServerException("ProviderService: Name not specified. Check configuration", -100);
				throw msException;
			}
			string strServiceName = xNameNode.Value;

			if (LocateSubscriberServiceByName(strServiceName) != null)
			{
				MarketServerException msException = new MarketServerException("ProviderService: [" + strServiceName + "] Multiple Definitions. Check configuration", -100);
				throw msException;
			}

			XmlNode xTypeNode = xmlProviderServiceConfig.Attributes.GetNamedItem("type");
			if (xTypeNode == null)
			{
				MarketServerException msException = new MarketServerException("ProviderService: Type incorrectly specified for [" + strServiceName + "]. Check configuration", -100);
				throw msException;
			}

			enumServiceType est;
			String strServiceType = xTypeNode.Value.ToUpper();
			switch(strServiceType)
			{
				case "PRICE":
					est = enumServiceType.Price;
					break;

				case "PDL":
					est = enumServiceType.StaticData;
					break;

				case "NEWS":
					est = enumServiceType.News;
					break;

				case "CLIENTNOTIFY":
					est = enumServiceType.ClientNotify;
					break;

				case "CONFIG":
					est = enumServiceType.MarketServerConfiguration;
					break;

				case "CONTRIB":
					est = enumServiceType.Contributions;
					break;

				case "EXCHANGESUBSCRIBE":
					est = enumServiceType.ExchangeSubscribe;
					break;

				default:
                    log.Warn("MarketService [" + strServiceName + "] has undefined service type : " + strServiceType, Logging.Component.System);
					est = enumServiceType.Undefined;
					break;

			}
			////////////////////////////////////////////////////////////////////////////////////////////////

			MarketServerParameterSet msParameterSet = new MarketServerParameterSet(m_Config, xmlProviderServiceConfig);

			MarketServerUserProviderService pps = null;
				pps = new MarketServerUserProviderService(this, est, strServiceName, nServiceID, msParameterSet);
				// Registering before the plug-in call is what makes the duplicate-name check above
				// reject later elements with the same name.
				AddSubscriberService(pps);

			// If the plug-in refuses the service, it is unregistered again and null is returned,
			// which CreateStaticProviderServices skips.
			bool fResult = m_PlugInProvider.CreateProviderService(strServiceName, nServiceID, est, msParameterSet);
			if (!fResult)
			{
                log.Warn("ProviderService [" + strServiceName + "] not created successfully", Logging.Component.MarketServer_Subscriber);
				RemoveSubscriberService(pps);
				return null;
			}

			return pps;
		}

		private bool ProcessDataResponseMessage(MarketTalk msMessage)
		{
			string strServiceID = msMessage.ServiceID.ToString(); // we will compute this in a sec as we may not have this value in the msg returrned by the addin
			string strUserData = msMessage.UserData;
			string strRequest = msMessage.Request;

			log.Debug(Name + " : DataResponse : " + msMessage.UniqueKey + " drt: " + msMessage.DataResponseType.ToString() + " ID:" + strServiceID + " UserData: " + strUserData, Logging.Component.MarketServer_Subscriber);

			// A message with no data fields is dropped and reported as false.
			if (msMessage.DataFieldCount == 0)
			{
                log.Error("Msg : Response " + strRequest + " : (ID)" + strServiceID + " : Dropping update : zero data fields", null, Logging.Component.MarketServer_Subscriber);
				return false;
			}

			if(m_usMaxUpdateToSendPerSecond != 0)
			{
				lock(m_lockUpdateQueue)
				{
				// An update is sent at once only when nothing is queued, so it cannot overtake
				// queued updates. With a limit of 10, sends pass while the counter is 0 to 10, so
				// up to 11 go out per window.
				if(m_updateQueue.Count == 0 && m_usUpdatesThisSecond <= m_usMaxUpdateToSendPerSecond)
				{
					try
					{
						m_usUpdatesThisSecond++;
						OnPublishDataUpdate(null, msMessage);
					}
					catch(Exception ex)
					{
                        log.Error("UserProvider:ProcessDataResponseMessage" + strRequest + " : (ID)" + strServiceID + " : Exception " + ex.Message, ex, Logging.Component.MarketServer_Subscriber);
					}
				}
				else
				{
					m_updateQueue.AddLast(msMessage);
				}
				}
			}
			else
			{
				try
				{
					// A publish exception is logged and the method still returns true.
					OnPublishDataUpdate(null, msMessage);
				}
				catch(Exception ex)
				{
                    log.Error("UserProvider:ProcessDataResponseMessage" + strRequest + " : (ID)" + strServiceID + " : Exception " + ex.Message, ex, Logging.Component.MarketServer_Subscriber);
				}
			}
			return true;
		}

		private void OnTimerProcessUpdates(object o, ElapsedEventArgs eea)
		{
			lock(m_lockUpdateQueue)
			{
				// Resetting under the lock starts a new window before the queue is drained.
				m_usUpdatesThisSecond = 0;
				if(m_updateQueue.Count == 0)
					return;

				while(m_updateQueue.Count > 0)
				{
					// This uses the same rule as the direct path: draining stops once the counter
					// exceeds the limit, and the rest waits for the next tick.
					if(m_usUpdatesThisSecond > m_usMaxUpdateToSendPerSecond)
					{
						break;
					}
					else
					{
						MarketTalk msMessage = m_updateQueue.First.Value;
						if(msMessage != null)
						{
							m_updateQueue.RemoveFirst();
						}
						else
						{
							// A null entry is left at the head and ends the drain for this tick.
							break;
						}

						try
						{
							m_usUpdatesThisSecond++;
							// Publishing happens while the lock is held, so
							// ProcessDataResponseMessage blocks until the drain finishes.
							OnPublishDataUpdate(null, msMessage);
						}
						catch(Exception ex)
						{
							log.Error("UserProvider:OnTimerProcessUpdates" + msMessage.RequestID + " : (ID)" + msMessage.ServiceID + " : Exception " + ex.Message, ex, Logging.Component.MarketServer_Subscriber);
						}
					}
				}
			}
		}

		private bool ProcessStatusMessage(MarketTalk msMessage)
		{
			string strServiceID = msMessage.ServiceID.ToString(); // we will compute this in a sec as we may not have this value in the msg returrned by the addin
			string strUserData = msMessage.UserData;
			string strRequest = msMessage.Request;
			// The debug text is built only when debug logging is enabled for MarketServer_Loop.
			if (Logging.LoggerFactory.Configuration.IsLoggingEnabled(Component.MarketServer_Loop, Severity.Debug))
			{
				log.Debug(Name + " : DataResponse : " + msMessage.UniqueKey + " drt: " + msMessage.DataResponseType.ToString() + " ID:" + strServiceID + " UserData: " + strUserData, Logging.Component.MarketServer_Loop);
			}

			// The plug-in message is wrapped as a request status and published with no subscriber,
			// and the method always reports success.
			OnPublishDataStatus(null, new MarketServerRequestStatus(msMessage));
			return true;
		}

		/*
		 * Statistics Interface
		 */
		private int		m_nInMsgsLastSecond		= 0;
		private int		m_nOutMsgsLastSecond	= 0;
		private int		m_nInMsgsThisSecond		= 0;
		private int		m_nOutMsgsThisSecond	= 0;
		private int		m_nInMsgsTotal			= 0;
		private int		m_nOutMsgsTotal			= 0;

		public override string GetShortStatistics()
		{
			StringBuilder sb = new StringBuilder();
			// The timestamp is the time of the call, not the time the counters were captured.
			sb.AppendFormat("Statistics MarketServerUserProvider[{0}] Time. {1} {2}\n", Name, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
			sb.AppendFormat("total  : in_msgs[{0}] out_msgs[{1}]\n", m_nInMsgsTotal, m_nOutMsgsTotal);
			sb.AppendFormat("second : in_msgs[{0}] out_msgs[{1}] \n\n", m_nInMsgsLastSecond, m_nOutMsgsLastSecond);
			return sb.ToString();
		}

		public override string GetLongStatistics()
		{
			return GetShortStatistics();
		}

		public override string xmlGetShortStatistics()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<MarketServerUserProvider type=\"MarketServerUserProvider\">");

			// Total.
			sb.Append("<Total>");
			sb.AppendFormat("<in_msgs type=\"int\">{0}</in_msgs><out_msgs>{1}</out_msgs>", m_nInMsgsTotal, m_nOutMsgsTotal);
			sb.Append("</Total>");

			// Last Second.
			sb.AppendFormat("<Second time=\"{0} {1}\">", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
			sb.AppendFormat("<in_msgs>{0}</in_msgs><out_msgs>{1}</out_msgs>", m_nInMsgsLastSecond, m_nOutMsgsLastSecond);
			sb.Append("</Second>");

			// Done
			sb.Append("</MarketServerUserProvider>");
			return sb.ToString();
		}

		public override string xmlGetLongStatistics()
		{
			return xmlGetShortStatistics();
		}

		/// <summary>
		/// This copies the running counts into the last-second values. It must run before
		/// ResetSecondBasedStatistics in each cycle, or the reported last-second values are zero.
		/// </summary>
		public override void CalcSecondBasedStatistics()
		{
			m_nInMsgsLastSecond = m_nInMsgsThisSecond;
			m_nOutMsgsLastSecond = m_nOutMsgsThisSecond;
		}

		public override void ResetSecondBasedStatistics()
		{
			m_nInMsgsThisSecond = 0;
			m_nOutMsgsThisSecond = 0;
		}

		/// <summary>
		/// Clears both the running and the reported counters, including the totals.
		/// </summary>
		public override void ResetStatistics()
		{
			// Clear all counters.
			ResetSecondBasedStatistics();
			m_nInMsgsLastSecond		= 0;
			m_nOutMsgsLastSecond	= 0;
			m_nInMsgsTotal			= 0;
			m_nOutMsgsTotal			= 0;
		}
	}
}
