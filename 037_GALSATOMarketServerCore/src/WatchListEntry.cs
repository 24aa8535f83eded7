using System;

namespace GALSATO.MarketServer.Core
{
    using System.Collections.Generic;
    using System.Text;
    using GALSATO.MarketServer.Core.Logging;   

    /// <summary>
    /// Stores every request and status being serviced by a server process.
    /// Each instance represents a shared processing slot in a service.
    /// Request are shared where they map to the same request on the same service.
    /// </summary>
    public class WatchListEntry : MarketServerObject, IProcessingStatus
    {
        /// <summary>The i nvalid requestid.</summary>
        public const int INVALID_REQUESTID = -1;

        /// <summary>The log.</summary>
        private readonly ILog log = LoggerFactory.GetLogger("WatchListEntry");

        /// <summary>The m_n slot idx.</summary>
        private int m_nSlotIdx;

        /// <summary>The m_request status.</summary>
        private enumRequestStatus m_RequestStatus = enumRequestStatus.NotDefined;

        /// <summary>The m_str request status message.</summary>
        private string m_strRequestStatusMessage;

        /// <summary> The my watch list. </summary>
        private WatchList m_MyWatchList = null;

        /// <summary> Record the ID passed to the service which we used to publish the watchlist entry </summary>
        private MarketServerRequestID m_PublishedRequestID;

        /// <summary> Record the client requestIDs which have been subscribed to this WLE</summary>
        private LinkedList<MarketServerRequestID> m_Subscribers = new LinkedList<MarketServerRequestID>();

        /// <summary> Record the ID passed to us which asked us to subscribe to a service.</summary>
        private MarketServerRequestID m_SubscribedRequestID;

        /// <summary> The my data service. </summary>
        private DataServicePublisher m_MyDataServicePublisher = null;

        /// <summary>The m_my data cache.</summary>
        private IDataCache m_MyDataCache = null;

        /// <summary> Record the last time a requestID was made of this watchlist entry </summary>
        private DateTime m_TimeRequested = DateTime.MinValue;

        /// <summary> The request which was used to request this data.</summary>
        private MarketTalk m_OriginalRequest;

        /// <summary> completion status of the entire request.</summary>
        private enumProcessingStatus m_ProcessingStatus = enumProcessingStatus.undefined;

        /// <summary> the node which points to this wl entry in the pending list</summary>
        private LinkedListNode<IProcessingStatus> m_MyNode = null;

        /// <summary>The m_ul update count.</summary>
        private ulong m_ulUpdateCount = 0;

        /// <summary>The m_ul recap count.</summary>
        private ulong m_ulRecapCount = 0;

        /// <summary>The m_ul cache hits.</summary>
        private ulong m_ulCacheHits = 0;

        /// <summary> The time of arrival.</summary>
        private DateTime TimeOfArrival = DateTime.MinValue;

        /// <summary>
        /// Initialises a new instance of the <see cref="WatchListEntry"/> class. 
        /// Defines the names, data services and cache options for this 
        ///  shared data publication entry.
        /// </summary>
        /// <param name="strName">The str name.</param>
        /// <param name="nSlotIdx">The n slot idx.</param>
        /// <param name="wl">The wl.</param>
        public WatchListEntry(string strName, int nSlotIdx, WatchList wl)
        {
            // The watch list must be set first: the cache choice below and ReInitialise both read
            // its CacheActive flag, so a null watch list throws here.
            this.m_MyWatchList = wl;
            this.Name = strName + "idx:" + nSlotIdx;

            // instantiate the cache object for this request slot...

            if (this.m_MyWatchList.CacheActive)
            {
                if ((this.m_MyWatchList.ServiceType == enumServiceType.Price) || (this.m_MyWatchList.ServiceType == enumServiceType.Exchange))
                {
                    // Price and Exchange slots get a price cache; every other service type gets a
                    // non-price cache. With caching off the cache stays null and every cache call
                    // in this class is guarded by CacheActive or a null check.
                    this.m_MyDataCache = new GALSATO.MarketServer.Core.PriceDataCache();
                }
                else
                {
                    this.m_MyDataCache = new GALSATO.MarketServer.Core.NonPriceDataCache();
                }
            }

            // ReInitialise clears request state and counters but keeps the slot index and the
            // cache object, so a recycled slot keeps its index.
            this.m_nSlotIdx = nSlotIdx;

            // re-initialise all the fields for this cache object
            this.ReInitialise();
        }

