/*
 * Keeps a fixed pool of WatchListEntry slots that link data requests from subscribers to the
 * publishers serving them. It also tracks where each slot is in its lifecycle. Every slot is
 * created up front and starts in the free queue. An active slot is found through a hashtable keyed
 * by the request's unique key, and sits in one of four other queues (preprocess, inprogress,
 * update, finished) that match its processing status. Any move between queues first asks
 * GetQueueFromWatch for the queue that matches the entry's current status, removes the entry
 * there, then enqueues it on the target queue. Release paths also drop the key, call ReInitialise
 * and put the slot back on the free queue.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    //
    // Summary:
    //     Maintains the watchlist
    //
    // <remarks>
    // This class maintains the watchlist. The watchlist consists of a number of WatchListEntry
    // object instances which may be used to form a link between a data subscriber and a data
    // publisher. Each data request has to have a WatchListEntry object associated with it. If
    // no free slots are available, the data request will fail with an error status.
    // </remarks>
    //
    // <seealso>
    // DataServicePublisher
    // ServiceThread.
    // </seealso>
    //
    public class WatchList 
    {
        #region Member Variables

        private GALSATO.MarketServer.Core.Logging.ILog log = GALSATO.MarketServer.Core.Logging.LoggerFactory.GetLogger("WatchList");
        /// <summary>
        /// Owns every slot, indexed by slot number. Its length is fixed at construction, and the
        /// index lookups, dumps and request listings walk it directly.
        /// </summary>
        private WatchListEntry[]          m_WatchListEntries = null;
        /// <summary>
        /// Maps a request's unique key string to its active WatchListEntry. Keys are added only
        /// when a slot is handed out, and removed on the paths that return a slot to the free
        /// queue.
        /// </summary>
        private System.Collections.Hashtable    m_htWatchList = new System.Collections.Hashtable();
        /// <summary>
        /// Each queue is built with the processing status it represents, and GetQueueFromWatch maps
        /// an entry's status back to one of these five.
        /// </summary>
        private MarketServerQueue         m_QueueFreeItems           = new MarketServerQueue(enumProcessingStatus.free);
        private MarketServerQueue         m_QueuePreProcessItems     = new MarketServerQueue(enumProcessingStatus.preprocess);
        private MarketServerQueue         m_QueueInProgressItems     = new MarketServerQueue(enumProcessingStatus.inprogress);
        private MarketServerQueue         m_QueueUpdateItems         = new MarketServerQueue(enumProcessingStatus.update);
        /// <summary>
        /// Holds entries whose last subscriber unsubscribed, or that were hit by a duplicate
        /// request without caching. These entries stay indexed in the hashtable and are still
        /// scanned by the kill methods.
        /// </summary>
        private MarketServerQueue         m_QueueReleaseItems        = new MarketServerQueue(enumProcessingStatus.finished);
        private int                       m_nWatchListSize           = 0;
		/// <summary>
		/// When true, an outage status puts an entry back into preprocess instead of freeing it. In
		/// the kill paths it sends an outage status instead of killing the entry.
		/// </summary>
		private bool                      m_fAutoRerequest			= false;
        private string                    m_strName                  = "watchlist";
        /// <summary>
        /// Decides whether a repeated request for an active key shares the existing entry and its
        /// cached recap, or is rejected.
        /// </summary>
        private bool                      m_fCacheActive             = false;
        private enumServiceType           m_ServiceType              = enumServiceType.Unknown;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Builds nSize slots, so at most nSize requests can be active at once. With nSize 0 the
        /// first request throws "Watchlist full". A negative size makes the Hashtable constructor
        /// throw before anything is built.
        /// </summary>
        public WatchList ( string strName , int nSize , bool fCacheActive , enumServiceType st)
        {
            m_nWatchListSize = nSize;
            m_fCacheActive   = fCacheActive;
            m_ServiceType    = st;
            Hashtable hlWatchList = new Hashtable( nSize );

            m_WatchListEntries = new WatchListEntry[m_nWatchListSize];

            //
            // Initialise watch list entries
            //
            for (int nIdx = 0; nIdx < m_nWatchListSize; nIdx++) 
            {
                // Each slot gets the raw strName plus ":WatchList:" as a name prefix, its slot
                // index and a back reference to this watchlist.
                m_WatchListEntries[nIdx] = new WatchListEntry( strName + ":WatchList:" , nIdx, this );
            }

            //
            // Put all entries into the free queue
            //
            for (int nIdx = 0; nIdx < m_nWatchListSize; nIdx++) 
            {
                // All slots begin free; the hashtable stays empty until a request claims one.
                m_QueueFreeItems.Enqueue( m_WatchListEntries[nIdx] );
            }

            // m_strName is set after the slots are built, so slots receive the raw name while log
            // messages from this class use the "Watchlist:" form.
            m_strName = "Watchlist:" + strName;
        }
        
        #endregion

        #region Public Methods


        public bool ReSize( int nSize )
        {
            return false;
        }

        /// <summary>
        /// Finds the entry by the key of rid and forwards the contribution to the publisher of that
        /// entry's SubscribedRequestID, passing the entry's request ID rather than the caller's.
        /// The method returns null on both paths, so callers cannot use the result to tell success
        /// from failure.
        /// </summary>
        public WatchListEntry ContributeData (IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution)
        {
            //
            // Locate the WatchListEntry for this subscriber
            //
            WatchListEntry entry = LocateWatchListEntryByPublisher( rid );
            if (entry == null)
            {
                if ( s != null )
                {
                    MarketServerCredentials cred = s.GetCredentials();
                    // The subscriber's user name is logged when credentials exist, otherwise
                    // "unknown".
                    log.Warn("ContributeData Error : Cannot locate watchlist entry : " + rid.UniqueKey + " Subscriber: " + (cred==null?"unknown":cred.m_strUser), Component.None );
                }
                return entry;
            }

            //
            // Forward the contribution to the server
            //
            if (entry.SubscribedRequestID != null)
                entry.SubscribedRequestID.Publisher.ContributeData (s, entry.SubscribedRequestID, mtContribution);

            return null;
        }

        
    
        /// <summary>
        /// All Locate* methods end up here, so a lookup can change state. An indexed entry with no
        /// OriginalRequest is treated as corrupt. It is dropped from the index and from its current
        /// queue, reinitialised and appended to the free queue, and the caller gets null as if the
        /// key were absent.
        /// </summary>
        public WatchListEntry LocateWatchListEntryByUniqueKey(string strUniqueKey)
        {
            WatchListEntry entry = (WatchListEntry) m_htWatchList[strUniqueKey];
            
            //
            // Validate returned value
            //
            if (entry != null)
            {
                if (entry.OriginalRequest == null)
                {
                    log.Error("Watchlist invalid OriginalRequest for " + strUniqueKey +" : dropping from hashtable", null,Component.None );

                    //  error condition , drop from hash table...
                    m_htWatchList.Remove( strUniqueKey );
                    MarketServerQueue queue = GetQueueFromWatch(entry);
					queue.Remove( entry );
                    entry.ReInitialise();
                    m_QueueFreeItems.EnqueueToEnd (entry);
                    return null;
                }
            }
            return entry;
        }
        
        /// <summary>
        /// The key combines the request text and its data request type, so the same instrument
        /// requested as Recap and as RecapAndUpdates occupies two different entries.
        /// </summary>
        public WatchListEntry LocateWatchListEntry(MarketTalk msRequest)
        {
            string strUniqueKey = MarketServerCore.BuildUniqueKey(msRequest.Request, msRequest.DataRequestType) ;
            return LocateWatchListEntryByUniqueKey(strUniqueKey);
        }
        
        public WatchListEntry LocateWatchListEntry(string strRequest , enumDataRequestType mode )
        {
            string strUniqueKey =  MarketServerCore.BuildUniqueKey(strRequest,mode );
            return LocateWatchListEntryByUniqueKey(strUniqueKey);
        }

        /// <summary>
        /// Uses the key already carried by rid, with no null check, unlike the ByPublisher and
        /// BySubscriber forms.
        /// </summary>
        public WatchListEntry LocateWatchListEntry(MarketServerRequestID rid)
        {
            return LocateWatchListEntryByUniqueKey(rid.UniqueKey);
        }

        /// <summary>
        /// A null request ID returns null without touching the index; otherwise it is the same key
        /// lookup as LocateWatchListEntry(rid).
        /// </summary>
        public WatchListEntry LocateWatchListEntryByPublisher (MarketServerRequestID requestID)
        {

            if (requestID == null)
                return null;

            //
            // Locate the WatchListEntry 
            //
            return LocateWatchListEntryByUniqueKey( requestID.UniqueKey);
        }
        
        /// <summary>
        /// Behaves exactly like LocateWatchListEntryByPublisher; the two differ only in name.
        /// </summary>
        public WatchListEntry LocateWatchListEntryBySubscriber (MarketServerRequestID requestID)
        {
            //
            // If a null is passed back to the caller, this is an indicator that the client has
            // died without unsubscribing (it may have crashed etc.). The server should release this
            // WatchListEntry object.
            //
            if (requestID == null)
                return null;

            //
            // Locate the WatchListEntry 
            //
            return LocateWatchListEntryByUniqueKey(requestID.UniqueKey);
        }

        /// <summary>
        /// The index is unsigned, so only too-large values can fail. An out-of-range index raises
        /// IndexOutOfRangeException, which the catch turns into null.
        /// </summary>
        public WatchListEntry LocateWatchListEntryByIdx(uint nIdx)
        {
            try
            {
                WatchListEntry entry = (WatchListEntry) m_WatchListEntries[nIdx];
                return entry;
            }
            catch
            {

                return null;
            }
        }

        /// <summary>
        /// Claims a free slot for msMessage without a publisher or published request ID. It indexes
        /// the slot under msMessage.UniqueKey and places it straight into the in-progress queue,
        /// skipping preprocess. When no slot is free it throws MarketServerException with code -70.
        /// </summary>
        public WatchListEntry CreateWatchListEntry(MarketTalk msMessage)
        {
            if (m_QueueFreeItems.Count == 0)
            {
                throw new MarketServerException("CreateWatchListEntry : Watchlist full : " + m_WatchListEntries.Length,-70); 
            }

            IProcessingStatus status = m_QueueFreeItems.Dequeue();
            WatchListEntry watchListEntry = status.GetWatchListEntry();
            
            if ( status == null)
            {
                throw new MarketServerException("CreateWatchListEntry : Watchlist entry null : " + m_WatchListEntries.Length,-70); 
            }

            watchListEntry.OriginalRequest = msMessage;
            watchListEntry.PublishedRequestID = null;
            watchListEntry.DataServicePublisher = null;

            // Hashtable.Add throws ArgumentException if the key is already indexed, so each unique
            // key can own only one slot.
            m_htWatchList.Add (msMessage.UniqueKey, watchListEntry);
            m_QueueInProgressItems.Enqueue( watchListEntry );

            return watchListEntry;
        }

        /// <summary>
        /// Drops the key if one is set, reinitialises the slot and puts it on the free queue. It
        /// does not take the entry out of any other queue first.
        /// </summary>
        public void ReleaseWatchListEntry( WatchListEntry wlEntry )
        {
            if ( wlEntry.OriginalRequest != null )
            {
                m_htWatchList.Remove( wlEntry.OriginalRequest.UniqueKey );
            }
            wlEntry.ReInitialise();
            m_QueueFreeItems.Enqueue( wlEntry );
        }


        /// <summary>
        /// Returns null when the request was answered entirely from cache. Otherwise it returns an
        /// existing shared entry that the caller has been subscribed to, or a newly claimed slot
        /// placed in preprocess. If the key is already active while caching is off, it throws code
        /// -80; if no slot is free, it throws code -70.
        /// </summary>
        public WatchListEntry RequestWatchListEntry( 
            DataServicePublisher dsp,
            IDataSubscriber   s,
            MarketServerRequestID rid,
            MarketTalk             msMessage  )
        {

            // A plain Recap can be served from the cache of a running RecapAndUpdates entry for
            // the same request text, so no new publisher request is needed.
            if ( msMessage.DataRequestType == enumDataRequestType.Recap )
            {
                // are we caching data , check to see if there is a RecapAndUpdate request running for this group already
                // If there is, then the reqperiod is already setup to send recaps anyway...
                if ( m_fCacheActive )
                {
                    WatchListEntry wle = LocateWatchListEntry( msMessage.Request , enumDataRequestType.RecapAndUpdates);
                    if ( wle != null )
                    {
                        // there is , so just retrieve the cached recap and leave the reqperiod alone...
                        if ( wle.DataCache.IsComplete() || wle.DataCache.Broadcast )
                        {
                            // The caller's rid is marked as Recap before RecapCache is called,
                            // even though the cache belongs to the RecapAndUpdates entry.
                            rid.DataRequestType = enumDataRequestType.Recap;
                            // If RecapCache returns false, control falls through to the normal
                            // lookup for the Recap key.
                            if ( wle.RecapCache( rid , msMessage.ServiceID ) )
                                return null;           
                        }
                    } 
                     
                }
            }

            WatchListEntry wlEntry;

            wlEntry = LocateWatchListEntry(msMessage);
            
            if ( wlEntry != null )
            {
                if (m_fCacheActive)
                {
                    //
                    //  if  a) this is a recap for an already subscribed request
                    //      b) our data cache has the complete recap
                    //      c) thus the publisher is not maintaining this request at all (reqperiod==0)
                    //      then all we do is return the cached recap to the caller
                    //
                    rid.Subscriber = s;
                    // The subscriber and Requested status are set on rid before RecapCache, so a
                    // cached recap can be delivered to this caller.
                    rid.RequestStatus = enumRequestStatus.Requested;
                    
                    try
                    {
                        
                        if ( wlEntry.DataCache.IsComplete() || wlEntry.DataCache.Broadcast )
                        {
                            // Only a Recap request stops here. A RecapAndUpdates request also gets
                            // the cached recap, then falls through to Subscribe so it keeps
                            // receiving updates.
                            if ( wlEntry.RecapCache( rid , msMessage.ServiceID ) && msMessage.DataRequestType == enumDataRequestType.Recap)
                                return null;

                        }
                    }
                    catch (System.Exception e)
                    {
                        // A failure while serving the cache is only logged; the caller is still
                        // subscribed below.
                        log.Error("RequestWatchListEntry Exception : "+rid.UniqueKey+" Subscriber: " + (s.GetCredentials()==null?"unknown":s.GetCredentials().User), e , Component.None );
                    }


                    //
                    // Watchlist entry active already , so link into entry and return
                    //
                    wlEntry.Subscribe(rid);
                    // The existing entry is shared: rid is linked in as one more subscriber, and
                    // no new slot or publisher request is used.
                    return wlEntry;

                }
                else
                {
                    MarketServerRequestStatus msStatus;
                    //  ok , dump out details to kernel log...
                    DumpWatchlistEntry(wlEntry);
                    //
                    // hopefully this will fix the problem with multiple subscribers waiting
                    // for the same request
                    msStatus = new MarketServerRequestStatus( msMessage , enumRequestStatus.ServiceOutage , "Already requested caused service outage for " + msMessage.UniqueKey );
                    // Subscribe comes before the notification, so the new requester also receives
                    // the ServiceOutage status sent to every subscriber of the entry.
                    wlEntry.Subscribe( rid );
                    wlEntry.NotifySubscriberDataStatus( msStatus );

                    MarketServerQueue queue = GetQueueFromWatch( wlEntry );
                    queue.Remove( wlEntry );
                    // The entry leaves its current queue for the finished queue but keeps its key
                    // in the hashtable until it is released elsewhere.
                    m_QueueReleaseItems.Enqueue( wlEntry );
                    throw ( new MarketServerException(s.GetName() + " : Already Requested : " + msMessage.UniqueKey, -80) );
                }
            }

            // Same full-watchlist code as CreateWatchListEntry, with the subscriber's name added
            // to the message.
            if (m_QueueFreeItems.Count == 0)
            {
                throw new MarketServerException(s.GetName() + " : Watchlist full : " + m_WatchListEntries.Length,-70); 
            }

            IProcessingStatus status = m_QueueFreeItems.Dequeue();
            if ( status == null)
            {
                throw new MarketServerException(s.GetName() + " : Watchlist entry null : " + m_WatchListEntries.Length + " : free :" + m_QueueFreeItems.Count,-70); 
            }
            WatchListEntry watchListEntry = status.GetWatchListEntry();
            // Store this in the hashtable for the client
            watchListEntry.OriginalRequest = msMessage;
            // rid is stored by reference, so assigning RequestID next also changes the caller's
            // rid object.
            watchListEntry.PublishedRequestID = rid;

            // see marketservercore for explanation
            watchListEntry.PublishedRequestID.RequestID = MarketServerCore.GetUniqueRequestID( (uint)watchListEntry.SlotIdx );
            
            // Unlike CreateWatchListEntry, this path records the publisher, which the
            // publisher-based kill and rebalance methods later match against.
            watchListEntry.DataServicePublisher = dsp;


            // Link this into the watchlist entry as a subscriber (yes , the reverse...)
            rid.Subscriber = s;
            
            // The requester becomes the first subscriber of the new slot.
            watchListEntry.Subscribe( rid );

            // The key comes from rid.UniqueKey, while the earlier lookup built it from the
            // message's request and type, so later lookups depend on these two keys matching. A
            // duplicate key makes Hashtable.Add throw.
            m_htWatchList.Add (rid.UniqueKey, watchListEntry);
            // New publisher requests start in preprocess, whereas CreateWatchListEntry starts in
            // inprogress.
            m_QueuePreProcessItems.Enqueue( watchListEntry );

            return watchListEntry;
        }

        
        /// <summary>
        /// Returns null only when no entry is indexed for rid; otherwise it returns the entry
        /// whether or not subscribers remain. When the usage count reaches 0, the entry moves to
        /// the finished queue but stays indexed and is not freed here.
        /// </summary>
        public WatchListEntry UnsubscribeSubscriberFromWatchListEntry (MarketServerRequestID rid)
        {
            //
            // We have to lookup the watchlist entry that matches the request subscriber and
            // request ID. If the services are not in sync, it may not be present in the watchlist
            // any longer (for example, if a release was processed by the publisher before a release
            // was received from the subscriber)
            //
            WatchListEntry wlEntry = LocateWatchListEntryByPublisher (rid);

            if (wlEntry == null)
            {
                // rid.Subscriber may be null here, so credentials are fetched only when a
                // subscriber is set.
                MarketServerCredentials cred = rid.Subscriber != null?rid.Subscriber.GetCredentials():null;
                log.Error("UnsubscribeSubscriberFromWatchListEntry Watchlist Error : Cannot locate watchlist entry : " + rid.UniqueKey + " Subscriber: " + (cred==null?"unknown":cred.m_strUser) ,null , Component.None );
                return null;
            }

            try
            {
                wlEntry.Unsubscribe (rid);
            }
            catch (MarketServerException e)
            {
                // A MarketServerException from Unsubscribe reaches the caller before any queue is
                // changed.
                throw e;
            }

            // The queue is looked up after Unsubscribe, so it reflects the entry's status at that
            // point.
            MarketServerQueue queue = GetQueueFromWatch( wlEntry );

            if ( wlEntry.UsageCount == 0 )
            {
                queue.Remove(wlEntry);
                m_QueueReleaseItems.Enqueue(wlEntry);
                return wlEntry;
            }
           
            return wlEntry;
        }
        /// <summary>
        /// Scans every queue except free and sums the entries whose published request belongs to
        /// the given publisher group. Entries are counted whether they were killed or only
        /// notified.
        /// </summary>
        public int ReleasePublisherGroupID(int nPublisherGroupID, bool fIssueStatus )
        {
            int nEntries = 0;
            nEntries += KillWatchesInQ( m_QueuePreProcessItems, nPublisherGroupID, fIssueStatus);
            nEntries += KillWatchesInQ( m_QueueUpdateItems    , nPublisherGroupID, fIssueStatus);
            nEntries += KillWatchesInQ( m_QueueInProgressItems, nPublisherGroupID, fIssueStatus);
            nEntries += KillWatchesInQ( m_QueueReleaseItems, nPublisherGroupID, fIssueStatus);
            return nEntries;
        }
        
        
        /// <summary>
        /// Entries without a PublishedRequestID cannot belong to a group and are skipped, as are
        /// entries without an OriginalRequest, which are also logged and dumped. Unlike the
        /// IServicePublisher overload, this walk takes no lock on the queue.
        /// </summary>
        private int KillWatchesInQ( MarketServerQueue queue, int nPublisherGroupID, bool fIssueStatus )
        {
            int nKilled = 0; 

            if ( queue == null)
            {
                log.Error("KillWatchesInQ : Queue null", null,Component.None );
                return 0;
            }

            LinkedListNode<IProcessingStatus> wleNode = queue.First;
            while( wleNode != null )
            {
                LinkedListNode<IProcessingStatus> wleTemp = null;
                WatchListEntry wlEntry  = wleNode.Value.GetWatchListEntry();
                if ( wlEntry.PublishedRequestID == null )
                {
                    wleNode = wleNode.Next;
                    continue;
                }
                if ( wlEntry.OriginalRequest == null )
                {
                    log.Error("KillWatchesInQ : " + m_strName + " Watchlist entry with null OriginalRequest detected.", null ,Component.None );
                    this.DumpWatchlistEntry(wlEntry);
                    wleNode = wleNode.Next;
                    continue;
                }
                 
                // The next node is saved before the entry may be removed, so the walk can continue
                // after Remove unlinks the current node.
                wleTemp = wleNode.Next;

                try
                {
                    if ( wlEntry.PublishedRequestID.PublisherGroup == nPublisherGroupID )
                    {
                        nKilled++;
                        // send a 'hang on' message to rerequest this item...?
                        if ( AutoRerequest | fIssueStatus )
                        {
                            wlEntry.OnPublishDataStatus ( new MarketServerRequestStatus( wlEntry.OriginalRequest ,  enumRequestStatus.ServiceOutage, "Service Outage Detected" ) );

                        }
                        else
                        {
                            // else , just plain old kill 'em
                            queue.Remove( wlEntry );
                            m_htWatchList.Remove( wlEntry.OriginalRequest.UniqueKey );
                            wlEntry.ReInitialise();
                            m_QueueFreeItems.Enqueue( wlEntry );
                        }
                    }
                }
                catch ( System.Exception e )
                {
                    // this is work around for instances of
                    // System.InvalidCastException
                    // caused by one cached query getting in the inprogress queue of some
                    // publisher, dumps kernel to log...
                    log.Error( "KillWatchesInQ : Exception detected : " + e.Message , e ,Component.None );
                    // A failure on one entry is logged with a dump and does not stop the walk.
                    DumpWatchlistEntry(wlEntry);

                }
                wleNode = wleTemp;

            }

            return nKilled;
        }


        public void OnRelease ()
        {
        }
        
        
        /// <summary>
        /// Covers update, in-progress and preprocess only; free and finished entries are not
        /// touched. Matching entries are unsubscribed from their publisher and sent an outage
        /// status, but this method does not free them.
        /// </summary>
        public int RebalanceWatchesForPublisher (IDataSubscriber sub, IDataPublisher pub)
        {
            int nEntries = 0;
            nEntries += RebalanceWatchesForPublsherInQ(sub, m_QueueUpdateItems    ,pub);
            nEntries += RebalanceWatchesForPublsherInQ(sub, m_QueueInProgressItems,pub);
            nEntries += RebalanceWatchesForPublsherInQ(sub, m_QueuePreProcessItems,pub);
            return nEntries;
        }
        /// <summary>
        /// With pub null, every entry in the queue matches. The next node is captured first so the
        /// walk continues even if handling moves the entry out of this queue.
        /// </summary>
        public int RebalanceWatchesForPublsherInQ(IDataSubscriber sub, MarketServerQueue queue,IDataPublisher pub)
        {
            int nKilled = 0; 

            // lets iterate... cause we will be modifying queue...
            LinkedListNode<IProcessingStatus> wleNode = queue.First;
            while( wleNode  != null )
            {
                LinkedListNode<IProcessingStatus> wleNext = wleNode.Next;
                WatchListEntry wlEntry  = wleNode.Value.GetWatchListEntry();
                // pub==null must be a group kill
                if ( pub == null || wlEntry.DataServicePublisher == pub  )
                {
                    nKilled++;

                    // remove them from the existing publisher queue

                            
                    if ( wlEntry.DataServicePublisher != null )
                    {
                        // The publisher is told to drop the entry's published request on behalf of
                        // sub before subscribers hear of the outage.
                        wlEntry.DataServicePublisher.UnsubscribeData (sub, wlEntry.PublishedRequestID );
                    }
                            
                    MarketServerRequestStatus status = new MarketServerRequestStatus ( wlEntry.OriginalRequest, enumRequestStatus.ServiceOutage, "Service outage for " + wlEntry.OriginalRequest.Request );
                    wlEntry.OnPublishDataStatus( status ); 
                }

                wleNode = wleNext;
            }
                
            return nKilled;
            
        }

        /// <summary>
        /// Fully releases an entry from any state: it is removed from its current queue and from
        /// the index, reinitialised and put on the free queue. It always returns true.
        /// </summary>
        private bool ResetWatchListEntry( WatchListEntry wlEntry )
        {
            MarketServerQueue queue = GetQueueFromWatch( wlEntry );

            queue.Remove( wlEntry );
            if ( wlEntry.OriginalRequest != null )
            {
                 m_htWatchList.Remove( wlEntry.OriginalRequest.UniqueKey );
            }
            wlEntry.ReInitialise();
            m_QueueFreeItems.Enqueue( wlEntry );
            return true;
        }
        /// <summary>
        /// Counts from each queue are ignored and the method returns true. The queues are processed
        /// in the order update, inprogress, preprocess, finished.
        /// </summary>
        public bool KillWatches( IServicePublisher src, bool fIssueStatus )
        {
            KillWatchesInQ( m_QueueUpdateItems, src, fIssueStatus);
            KillWatchesInQ( m_QueueInProgressItems, src, fIssueStatus);
            KillWatchesInQ( m_QueuePreProcessItems, src, fIssueStatus);
            KillWatchesInQ( m_QueueReleaseItems, src, fIssueStatus);

            return true;
        }
        /// <summary>
        /// Walks the queue under its Synch lock. It matches entries served by src, or every entry
        /// when src is null, and returns how many matched. Removal from the index is done under a
        /// lock on the hashtable itself.
        /// </summary>
        public int KillWatchesInQ( MarketServerQueue queue, IServicePublisher src, bool fIssueStatus )
        {
            int nKilled = 0; 

            if ( queue == null)
            {
                log.Error("KillWatchesInQ : Queue null", null , Component.None );
                return 0;
            }
            lock(queue.Synch)
            {
                LinkedListNode<IProcessingStatus> wleNode = queue.First;
                while( wleNode != null )
                {
                    WatchListEntry wlEntry  = wleNode.Value.GetWatchListEntry();
                    LinkedListNode<IProcessingStatus> wleTemp = wleNode.Next;

                    try
                    {
                        if ( wlEntry.OriginalRequest == null )
                        {
                            log.Error("KillWatchesInQ : Watchlist entry with null OriginalRequest detected.", null ,Component.None );
                            // Nothing was removed, so advancing through the current node is
                            // equivalent to using the saved next node.
                            wleNode = wleNode.Next;
                            continue;
                        }

                        if ( src == null || wlEntry.DataServicePublisher == src )
                        {
                            nKilled++;
                            // send a 'hang on' message to rerequest this item...?
                            if ( AutoRerequest | fIssueStatus )
                            {
                                MarketServerRequestStatus msStatus =  new MarketServerRequestStatus( wlEntry.OriginalRequest , enumRequestStatus.ServiceOutage, "Service Outage for this object" );
                                // notify all subscribers that the chain is dead..
                                wlEntry.OnPublishDataStatus ( new MarketServerRequestStatus( wlEntry.OriginalRequest ,  enumRequestStatus.ServiceOutage, "Service Outage due to service loss.." ) );
                            }
                            else
                            {
                                // else , just plain old kill 'em
                                queue.Remove( wlEntry );
                                lock ( m_htWatchList )
                                {
                                    m_htWatchList.Remove( wlEntry.OriginalRequest.UniqueKey );
                                }
                                wlEntry.ReInitialise();
                                m_QueueFreeItems.Enqueue( wlEntry );
                            }
                        }
                    }
                    catch ( System.Exception e )
                    {
                        // this is work around for instances of
                        // System.InvalidCastException
                        // caused by one cached query getting in the inprogress queue of some
                        // publisher, dumps kernel to log...

                        log.Error("KillWatchesInQ : Exception detected : " + e.Message, e,Component.None );
                        DumpWatchlistEntry(wlEntry);
                    }
                    wleNode = wleTemp;
                }
                // The log line names the watchlist and the queue's processing status, for example
                // "Watchlist Watchlist:x : KillWatches in Queue update : Dropped 2 watches."
                string strDebugMsg = String.Format ("Watchlist {0} : KillWatches in Queue {1} : Dropped {2} watches." , m_strName  , queue.m_ProcessingStatus.ToString() , nKilled);
                log.Debug (strDebugMsg, Component.Publisher );
                return nKilled;
            }
            
        }



         /// <summary>
         /// Returns false only for null arguments; otherwise it returns true whether or not
         /// anything was released. The status text is always recorded on the entry. Only a status
         /// flagged Release changes queues.
         /// </summary>
         public bool ProcessStatusCausesRelease( WatchListEntry wlEntry, MarketServerRequestStatus msStatus )
        {
            if ( wlEntry == null || msStatus == null )
            {
                log.Error( "ProcessStatusCausesRelease has invalid parameter.", null , Component.None );
                return false;
            }

            wlEntry.RequestStatusMessage = msStatus.StatusMessage;

            if ( msStatus.Release )
            {
                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG )) log.Debug("galsatoMarketServer:API: Release for " + wlEntry.Name + " : Count " + wlEntry.UsageCount.ToString(),Component.None );

                // Handle request status : Remove from all others
                MarketServerQueue queue = GetQueueFromWatch( wlEntry );
                int nCount = queue.Count;
                queue.Remove( wlEntry );

                // Example: a Release status of ServiceOutage with AutoRerequest on resets the
                // entry to Ok and moves it to preprocess. The entry keeps its key and subscribers
                // so it can be requested again; any other releasing status frees the slot.
                if ( m_fAutoRerequest && msStatus.Status == enumRequestStatus.ServiceOutage )
                {
                    wlEntry.RequestStatus = enumRequestStatus.Ok;
                    m_QueuePreProcessItems.Enqueue(wlEntry);
                }
                else
                {
                    lock (m_htWatchList)
                    {
                        if ( wlEntry.OriginalRequest != null )
                        {
                               m_htWatchList.Remove( wlEntry.OriginalRequest.UniqueKey );
                        }
                    }
                    wlEntry.ReInitialise();
                    m_QueueFreeItems.Enqueue( wlEntry );
                   
                }
            }
            return true;
        }

        /// <summary>
        /// Only a response-complete update releases the entry. The key is dropped, the entry is
        /// removed from its queue, reinitialised and freed. The method returns true whenever both
        /// arguments are non-null.
        /// </summary>
        public bool ProcessUpdateCausesRelease( WatchListEntry wlEntry, MarketTalk msUpdate )
        {
            if ( wlEntry == null || msUpdate == null )
            {
                log.Error( "ProcessUpdateCausesRelease has invalid parameter.", null , Component.None );
                return false;
            }
            
            // Handle a response completion
            if ( msUpdate.IsResponseComplete() )
            {
                // Handle request status : Remove from all others
                MarketServerQueue queue = GetQueueFromWatch( wlEntry );
                lock (m_htWatchList)
                {
                    // If the entry has no OriginalRequest, the update's own key is removed
                    // instead.
                    if ( wlEntry.OriginalRequest != null )
                    {
                        m_htWatchList.Remove( wlEntry.OriginalRequest.UniqueKey );
                    }
                    else
                    {
                        //
                        // should only be here for a responsecompletefor a currencycodes type request (unique key type 15)
                        //
                        m_htWatchList.Remove( msUpdate.UniqueKey );
                    }
                }

                queue.Remove( wlEntry );
                wlEntry.ReInitialise();
                m_QueueFreeItems.Enqueue( wlEntry );
            }
            return true;
        }


        /// <summary>
        /// Moves the entry from whichever queue matches its current status to the update queue. It
        /// returns false only for a null entry.
        /// </summary>
        public bool AddToUpdateQueue( WatchListEntry wlEntry )
        {
            if ( wlEntry == null )
            {
                log.Error( "AddToUpdateQueue has invalid parameter wlEntry" , null , Component.None );
                return false;
            }
            MarketServerQueue queue = GetQueueFromWatch( wlEntry );
            queue.Remove( wlEntry );
            m_QueueUpdateItems.Enqueue( wlEntry );
            return true;
        }

        #endregion

        #region Private Methods


		#region DumpWatchlistEntry()
		/// <summary>
		/// Writes one error-level log line describing a slot. IDs that are not set show as "n/a",
		/// and a null entry logs nothing.
		/// </summary>
		private void DumpWatchlistEntry( WatchListEntry wle )
		{
			StringBuilder sbWatchMessage = new System.Text.StringBuilder();

			string strRequest= "Original Request NULL";
			if ( wle == null)
				return;
			if (wle.OriginalRequest != null )
			{
				strRequest = wle.OriginalRequest.UniqueKey;
			}

			// Widths such as {1,-24} pad the request key to 24 characters, left-aligned, so dumps
			// line up with the BuildRequestList columns.
			sbWatchMessage.AppendFormat ("name[{0}] request[{1,-24}] srid[{2,4}] prid[{3,12}] rstat[{4,-10}] pstat[{5,-10}] uc[{6,4}] smsg[{7,4}]\n" , 
				wle.Name,
				strRequest,
				wle.SubscribedRequestID == null ? "n/a" : wle.SubscribedRequestID.RequestID.ToString(),
				wle.PublishedRequestID  == null ? "n/a" : wle.PublishedRequestID.RequestID.ToString(),
				wle.RequestStatus,
				wle.GetProcessingStatus(),
				wle.UsageCount,
				wle.RequestStatusMessage);

			log.Error("Watchlist Entry Dump :" + sbWatchMessage.ToString(), null , Component.Publisher );
		}


		#endregion




		#region GetQueueFromWatch()

       /// <summary>
       /// Maps the entry's processing status to the queue built with that status. A status outside
       /// the five listed yields null.
       /// </summary>
       public MarketServerQueue GetQueueFromWatch( WatchListEntry watch )
        {
            switch ( watch.GetProcessingStatus() )
            {
                case enumProcessingStatus.free:
                    return m_QueueFreeItems;
                case enumProcessingStatus.inprogress:
                    return m_QueueInProgressItems;
                case enumProcessingStatus.preprocess:
                    return m_QueuePreProcessItems;
                case enumProcessingStatus.update:
                    return m_QueueUpdateItems;
                case enumProcessingStatus.finished:
                    return m_QueueReleaseItems;
            }
            return null;
        }

		#endregion





        /// <summary>
        /// Returns an empty string when no problem is found; otherwise it returns labelled lists of
        /// keys with their statuses.
        /// </summary>
        public string DumpIndexDifference()
        {
            string strValidate = "";

            StringBuilder sbValidateIndex = new StringBuilder();
            StringBuilder sbValidateActual = new StringBuilder();
            // scan for missing index entries..
            foreach ( string strIndex in m_htWatchList.Keys )
            {
                bool fOut = false;
                WatchListEntry wle  = (WatchListEntry) m_htWatchList[strIndex];

                if ( wle == null )
                {
                    fOut = true;
                }
                enumProcessingStatus status = wle.GetProcessingStatus();

                // An indexed entry is listed when its status has the underlying value 0 or 1, or
                // is finished.
                if ((uint)status <= 1u || status == enumProcessingStatus.finished)
                    fOut = true;
                
                if ( fOut ){
                    sbValidateIndex.Append(strIndex  + "["+ wle.GetProcessingStatus()+"]\n");
                }
            }
            // Second scan, from the slot side: each slot with a request whose key does not map
            // back to that same slot in the hashtable.
            foreach ( WatchListEntry wle in this.m_WatchListEntries )
            {
                if ( wle.OriginalRequest != null )
                {
                    if ( m_htWatchList[wle.OriginalRequest.UniqueKey]  != wle )
                    {
                        sbValidateActual.Append(wle.OriginalRequest.UniqueKey + "["+ wle.GetProcessingStatus()+"]\n");
                    }
                }
            }

            if ( sbValidateIndex.Length  != 0 ){
                strValidate = "\nIn Hash Index only:\n" + sbValidateIndex.ToString();
            }
            if ( sbValidateActual.Length != 0 ){
                strValidate = "\nIn Watchlist only:\n" + sbValidateActual.ToString();
            }

            return strValidate;
        }
        
        
        
        
        
        /// <summary>
        /// Builds a table for diagnostics. The header gives queue and index counts; the finished
        /// queue count is not shown. There is one row per slot holding a request, keyed by slot
        /// index.
        /// </summary>
        public string BuildRequestList ( string strComponent )
        {
            StringBuilder strWatchMessage = new StringBuilder(32000);

            strWatchMessage.AppendFormat ("WatchList of {0}. free:{1} pre:{2} inprog:{3} upd:{4} htcnt:{5}.\n" , 
                strComponent,
                                m_QueueFreeItems.Count,
                                m_QueuePreProcessItems.Count,
                    m_QueueInProgressItems.Count,
                                m_QueueUpdateItems.Count,
                m_htWatchList.Count);
            strWatchMessage.AppendFormat(" {0,5}  {1,-24} [{2,4}] {3,12} {4,-10} {5,-10} {6,4} {7,4}\n" , "slot","request","rid","svc","req sts","proc sts","usct","req msg");

            for ( int nIdx = 0; nIdx < m_WatchListEntries.Length; nIdx++ )
            {
                string strService = "";
                WatchListEntry wle = m_WatchListEntries[nIdx];
                if ( wle.OriginalRequest != null )
                {
                    if ( wle.SubscribedRequestID == null )
                    {
                        strService = "n/a";
                    }
                    else
                    {
                        // The service column shows the publisher name after its last colon, for
                        // example "feed:alpha" becomes "alpha". A name with no colon gives index
                        // -1, and Substring(0) returns the whole name.
                        int nIdxColonHit = wle.SubscribedRequestID.Publisher.GetPublisherName().LastIndexOf(":");
                        if ( nIdxColonHit == -1 )
                        {
                            strService = wle.SubscribedRequestID.Publisher.GetPublisherName().Substring(nIdxColonHit+1);
                        }
                        else
                        {
                            strService = wle.SubscribedRequestID.Publisher.GetPublisherName().Substring(nIdxColonHit+1);
                        }
                    } 

                    strWatchMessage.AppendFormat("[{0,5}] {1,-24} [{2,4}] {3,12} {4,-10} {5,-10} {6,4} {7,4}\n" ,
                        nIdx,
                        wle.OriginalRequest.UniqueKey,
                        wle.SubscribedRequestID == null ? "n/a" : wle.SubscribedRequestID.RequestID.ToString(),
                        strService,
                        wle.RequestStatus,
                        wle.GetProcessingStatus(),
                        wle.UsageCount,
                        wle.RequestStatusMessage);
                }
            }
            return strWatchMessage.ToString();
        }
        /// <summary>
        /// One line of sizes and queue counts; the finished queue is not included.
        /// </summary>
        public string BuildShortStatus()
        {
            StringBuilder sb = new System.Text.StringBuilder();
            //              0         1         2         3         4         5         6         7         8         9 
            //              0123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890
            sb.AppendFormat ("size[{0}] upd[{1}] preproc[{2}] inprog[{3}] free[{4}]\n",  
                            Size,  
                QueueUpdateItems.Count   , 
                            QueuePreProcessItems.Count  , 
                QueueInProgressItems.Count,
                QueueFreeItems.Count);
            return sb.ToString();
        }

        /// <summary>
        /// The same counts as BuildShortStatus, each in its own element under a watchlist root. The
        /// values are integers, so no escaping is needed.
        /// </summary>
        public string BuildShortStatusXML()
        {
            StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("<watchlist>");
            sb.AppendFormat("<watchlist.size>{0}</watchlist.size>", Size);
            sb.AppendFormat("<watchlist.update>{0}</watchlist.update>", QueueUpdateItems.Count);
            sb.AppendFormat("<watchlist.inprogress>{0}</watchlist.inprogress>", QueueInProgressItems.Count);
            sb.AppendFormat("<watchlist.preprocess>{0}</watchlist.preprocess>", QueuePreProcessItems.Count);
            sb.AppendFormat("<watchlist.free>{0}</watchlist.free>", QueueFreeItems.Count);
            sb.AppendFormat("</watchlist>");
            return sb.ToString();
        }

        //
        // when a service is restarted , we must ensure that the data state is correct,
        // therefore release all watches and send a retry message to the client...
        //
        public void Refresh( WatchListEntry wle )
        {
             // issue temp timeout
               
            MarketServerRequestStatus msStatus = new MarketServerRequestStatus( wle.OriginalRequest , enumRequestStatus.ServiceOutage, "Temporary Service Outage caused by refresh for : " + wle.OriginalRequest.UniqueKey );
            // Subscribers hear of the outage first. Then the publisher is asked to drop the
            // subscribed request, and any exception from that call is ignored so the refresh
            // always goes on. Finally the entry is either re-queued or freed, by the same rule
            // ProcessStatusCausesRelease uses.
            wle.NotifySubscriberDataStatus( msStatus );

            // remove them from the existing data publisher queue
            if ( wle.SubscribedRequestID != null )
            {
                DataServicePublisher dsp = wle.DataServicePublisher;
                try 
                {
                    // A null subscriber is passed to the publisher along with the entry's
                    // subscribed request ID.
                    dsp.UnsubscribeData( null , wle.SubscribedRequestID );
                }
                catch ( System.Exception )
                {
                }
            }

            MarketServerQueue queue = GetQueueFromWatch( wle );
            int nCount = queue.Count;
            queue.Remove( wle );
            // With AutoRerequest on, the entry keeps its key and subscribers and re-enters
            // preprocess with status Ok; otherwise its slot is freed.
            if ( m_fAutoRerequest )
            {
                wle.RequestStatus = enumRequestStatus.Ok;
                m_QueuePreProcessItems.Enqueue(wle);
            }
            else
            {                          
                // else , just plain old kill 'em
                lock ( m_htWatchList )
                {
                    if ( wle.OriginalRequest != null )
                    {
                        m_htWatchList.Remove( wle.OriginalRequest.UniqueKey );
                    }
                }
                wle.ReInitialise();
                m_QueueFreeItems.Enqueue( wle );
            }
        }

        #endregion

        #region Properties

        public enumServiceType  ServiceType
        {
            get
            {
                return m_ServiceType;
            }
            set
            {
                m_ServiceType = value;
            }
        }

        /// <summary>
        /// Changing this affects how later RequestWatchListEntry calls treat a repeated key.
        /// </summary>
        public bool CacheActive
        {
            get
            {
                return m_fCacheActive;
            }
            set
            {
                m_fCacheActive = value;
            }
        }

	    /// <summary>
	    /// Read by the release, refresh and kill paths to choose between re-requesting or notifying
	    /// and freeing.
	    /// </summary>
	    public  bool    AutoRerequest
		{
			get
			{
				return m_fAutoRerequest;
			}
			set
			{
				m_fAutoRerequest = value;
			}
		}

	    /// <summary>
	    /// Returns the constructor size, the same value as WatchListSize.
	    /// </summary>
	    public  int     Size
		{
			get
			{
				return m_nWatchListSize;
			}
		}

	    /// <summary>
	    /// These properties return the live queues, so changes made through them also change this
	    /// watchlist's state.
	    /// </summary>
	    public MarketServerQueue QueueFreeItems
        {
            get 
            {
                return m_QueueFreeItems;
            }
        }

        public MarketServerQueue QueuePreProcessItems
        {
            get 
            {
                return m_QueuePreProcessItems;
            }
        }

        public MarketServerQueue QueueInProgressItems
        {
            get 
            {
                return m_QueueInProgressItems;
            }
        }

        public MarketServerQueue QueueUpdateItems
        {
            get 
            {
                return m_QueueUpdateItems;
            }
        }
        public MarketServerQueue QueueReleaseItems
        {
            get 
            {
                return m_QueueReleaseItems;
            }
        }
        
        public int WatchListSize
        {
            get
            {
                return m_nWatchListSize;
            }
        }

        /// <summary>
        /// Returns the live index itself, not a copy.
        /// </summary>
        public Hashtable MyWatchListHashTable
        {
            get
            {
                return m_htWatchList;
            }
        }

        #endregion
    }
}
