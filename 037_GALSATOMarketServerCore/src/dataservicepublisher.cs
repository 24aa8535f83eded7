using System;
using System.Collections;
using System.Text;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core {
		/// <summary>
		/// DataServicePublisher supports sending data directly to subscribers
		/// This publisher is not a data source, as it publishes data it recieves
		/// from a datasource to its subscribers
		/// 
		/// Class Model
		///			--ServicePublisher
		///			--IDataPublisher
		///     --IDataSubscriber
		///	
		/// </summary>
		public class DataServicePublisher : ServicePublisher, IDataPublisher, IDataSubscriber
		{
      /// <summary>
      /// Logger shared by the debug and error traces of this publisher; the debug traces are built
      /// only when Api debug logging is enabled.
      /// </summary>
      private ILog log = LoggerFactory.GetLogger("DSPublisher");

      /// <summary>
      /// Every data operation of this service delegates to this object; it is created in the
      /// constructor and can be swapped by SetDataPublisher, so it is never null unless a caller
      /// passes null there.
      /// </summary>
      protected DataPublisher m_MyDataPublisher = null;
			IDataSource m_MyDataSource=null;

      /// <summary>
			/// Constructor
			/// </summary>
			/// <param name="strName">Service Name</param>
			public DataServicePublisher(string strName, uint usServiceID, MarketServerParameterSet operatingParmaters, int nDefaultLoadFactor, enumEventMode eventMode, bool fCacheActive, enumServiceType st) : base(strName) 
			{
        // Passing this as the owner lets the inner publisher call back into the overridable
        // publish and availability hooks of this service.
        m_MyDataPublisher = new DataPublisher(strName, usServiceID, operatingParmaters, this, nDefaultLoadFactor, eventMode, fCacheActive, st);
      }

			/// <summary>
			/// SetDataSource : Sets the source of data for this publisher
			/// </summary>
			/// <param name="_ids">Object representing the source of the data</param>
			/// <returns></returns>
			public bool SetDataSource(IDataSource _ids)
			{
				// The source is kept here as well as handed to the inner publisher, so a publisher
				// installed later by SetDataPublisher does not receive it automatically.
				m_MyDataSource=_ids;
        m_MyDataPublisher.SetDataSource(m_MyDataSource);
				return true;
			}

			/// <summary>
			/// SetDataPublisher : Overide default publisher with custom publisher
			/// </summary>
			/// <param name="pub">DataPublisher</param>
			public void SetDataPublisher(DataPublisher pub)
			{
				// Replacing the publisher drops all watchlist entries, subscribers and settings
				// held by the previous one, and the data source is not re-applied; call
				// SetDataSource again afterwards.
				m_MyDataPublisher = pub;
			}

			/// <summary>
			/// GetDataPublisher : Retrieves the Data Pubilsher
			/// </summary>
			/// <returns></returns>
			public DataPublisher GetDataPublisher()
			{
				return m_MyDataPublisher;
			}

			/// <summary>
			/// LocateWatchListEntry()
			/// Finds a corresponding WatchlistEntry based on Instrument and RequestType
			/// This WatchlistEntry helps determine the source of a published update 
			/// </summary>
			/// <param name="msMessage"></param>			
			/// <returns>WatchListEntry</returns>
			public WatchListEntry LocateWatchListEntry(MarketTalk msMessage)
			{
				return m_MyDataPublisher.LocateWatchListEntry(msMessage);
			}

			/// <summary>
			/// LocateWatchListEntryPublished()
			/// </summary>
			/// <param name="rid"></param>			
			/// <returns>WatchListEntry</returns>
			public WatchListEntry LocateWatchListEntryPublished(MarketServerRequestID rid)
			{
				return m_MyDataPublisher.LocateWatchListEntryPublished(rid);
			}

			/// <summary>
			/// LocateWatchListEntrySubscribed()
			/// Locates all subscribed entries on a published entry
			/// </summary>
			/// <param name="rid"></param>			
			/// <returns>WatchListEntry</returns>
			public WatchListEntry LocateWatchListEntrySubscribed(MarketServerRequestID rid)
			{
				return m_MyDataPublisher.LocateWatchListEntrySubscribed(rid);
			}

			/// <summary>
			/// LocateWatchListEntryByIdx()
			/// </summary>
			/// <param name="nIdx"></param>			
			/// <returns>WatchListEntry</returns>
			public WatchListEntry LocateWatchListEntryByIdx(uint nIdx)
			{
				return m_MyDataPublisher.LocateWatchListEntryByIdx(nIdx);
			}

			/// <summary>
			/// OnPublishDataUpdate : Override when publishing data updates
			/// </summary>
			/// <param name="requestID"></param>
			/// <param name="msUpdate"></param>
			public virtual void OnPublishDataUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
			{
				// Virtual so a derived service can filter or transform updates; an override that
				// does not call the base stops delivery to subscribers.
				m_MyDataPublisher.OnPublishDataUpdate(requestID, msUpdate);
			}

			/// <summary>
			/// OnPublishDataStatus : Override when publishing status updates
			/// </summary>
			/// <param name="requestID"></param>
			/// <param name="msStatus"></param>
			public virtual void OnPublishDataStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
			{
				m_MyDataPublisher.OnPublishDataStatus(requestID, msStatus);
				return;
			}

			/// <summary>
			/// OnPublishBroadcast : Override when publishing broadcasts
			/// </summary>
			/// <param name="msUpdate"></param>
			public virtual void OnPublishBroadcast(MarketTalk msUpdate)
			{
				m_MyDataPublisher.OnPublishBroadcast(msUpdate);
				return;
			}

			/// <summary>
			/// SubscribeDataPublisher : Adds a message data publisher - which sends messages based on a pre-specified request
			/// </summary>
			/// <param name="s"></param>
			/// <returns></returns>
			public virtual bool SubscribeDataPublisher(IDataPublisher s)
			{
				return m_MyDataPublisher.SubscribeDataPublisher(s);
			}

			/// <summary>
			/// UnsubscribeDataPublisher
			/// </summary>
			/// <param name="s"></param>
			/// <returns></returns>
			public virtual bool UnsubscribeDataPublisher(IDataPublisher s)
			{
				return m_MyDataPublisher.UnsubscribeDataPublisher(s);
			}			

			/// <summary>
			/// UnsubscribeAllDataPublisher
			/// </summary>
			/// <returns></returns>
			public virtual bool UnsubscribeAllDataPublisher()
			{
				return m_MyDataPublisher.UnsubscribeAllDataPublisher();
			}

			/// <summary>
			/// ProcessSubscriberQueue : Override handles processing the message queue
			/// </summary>
			/// <returns></returns>
			public virtual int ProcessSubscriberQueue()
			{
				// Returns whatever count the inner publisher reports for the processed queue.
				return m_MyDataPublisher.ProcessSubscriberQueue();
			}

			/// <summary>
			/// SubscribeData : Adds a subscriber for a specific data item
			/// </summary>
			/// <param name="s"></param>
			/// <param name="msc"></param>
			/// <param name="msRequest"></param>
			/// <returns>MarketServerRequestID : Unique id (request id)</returns>
			public virtual MarketServerRequestID SubscribeData(IDataSubscriber s, MarketServerCredentials msc, MarketTalk msRequest)
			{
        // The check avoids building the debug string when debug is off.
        if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG))
        {
          log.Debug("DataServicePublisher : " + Name + " : Subscribe : " + msRequest.UniqueKey, Component.Api);
        }
				// The credentials argument is ignored and null is always passed on, so any
				// permission check in the inner publisher sees no credentials.
				return m_MyDataPublisher.SubscribeData(s, null, msRequest);
			}

			/// <summary>
			/// UnsubscribeData : Removes a subscriber for a specific data item
			/// </summary>
			/// <param name="rid"></param>
			public virtual bool UnsubscribeData(IDataSubscriber s, MarketServerRequestID rid)
			{
				// Quick Checks 
				if (rid == null)
				{
          // A null request id is rejected here before it reaches the inner publisher, and false is
          // returned without throwing.
          log.Error("DataServicePublisher : " + Name + " : Unsubscribe : rid is null");
          return false;
				}

        if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG))
        {
          log.Debug("DataServicePublisher : " + Name + " : Unsubscribe : " + rid.UniqueKey + " : RequestID [" + rid.RequestID.ToString() + "]", Component.Api);
        }
				return m_MyDataPublisher.UnsubscribeData(s, rid);
			}

			/// <summary>
			/// ContributeData : Submit a contribution for a request
			/// </summary>
			/// <param name="rid"></param>
			public virtual bool ContributeData(IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution)
			{
				return m_MyDataPublisher.ContributeData(s, rid, mtContribution);
			}

			/// <summary>
			/// UnsubscribeAllData : Removes all data items of a subscriber
			/// </summary>
			/// <param name="s"></param>
			public virtual bool UnsubscribeAllData(DataSubscriber s)
			{
				// Takes the concrete DataSubscriber rather than the interface, so IDataSubscriber
				// implementations that do not derive from it cannot be removed in one call.
				return m_MyDataPublisher.UnsubscribeAllData(s);
			}

			/// <summary>
			/// Override and Update Availability State when you need to balance available backup sources
			/// </summary>
			/// <returns></returns>
			public override bool CalcPublisherAvailability()
      {
        // Which ever way we update - we just check the availabilty in one place
          return CalcPublisherAvailability(BalanceMode);
			}

		  /// <summary>
		  /// Order matters: availability is recalculated first, then the inner publisher reacts to
		  /// the lost source, and only then are the base class listeners notified, so they see the
		  /// updated state.
		  /// </summary>
		  public override void OnPublisherServiceUnavailable(IServicePublisher src)
		  {
		    CalcPublisherAvailability(BalanceMode);
		    m_MyDataPublisher.ProcessPublisherUnavailable(src);
		    base.OnPublisherServiceUnavailable(src);
		  }

    /// <summary>
    /// Same order as the unavailable case so the availability flag is current before requests move
    /// back to the returning source.
    /// </summary>
    public override void OnPublisherServiceAvailable(IServicePublisher src)
		  {
        CalcPublisherAvailability(BalanceMode);
        m_MyDataPublisher.ProcessPublisherAvailable(src);
        base.OnPublisherServiceAvailable(src);
      }

			/// <summary>
			/// Overide when publishing to a group
			/// </summary>
			/// <returns>PublisherGroupID</returns>
			public virtual int GetPublishGroupID(MarketTalk msMsg)
			{
				// The message is not used; every message maps to the single group held by the
				// inner publisher.
				return m_MyDataPublisher.PublisherGroup;
			}

			/// <summary>
			/// ReleasePublisherGroupID : Override when publishing to a group
			/// </summary>
			/// <returns>PublisherGroupID</returns>
			public virtual int ReleasePublisherGroupID(int nPublisherGroup)
			{
				return m_MyDataPublisher.ReleasePublisherGroupID(nPublisherGroup);
			}

      /// <summary>
      /// BuildBroadcastRecap : Builds a fake request key for the usage of broadcasting index packets for new subscribers
      /// </summary>
      /// <param name="strInstrument"></param>
      /// <param name="nServiceID"></param>
      /// <returns></returns>
      public MarketTalk BuildBroadcastRecap(string strInstrument, int nServiceID)
      {
			  return m_MyDataPublisher.BuildBroadcastRecap(strInstrument, nServiceID);
      }

		  /// <summary>
		  /// PollEvents
		  /// Processes Events from the Queue
		  /// </summary>
		  /// <returns></returns>
	    public bool PollEvents()
	    {
	      // Returns the inner publisher's message pump result; callers poll this to drain queued
	      // events.
	      return m_MyDataPublisher.MessagePump(0);
	    }

			/// <summary>
			/// RequestFilter : Determines which derived requests are active
			/// </summary>
			public RequestFilter ActiveRequestFilter
			{
				get { return m_MyDataPublisher.ActiveRequestFilter; }
        set { m_MyDataPublisher.ActiveRequestFilter = value; }
			}

			/// <summary>
			/// CacheActive
			/// </summary>
			public bool CacheActive
			{
				get { return m_MyDataPublisher.CacheActive; }
				set { m_MyDataPublisher.CacheActive = value; }
			}

			/// <summary>
			/// AutoRerequest
			/// </summary>
			public bool AutoRerequest
			{
				get { return m_MyDataPublisher.AutoRerequest; }
				set { m_MyDataPublisher.AutoRerequest = value; }
			}

      /// <summary>
      /// LoadFactor - measure the load from 0 - 1 based on the number of requests this publisher has
      /// </summary>
      public double LoadFactor
      {
        // Recalculated on every read rather than cached.
        get { return m_MyDataPublisher.CalcLoadFactor(); }
      }

      /// <summary>
      /// BalanceMode - check the load factor to determine the best balance experience
      /// </summary>
      public DataPublisher.enumBalanceMode BalanceMode
      {
        get { return m_MyDataPublisher.BalanceMode; }
        set { m_MyDataPublisher.BalanceMode = value; }
      }

			/// <summary>
			/// CanPublish : indicates if a publisher can publish a request
			/// </summary>
			/// <returns></returns>
      public bool CanPublish(string strRequest)
			{
				return m_MyDataPublisher.CanPublish(strRequest);
			}

			/// <summary>
			/// Rebalance
			/// </summary>
			public bool Rebalance
			{
				get { return m_MyDataPublisher.Rebalance; }
				set { m_MyDataPublisher.Rebalance = value; }
			}

			/// <summary>
			/// DefaultPublisher
			/// </summary>
			public bool DefaultPublisher
			{
				get { return m_MyDataPublisher.DefaultPublisher; }
				set { m_MyDataPublisher.DefaultPublisher = value; }
			}

			/// <summary>
			/// RequestTimeout
			/// </summary>
			public int RequestTimeout
			{
				get { return m_MyDataPublisher.RequestTimeout; }
				set { m_MyDataPublisher.RequestTimeout = value; }
			}

			/// <summary>
			/// WatchlistSize
			/// </summary>
			public int WatchlistSize
			{
				get { return m_MyDataPublisher.WatchlistSize; }
			}

			/// <summary>
			/// WatchlistUsedSize
			/// </summary>
			public int WatchlistUsedSize
			{
				get { return m_MyDataPublisher.WatchlistUsedSize; }
			}

			/// <summary>
			/// RequestCount
			/// </summary>
			public int RequestCount
			{
				get { return m_MyDataPublisher.RequestCount; }
			}

			/// <summary>
			/// BuildRequestList
			/// </summary>
			/// <returns></returns>
			public string BuildRequestList(string strServiceName)
			{
				return m_MyDataPublisher.BuildRequestList(strServiceName);
			}

			/// <summary>
			/// BuildShortStatus
			/// </summary>
			/// <returns></returns>
			public string BuildShortStatus()
			{
				return m_MyDataPublisher.BuildShortStatus();					
			}

			/// <summary>
			/// BuildStatus
			/// </summary>
			/// <returns></returns>
			public string BuildStatus()
			{
				return m_MyDataPublisher.BuildStatus();					
			}

			/// <summary>
			/// BuildStatusXML
			/// </summary>
			/// <returns></returns>
			public string BuildStatusXML()
			{
				StringBuilder sb = new StringBuilder();
				// The status element is built by concatenation and passed to AppendFormat as the
				// format string, so the text must contain no braces.
				sb.AppendFormat("<status>" + (m_fAvailable?"available":"unavailable") + "</status>") ;
				// The short status XML is appended without a surrounding root element, so callers
				// receive an XML fragment.
				sb.Append(m_MyDataPublisher.BuildShortStatusXML());
				return sb.ToString();					
			}

			public string GetPublisherName()
			{
				return Name;
			}
		}
}