        /// <summary>Gets or sets the data service publisher.</summary>
        public DataServicePublisher DataServicePublisher
        {
            get { return this.m_MyDataServicePublisher; }

            set { this.m_MyDataServicePublisher = value; }
        }

        /// <summary>Gets or sets the subscribers.</summary>
        public LinkedList<MarketServerRequestID> Subscribers
        {
            get { return this.m_Subscribers; }

            set { this.m_Subscribers = value; }
        }

        /// <summary>Gets or sets the original request.</summary>
        public MarketTalk OriginalRequest
        {
            get { return this.m_OriginalRequest; }

            set { this.m_OriginalRequest = value; }
        }

        /// <summary>Gets or sets the published request id.</summary>
        public MarketServerRequestID PublishedRequestID
        {
            get { return this.m_PublishedRequestID; }

            set { this.m_PublishedRequestID = value; }
        }

        /// <summary>Gets or sets the i subscribed to.</summary>
        public MarketServerRequestID SubscribedRequestID
        {
            get { return this.m_SubscribedRequestID; }

            set { this.m_SubscribedRequestID = value; }
        }

        /// <summary>Gets or sets the request status.</summary>
        public enumRequestStatus RequestStatus
        {
            get { return this.m_RequestStatus; }

            set { this.m_RequestStatus = value; }
        }

        /// <summary>Gets or sets the request status message.</summary>
        public string RequestStatusMessage
        {
            get { return this.m_strRequestStatusMessage; }

            set { this.m_strRequestStatusMessage = value; }
        }

        /// <summary>Gets the usage count.</summary>
        public uint UsageCount
        {
            get { return (uint)this.m_Subscribers.Count; }
        }

        /// <summary>Gets or sets the time requested.</summary>
        public DateTime TimeRequested
        {
            get { return this.m_TimeRequested; }

            set { this.m_TimeRequested = value; }
        }

        /// <summary>Gets the data cache.</summary>
        public IDataCache DataCache
        {
            get
            {
                return this.m_MyDataCache;
            }
        }

        /// <summary>Gets the slot idx.</summary>
        public int SlotIdx
        {
            get { return this.m_nSlotIdx; }
        }

        /// <summary>The re initialise.</summary>
        public void ReInitialise()
        {
            this.m_OriginalRequest = null;
            this.m_PublishedRequestID = null;
            this.m_SubscribedRequestID = null;
            this.m_Subscribers.Clear();
            this.m_strRequestStatusMessage = "";
            this.m_TimeRequested = DateTime.MinValue;
            this.m_ulUpdateCount = 0;
            this.m_ulRecapCount = 0;
            this.m_ulCacheHits = 0;
            this.m_RequestStatus = enumRequestStatus.NotDefined;

            // Do not want to recreate the cache here since we will be rebinding to the APIC objects
            // and cleaning them here would be a waste of time.
            // We had better make sure to initialise them properly in the watchlist recycling section.

            if (this.m_MyWatchList.CacheActive)
            {
                // The cache is reset rather than replaced, so the same cache object lives for the
                // whole life of the slot.
                this.m_MyDataCache.Reset();
            }
        }

        /// <summary>The subscribe.</summary>
        /// <param name="rid">The rid.</param>
        public void Subscribe(MarketServerRequestID rid)
        {
            // A null subscriber is logged and ignored rather than added, so the fan-out loops
            // never see a null entry.
            if (rid == null)
            {
                if (this.m_MyDataServicePublisher != null)
                {
                    log.Debug("WLE:Subscribe : null value as parameter : " + this.m_MyDataServicePublisher.Name, Component.Core);
                }
                else
                {
                    log.Debug("WLE:Subscribe : null value as parameter.", Component.Core);
                }
            }
            else
            {
                // Adds and removes lock the subscriber list, but the publish loops walk it without
                // that lock.
                lock (this.m_Subscribers)
                {
                    // Duplicates are not checked; subscribing the same id twice delivers every
                    // update to it twice and needs two unsubscribes.
                    this.m_Subscribers.AddLast(rid);
                }
            }
        }

