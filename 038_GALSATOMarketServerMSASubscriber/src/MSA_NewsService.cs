/*
 * Sends one-off news requests, a single shared news broadcast subscription and news searches
 * through the base service, and routes the updates that come back. The broadcast request ID is
 * created on first need by StartNewsBroadcast or NewsSearch, and each search is kept as a
 * NewsSearchJob in m_listNewsSearchJobs. ProcessUpdate hands broadcast updates to
 * OnNewsBroadcastXML and then matches them locally against the search jobs in Updating state.
 * Updates for a known search go to OnNewsSearchUpdateXML, and other non-search updates go to
 * OnNewsStoryUpdateXML. ProcessStatus moves job states from server statuses, and a system Reject
 * followed by service availability re-sends every stored search. The file also holds the
 * event-args classes and a MarketTalk subclass that exposes the NOTIFYDATA field.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using GALSATO.MarketServer.Subscriber;
using GALSATO.MarketServer.MSASubscriber.News;


namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSAMarketService_NewsXML : MSAMarketService
	{
		#region Private Member Variables

		private ILog log = LoggerFactory.GetLogger("MSA_News");
		/// <summary>
		/// Stays null until the broadcast is requested, and also when that request threw.
		/// ProcessStatus clears it on a release that is not an expiry, so the next
		/// StartNewsBroadcast or NewsSearch requests it again.
		/// </summary>
		private MarketServerRequestID m_NewsBroadcastRequestID = null;
		/// <summary>
		/// Jobs are found by request string. Release removes them, and so does UpdateNewsSearches
		/// once their To time has passed.
		/// </summary>
		private MSLinkedList m_listNewsSearchJobs = new MSLinkedList();
		private bool m_fUseXMLNews = false;
		/// <summary>
		/// Set by a Reject system event and cleared on the next service-available event, so
		/// searches are re-sent once per rejection.
		/// </summary>
		private bool m_fSessionKilled = false;
		#endregion

		public delegate void NewsBroadcastXMLHandler( MSAMarketService_NewsXML msNewsService, MSANewsBroadcastXMLEventArgs NewsBroadcast );
		public event NewsBroadcastXMLHandler OnNewsBroadcastXML;
		public event NewsBroadcastXMLHandler OnNewsStoryUpdateXML;

		public delegate void NewsSeachUpdateXMLHandler( MSAMarketService_NewsXML msNewsService, MSANewsSearchUpdateXMLEventArgs NewsSearchUpdate);
		public event NewsSeachUpdateXMLHandler OnNewsSearchUpdateXML;

		#region Public Constructors
		public MSAMarketService_NewsXML( MarketServerAPI	msAPI, 
			enumServiceType type, uint uServiceID, 
			string strServicename, 
			MarketServerParameterSet msParameterSet, bool fCacheActive ) 
			: base( msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive )
		{
			// The handler is attached to a static core event in the constructor, so every instance
			// receives system events.
			MarketServerCore.SystemEventHandler sysInterop = new MarketServerCore.SystemEventHandler(MarketServerCore_OnSystemEvent);
			MarketServerCore.OnSystemEvent += sysInterop;

			base.OnServiceStatusAvailable += new ServiceStatusHandler(OnNewsServiceStatusAvailable);

			base.MSDataServicePublisher.RequestTimeout = 60;

			SetupAdminCommands();
		}
		#endregion

		private void OnNewsServiceStatusAvailable(MSAMarketService ms, EventArgs ea)
		{
			if(m_fSessionKilled)
			{
				m_fSessionKilled = false;
				// Re-sends the stored original messages of all jobs, not only those in a given
				// state.
				RefreshSearches();
			}
		}

		#region Public Functions
		public MarketServerRequestID NewsRequest(string strRequest, string strUserData)
		{
			log.Debug("NewsRequest(): Request is " + strRequest);

			MarketTalkBuilder mtBuilder = new MarketTalkBuilder();

			mtBuilder.AddField(MsgField.Type, MsgType.News);
			// The caller's request gets the same "V2:" prefix that NewsSearch puts on its query
			// text.
			mtBuilder.AddField(MsgField.Request, "V2:" + strRequest);
			mtBuilder.AddField(MsgField.Subscription, 'R');
			// The field is left out for null or empty user data, but the value is still stored on
			// the returned ID.
			if(!string.IsNullOrEmpty(strUserData))
				mtBuilder.AddField(MsgField.UserData, strUserData);

			MarketServerRequestID msRequestID = base.Request(new MarketTalk(mtBuilder));
			msRequestID.UserData = strUserData;

			return msRequestID;
		}

		private MarketServerRequestID NewsBroadcastRequest()
		{
			string requestNewsBroadCastXML = "NEWS-BROADCASTXML";
			log.Debug("NewsBroadcastRequest(): Perform request " + requestNewsBroadCastXML);

			MarketTalkBuilder mtBuilder = new MarketTalkBuilder();

			mtBuilder.AddField(MsgField.Type, MsgType.News);
			mtBuilder.AddField(MsgField.Request, requestNewsBroadCastXML);
			mtBuilder.AddField(MsgField.UserData, requestNewsBroadCastXML);
			// This is the only request in this class sent with subscription 'U'; the others use
			// 'R'.
			mtBuilder.AddField(MsgField.Subscription, 'U');

			MarketServerRequestID msBroadcastRequestID = null;
			// A failed request is only logged and null is returned, so the stored ID stays null
			// and the next caller tries again.
			try
			{
				msBroadcastRequestID = base.Request(new MarketTalk(mtBuilder));
			}
			catch(MarketServerException mse)
			{
				log.Error("Failed to request NewsBroadcastRequest(): " + mse.ErrorMessage);
			}
			return msBroadcastRequestID;
		}

		public MarketServerRequestID StartNewsBroadcast()
		{
			log.Debug("StartNewsBroadcast()");

			if (m_NewsBroadcastRequestID == null)
				m_NewsBroadcastRequestID = NewsBroadcastRequest();

			return m_NewsBroadcastRequestID;
		}

		public MarketServerRequestID NewsSearch(NewsQuery query, int nMaxResults, string strUserData)
		{
			MarketTalkBuilder mtBuilder = new MarketTalkBuilder();

			log.Debug("NewsSearch(): Query=" + query + ", userData=" + strUserData);

			// The broadcast is started first because UpdateNewsSearches matches incoming broadcast
			// stories against search jobs.
			if (m_NewsBroadcastRequestID == null)
				m_NewsBroadcastRequestID = NewsBroadcastRequest();

			string strRequest = "SEARCH:" + MarketServerCore.GetUniqueSessionID();
			log.Debug("NewsSearch(): Assign " + strRequest + " to Request [" + query + "]");

			mtBuilder.AddField(MsgField.Type, MsgType.News);
			mtBuilder.AddField(MsgField.Request, strRequest);
			mtBuilder.AddField(MsgField.NewsSearch, "V2:" + query.ToString());
			mtBuilder.AddField(MsgField.NewsSearchMaxResults, nMaxResults);
			mtBuilder.AddField(MsgField.LoginName, m_msAPI.Credentials.User);

			if (query.From != null)
			{
				DateTime from = (DateTime) query.From;
				// Year uses {2:00}, and 00 is only a minimum width, so 5 March 2024 09:07:03
				// becomes "05.03.2024" and "09:07:03".
				string fromDay = string.Format("{0:00}.{1:00}.{2:00}", from.Day, from.Month, from.Year);
				string fromTime = string.Format("{0:00}:{1:00}:{2:00}", from.Hour, from.Minute, from.Second);
				mtBuilder.AddField(MsgField.NewsSearchFromDate, fromDay);
				mtBuilder.AddField(MsgField.NewsSearchFromTime, fromTime);
				log.Debug("NewsSearch(): Use From  " + strRequest + " Date[" + fromDay + "] Time[" + fromTime + "]");
			}
			if (query.To != null)
			{
				DateTime to = (DateTime) query.To;
				string toDay = string.Format("{0:00}.{1:00}.{2:00}", to.Day, to.Month, to.Year);
				string toTime = string.Format("{0:00}:{1:00}:{2:00}", to.Hour, to.Minute, to.Second);
				mtBuilder.AddField(MsgField.NewsSearchToDate, toDay);
				mtBuilder.AddField(MsgField.NewsSearchToTime, toTime);
				log.Debug("NewsSearch():Use To  " + strRequest + " Date[" + toDay + "] Time[" + toTime + "]",Component.None);
			}
			if(!string.IsNullOrEmpty(strUserData))
				mtBuilder.AddField(MsgField.UserData, strUserData);

			mtBuilder.AddField(MsgField.Action, 'S');
			mtBuilder.AddField(MsgField.Subscription, 'R');

			// This copy is kept as the job's OriginalRequest so RefreshSearches can send it again;
			// a separate MarketTalk from the same builder is what gets sent now.
			MarketTalk mt = new MarketTalk(mtBuilder);

			MarketServerRequestID msRequestID = base.Request(new MarketTalk(mtBuilder));
			msRequestID.UserData = strUserData;

			NewsSearchJob searchjob = new NewsSearchJob(msRequestID, query);
			searchjob.OriginalRequest = mt;
			m_listNewsSearchJobs.Append(searchjob);
			// Release relies on this Requested state to decide whether the server request is still
			// released.
			searchjob.Status = NewsSearchJob.enumNewsSearchJobStatus.Requested;
			return msRequestID;
		}

		public bool Release(MarketServerRequestID requestID)
		{
			if (requestID == null)
			{
				log.Error("Release() : requestID is null");
				return false;
			}

			log.Debug("Release(): " + requestID.UniqueKey, Component.None);
			// A found job is removed in every case. The base release runs only for a job still in
			// Requested state, and unknown IDs return true without contacting the server.
			NewsSearchJob nsj = LocateSearchByRequestID(requestID);
			if (nsj != null)
			{
				m_listNewsSearchJobs.Remove(nsj);
				if (nsj.Status != NewsSearchJob.enumNewsSearchJobStatus.Requested)
				{
					log.Debug("Release(): Allready in progress.", Component.None);
					return true;
				}
			}
			else
			{
				log.Debug("Release(): RequestID " + requestID.UniqueKey + " + not found (maybe because expired).");
				return true;
			}

			return base.Release(requestID);
		}

		public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
		{
			// Every update is parsed as news XML before routing, with "" when the field is
			// missing.
			string strXML			= msUpdate.Body.GetField(MsgField.NewsXML,"");
			NewsRecord news = NewsRecord.Create(strXML);
			
			if ((m_NewsBroadcastRequestID != null) && (requestID.RequestID == m_NewsBroadcastRequestID.RequestID))
			{
				if(OnNewsBroadcastXML != null)
				{
					MSANewsBroadcastXMLEventArgs ea = new MSANewsBroadcastXMLEventArgs(requestID, msUpdate, news);
					m_msAPI.GenerateSelectorUsageEvent( msUpdate );
					OnNewsBroadcastXML(this, ea);
				}

				// next process added searches with this update
				UpdateNewsSearches(requestID, news, msUpdate);
				return true;
			}
			else
			{
				// otherwise process news search updates or a story update
				NewsSearchJob nsj = LocateSearchByRequestID(requestID);
				if(nsj != null)
				{
					MSANewsSearchUpdateXMLEventArgs ea = new MSANewsSearchUpdateXMLEventArgs(requestID, msUpdate, news);
					m_msAPI.GenerateSelectorUsageEvent( msUpdate );
					if(OnNewsSearchUpdateXML != null)
						OnNewsSearchUpdateXML(this, ea);
					return true;
				}
				else
				{
					// It may happen that the client sends a "Release" request
					// before all search updates have been received. As a result 
					// we find updates which don't belong to any active search.
					
					// Until now such updates were assumed to be story updates.
					if (msUpdate.Request.StartsWith("SEARCH"))
					{
						log.Error("ProcessUpdate(): Dropping update for unknown search " + msUpdate.Request);
						return true;
					}
					
					if(OnNewsStoryUpdateXML != null)
					{
						MSANewsBroadcastXMLEventArgs ea = new MSANewsBroadcastXMLEventArgs(requestID, msUpdate, news);
						m_msAPI.GenerateSelectorUsageEvent( msUpdate );
						OnNewsStoryUpdateXML(this, ea);
						return true;
					}
				}
			}
			return true;
		}
		#endregion

		public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
		{
			// A broadcast release with status Expired keeps the stored ID, so the broadcast is not
			// requested again.
			if (requestID == m_NewsBroadcastRequestID && msStatus.Release && 
				msStatus.Status != enumRequestStatus.Expired)
			{
				m_NewsBroadcastRequestID = null;
				return true;
			}

			NewsSearchJob nsj = LocateSearchByRequestID(requestID);
			// Returns false only for IDs that are neither the broadcast nor a known search job.
			if (nsj == null)
			{
				// Search request has completed or expired
				return false;
			}
			
			// Update status
			switch (msStatus.Status)
			{
				case enumRequestStatus.InProgess:
				case enumRequestStatus.Subscribed:
				case enumRequestStatus.PendingRequest:
					nsj.Status = NewsSearchJob.enumNewsSearchJobStatus.InProgress;
					break;

				case enumRequestStatus.PendingUpdate:
					nsj.Status = NewsSearchJob.enumNewsSearchJobStatus.Updating;
					break;

				case enumRequestStatus.Completed:
				case enumRequestStatus.PendingRefresh:
				case enumRequestStatus.Expired:
					nsj.Status = NewsSearchJob.enumNewsSearchJobStatus.Stale;
					break;

				case enumRequestStatus.Ok:
				case enumRequestStatus.NotSubscribed:
				case enumRequestStatus.NetworkDown:
				case enumRequestStatus.Rejected:
				case enumRequestStatus.RequestTimeout:
				case enumRequestStatus.NotConnected:
				case enumRequestStatus.SaturationPrevention:
					
					nsj.Status = NewsSearchJob.enumNewsSearchJobStatus.Error;
					break;

				case enumRequestStatus.SessionDown:		// Marketserver wll refresh all requests in this case.
					nsj.Status = NewsSearchJob.enumNewsSearchJobStatus.Error;
					break;
			}
			return true;
		}
		private void RefreshSearches()
		{
			log.Debug("RefreshSearches() called.");
			foreach ( NewsSearchJob searchjob in m_listNewsSearchJobs)
			{
				try
				{
					// SubscribedRequestID is replaced, but PublishedRequestID is kept, so lookups
					// still use the first request string.
					searchjob.SubscribedRequestID = base.Request(searchjob.OriginalRequest);
				}
				catch(Exception e)
				{
					log.Error("RefreshSearches(): Exception while refreshing " + searchjob.NewsSearchQuery.ToString() + ": " + e.Message, e);
				}
			}
		}
		private NewsSearchJob LocateSearchByRequestID(MarketServerRequestID requestID)
		{
			foreach (NewsSearchJob nsj in m_listNewsSearchJobs)
			{
				// Jobs are matched by request string rather than by the whole ID object.
				if (nsj.PublishedRequestID.Request == requestID.Request)
				{
					return nsj;	
				}
			}
			return null;
		}

		private void MarketServerCore_OnSystemEvent(SystemEvent se)
		{

			if (se.EventType == SystemEvent._SystemEventType.Reject)
			{
				log.Warn("Session Rejected. News Searches will be refreshed on reconnect. ", Component.None);
				m_fSessionKilled = true;
			}
		}

		private bool UpdateNewsSearches(MarketServerRequestID rid, NewsRecord news, MarketTalk msMessage)
		{
			foreach(NewsSearchJob searchjob in m_listNewsSearchJobs)
			{
				// Skip searches that are not updating and subscribed
				if (searchjob.Status != NewsSearchJob.enumNewsSearchJobStatus.Updating)
					continue;

				//first check if searchjob has expired
				if (searchjob.NewsSearchQuery.To != null && ((DateTime) searchjob.NewsSearchQuery.To).CompareTo(DateTime.Now) < 0)
				{
					log.Debug("UpdateNewsSearches(): News search " + searchjob.NewsSearchQuery.ToString() + " has expired, will be removed", Component.None);
					lock(m_listNewsSearchJobs) 
					{
						m_listNewsSearchJobs.Remove(searchjob);
					}
				}
				else 
				{
					NewsQuery query = searchjob.NewsSearchQuery;
					bool fMatch = false;

					// if news query matches with news story then send a news search update to the client
					if (fMatch = query.Matches(news))
					{
						if(LoggerFactory.Configuration.IsLoggingEnabled(Component.TraceLogger, Severity.Debug))
							log.Debug("UpdateNewsSearches(): MATCH: " + query.ToString() + " : " + news.Headline, Component.TraceLogger);
						
						// The event carries the search's own published ID rather than the
						// broadcast ID, so subscribers can tell which search matched.
						MSANewsSearchUpdateXMLEventArgs ea = new MSANewsSearchUpdateXMLEventArgs(searchjob.PublishedRequestID, msMessage, news);
						
						if(OnNewsSearchUpdateXML != null) 
						{
							m_msAPI.GenerateSelectorUsageEvent( msMessage );
							OnNewsSearchUpdateXML((MSAMarketService_NewsXML)this, ea);
						}
					}
					else
					{
						if(LoggerFactory.Configuration.IsLoggingEnabled(Component.TraceLogger, Severity.Debug))
							log.Debug("UpdateNewsSearches() NOMATCH: " + query.ToString() + " : " + news.Headline, Component.TraceLogger);
					}
				}
			}
			return false;
		}

		#region Admin functions

		private void SetupAdminCommands()
		{
			CommandHandler status = new CommandHandler(OnAdminCommand_Status);
			// Registered under the group "msa.sub." plus the service name, with the command name
			// "status".
			AdminCommandDefinition acdStat = new AdminCommandDefinition("msa.sub."+Name, "status","Show status of the service", status);
			MarketServerCore.Admin.RegisterCommand(acdStat);
		}

		private string OnAdminCommand_Status(AdminCommand cmd)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("MSA News Service Status : " + Name + "\n\n");
			sb.Append("Active News Search Count : " + m_listNewsSearchJobs.Count.ToString() + "\n\n");

			foreach(NewsSearchJob searchjob in m_listNewsSearchJobs)
			{
				// A job with both a search request and a query produces two lines.
				if(searchjob.NewsSearchRequest != null) 
					sb.AppendFormat( "search[{0}] sts[{1}] query[{2}]\n" , searchjob.NewsSearchRequest.Name, searchjob.Status.ToString(), searchjob.NewsSearchRequest.QueryAsText );
				if(searchjob.NewsSearchQuery != null)
					sb.AppendFormat( "search[{0}] sts[{1}] query[{2}]\n" , searchjob.PublishedRequestID.Request, searchjob.Status.ToString(), searchjob.NewsSearchQuery.ToString() );
			}

			return sb.ToString();
		}
		#endregion

		public bool UseXMLNews
		{
			get { return m_fUseXMLNews; }
			set { m_fUseXMLNews = value; }
		}

	}

	/// <summary>
	/// EventArgs contains an update with the news story
	/// </summary>
	public class MSANewsBroadcastXMLEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the request ID, the raw update and the parsed news record for broadcast and story
		/// update events.
		/// </summary>
		private NewsRecord m_NewsStoryRecord = null;
		private MarketServerRequestID m_MarketServerRequestID = null;
		private MarketTalk m_MarketTalk = null;

		public MSANewsBroadcastXMLEventArgs(MarketServerRequestID requestID, MarketTalk mtUpdate, NewsRecord news)
		{
			m_MarketServerRequestID	= requestID;
			m_NewsStoryRecord		= news;
			m_MarketTalk			= mtUpdate;
		}

		public NewsRecord GetNewsStoryRecord()
		{
			return m_NewsStoryRecord;
		}

		public MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}

		public MarketTalk GetMarketTalk()
		{
			return m_MarketTalk;
		}
	}

	/// <summary>
	/// EventArgs contains a news record for a story that
	/// matched the News search.
	/// </summary>
	public class MSANewsSearchUpdateXMLEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the search's request ID, the raw update and the parsed record that matched.
		/// </summary>
		private NewsRecord				m_NewsRecord = null;
		private MarketServerRequestID	m_MarketServerRequestID = null;
		private MarketTalk				m_MarketTalk = null;

		public MSANewsSearchUpdateXMLEventArgs(MarketServerRequestID requestID, MarketTalk mtUpdate, NewsRecord news)
		{
			m_MarketServerRequestID = requestID;
			m_NewsRecord			= news;
			m_MarketTalk			= mtUpdate;
		}

		public NewsRecord GetNewsRecord()
		{
			return m_NewsRecord;
		}

		public MarketTalk GetMarketTalk()
		{
			return m_MarketTalk;
		}

		public MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}

	public class MSANotifyUpdate : MarketTalk
	{
		#region Private Member Variables
		private string m_strData;
		#endregion

		public MSANotifyUpdate(MarketTalk msUpdate) : base (msUpdate)
		{
			// Fields are read once at construction, so Data is ready as soon as the object exists.
			PreParseMessageFields();
		}

		public override bool PreParseMessageFields()
		{
			// Data is "" when the update has no NOTIFYDATA field.
			m_strData = Body.GetField("NOTIFYDATA" , "");
			return base.PreParseMessageFields() ;
		}

		public string Data  { get { return m_strData; } }

	}
}
