using System;
using System.Text;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
#region MarketService Class
	/// <summary>
	/// Summary description for MarketService.
	/// A MarketService is an object that models an abstract data service
	/// which can be either BRK or EXG.  Any commands to any sub-services
	/// can be performed through this object.
	/// </summary>
	public class MarketService : ServiceSubscriber, IDataSubscriber
	{
	    /// <summary>
	    /// The service sits between clients and its own DataServicePublisher: requests go down
	    /// through the publisher, and updates, statuses and broadcasts come back through the
	    /// callbacks below.
	    /// </summary>
	    private ILog log = LoggerFactory.GetLogger("MarketService");
		//
		// Market Service Scheduler interval & Tags
		//
		private const int MARKET_SERVICE_SCHEDULER_INTERVAL = 20;
		private const string MARKETSERVICE_TAG_WATCHLISTSIZE = "WatchList.Size";
		private const string MARKETSERVICE_TAG_MAXREQUESTS_OS = "WatchList.MaxRequestOS";
		private const int MARKETSERVICE_DEFAULT_WATCHLISTSIZE = 10;
		private const int MARKETSERVICE_DEFAULT_MAXREQUESTS_OS = 2;
	
		private const String MARKETSERVICE_PREFIX = "MarketService:";

		// Number of market service supported
		public const int MAX_MARKETSERVICE_COUNT= 1024;

		public uint m_uServiceID = 0;
		private enumServiceType m_ServiceType;
		public readonly string m_strServiceName;
		public bool Available = false;

		private bool m_fCacheActive = false;
		
		// Our connection to the server to issue API calls
		private IMarketServiceStatus m_myMarketServiceClient = null;

		//our DataServicePublisher object
		private DataServicePublisher m_MyDataServicePublisher = null;

		/// <summary>
		/// MarketServer Callback Handler for Status
		/// </summary>
		public delegate void ServiceStatusHandler(MarketService ms, MarketSvcStatusEventArgs serviceStatus);

		/// <summary>
		/// MarketServer Callback Handler for Status
		/// </summary>
		public delegate void RequestStatusHandler(MarketService ms, MarketServerStatusEventArgs objectStatus);

		/// <summary>
		/// MarketServer Callback Handler for updates
		/// </summary>
		public delegate void RequestUpdateHandler(MarketService ms, MarketServerUpdateEventArgs objectUpdate);

		/// <summary>
		/// MarketServer Callback Handler for broadcasts
		/// </summary>
		public delegate void BroadcastHandler(MarketService ms, MarketTalk mtBroadcast);

		/// <summary>
		/// MarketServer OnServiceStatusChange Event Listeners
		/// </summary>
		public event ServiceStatusHandler OnServiceStatusChange;

		/// <summary>
		/// MarketServer OnRequestUpdate Event Listeners
		/// </summary>
		public event RequestUpdateHandler OnRequestUpdate;

		/// <summary>
		/// MarketServer OnRequestStatus Event Listeners
		/// </summary>
		public event RequestStatusHandler OnRequestStatus;

		/// <summary>
		/// MarketServer OnBroadcast Event Listeners
		/// </summary>
		public event BroadcastHandler OnBroadcast;

		public MarketService(
			            IMarketServiceStatus  myMarketServiceClient,
						enumServiceType type, 
						uint uServiceID, 
						string strName, 
						MarketServerParameterSet msParameterSet, 
						enumEventMode eventMode, 
						bool fCacheActive) :
						base(strName)
		{
			
			// Both values are read with defaults, 10 and 2, but are not used after this point in
			// the constructor.
			int nTheMarketServiceWatchlistSize    = msParameterSet.GetParameterAsInt(MARKETSERVICE_TAG_WATCHLISTSIZE, MARKETSERVICE_DEFAULT_WATCHLISTSIZE);
			int nMarketserviceMaxRequestsOutstanding = msParameterSet.GetParameterAsInt(MARKETSERVICE_TAG_MAXREQUESTS_OS, MARKETSERVICE_DEFAULT_MAXREQUESTS_OS);
			
			// setting properties
			m_ServiceType = type;
			m_uServiceID = uServiceID;
			m_strServiceName = strName;
			m_myMarketServiceClient = myMarketServiceClient;
			m_fCacheActive = fCacheActive;

			Name = m_strServiceName;
			QualifyPrefix = MARKETSERVICE_PREFIX;
		   
			// create our data service publisher
			int nBatchsize = 2;
			if (ServiceType == enumServiceType.Price)
			{
				nBatchsize = 50;
			}
			if (ServiceType == enumServiceType.Exchange)
			{
				nBatchsize = 200;
			}
			
			// ServiceType reads m_ServiceType, so it must be assigned above before the batch size
			// is chosen.
			m_MyDataServicePublisher = new DataServicePublisher("MarketService:DataServicePublisherOf:"+this.Name, uServiceID, msParameterSet, nBatchsize, eventMode, fCacheActive, ServiceType);
			
			// setup our data publication chain
			SubscribePublisherService(m_MyDataServicePublisher);
			
			m_MyDataServicePublisher.AddSubscriberService(this);    // connect chain
			m_MyDataServicePublisher.AutoRerequest = true;          // always re-request
			
		}	
		
		/// <summary>
		/// Undoes both links made in the constructor, then drops the publisher. After this, the
		/// client calls throw MS_NO_API_DATA, but PollEvents, OnPublishBroadcast and the property
		/// accessors would throw a NullReferenceException.
		/// </summary>
		public void Stop()
		{
			this.UnsubscribePublisherService(this.m_MyDataServicePublisher);
			this.m_MyDataServicePublisher.RemoveSubscriberService(this);
			this.m_MyDataServicePublisher = null;
		}
				
		// ======================================================================
		// 
		// client api functions
		// 
		// ======================================================================
		
		/// <summary>
		/// client API function: request a data sequence
		/// </summary>
		/// <remarks>client API  call</remarks>
		/// <param name="msRequest">object of type MarketTalk containing the request</param>
		/// <returns>MarketServerRequestID</returns>
		public MarketServerRequestID Request(MarketTalk msRequest)
		{
			// In cache mode the publisher serves cached data and broadcasts, so direct client
			// requests and releases are refused.
			if (m_fCacheActive == true)	
			{
				throw new MarketServerException("function not supported", MTProtocol.MS_STS_NOTIMPLEMENTED );
			}
			return SubscribeData(this, msRequest);
		}


		/// <summary>
		///client API function: release (stop) a data sequence
		/// </summary>
		/// <remarks>client API  call</remarks>
		/// <param name="requestID">object of type MarketServerRequestID contaning the original key of the stream the be terminate</param>
		/// <returns>true on success</returns>

		public bool Release(MarketServerRequestID requestID)
		{
			if (m_fCacheActive == true)	
			{
				throw new MarketServerException("function not supported", MTProtocol.MS_STS_NOTIMPLEMENTED );
			}
			return UnsubscribeData(this, requestID);
		}

		/// <summary>
		/// subscribe a data sequence on behalf of a subscriber
		/// </summary>
		/// <remarks>client API  call - The subscribing data filter object (e.g. a consumer), calls this function (directly), 
		/// when data subscription is desired</remarks>
		/// <param name="s">Subscribing data filter object (e.g. a consumer)</param>
		/// <param name="msRequest">object of type MarketTalk containing the request</param>
		/// <returns>MarketServerRequestID</returns>

		public MarketServerRequestID SubscribeData(IDataSubscriber s, MarketTalk msRequest)
		{
			// A null or empty request is rejected before the publisher check, so callers get
			// MS_INVALID_RID even when the publisher is gone.
			if (msRequest == null || msRequest.Request == "")
			{
				throw new MarketServerException("Invalid request specified", MTProtocol.MS_STS_PARAMSERROR );
			}
			if (m_MyDataServicePublisher == null)
			{
				throw new MarketServerException("MarketServer API Not Available", MTProtocol.MS_STS_NOTAVAILABLE );
			}
			//let our MarketService method do the work
			MarketServerRequestID requestID = null;
			// The request is stamped with this service's ID before it is passed on, so the
			// caller's message is changed.
			msRequest.Header.ServiceID = ServiceID;
			try
			{
				// The publisher is recorded on the returned ID, which lets a later release or
				// contribution go back to the same publisher.
				requestID = m_MyDataServicePublisher.SubscribeData(s, s.GetCredentials(), msRequest);
				if (requestID != null )
				{
					requestID.Publisher = m_MyDataServicePublisher;
				}

			}
			catch (MarketServerException mse)
			{
				//rethrow in our context
				throw new MarketServerException(Name + " : " + mse.ErrorMessage, (int) mse.ErrorCode);
			}

			// This assumes the publisher returned a non-null ID; if it returned null while debug
			// logging is on, this line throws a NullReferenceException.
			if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG))
			{
				log.Debug("galsatoMarketServer:API: Request: " + requestID.UniqueKey +
					" assign RID:" + requestID.RequestID, Component.Api);
			}
			return requestID;
		}


		/// <summary>
		///client API function: Release (stop) a data sequence (same as Release)
		/// </summary>
		/// <remarks>client API  call
		/// The subscribing data filter object (e.g. a consumer), calls this function (directly), 
		/// when data release is desired
		/// </remarks>
		/// <param name="s">Subscribing data filter object (e.g. a consumer)</param>
		/// <param name="requestID">object of type MarketServerRequestID contaning the original key of the stream the be terminate</param>
		/// <returns>true on success</returns>

		public bool UnsubscribeData(IDataSubscriber s, MarketServerRequestID requestID)
		{
			bool fSuccess = false;

			if (m_MyDataServicePublisher == null)
			{
				throw new MarketServerException("MarketServer API Not Available", MTProtocol.MS_STS_NOTAVAILABLE );
			}

			// A null ID is logged and then thrown, so a release never fails silently.
			if (requestID == null)
			{
				this.log.Error("Release Error : invalid rid specified : rid is null", null, Component.Api);
				throw new MarketServerException("Release Error : invalid rid specified : rid is null", MTProtocol.MS_STS_PARAMSERROR );
			}

			if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG))
			{
				log.Debug("galsatoMarketServer:API: Release: " + requestID.UniqueKey + ", rid:" + requestID.RequestID, Component.None);
			}

			try
			{
				// A false result from the publisher is passed back as is; only a
				// MarketServerException is wrapped.
				fSuccess = m_MyDataServicePublisher.UnsubscribeData(s, requestID);
			}
			catch (MarketServerException mse)
			{
				//rethrow in our context
				throw new MarketServerException(Name + " :Release: " + mse.ErrorMessage, (int )mse.ErrorCode);
			}

			return fSuccess;
		}


		/// <remarks>client API  call
		/// The subscribing service public object (e.g. a server), calls this function (directly), 
		/// when a data contribution is desired.
		/// </remarks>

		public bool ContributeData(IDataSubscriber s, MarketServerRequestID requestID, MarketTalk mtContribution)
		{
			bool fSuccess = false;

			if (m_MyDataServicePublisher == null)
			{
				throw new MarketServerException("MarketServer API Not Available", MTProtocol.MS_STS_NOTAVAILABLE );
			}

			// The log and exception text say "Release" even though this is the contribute path.
			if (requestID == null)
			{
				this.log.Error("Release Error : invalid rid specified : rid is null", null, Component.Api);
				throw new MarketServerException("Release Error : invalid rid specified : rid is null", MTProtocol.MS_STS_PARAMSERROR );
			}

			log.Debug("galsatoMarketServer:API: Contribution: " + requestID.UniqueKey + ", rid:" + requestID.RequestID, Component.None);

			try
			{
				fSuccess = m_MyDataServicePublisher.ContributeData(s, requestID, mtContribution);
			}
			catch (MarketServerException mse)
			{
				//rethrow in our context
				throw new MarketServerException(Name + " :Contribution: " + mse.ErrorMessage, (int )mse.ErrorCode);
			}

			return fSuccess;
		}

		/// <summary>
		/// Contributes on this service's own behalf, so this object is passed as the subscriber.
		/// </summary>
		public bool ContributeData( MarketServerRequestID requestID, MarketTalk mtContribution)
		{
			return ContributeData(this, requestID, mtContribution);
		}

		/// <summary>
		/// Dumps the specified service publisher tree
		/// </summary>
		/// <param name="svcPub">Root/target publisher</param>
		public void DumpServiceRelations(ServicePublisher svcPub)
		{
			// Walks the tree depth-first with recursion; a cycle in the publisher links would
			// recurse without end, and any child that is not a ServicePublisher fails the cast.
			this.log.Debug("ServicePublishDump : ["+svcPub.Name+"]", Component.Api);

			for (int i=0; i<svcPub.Publishers.Count; i++)
			{
				ServicePublisher childPub = (ServicePublisher) svcPub.Publishers[i];

				this.log.Debug("          ParentService ["+svcPub.Name+"] : child : "+childPub.Name, Component.Api);
				DumpServiceRelations(childPub);
			}
		}

		/// <summary>
		/// Dumps the specified data publisher tree
		/// </summary>
		/// <param name="dataPub">Root/target publisher</param>
		public void DumpDataRelations(DataPublisher dataPub)
		{
			this.log.Debug("DataPubDump : [" + dataPub.Name + "]", Component.Api);
			// Depth-first walk over a linked list of children; every child must be a DataPublisher
			// or the cast throws.
			for (System.Collections.Generic.LinkedListNode<IDataPublisher> pNode = dataPub.Publishers.First;
				pNode != null; pNode = pNode.Next)
			{
				DataPublisher childPub = (DataPublisher) pNode.Value;

				this.log.Debug("          PubData ["+dataPub.Name+"] : child : "+childPub.Name, Component.Api);
				DumpDataRelations(childPub);
			}
		}

		/// <summary>
		/// Service-to-service notification that a parent service has become available
		/// </summary>
		/// <param name="src">notifying service</param>
		public override void OnPublisherServiceAvailable(IServicePublisher src)
		{
			// A change from the parent is a real change, not a refresh, so nothing is sent if the
			// state is already the same.
			ProcessServiceStatus(true, false);
		}


		/// <summary>
		/// Service-to-service notification that a parent service has become unavailable
		/// </summary>
		/// <param name="src">notifying service</param>
		public override void OnPublisherServiceUnavailable(IServicePublisher src)
		{
			ProcessServiceStatus(false, false);
		}

		/// <summary>
		/// used to process broadcast updated from the underlying market service 	
		/// </summary>

		public override bool ProcessBroadcast(IServicePublisher s, MarketTalk mtBroadcast)
		{
			// In cache mode broadcasts are handed to the publisher to cache and are not raised as
			// OnBroadcast; otherwise only local listeners get them.
			if (m_fCacheActive == true)
			{
				m_MyDataServicePublisher.OnPublishBroadcast(mtBroadcast);
			}
			else
			{
				if (OnBroadcast != null)
				{
					OnBroadcast(this, mtBroadcast);
				}
			}
			return true;
		}

		/// <summary>
		/// used to process data update from the underlying market service 	
		/// </summary>

		public void OnPublishDataUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
		{
			if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Update, Severity.DEBUG))
			{
				String sMessage = String.Format("galsatoMarketServer:API: Publish Data:[{0}] Perm[{1}] ID[{2}] DataResponseType[{3}] fieldcount[{4}]",
					requestID.Request, 
					msUpdate.Permission==null?"n/a":msUpdate.Permission.AsString(), 
					requestID.RequestID, 
					msUpdate.DataResponseType, 
					msUpdate.DataFieldCount); 
				log.Debug(sMessage, Component.Api);
			}

			// The update is changed in place so that consumers see this service's ID, not the ID
			// of the source below it.
			if (msUpdate.ServiceID != this.ServiceID)
			{
				msUpdate.Header.ServiceID = ServiceID;	// Ensure update Service ID identifies us
			}
			ProcessRequestUpdate(requestID, msUpdate);
		}


		/// <summary>
		/// used to process request status from the underlying market service
		/// </summary>

		public void OnPublishDataStatus(MarketServerRequestID requestID, MarketServerRequestStatus reqStatus)
		{
			if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Update, Severity.DEBUG))
			{
				String sMessage = String.Format("galsatoMarketServer:API: Publish Status:{0} : RID : {1} : {2}", requestID.UniqueKey, requestID.RequestID, reqStatus.Status);
				log.Debug(sMessage, Component.Api);
			}

			if (reqStatus.ServiceID != this.ServiceID)
			{
				reqStatus.Header.ServiceID = ServiceID;	// Ensure status Service ID does identify us
			}
			requestID.RequestStatus = reqStatus.Status;

			// A handler's exception is logged and swallowed, so one failing client cannot break
			// the publisher's status delivery.
			if (OnRequestStatus != null)
			{
				try
				{
					MarketServerStatusEventArgs arg = new MarketServerStatusEventArgs(requestID, reqStatus);
					OnRequestStatus(this, arg);
				}
				catch (Exception ex)
				{
					log.Error("Client Exception:MarketServer_Price:OnRequestStatus : " + requestID.UniqueKey +
						" : " + ex.Message, ex, Component.Api);
				}
			}
		}

		/// <summary>
		/// abstract method implementation: publisher status - not used
		/// </summary>
		/// <returns></returns>
		public bool SubscribeDataPublisher(IDataPublisher s)
		{
			return false;
		}
		
		/// <summary>
		/// abstract method implementation: publisher status - not used
		/// </summary>
		public bool UnsubscribeDataPublisher(IDataPublisher s)
		{
			return false;
		}
	
		/// <summary>
		/// abstract method implementation: publisher status - not used
		/// </summary>
		public bool UnsubscribeAllDataPublisher()
		{
			return false;
		}

		/// <summary>
		/// forwards a broadcast to the data service publisher
		/// </summary>
		virtual public void OnPublishBroadcast(MarketTalk mtBroadcast)
		{
			m_MyDataServicePublisher.OnPublishBroadcast(mtBroadcast);
		}

		
		/// <summary>
		/// update and distribute the service status
		/// </summary>
		/// <param name="fAvailable"></param>
		/// <param name="fRefresh"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public bool ProcessServiceStatus(bool fAvailable, bool fRefresh)
		{
			// Nothing happens unless the state has changed or a refresh was asked for; a refresh
			// always sends the current state again.
			bool fChanged = (fAvailable == Available) ? false : true;

			if (fChanged == false)
			{
				//nothing to do
				if (fRefresh == false)
				{
					//only broadcast if changed or refresh
					return true;
				}
			}

			if (fAvailable == true)
			{
				log.System("MarketService " + Name + " is available");
				MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.MarketService_Available, SystemEvent._SystemEventSeverity.inf, Name,
					"MarketService " + Name + " is available");
			}
			else
			{
				log.System("MarketService " + Name + " is unavailable");
				MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.MarketService_Unavailable, SystemEvent._SystemEventSeverity.inf, Name,
					"MarketService " + Name + " is unavailable");
			}

			// Available is set after the system event but before observers are told, so handlers
			// reading Available see the new value.
			Available = fAvailable;

			MarketServiceStatus svcStatus = new MarketServiceStatus(ServiceID, fAvailable);
			if (OnServiceStatusChange != null)
			{
				// notify _local_ observers
				MarketSvcStatusEventArgs svcStatusUpd = new MarketSvcStatusEventArgs(svcStatus);
				// Exceptions from local observers are not caught here; one would stop the remote
				// update below from being sent.
				OnServiceStatusChange(this, svcStatusUpd);
			}

			// notify _remote_ observer (i.e. update IMarketService observable)
			m_myMarketServiceClient.UpdateServiceStatus(svcStatus);

			return true;
		}
		
		/// <summary>
		/// used to distribute the request updates
		/// </summary>
		/// <param name="requestID"></param>
		/// <param name="msUpdate"></param>
		/// <returns></returns>

		public bool ProcessRequestUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
		{
			if (OnRequestUpdate != null)
			{
				MarketServerUpdateEventArgs arg = new MarketServerUpdateEventArgs(requestID, msUpdate);
				// UpdateFilter returning true suppresses the callback; by default it returns
				// false, so every update is delivered.
				if (UpdateFilter(requestID, msUpdate) == false )  //verify that the client doesn't want us to to the actual callback 
				{
					try
					{
						OnRequestUpdate(this, arg);
					}
					catch (Exception ex)
					{
						log.Error("galsatoMarketServer:API: OnRequestUpdate: Client Exception: " + ex.Message +
							" update :" + msUpdate.UniqueKey, ex, Component.Api);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// poll all events
		/// </summary>
		/// <returns></returns>
		public bool PollEvents()
		{
			return m_MyDataServicePublisher.PollEvents();
		}

		/// <summary>
		///  setup our admin commands on the admin object
		/// </summary>
		/// <param name="strSuperComponent"></param>
		public void SetupAdminCommands(string strSuperComponent)
		{
			// Each command is registered under "<superComponent>.marketservice.<Name>", so service
			// names must be unique within a super component.
			CommandHandler cmdHandler = new CommandHandler(OnAdminCommand_Status);
			AdminCommandDefinition cmderDefinition = new AdminCommandDefinition(
				strSuperComponent + ".marketservice." + Name , "status",
				"Show Subscriber API status", cmdHandler);

			MarketServerCore.Admin.RegisterCommand(cmderDefinition);

			cmdHandler = new CommandHandler(OnAdminCommand_WatchlistList);
			cmderDefinition = new AdminCommandDefinition(strSuperComponent+".marketservice." + Name ,
				"watchlist.list", "List watchlist items", cmdHandler);
			MarketServerCore.Admin.RegisterCommand(cmderDefinition);

			cmdHandler = new CommandHandler(OnAdminCommand_WatchlistListRefresh);
			cmderDefinition = new AdminCommandDefinition(strSuperComponent+".marketservice." + Name ,
				"watchlist.refresh", "Refresh instruments in watchlist", cmdHandler);
			MarketServerCore.Admin.RegisterCommand(cmderDefinition);


			cmdHandler = new CommandHandler(OnAdminCommand_DisplayRouteTable);
			cmderDefinition = new AdminCommandDefinition(strSuperComponent+".marketservice." + Name ,
				"route.table", "Display Request Routing Table", cmdHandler);
			MarketServerCore.Admin.RegisterCommand(cmderDefinition);
		}

		/// <summary>
		/// OnAdminCommand_WatchlistRefresh
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		public virtual string OnAdminCommand_WatchlistListRefresh(AdminCommand cmd)
		{
			string sCommandResult = "";
			// Verify that user has passed an argument
			if (cmd.Args.Length != 1)
			{
				sCommandResult += "Invalid Syntax. Usage : watchlist.refresh <regex>\n";
				return sCommandResult;
			}
			try
			{
				string filterPattern = cmd.Args[0];
				sCommandResult = m_MyDataServicePublisher.GetDataPublisher().RefreshWatchList(filterPattern);
			}
			catch(Exception ex)
			{
				sCommandResult += "Invalid Syntax. Usage : watchlist.refresh <regex> : " + ex.Message;
			}
			return sCommandResult;
		}

		private string OnAdminCommand_Status(AdminCommand cmd)
		{
			System.Text.StringBuilder sbCmdResult = new System.Text.StringBuilder(8096);
			sbCmdResult.Append(BuildLongStatus());
			return sbCmdResult.ToString();
		}

		private string OnAdminCommand_StatusXML(AdminCommand cmd)
		{
			System.Text.StringBuilder sbCmdResult = new System.Text.StringBuilder(8096);
			sbCmdResult.Append(this.MSDataServicePublisher.BuildStatusXML());
			return sbCmdResult.ToString();
		}

		public virtual string OnAdminCommand_WatchlistList(AdminCommand cmd)
		{
			return MSDataServicePublisher.BuildRequestList(ServiceName);
		}

		public string BuildShortStatus()
		{
			StringBuilder sb = new StringBuilder();
			// Placeholders are out of order on purpose: the ID prints first, for example "3.
			// Prices is available.".
			sb.AppendFormat("{1}. {0} is {2}.\n", ServiceName, ServiceID, (Available)?"available":"unavailable");
			// The publisher's text is used as a format string, so braces in it would make
			// AppendFormat throw.
			sb.AppendFormat(MSDataServicePublisher.BuildShortStatus() );
			return sb.ToString();
		}

		/// <summary>
		/// Build status XML
		/// </summary>
		/// <returns></returns>
		public string BuildStatusXML()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<marketservice name=\"{0}\">", this.Name);
			sb.Append(MSDataServicePublisher.BuildStatusXML());
			sb.AppendFormat("</marketservice>");

			return sb.ToString();
		}

		public string BuildLongStatus()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{1}. {0} is {2}.\n", ServiceName, ServiceID, (Available)?"available":"unavailable");
			sb.AppendFormat(MSDataServicePublisher.BuildStatus() );
			return sb.ToString();
		}

		/// <summary>
		/// dump the current state of  the request state table
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		private string OnAdminCommand_DisplayRouteTable(AdminCommand cmd)
		{
			System.Text.StringBuilder sbCmdResult = new System.Text.StringBuilder(16384);
			// Every child of the publisher must be a DataServicePublisher, or the foreach cast
			// throws.
			foreach (DataServicePublisher dsp in this.m_MyDataServicePublisher.Publishers)
			{
				if (dsp.ActiveRequestFilter != null)
				{
					sbCmdResult.Append(dsp.ActiveRequestFilter.ToString());
				}
			}

			return sbCmdResult.ToString();

		}
	
		//======================================================================
		//
		// utility functions
		//

		virtual public bool UpdateFilter(MarketServerRequestID requestID, MarketTalk msUpdate)
		{
			return false;
		}

		// Refresh
		public void RefreshServiceStatus()
		{
			ProcessServiceStatus(Available, true);
		}

		/// <summary>
		/// Build broadcast recap that consist exchange and price latest broadcast update
		/// </summary>
		/// <param name="strInstrument">Instrument name</param>
		/// <returns>MarketTalk</returns>
		public MarketTalk BuildBroadcastRecap(string strInstrument)
		{
			// Recaps exist only in cache mode; otherwise callers get null and must check for it.
			if (m_fCacheActive == false)
			{
				// could not build broadcast, service is inactive 
				return null;
			}

			return this.m_MyDataServicePublisher.BuildBroadcastRecap(strInstrument, (int)ServiceID);
		}

		//======================================================================
		//
		// property accessors
		//
		public uint ServiceID
		{
			get { return m_uServiceID; }
		}

		public enumServiceType ServiceType
		{
			get { return m_ServiceType; }
		}

		public String ServiceName
		{
			get { return m_strServiceName; }
		}

		public int WatchlistSize
		{
			get { return m_MyDataServicePublisher.WatchlistSize; }
		}

		public DataServicePublisher MSDataServicePublisher
		{
			get { return m_MyDataServicePublisher;}
		}

		public DataPublisher.enumBalanceMode BalanceMode
		{
			set{m_MyDataServicePublisher.BalanceMode = value;}
			get{return m_MyDataServicePublisher.BalanceMode;}
		}

		public bool Rebalance
		{
			set{m_MyDataServicePublisher.Rebalance = value;}
			get{return m_MyDataServicePublisher.Rebalance;}
		}

	}
	#endregion
}