        /// <summary>The unsubscribe.</summary>
        /// <param name="rid">The rid.</param>
        /// <returns>The System.Boolean.</returns>
        public bool Unsubscribe(MarketServerRequestID rid)
        {
            if (rid == null)
            {
                if (this.m_MyDataServicePublisher != null)
                {
                    log.Debug("WLE:Unsubscribe : null value as parameter : " + this.m_MyDataServicePublisher.Name, Component.Core);
                }
                else
                {
                    log.Debug("WLE:Unsubscribe : null value as parameter.", Component.Core);
                }
                return false;
            }

            lock (this.m_Subscribers)
            {
                // LinkedList.Remove drops only the first matching node and returns false if the id
                // was not subscribed.
                return this.m_Subscribers.Remove(rid);
            }
        }

        /// <summary>The on process publish broadcast.</summary>
        /// <param name="msUpdate">The ms update.</param>
        public void OnProcessPublishBroadcast(MarketTalk msUpdate)
        {
            // While in progress only a recap or an execute response is let through; it also queues
            // the slot on the watch list and marks the request Ok. Anything else is dropped before
            // it reaches the cache or subscribers.
            if (this.m_ProcessingStatus == enumProcessingStatus.inprogress)
            {
                // Validate the data according to our policy.
                // Real time data
                // If the update is a recap or an execute response then process it asynchronously.
                // Other updates should be dropped until a recap or execute has been sent or received.

                // Question can we drop all other updates in a serial udp stream?
                // Yes we can since it doesn't happen in practice and we always get what we want!

                if ((msUpdate.DataResponseType == enumDataResponseType.Recap) || (msUpdate.DataRequestType == enumDataRequestType.Execute))
                {
                    this.m_MyWatchList.AddToUpdateQueue(this);
                    this.RequestStatus = enumRequestStatus.Ok;
                    this.RequestStatusMessage = "Ok";
                }

                // We need ensure that UDP updates are not opened after any completion responses have been received
                // since we will either fail to recap all as we should or Market Server will report the unwelcome
                // late arrival of a new service to its contributors.
                // Since for broadcasts , we can not rely on the ouput ordering, the best thing we can do is to drop anything after
                // a completion until we see a recap or an execute
                else
                {
                    if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Core, Severity.DEBUG))
                    {
                        this.log.Debug("WLE:OnPublishUpdate dropping update before recap for  : " + msUpdate.Request, Component.Core);
                    }

                    return;
                }
            }

            // Arrival time is stamped only for updates that pass the in-progress filter.
            this.TimeOfArrival = GALSATO.MarketServer.Core.TimeServer.TimeNow;

            // record the cache update
            if (this.m_MyWatchList.CacheActive)
            {
                try
                {
                    // A cache failure is logged and swallowed so subscribers still receive the
                    // update.
                    this.m_MyDataCache.UpdateCacheData(msUpdate);
                }
                catch (Exception uce)
                {
                    log.Error("UpdateDataCache Exception : " + this.Name + " : " + uce.Message, uce, Component.Core);
                }
            }

            // Recaps and all other updates are counted separately; the counts appear in Dump and
            // DumpXML.
            if (msUpdate.DataResponseType == enumDataResponseType.Recap)
            {
                this.m_ulRecapCount++;
            }
            else
            {
                this.m_ulUpdateCount++;
            }

            // Unlike OnPublishDataUpdate, this broadcast path returns early with no subscribers,
            // so a complete response here never reaches ProcessUpdateCausesRelease.
            if (this.Subscribers.Count == 0)
            {
                return;
            }

            LinkedListNode<MarketServerRequestID> e;
            lock (this.m_Subscribers)
            {
                e = new LinkedList<MarketServerRequestID>(this.m_Subscribers).First;
            }

            while (e != null)
            {
                MarketServerRequestID rid = e.Value; // deference so we don't repeat it.
                // Each subscriber is called in its own try block so one failing subscriber does
                // not stop delivery to the rest.
                try
                {
                    if (rid.Subscriber != null)
                    {
                        rid.Subscriber.OnPublishBroadcast(msUpdate);
                    }
                }
                catch (Exception sue)
                {
                    log.Error("WLE:OnPublishDataUpdate for " + msUpdate.UniqueKey + " :Exception : " + sue.Message, sue, Component.Core);
                }

                e = e.Next;
            }

            // Release is checked only after every subscriber has been given the update.
            if (msUpdate.IsResponseComplete())
            {
                this.m_MyWatchList.ProcessUpdateCausesRelease(this, msUpdate);
            }
        }

        /// <summary>The on publish data update.</summary>
        /// <param name="msUpdate">The ms update.</param>
        public void OnPublishDataUpdate(MarketTalk msUpdate)
        {
            // Same in-progress filter as the broadcast path: only a recap or an execute response
            // passes, and it queues the slot and marks it Ok.
            if (this.m_ProcessingStatus == enumProcessingStatus.inprogress)
            {
                // Validate the data according to our policy.
                // Real time data
                // If the update is a recap or an execute response then process it asynchronously.
                // Other updates should be dropped until a recap or execute has been sent or received.

                // Question can we drop all other updates in a serial udp stream?
                // Yes we can since it doesn't happen in practice and we always get what we want!

                if ((msUpdate.DataResponseType == enumDataResponseType.Recap) || (msUpdate.DataRequestType == enumDataRequestType.Execute))
                {
                    this.m_MyWatchList.AddToUpdateQueue(this);
                    this.RequestStatus = enumRequestStatus.Ok;
                    this.RequestStatusMessage = "Ok";
                }

                // We need ensure that UDP updates are not opened after any completion responses have been received
                // since we will either fail to recap all as we should or Market Server will report the unwelcome
                // late arrival of a new service to its contributors.
                // Since for broadcasts , we can not rely on the ouput ordering, the best thing we can do is to drop anything after
                // a completion until we see a recap or an execute
                else
                {
                    if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Core, Severity.DEBUG))
                    {
                        this.log.Debug("WLE:OnPublishUpdate dropping update before recap for  : " + msUpdate.Request, Component.Core);
                    }

                    return;
                }
            }

            this.TimeOfArrival = GALSATO.MarketServer.Core.TimeServer.TimeNow;

            // With no subscribers this only warns; the cache is still updated and release is still
            // checked below.
            if (this.Subscribers.Count == 0)
            {
                log.Warn("WLE:OnPublishUpdate for " + msUpdate.UniqueKey + " : No subscribers", Component.Core);
            }

            // record the cache update
            if (this.m_MyWatchList.CacheActive)
            {
                try
                {
                    // Cache this update...
                    this.m_MyDataCache.UpdateCacheData(msUpdate);
                }
                catch (Exception uce)
                {
                    log.Error("UpdateDataCache Exception : " + this.Name + " : " + uce.Message, uce, Component.Core);
                }
            }

            if (msUpdate.DataResponseType == enumDataResponseType.Recap)
            {
                this.m_ulRecapCount++;
            }
            else
            {
                this.m_ulUpdateCount++;
            }

            LinkedListNode<MarketServerRequestID> e;
            lock (this.m_Subscribers)
            {
                e = new LinkedList<MarketServerRequestID>(this.m_Subscribers).First;
            }

            while (e != null)
            {
                // Deference the object. We need to access it several times and it will help with debugging too.
                MarketServerRequestID rid = e.Value;

                try
                {
                    if (rid.Subscriber != null)
                    {
                        // Point-to-point delivery passes the subscriber's own request id with the
                        // update.
                        rid.Subscriber.OnPublishDataUpdate(rid, msUpdate);
                    }
                }
                catch (Exception sue)
                {
                    log.Error("WLE:OnPublishDataUpdate for " + msUpdate.UniqueKey + " :Exception : " + sue.Message, sue, Component.Core);
                }

                e = e.Next;
            }

            if (msUpdate.IsResponseComplete())
            {
                this.m_MyWatchList.ProcessUpdateCausesRelease(this, msUpdate);
            }
        }

        /// <summary>The on publish data status.</summary>
        /// <param name="msStatus">The ms status.</param>
        public void OnPublishDataStatus(MarketServerRequestStatus msStatus)
        {
            // A null status returns at once; the release check after this try block is never
            // reached for null.
            try
            {
                // There is no point doing any processing if the status is invalid.
                if (msStatus == null)
                {
                    return;
                }

                if (this.m_ProcessingStatus == enumProcessingStatus.inprogress)
                {
                    // While in progress only an Ok status queues the slot; other statuses are
                    // still cached and passed on below.
                    if (msStatus.Status == enumRequestStatus.Ok)
                    {
                        this.m_MyWatchList.AddToUpdateQueue(this);
                        this.RequestStatus = enumRequestStatus.Ok;
                        this.RequestStatusMessage = "Ok";
                    }
                }

                // Record the status response
                // Note: If this watchlist is in the middle of being recapped , it will 
                // get a status first.
                if (this.m_MyWatchList.CacheActive)
                {
                    // The status goes into the cache before subscribers hear of it, so a recap
                    // built in between already carries it.
                    this.m_MyDataCache.UpdateCacheStatus(msStatus);
                }

                if (this.Subscribers.Count == 0)
                {
                    this.log.Warn("WLE:OnPublishStatus for " + msStatus.UniqueKey + " : No subscribers", Component.Core);
                }
                else
                {
                    this.NotifySubscriberDataStatus(msStatus);
                }
            }
            catch (Exception se)
            {
                this.log.Error("WLE:OnPublishStatus for " + msStatus.UniqueKey + " : " + se.Message, se, Component.Core);
            }

            // Release runs even when processing above threw, since it sits outside the try block.
            if (msStatus.Release)
            {
                this.m_MyWatchList.ProcessStatusCausesRelease(this, msStatus);
            }
        }

        /// <summary>The notify subscriber data status.</summary>
        /// <param name="msStatus">The ms status.</param>
        public void NotifySubscriberDataStatus(MarketServerRequestStatus msStatus)
        {
            // The slot's own status is overwritten with the latest one before fan-out, and a
            // failing subscriber is skipped silently.
            this.RequestStatus = msStatus.Status;
            this.RequestStatusMessage = msStatus.StatusMessage;

            List<MarketServerRequestID> subscribers;
            lock (this.m_Subscribers)
            {
                subscribers = new List<MarketServerRequestID>(this.m_Subscribers);
            }

            foreach (MarketServerRequestID rid in subscribers)
            {
                try
                {
                    if (rid.Subscriber != null)
                    {
                        // Subscribers receive the published request id, not their own request id
                        // as in OnPublishDataUpdate.
                        rid.Subscriber.OnPublishDataStatus(this.PublishedRequestID, msStatus);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>The build broadcast recap.</summary>
        /// <param name="nServiceID">The n service id.</param>
        /// <returns>The MarketTalk.</returns>
        public MarketTalk BuildBroadcastRecap(uint nServiceID)
        {
            // Returns null when caching is off for this watch list.
            if (this.m_MyDataCache == null)
            {
                return null;
            }

            return this.m_MyDataCache.BuildBroadcastRecap(nServiceID);
        }

        /// <summary> Recaps any subscriber if the cache is active and the cache is not void.
        /// Deprecated since we now use recap shortcut messages to recaps when
        /// clients subscribe to broadcast services.</summary>
        /// <param name="rid">The rid.</param>
        /// <param name="nServiceID">The n service id.</param>
        /// <returns> true of any recap needs to be done</returns>
        public bool RecapCache(MarketServerRequestID rid, uint nServiceID)
        {
            if (this.m_MyDataCache == null)
            {
                log.Error("RecapCache : Cache void for  : " + rid.UniqueKey, null, Component.Core);
                return false;
            }

            // Make sure the client got the response to the request...

            // Should not really be getting any 39 messages at all now.
            // This is for port based services ony now.

            if (this.m_MyDataCache.Broadcast)
            {
                // For a broadcast cache an Ok status is sent to the subscriber first, so it sees
                // the request accepted before the recap data.
                MarketServerRequestStatus s = new MarketServerRequestStatus(GALSATO.MarketServer.Core.enumRequestStatus.Ok, new galsatoPermission("0"), nServiceID, rid.Request, MarketTalkUtils.EnumToMarketServerDataRequest(rid.DataRequestType), "Request accepted....", null);

                if (rid.Subscriber != null)
                {
                    rid.Subscriber.OnPublishDataStatus(rid, s); 
                }
                else
                {
                    log.Error("RecapCache : Subscriber null for recap on broadcast : " + rid.UniqueKey, null, Component.Core);
                    return false;
                }
            }

            try
            {
                // A null recap means nothing to send; the cache hit count is raised only when a
                // recap was produced or its delivery threw.
                MarketTalk mtRecap = this.m_MyDataCache.GenerateRecap(rid, nServiceID);
                if (mtRecap != null && rid.Subscriber != null)
                {
                    rid.Subscriber.OnPublishDataUpdate(rid, mtRecap);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error("WLE.GenerateRecap Exception : " + rid.UniqueKey + " Subscriber: " + (rid.Subscriber == null || rid.Subscriber.GetCredentials() == null ? "unknown" : rid.Subscriber.GetCredentials().User) + ": " + ex.Message, ex, Component.Core);
            }

            this.m_ulCacheHits++;

            return true;
        }

        /// <summary> Recaps a the session who initiated a request on data just added to MS
        /// to ensure they get a complete recap on the first service, even if the datasource is lower.
        /// Since MS always tries to select the highest ranked service, this is all we cn do.
        /// Doesn't recap any broadcasting subscriber, they already have complete set via the timed scheduler.</summary>
        /// <param name="rid">The rid.</param>
        /// <param name="nServiceID">The n service id.</param>
        /// <returns> true of any recap needs to be done</returns>
        public bool RecapBroadcastCache(MarketServerRequestID rid, uint nServiceID)
        {
            if (this.m_MyDataCache == null)
            {
                log.Error("RecapBroadcastCache : Cache void for  : " + rid.UniqueKey, null, Component.Core);
                return false;
            }

            // We dont need the 39 status message since we are broadcasting rt data to everyone who's subscribed
            // there is no 1-1 mapping between datarequest and data.

            try
            {
                MarketTalk mtRecap = this.m_MyDataCache.GenerateRecap(rid, nServiceID);
                if (mtRecap != null && rid.Subscriber != null)
                {
                    // The recap is sent with message type 63 through the broadcast path instead of
                    // the point-to-point update path.
                    mtRecap.MessageType = 63;
                    rid.Subscriber.OnPublishBroadcast(mtRecap);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error("WLE.RecapBroadcastCache Exception : " + rid.UniqueKey + " Subscriber: " + (rid.Subscriber == null || rid.Subscriber.GetCredentials() == null ? "unknown" : rid.Subscriber.GetCredentials().User) + ": " + ex.Message, ex, Component.Core);
            }

            this.m_ulCacheHits++;

            return true;
        }

        /// <summary>The dump xml.</summary>
        /// <returns>The System.String.</returns>
        public String DumpXML()
        {
            StringBuilder sb = new StringBuilder();

            // The source attribute is the core's user name, not the subscriber's.
            sb.AppendFormat("<fielddata symbol = \"{0}\" source= \"{1}\"><header>", this.OriginalRequest == null ? "n/a" : this.OriginalRequest.Request, MarketServerCore.Credentials.User);

            sb.Append("</header><meta>");
            sb.AppendFormat("<usagecount>{0}</usagecount>", (this.m_Subscribers == null ? 0 : this.m_Subscribers.Count));
            sb.AppendFormat("<updatecount>{0}</updatecount>", this.m_ulUpdateCount);
            sb.AppendFormat("<recapcount>{0}</recapcount>", this.m_ulRecapCount);
            sb.AppendFormat("<timeofarrival>{0}</timeofarrival>", this.TimeOfArrival.ToShortDateString() + " " + this.TimeOfArrival.ToLongTimeString());

            sb.AppendFormat("<subscribers>");
            foreach (MarketServerRequestID rid in this.m_Subscribers)
            {
                // Subscriber names come from their credentials.
                sb.AppendFormat("<subscriber>{0}</subscriber>\n", rid.Subscriber.GetCredentials().User);
            }
            sb.AppendFormat("</subscribers>");
            sb.Append("\n");
            sb.Append("</meta><body>");

            if (this.m_MyDataCache != null)
            {
                sb.Append(this.m_MyDataCache.DumpXML());
            }

            sb.Append("</body></fielddata>");

            return sb.ToString();
        }

        /// <summary>The dump.</summary>
        /// <returns>The System.String.</returns>
        public string Dump()
        {
            StringBuilder sb = new StringBuilder();

            // Any error while building the dump is swallowed and the text built so far is
            // returned.
            try
            {
                sb.AppendFormat("Request : {0}\nUsageCount : {1}\nrequested status : {2}\nlast status : {3}\nslot index :{4}\nusage count : {5}\ncache hits : {6}\nupdate count : {7}\nrecap count : {8}\nMSC Arrival {9}",
                    this.OriginalRequest == null ? "n/a" : this.OriginalRequest.UniqueKey,
                    this.m_Subscribers == null ? 0 : this.m_Subscribers.Count,
                    this.RequestStatus,
                    this.RequestStatusMessage,
                    this.m_nSlotIdx,
                    this.UsageCount,
                    this.m_ulCacheHits,
                    this.m_ulUpdateCount,
                    this.m_ulRecapCount,
                    this.TimeOfArrival.DayOfYear == 0 ? "" : this.TimeOfArrival.ToShortDateString() + " " + this.TimeOfArrival.ToLongTimeString());

                sb.AppendFormat("\nSubscribed Client List :\n");
                foreach (MarketServerRequestID rid in this.m_Subscribers)
                {
                    sb.AppendFormat("{0,20} created[{1}] status[{2}] \n", rid.Subscriber.GetName(), rid.Created.ToShortDateString() + " " + rid.Created.ToLongTimeString(), rid.RequestStatus.ToString());
                }

                if (this.m_MyDataCache != null)
                {
                    sb.Append("\nDataCache:\n\n");
                    sb.Append(this.m_MyDataCache.DumpAsText());
                }
                else
                {
                    sb.Append("\nDataCache disabled.\n");
                }
            }
            catch (Exception)
            {
            }

            return sb.ToString();
        }
        #region IProcessingStatus Members

        // IProcessingStatus

        /// <summary>The get processing status.</summary>
        /// <returns>The GALSATO.MarketServer.Core.enumProcessingStatus.</returns>
        public enumProcessingStatus GetProcessingStatus()
        {
            return m_ProcessingStatus;
        }

        /// <summary>The set processing status.</summary>
        /// <param name="s">The enumProcessingStatus.</param>
        public void SetProcessingStatus(enumProcessingStatus s)
        {
            m_ProcessingStatus = s;
        }

        /// <summary>The get watch list entry.</summary>
        /// <returns>The GALSATO.MarketServer.Core.WatchListEntry.</returns>
        public WatchListEntry GetWatchListEntry()
        {
            return this;
        }

        /// <summary>The get node.</summary>
        /// <returns>The GALSATO.MarketServer.Core.LinkedListNode&lt;GALSATO.MarketServer.Core.IProcessingStatus&gt;.</returns>
        public LinkedListNode<IProcessingStatus> GetNode()
        {
            return this.m_MyNode;
        }

        /// <summary>The set node.</summary>
        /// <param name="n">The linkedListNode.</param>
        public void SetNode(LinkedListNode<IProcessingStatus> n)
        {
            // The node lets the watch list unlink this entry from its pending list without
            // searching it.
            this.m_MyNode = n;
        }

        #endregion
    }
}
