/*
 * Caches market data subscriptions in a watch list and passes each new request to one of several
 * upstream service publishers, or to a custom data source when one is set. Incoming subscribe,
 * unsubscribe, contribute and publish calls are only queued on a message pump. The matching
 * OnProcess methods run later, when the pump drains: through the worker thread callback registered
 * in event mode, or through ProcessSubscriberQueue. Entries move between the watch list's
 * pre-process, in-progress, release and free queues, and ProcessRequestJob and ProcessReleaseJobs
 * make those moves while holding a lock on the watch list object. For exchange services with
 * caching on, per-exchange request tables link client requests to broadcast entries by security
 * type and selector, so cached broadcasts and their recaps reach the clients whose requests match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Caching data publisher that routes subscriptions to upstream data service publishers.
	/// </summary>
	public class DataPublisher : DataSubscriber, IDataPublisher, IMessagePumpClient
	{
        /// <summary>
        /// Default for the WatchList.MaxInProgress parameter. ProcessRequestJob stops dispatching
        /// as soon as the in-progress queue holds this many entries, so with 2, a third pending
        /// entry waits in the pre-process queue until one of the two completes or is released.
        /// </summary>
        private const int	DATAPUBLISHER_DEFAULT_MAXINPROGRESS	= 2;	//	Maximum requests in progress
        /// <summary>
        /// Default entry count when the WatchList.Size parameter is absent. It sizes the WatchList
        /// created in the constructor and is the base that RequestCount subtracts the free queue
        /// from.
        /// </summary>
        private const int	DATAPUBLISHER_DEFAULT_WATCHLISTSIZE = 100;
        /// <summary>
        /// Base length of the message pump queue. The constructor multiplies it by the configured
        /// load factor and caps the result at 16384.
        /// </summary>
        private const int	DEFAULT_MESSAGEPUMPLEN = 4096;		// Queue buffer size

        /// <summary>
        /// Shared logger for every message this publisher writes; the Component argument on each
        /// call selects the category a line is filed under.
        /// </summary>
        private ILog log = LoggerFactory.GetLogger("DataPublisher");

		/// <summary>
		/// Service-level publisher that owns the upstream Publishers list ProcessRequestJob chooses
		/// from. Its availability gates dispatch, and it is passed as the subscriber identity in
		/// every upstream subscribe, unsubscribe and contribute call.
		/// </summary>
		private	DataServicePublisher	m_MyDataServicePublisher = null;	// Router service
		/// <summary>
		/// Queue that decouples callers from processing: the public
		/// Subscribe/Unsubscribe/Contribute and OnPublish methods only enqueue here, and the pump
		/// later calls back into the OnProcess methods.
		/// </summary>
		private MessagePump		        m_MessagePump = null;			// For publishing updates etc.

        /// <summary>
        /// One ExchangeRequestTable per exchange name, keyed by the exchange header field. It is
        /// filled only when caching is active and the service type is Exchange, and it is cleared
        /// when the whole service becomes unavailable.
        /// </summary>
        private Dictionary<string, ExchangeRequestTable> m_listExchangeRequests = new Dictionary<string, ExchangeRequestTable>();

        /// <summary>
        /// Incremented before each use in the two-publisher load balance path, so consecutive
        /// requests alternate between the two publishers.
        /// </summary>
        private long counter = 0;
        private enumServiceType m_ServiceType = enumServiceType.Unknown;
        private uint m_usServiceID = 0;
        private ArrayList m_Subscribers = new ArrayList();
        /// <summary>
        /// Created in the constructor and never replaced. The object itself serves as the lock for
        /// all watch-list state in this class.
        /// </summary>
        private WatchList m_WatchList = null;
        /// <summary>
        /// Taken from PublisherGroupManager at construction and exposed read/write through
        /// PublisherGroup.
        /// </summary>
        private int m_nMyPublisherGroupID = -1;

        /// <summary>
        /// Size of each ExchangeRequest's security type flag array; security type numbers outside 0
        /// to 255 are dropped while parsing request lists.
        /// </summary>
        const	int			MAX_SECTYPE				= 256;

	    private class ExchangeClient
	    {

            Dictionary<string, ExchangeRequest> m_listExchangeRequests = new Dictionary<string, ExchangeRequest>();
	    }


        /// <summary>
        /// Groups every standing client request for one exchange. Walkers lock m_htClientRequests
        /// before enumerating it, because subscribe, unsubscribe and broadcast handling all touch
        /// the same list.
        /// </summary>
        class ExchangeRequestTable
        {

            public string strExchange;

            public LinkedList<ExchangeRequest> m_htClientRequests = new LinkedList<ExchangeRequest>();
        }

        /// <summary>
        /// One client's standing interest in an exchange: which security types and selectors it
        /// wants, and which broadcast entries it has been joined to so they can be detached again
        /// when the client goes away.
        /// </summary>
        class ExchangeRequest
        {

            public string m_strExchange;

            /// <summary>
            /// Keys are stored as they appear in the list, without trimming, so a piece like " A"
            /// only matches a selector written with the leading space.
            /// </summary>
            public Dictionary<string, bool> m_selectors = new Dictionary<string, bool>();

            public bool[] m_SecType = new bool[MAX_SECTYPE];

            /// <summary>
            /// Broadcast entries this request's subscriber was added to. ProcessExchangeUnsubscribe
            /// walks it to detach the subscriber and sets it to null once done.
            /// </summary>
            public LinkedList<WatchListEntry> m_MyWatchListEntries = new LinkedList<WatchListEntry>();

            /// <summary>
            /// The subscriber id that gets appended to, and later removed from, the Subscribers
            /// list of each matching broadcast entry.
            /// </summary>
            public MarketServerRequestID m_ridSubscriber = null;

            /// <summary>
            /// The entry that carried the client's request. ProcessExchangeUnsubscribe finds this
            /// request by comparing this reference with the entry being released.
            /// </summary>
            public WatchListEntry m_MyOriginalWLE = null;

            /// <summary>
            /// Parses two delimited lists. For example, a security list "3, 7;x;300" sets flags 3
            /// and 7 only: "x" fails to parse and 300 is out of range. A selector list "A;B,A"
            /// yields the keys A and B.
            /// </summary>
            public ExchangeRequest(WatchListEntry wle, string strExchange, string strSecurityList, string strSelectorList)
            {
                char[] delimiters = {';' , ',' };

                m_MyOriginalWLE = wle;

                m_MyWatchListEntries.Clear();

                m_strExchange = strExchange;


                // build list of security types

                string[] strSecTypes = strSecurityList.Split(delimiters);

                foreach (string strsectype in strSecTypes)
                {
                    // Empty or blank pieces from doubled or trailing delimiters are skipped before
                    // parsing.
                    if (strsectype.Trim() != "")
                    {

                        int nSecType;
                        // Both conditions keep the index inside the flag array, so a bad or
                        // out-of-range number is ignored silently instead of throwing.
                        if (int.TryParse(strsectype, out nSecType) && nSecType >= 0 && nSecType < m_SecType.Length)
                        {
                            m_SecType[nSecType] = true;
                        }
                    }
                }
                // build list of selectors

                string[] strSelectors = strSelectorList.Split(delimiters);

                foreach (string strSelector in strSelectors)
                {
                    if (strSelector.Trim() != "")
                    {
                        // Setting by key rather than adding means duplicate selectors collapse
                        // into one entry without an exception.
                        m_selectors[strSelector] = true;
                    }
                }
                // Precondition: the entry must already have at least one subscriber, since First
                // is read without a null check.
                m_ridSubscriber = wle.Subscribers.First.Value;
            }
        }


        /// <summary>
        /// The upper-case names are aliases with the same underlying values: BALANCEMODE_ROUNDROBIN
        /// is LoadBalance (0), BALANCEMODE_FAILOVER is Failover (1) and
        /// BALANCEMODE_ROUND_ROBIN_SINGE_SERVICE is Router (2).
        /// </summary>
        public enum enumBalanceMode { LoadBalance = 0, Failover, Router,
            BALANCEMODE_FAILOVER = Failover, BALANCEMODE_ROUNDROBIN = LoadBalance, BALANCEMODE_ROUND_ROBIN_SINGE_SERVICE = Router };

        /// <summary>
        /// Reads the operating parameters, builds the watch list, resolves the optional request
        /// filter, creates the message pump and registers the worker thread callbacks. The admin
        /// commands are registered last, so they see the final Name.
        /// </summary>
        public DataPublisher(string strName, uint usServiceID, MarketServerParameterSet msOperatingParameters, DataServicePublisher pub, 
            int nDefaultLoadFactor, enumEventMode eventMode, bool fCacheActive, enumServiceType st)
        {
            // constructor

            int nWatchListSize = msOperatingParameters.GetParameterAsInt("WatchList.Size", DATAPUBLISHER_DEFAULT_WATCHLISTSIZE);
            // Caps how many entries may wait for an upstream answer at once; ProcessRequestJob
            // compares the in-progress queue count against it.
            int nMaxInProgress = msOperatingParameters.GetParameterAsInt("WatchList.MaxInProgress", DATAPUBLISHER_DEFAULT_MAXINPROGRESS);
            string strActiveRequestFilter = msOperatingParameters.GetParameterAsStr("RequestFilter", "");
            // In seconds. A value of 0 leaves PollSecond doing nothing, so requests never time
            // out.
            int nRequestTimeout = msOperatingParameters.GetParameterAsInt("Request.Timeout", 0);
            int nLoadFactor = msOperatingParameters.GetParameterAsInt("Load.Factor", nDefaultLoadFactor);
            // Exposed through DefaultPublisher; in Router mode a parent picks publishers flagged
            // this way when none of them claims the request.
            m_fDefaultPublisher = msOperatingParameters.GetParameterAsBool("Default.Publisher", false);

            m_nWatchListSize = nWatchListSize;
            m_nMaxInProgress = nMaxInProgress;
            m_nRequestTimeout = nRequestTimeout;
            m_ServiceType = st;
            m_fCacheActive = fCacheActive;
            Name = "DataPublisher:" + strName;

            m_usServiceID = usServiceID;
            m_WatchList = new WatchList("WatchlistOf:" + Name, nWatchListSize, m_fCacheActive, st);

            m_MyDataServicePublisher = pub;

            // Publishers created here get distinct group ids from the shared manager; the id can
            // later be changed through PublisherGroup.
            m_nMyPublisherGroupID = PublisherGroupManager.AssignPublisherGroupID();

            // check if we have a route table for this object

            if (strActiveRequestFilter != "")
            {
                // If no filter table has the configured name, m_MyRequestFilter stays null and
                // CanPublish then accepts every request; only a warning is logged.
                m_MyRequestFilter = MarketServerCore.FilterTables.Locate(strActiveRequestFilter);
                if (m_MyRequestFilter == null)
                {
                    // if we have not found the route table set it to null

                    log.Warn("Error in configuration of Publisher Object : " + Name + " : RouteTable not found : " + strActiveRequestFilter,
                        Component.Subscriber);
                }
            }

            // For example, a configured load factor of 2 gives 4096 * 2 = 8192 slots, while a
            // factor of 5 gives 20480, which is capped to 16384.
            m_MessagePump = new MessagePump(this, Math.Min(DEFAULT_MESSAGEPUMPLEN * MarketServerCore.Config.LoadFactor, 16384));

            // Setup low latency low load threads

            m_MyWorkerThread = MarketServerCore.m_ThreadPool.RequestWorkerThread();

            WorkerThread.WorkerThreadEventCallback WTECB = null;
            // Only event mode registers the fast pump callback here. In other modes queued work is
            // processed when something else pumps, such as ProcessSubscriberQueue.
            if (eventMode == enumEventMode.EventMode)
            {

                WTECB = new WorkerThread.WorkerThreadEventCallback(MessagePump);
                m_nPollOftenJobID = m_MyWorkerThread.AddWorkerThreadEventCallback("DataPublisher:MessagePump:" + Name, 2, nLoadFactor, WTECB);
            }
            WTECB = new WorkerThread.WorkerThreadEventCallback(PollSecond);
            // Registered in every mode; the callback returns false and only checks timeouts when a
            // nonzero request timeout is set.
            m_nPollSecondJobID = m_MyWorkerThread.AddWorkerThreadEventCallback("DataPublisher:PollSecond:" + Name, 1000, 1, WTECB);

            SetupAdminCacheCommands("sub");
        }


        /// <summary>
        /// Sets data source for all request from a custom source other than another publisher
        /// </summary>
        /// <param name="_ids"></param>
        /// <returns></returns>
        public bool SetDataSource(IDataSource _ids)
        {
            // Once set, ProcessRequestJob subscribes through this source instead of choosing an
            // upstream publisher, ProcessReleaseJobs unsubscribes from it, and contributions
            // bypass the cache. It always returns true.
            m_MyDataSource = _ids;
            return true;
        }

        public void SetupAdminCacheCommands(string strSuperComponent)
        {
            // Strips the known prefixes, so a Name of "DataPublisher:Equities" becomes "Equities"
            // and the first command is grouped under "pub.Equities", or under "pub.cache.Equities"
            // when caching is active.
            string strWatchListName = Name;
            string strPref = "pub.";

            strWatchListName = strWatchListName.Replace("MarketService:", "");
            strWatchListName = strWatchListName.Replace("DataPublisher:", "");
            strWatchListName = strWatchListName.Replace("DataServicePublisherOf:", "");

            if (m_fCacheActive)
            {
                strPref = "pub.cache.";
            }

            CommandHandler ADVS = new CommandHandler(this.OnAdminCommand_DumpCacheEntrySymbol);
            AdminCommandDefinition ACD = new AdminCommandDefinition(
                strPref + strWatchListName, "dump.symbol",
                "Dump watchlist entry for specified symbol", ADVS);

            MarketServerCore.Admin.RegisterCommand(ACD);


            // The XML command is grouped under the prefix plus the unstripped Name, so for the
            // example above its group is "pub.cache.DataPublisher:Equities".
            ADVS = new CommandHandler(this.OnAdminCommand_CacheEntrySymbolXML);
            ACD = new AdminCommandDefinition(
                strPref + Name, "dump.symbol.xml",
                "Dump watchlist entry for specified symbol", "FieldDataSet", ADVS);

            MarketServerCore.Admin.RegisterCommand(ACD);
        }	// EndFunction SetupAdminCacheCommands

        public string OnAdminCommand_DumpCacheEntrySymbol(AdminCommand cmd)
        {
            // Anything other than exactly one symbol argument returns the usage text and looks
            // nothing up.
            if (cmd.Args.Length != 1)
            {
                return ("Invalid Syntax. Usage : watchlist.dumpentry.symbol symbol\n");
            }
            // The same symbol can have separate entries per request type, so all three keys are
            // tried and each entry found is reported.
            WatchListEntry wle = m_WatchList.LocateWatchListEntry(cmd.Args[0],enumDataRequestType.RecapAndUpdates);
            WatchListEntry wleRecap = m_WatchList.LocateWatchListEntry(cmd.Args[0], enumDataRequestType.Recap);
            WatchListEntry wleNotDefined = m_WatchList.LocateWatchListEntry(cmd.Args[0], enumDataRequestType.NotDefined);

            if (wle == null && wleRecap == null && wleNotDefined == null)
            {
                return ("cache entry not found.");
            }

            string strRet = "";

            if (wle != null)
            {
                strRet = wle.Dump();
                strRet += "\n\n";
            }

            if (wleNotDefined != null)
            {
                strRet += wleNotDefined.Dump();
                strRet += "\n\n";
            }

            // Dumps appear in the order RecapAndUpdates, NotDefined, Recap, each of the first two
            // followed by a blank line.
            if (wleRecap != null)
            {
                return strRet + wleRecap.Dump();
            }

            return strRet;
        }   // EndFunction OnAdminCommand_DumpCacheEntrySymbol


        public string OnAdminCommand_CacheEntrySymbolXML(AdminCommand cmd)
        {
            if (cmd.Args.Length != 1)
            {
                return ("Invalid Syntax. Usage : watchlist.dumpentry.symbol symbol\n");
            }
            // Prefers the streaming entry and falls back to the Recap entry; the NotDefined entry
            // is not consulted for XML.
            WatchListEntry wle = m_WatchList.LocateWatchListEntry(cmd.Args[0],
                enumDataRequestType.RecapAndUpdates);

            if (wle == null)
            {
                wle = m_WatchList.LocateWatchListEntry(cmd.Args[0],
                    enumDataRequestType.Recap);
            }

            if (wle == null)
            {
                return ("cache entry not found.");
            }

            return wle.DumpXML();
        }   // EndFunction OnAdminCommand_CacheEntrySymbolXML

        public string BuildLongStatusXML()
        {
            StringBuilder strRet = new StringBuilder();

            strRet.AppendFormat("<cachedmarketservice name=\"{0}\">\n",Name);
            // Availability reflects the service-level publisher, not any single upstream publisher
            // in its list.
            strRet.AppendFormat("<status>" +
                (m_MyDataServicePublisher.IsAvailable() ? "available" : "unavailable") +
                "</status>");

            // build out cache status

            strRet.Append("<watchlist>");
            // Queue counts are read without taking the watch-list lock, so they are a snapshot
            // that may shift while the string is built.
            strRet.AppendFormat("<watchlist.size>{0}</watchlist.size>", WatchlistSize.ToString());
            strRet.AppendFormat("<watchlist.update>{0}</watchlist.update>", m_WatchList.QueueUpdateItems.Count);
            strRet.AppendFormat("<watchlist.inprogress>{0}</watchlist.inprogress>", m_WatchList.QueueInProgressItems.Count);
            strRet.AppendFormat("<watchlist.preprocess>{0}</watchlist.preprocess>", m_WatchList.QueuePreProcessItems.Count);
            strRet.AppendFormat("<watchlist.free>{0}</watchlist.free>", m_WatchList.QueueFreeItems.Count);
            strRet.Append("</watchlist>");

            strRet.AppendFormat("</cachedmarketservice>\n");

            return (strRet.ToString());
        }	// EndFunction BuildLongStatusXML

        void CheckForRequestTimeout()
        {
            // Runs from PollSecond under the watch-list lock. The lock is re-entrant for the same
            // thread, so the nested ProcessReleaseJobs call below takes it again without blocking.
            lock (m_WatchList)
            {
                if (m_WatchList.QueueInProgressItems.Count == 0)
                    return;

                try
                {
                    // Walks the in-progress queue node by node rather than with foreach, so the
                    // list can be touched by Refresh and release processing during the walk.
                    LinkedListNode<IProcessingStatus> llpis = m_WatchList.QueueInProgressItems.First;
                    LinkedListNode<IProcessingStatus> llpisNext = null;
                    while (llpis != null)
                    {

                        WatchListEntry w = llpis.Value.GetWatchListEntry();

                        // Entries whose request time was never stamped are stepped over and never
                        // time out.
                        if (w.TimeRequested != DateTime.MinValue)
                        {
                            TimeSpan ts = TimeServer.TimeNow - w.TimeRequested;
                            // The next node is saved before Refresh and ProcessReleaseJobs run on
                            // the current entry.
                            llpisNext = llpis.Next;

                            // Strictly greater: with a 30 second timeout, an entry requested 30
                            // seconds ago stays, while one requested 45 seconds ago is refreshed.
                            if (ts.TotalSeconds > m_nRequestTimeout)
                            {
                                try
                                {

                                    log.Error(Name + ": Request Timeout for  : " + w.OriginalRequest.UniqueKey, null, Component.Update);
                                    try
                                    {
                                        // Refresh on the watch list followed by ProcessReleaseJobs
                                        // works the entry through the release queue, unsubscribing
                                        // it upstream and freeing it.
                                        m_WatchList.Refresh(w);
                                        ProcessReleaseJobs();
                                    }
                                    catch (Exception e1)
                                    {
                                        log.Error("Failed to process release: " + e1.Message, e1, Component.Subscriber);
                                        // A failure here ends the whole scan for this tick; the
                                        // remaining entries are checked again on the next
                                        // PollSecond call.
                                        return;
                                    }
                                }
                                catch (Exception e2)
                                {
                                    log.Error(Name + ": Exception During Request Timeout for  : " + w.OriginalRequest.UniqueKey +
                                        " : " + e2.Message, e2);
                                }

                            }
                            llpis = llpisNext;
                        }
                        else
                            llpis = llpis.Next;

                    }
                }
                catch (Exception e)
                {
                    log.Error("CheckForRequestTimeout:Exception :" + e.Message , e);
                }
            }
        }	// EndFunction CheckForRequestTimeout

        void ProcessExchangeUnsubscribe(WatchListEntry wle)
        {
            string strCacheRequestType = wle.OriginalRequest.Header.GetField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE);
            string strCacheExchange = wle.OriginalRequest.Header.GetField(MTProtocol.VMT_FID_EXCHANGE);
            string strCacheSecurityType = wle.OriginalRequest.Header.GetField(MTProtocol.VMT_FID_SECTYPE_LIST);

            // LookupSelector requests are never entered into exchange tables by
            // ProcessExchangeSubscribe, so there is nothing to detach.
            if (wle.OriginalRequest.Request == "LookupSelector")
            {
                // Do not do anything
                return;
            }


            ExchangeRequestTable rt = null;
            // TryGetValue leaves rt null for an exchange with no table, which ends the method
            // without any lock being taken.
            m_listExchangeRequests.TryGetValue(strCacheExchange, out rt);
            if (rt == null)
            {
                // Table not found - should not get to this point
                return;
            }

            // Go through list and kill request from this subscriber

            ArrayList alDelete = new ArrayList();
            // Holds the exchange's request list lock for the whole detach, so subscribe and
            // broadcast matching cannot see a half-removed request.
            lock (m_listExchangeRequests[strCacheExchange].
                m_htClientRequests)
            {

                foreach (ExchangeRequest erTmp in m_listExchangeRequests[strCacheExchange].
                    m_htClientRequests)
                {
                    // Reference comparison: only requests created from this exact released entry
                    // are detached.
                    if (erTmp.m_MyOriginalWLE == wle)
                    {
                        lock (erTmp.m_MyWatchListEntries)
                        {
                            // we have a match

                            // now we need to remove ourselves from this watchlist entry

                            foreach (WatchListEntry wleTmp in erTmp.m_MyWatchListEntries)
                            {
                                try
                                {

                                    // The subscriber count is checked before removing the
                                    // request's subscriber id from each broadcast entry it had
                                    // joined.
                                    if (wleTmp.Subscribers.Count > 0)
                                    {
                                        wleTmp.Subscribers.Remove(erTmp.m_ridSubscriber);
                                    }


                                    // once that is done check if the subscriber count for this exchange is 0
                                    // if it is 0 we can kill the watch list entry

                                    if (wleTmp.Subscribers.Count == 0)
                                    {
                                        // tell watchlist to remove this entry

                                        m_WatchList.MyWatchListHashTable.Remove(MarketServerCore.BuildUniqueKey(wleTmp.DataCache.Request, enumDataRequestType.NotDefined));

                                        MarketServerQueue msq = m_WatchList.GetQueueFromWatch(wleTmp);
                                        msq.Remove(wleTmp);

                                        m_WatchList.ReleaseWatchListEntry(wleTmp);
                                    }
                                }
                                catch (Exception e)
                                {
                                    log.Error("ProcessExchangeUnsubscribe : Exception : "
                                        + e.Message, e);
                                }

                            }
                        }

                        // The request's entry list is dropped once detaching is done; the request
                        // itself is removed from the table after the loop.
                        erTmp.m_MyWatchListEntries = null;
                        alDelete.Add(erTmp);
                    }
                }

                // now can delete list outside

                foreach (ExchangeRequest erd in alDelete)
                {

                    // Removal happens after the foreach ends, because changing a LinkedList while
                    // it is being enumerated throws InvalidOperationException.
                    m_listExchangeRequests[strCacheExchange].
                        m_htClientRequests.Remove(erd);
                }
                // A table left with no client requests is removed, so the next subscribe for this
                // exchange creates a fresh table and skips the cached recap step.
                if (m_listExchangeRequests[strCacheExchange].
                    m_htClientRequests.Count == 0)
                {
                    log.Debug("ProcessExchangeUnsubscribe : Remove ExchangeRequestTable : " + strCacheExchange);
                    m_listExchangeRequests.Remove(strCacheExchange);
                }
            }
        }	// EndFunction ProcessExchangeUnsubscribe

        void ProcessExchangeSubscribe(WatchListEntry wleNewRequest)
        {

            // The request-type header field is what is passed to ExchangeRequest as its selector
            // list, and the security type list field fills the security flags.
            string strRequestType = wleNewRequest.OriginalRequest.Header.GetField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE);
            string strExchange = wleNewRequest.OriginalRequest.Header.GetField(MTProtocol.VMT_FID_EXCHANGE);
            string strSecurityList = wleNewRequest.OriginalRequest.Header.GetField(MTProtocol.VMT_FID_SECTYPE_LIST);

            if (wleNewRequest.OriginalRequest.Request == "LookupSelector")
            {
                // Do not do anything
                return;
            }

            ExchangeRequest er = new ExchangeRequest(wleNewRequest, strExchange,
                strSecurityList, strRequestType);

            ExchangeRequestTable rt = null;
            m_listExchangeRequests.TryGetValue(strExchange, out rt);
            // An existing table means broadcasts for this exchange may already be cached, so the
            // new client is first joined to matching entries and sent their recaps.
            if (rt != null)
            {
                // send cached broadcasts to client

                ProcessCachedBroadcastRequest(wleNewRequest, er, rt);
            }
            else
            {
                // The first request for an exchange only creates the table; broadcast entries are
                // joined later as their recaps arrive through OnProcessPublishBroadcast.
                rt = new ExchangeRequestTable();
                rt.strExchange = strExchange;
                m_listExchangeRequests[strExchange] = rt;
            }

            // The new request is appended only after any cached recaps were sent, so
            // ProcessCachedBroadcastRequest's walk does not meet the new request itself.
            lock (m_listExchangeRequests[strExchange].
                m_htClientRequests)
            {
                m_listExchangeRequests[strExchange].
                    m_htClientRequests.AddLast(er);
            }

        }	// EndFunction ProcessExchangeSubscribe

        /// <summary>
        /// Called for a broadcast entry that was just created from a Recap. It joins the entry to
        /// every client request on its exchange that wants it, and returns false when none does so
        /// the caller can release the entry.
        /// </summary>
        bool SynchClientRequestsToNewBroadcast(WatchListEntry wle, MarketTalk msUpdate)
        {


            string strExchange = msUpdate.Header.GetField(MTProtocol.VMT_FID_EXCHANGE);
            ExchangeRequestTable rt = null;
            m_listExchangeRequests.TryGetValue(strExchange, out rt);
            // An exchange without a request table has no request to want the broadcast.
            if (rt == null)
            {
                return false;
            }

            // Counts requests the broadcast was joined to; zero means no client wants this
            // instrument.
            int nMatches = 0;

            lock (rt.m_htClientRequests)
            {

                foreach (ExchangeRequest er in rt.m_htClientRequests)
                {
                    // check if the objet passes the security test

                    bool fEnter = false;

                    // The security type flag is checked first; a request without that type never
                    // reaches the selector test.
                    if (er.m_SecType[wle.DataCache.SecurityType])
                    {
                        fEnter = false;

                        // A permission of type Selector carries one selector, compared by its
                        // string form. Other types carry a list, and any one of its selectors that
                        // the request holds is enough.
                        if (wle.DataCache.GlobalPermission.Type == PermissionType.Selector)
                        {
                            fEnter = er.m_selectors.ContainsKey(wle.DataCache.GlobalPermission.Selector.ToString());
                        }
                        else
                        {

                            foreach (string strSelector in wle.DataCache.GlobalPermission.SelectorList)
                            {
                                if (er.m_selectors.ContainsKey(strSelector))
                                {
                                    fEnter = true;
                                    break;
                                }
                            }
                        }
                    }


                    // schedule jobs

                    if (fEnter)
                    {
                        // The client request's subscriber id is attached to the broadcast entry,
                        // so later updates for it reach that client.
                        wle.Subscribers.AddLast(er.m_ridSubscriber);

                        // inform the Request table of the objet

                        lock (er.m_MyWatchListEntries)
                        {
                            // The entry is also recorded on the request, so the client's
                            // unsubscribe can find and detach it.
                            er.m_MyWatchListEntries.AddLast(wle);
                        }

                        nMatches++;

                        log.Debug("SynchClientRequestsToNewBroadcast:" + Name + ": Adding " + msUpdate.UniqueKey + " to " +
                            er.m_MyOriginalWLE.OriginalRequest.UniqueKey, Component.Subscriber);

                    }
                    fEnter = false;
                }

                // When nothing matched, the broadcast is not stored in the entry here and false
                // tells the caller to release the new entry.
                if (nMatches == 0)
                {
                    log.Debug("SynchClientRequestsToNewBroadcast: Update for invalid request received : "
                        + msUpdate.UniqueKey + " : SecType : " + msUpdate.SecurityType);

                    return false;
                }

                // Save broadcast to watchlist if this is active

                wle.OnProcessPublishBroadcast(msUpdate);
            }

            // True means at least one request matched and the broadcast was stored in the entry.
            return true;
        }	// EndFunction SynchClientRequestsToNewBroadcast

        public MarketTalk BuildBroadcastRecap(string strInstrument, int nServiceID)
        {
            // Without caching there is no entry to build a recap from, so null is returned.
            if (!m_fCacheActive)
            {
                return null;
            }

            // Looked up by unique key through LocateWatchListEntry(string).
            WatchListEntry wle = this.LocateWatchListEntry(strInstrument);
            if (wle == null)
            {
                return null;
            }

            // The recap is stamped with the given service id, cast to uint.
            return wle.BuildBroadcastRecap((uint)nServiceID);
        }	// EndFunction BuildBroadcastRecap

        /// <summary>
        /// Joins a newly subscribing client to broadcast entries already cached for its exchange
        /// and sends recaps. It always returns true and logs an error when nothing matched.
        /// </summary>
        bool ProcessCachedBroadcastRequest(WatchListEntry wleNewRequest, ExchangeRequest erNew, ExchangeRequestTable ert)
        {
            int nMatches = 0;

            string strExchange = erNew.m_strExchange;
            char[] delimiters = { ';', ',' };

            log.Info("ProcessCachedBroadcastRequest : Exchange in cache for request : " + wleNewRequest.OriginalRequest.Request,
                Component.None);


            // send back broadcast caches for this exchange

            string strSecurityTypeList = wleNewRequest.OriginalRequest.Header.GetField(MTProtocol.VMT_FID_SECTYPE_LIST);

            // Up to 1024 numbers are kept; further entries in a longer list are ignored.
            int[] nSecTypes = new int[1024];
            int nSecTypesSize = 0;

            string[] strSecTypes = strSecurityTypeList.Split(delimiters);

            foreach (string strsectype in strSecTypes)
            {
                if (strsectype.Trim() != "")
                {

                    int nSecType;
                    // For example, a list "1;5;999" stores 1 and 5 with size 2; 999 is beyond
                    // MAX_SECTYPE and is skipped, and the in-range check keeps the later flag
                    // lookups inside the array.
                    if (nSecTypesSize < nSecTypes.Length && int.TryParse(strsectype, out nSecType) &&
                        nSecType >= 0 && nSecType < MAX_SECTYPE)
                    {
                        nSecTypes[nSecTypesSize] = nSecType;
                        nSecTypesSize++;
                    }
                }
            }

            lock (ert.m_htClientRequests)
            {

                // Existing requests act as an index of cached broadcast entries: entries already
                // joined to a request sharing a security type are the candidates for the new
                // client.
                foreach (ExchangeRequest erExisting in ert.m_htClientRequests)
                {
                    // check security type match

                    bool fSecurityMatch = false;

                    for (int nSecIdx = 0; nSecIdx < nSecTypesSize; nSecIdx++)
                    {
                        // One shared security type with an existing request is enough to examine
                        // all of that request's entries.
                        if (erExisting.m_SecType[nSecTypes[nSecIdx]] == true)
                        {
                            fSecurityMatch = true;
                            break;
                        }
                    }
                    if (fSecurityMatch)
                    {
                        int nLocalMatches = 0;

                        log.Info("ProcessCachedBroadcastRequest : Found Exchange Match : " + erExisting.m_strExchange,
                            Component.Publisher);

                        lock (erExisting.m_MyWatchListEntries)
                        {

                            foreach (WatchListEntry wle in erExisting.m_MyWatchListEntries)
                            {

                                // check if the objet passes the security test

                                bool fSelectorMatch = false;

                                // Selectors are taken from the new request, not the existing one,
                                // since the existing request only serves to find candidate
                                // entries.
                                if (wle.DataCache.GlobalPermission.Type == PermissionType.Selector)
                                {
                                    fSelectorMatch = erNew.m_selectors.ContainsKey(wle.DataCache.GlobalPermission.Selector.ToString());
                                }
                                else
                                {

                                    foreach (string strSelector in wle.DataCache.GlobalPermission.SelectorList)
                                    {
                                        if (erNew.m_selectors.ContainsKey(strSelector))
                                        {
                                            fSelectorMatch = true;
                                            break;
                                        }
                                    }
                                }

                                if (fSelectorMatch)
                                {
                                    // The recap is sent only when this subscriber was not already
                                    // attached, because an entry can be reached through several
                                    // existing requests.
                                    bool fRecap = !wle.Subscribers.Contains(erNew.m_ridSubscriber);
                                    // The subscriber id is appended even when the entry already
                                    // lists it, so it can appear more than once in that entry's
                                    // Subscribers list.
                                    wle.Subscribers.AddLast(erNew.m_ridSubscriber);


                                    // inform the Request table of the objet

                                    erNew.m_MyWatchListEntries.AddLast(wle);

                                    // Now build and send all the broadcast caches for this object

                                    nMatches++;
                                    nLocalMatches++;

                                    if (fRecap)
                                    {
                                        // Sends the cached broadcast state of this entry straight
                                        // to the new subscriber, stamped with this publisher's
                                        // ServiceID.
                                        wle.RecapBroadcastCache(erNew.m_ridSubscriber, ServiceID);
                                    }

                                }
                            }
                        }
                        // Logged per existing request, so the counts show which earlier request
                        // supplied each group of cached entries.
                        log.Info("ProcessCachedBroadcastRequest : Subscribed Count : " + nLocalMatches.ToString() + " for request " +
                            erExisting.m_MyOriginalWLE.OriginalRequest.Request,
                            Component.Publisher);
                    }
                }
            }

            // No match is logged as an error, but the request is still added to the table by the
            // caller and can be joined to later broadcasts.
            if (nMatches == 0)
            {
                log.Error("ProcessCachedBroadcastRequest: No Cache Matches : "
                    + erNew.m_strExchange, null, Component.Publisher);
            }

            return true;
        }	// EndFunction ProcessCachedBroadcastRequest

        bool ProcessIncomingUpdates()
		{
			// check for additional processing requirements on designated objects.
			return false;
		}	// EndFunction ProcessIncomingUpdates

		/// <summary>
		/// Fast callback registered in event mode. It drains queued messages, then dispatches
		/// pending requests, and returns true if either step did any work.
		/// </summary>
		public bool MessagePump(int lTimerID)
		{
			// performs update operations at a high frequency

			bool			fPump = false;

			// Pump returns the number of messages handled; any positive count counts as work.
			fPump = m_MessagePump.Pump() > 0;

			// Compound OR keeps the pump result, so one step having work is enough to report
			// activity.
			fPump |= ProcessRequestJobs();

			return fPump;
		}	// EndFunction MessagePump

		public bool PollSecond(int lTimerID)
		{
			// A timeout of 0 disables the check; the callback always returns false.
			if (m_nRequestTimeout != 0)
			{
				CheckForRequestTimeout();
			}

			return false;
		}	// EndFunction PollSecond

		public double CalcLoadFactor()
		{
			// return the current loadfactor
		
			int				nLoadFactor;

			// Counts entries not in the free queue. For example, a watch list of 100 with 25 free
			// entries gives 75 in use and a result of 75.0 percent.
			nLoadFactor = m_WatchList.WatchListSize - m_WatchList.QueueFreeItems.Count;

			// Both operands are doubles, so a zero-sized watch list gives NaN rather than
			// throwing.
			return (double)nLoadFactor / (double)m_WatchList.WatchListSize * 100.0;

		}	// EndFunction CalcLoadFactor

		private bool ProcessRequestJobs()
		{


			// handle all outstanding requests

			int				cyclecount = 0;

			// Each call dispatches at most one entry. The loop stops at the first false, which
			// also comes back when an entry is consumed without being dispatched, such as on a
			// service outage.
			while (ProcessRequestJob())
			{

				// loop upto 10,000 times a second
				// may not process all requests or may process
				// upto 10,000 requests - first in first serve - polling approach
				cyclecount++;
				// Breaks after the 10001st successful call, bounding the time one pump tick can
				// spend on dispatch.
				if (cyclecount > 10000)
				{
					break;
				}
			}

			// True if at least one ProcessRequestJob call returned true.
			return cyclecount > 0;



		}	// EndFunction ProcessRequestJobs


        /// <summary>
        /// Failover is the default: each request goes to the first available upstream publisher.
        /// </summary>
        private enumBalanceMode m_BalanceMode = enumBalanceMode.Failover;
        /// <summary>
        /// When set, ProcessPublisherAvailable calls RebalancePublishers.
        /// </summary>
        bool m_fRebalance = false;

        RequestFilter m_MyRequestFilter = null;			// active routing for this instance

        bool m_fDefaultPublisher = false;

        int m_nRequestTimeout = 0;							// Number of seconds for timeout - 0 means no timeout

        int m_nPollOftenJobID = 0;
        int m_nPollSecondJobID = 0;

        WorkerThread m_MyWorkerThread = null;

        bool m_fCacheActive = false;

        IDataSource m_MyDataSource = null;

        /// <summary>
        /// Moves one entry from the pre-process queue to an upstream subscription. It returns true
        /// when an entry was dispatched or consumed in a way that lets the loop continue, and false
        /// when the queues, limits or availability stop further work this round.
        /// </summary>
        bool ProcessRequestJob()
		{


			// processes a subscribe job



            lock (m_WatchList)
            {

                MarketServerRequestID rid = null;

                // Nothing pending means nothing to dispatch.
                if (m_WatchList.QueuePreProcessItems.Count == 0)
                    return false;

                // Throttle: with a limit of 2 and two entries in progress, no new entry leaves the
                // pre-process queue until one of them is removed.
                if (m_WatchList.QueueInProgressItems.Count >= m_nMaxInProgress)
                    return false;

                // With AutoRerequest on, an unavailable service leaves entries queued so they are
                // dispatched once it recovers. With it off, the entry is dequeued below and failed
                // with an outage status.
                if (!m_MyDataServicePublisher.IsAvailable())
                {
                    if (AutoRerequest)
                    {
                        return false;
                    }
                }

                WatchListEntry wle = (WatchListEntry)m_WatchList.QueuePreProcessItems.Dequeue();
                if (wle == null)
                    return false;

                //
                // check whether the service is available
                //

                if (!m_MyDataServicePublisher.IsAvailable())
                {
                    // Subscribers get a ServiceOutage status, then the entry is reset and returned
                    // to the free queue, so the request is dropped rather than retried.
                    MarketServerRequestStatus sub_e = new MarketServerRequestStatus(wle.OriginalRequest, enumRequestStatus.ServiceOutage,
                        Name + " : service outage for " + wle.OriginalRequest.UniqueKey);

                    wle.NotifySubscriberDataStatus(sub_e);

                    wle.ReInitialise();

                    m_WatchList.QueueFreeItems.EnqueueToEnd(wle);

                    return false;
                }

                // A custom data source replaces upstream publisher selection completely; the
                // balance modes below are never reached while one is set.
                if (m_MyDataSource != null)
                {
                    bool fRet =
                        false;

                    // only do this if we are not pure playback

                    if (!m_MyDataSource.DataSourceAvailable)
                    {
                        MarketServerRequestStatus sub_e = new MarketServerRequestStatus(wle.OriginalRequest, enumRequestStatus.ServiceOutage,
                            Name + " : service outage for " + wle.OriginalRequest.UniqueKey);

                        wle.NotifySubscriberDataStatus(sub_e);

                        wle.ReInitialise();

                        m_WatchList.QueueFreeItems.EnqueueToEnd(wle);

                        return false;
                    }
                    else
                    {
                        // The entry's PublishedRequestID is handed to the data source, and the
                        // publisher argument is the service-level publisher.
                        fRet = m_MyDataSource.SubscribeDataFromDataSource(m_MyDataServicePublisher, wle.PublishedRequestID, null, 
                            wle.OriginalRequest);
                    }
                    // On success, SubscribedRequestID stays null, which makes ProcessReleaseJobs
                    // skip the upstream unsubscribe and only call the data source's unsubscribe.
                    if (fRet)
                    {
                        wle.SubscribedRequestID = null;
                        wle.DataServicePublisher = null;	// this needs to be added else on unsubscribe causes exception MarketServerException : DataPublisher : Error : OnProcessUnsubscribeData : DataServicePublisher null for orginalRequest


                        wle.TimeRequested = TimeServer.TimeNow;
                        m_WatchList.QueueInProgressItems.Enqueue(wle);
                    }
                    else
                    {
                        // A refused subscription is put back at the end of the pre-process queue
                        // for a later attempt.
                        m_WatchList.QueuePreProcessItems.EnqueueToEnd(wle);
                    }

                    // Returns true in both cases, so the calling loop moves on; the 10000-cycle
                    // cap bounds repeated attempts within one pump tick.
                    return true;
                }

                //
                // find the best publisher for that service
                //

                DataServicePublisher myPrimaryDataServicePublisher = null;

                //
                // Pub
                //

                if (m_BalanceMode == enumBalanceMode.Failover)
                {
                    // first try the first publisher
                    foreach (DataServicePublisher pub in m_MyDataServicePublisher.Publishers)
                    {
                        // Failover: list order is priority order, and the first available
                        // publisher wins.
                        if (pub.IsAvailable())
                        {
                            myPrimaryDataServicePublisher = pub;
                            break;
                        }
                    }
                }
                else if (m_BalanceMode == enumBalanceMode.LoadBalance)
                {
                    //
                    // fast route - if we only have 2 publishers we simply toggle them per request
                    //

                    if (m_MyDataServicePublisher.Publishers.Count == 2 &&
                        ((DataServicePublisher)m_MyDataServicePublisher.Publishers[0]).IsAvailable() &&
                        ((DataServicePublisher)m_MyDataServicePublisher.Publishers[1]).IsAvailable()
                        )
                    {
                        // counter starts at 0, so the first request gets ++counter = 1, which is
                        // odd, and goes to Publishers[1]; the second gets 2 and goes to
                        // Publishers[0], and so on.
                        if (((++counter) % 2) == 0)
                            myPrimaryDataServicePublisher = (DataServicePublisher)m_MyDataServicePublisher.Publishers[0];
                        else
                            myPrimaryDataServicePublisher = (DataServicePublisher)m_MyDataServicePublisher.Publishers[1];
                    }
                    else
                    {
                        List<DataServicePublisher> availableDSP = new List<DataServicePublisher>();

                        foreach (DataServicePublisher pub in m_MyDataServicePublisher.Publishers)
                        {
                            if (pub.IsAvailable())
                            {
                                availableDSP.Add(pub);
                            }
                        }

                        if (availableDSP.Count > 0)
                        {
                            // With three available publishers and a clock millisecond of 437, 437
                            // % 3 = 2 picks the third one; the spread depends on request timing.
                            myPrimaryDataServicePublisher = availableDSP[DateTime.Now.Millisecond % availableDSP.Count];
                        }
                    }
                }
                else if (m_BalanceMode == enumBalanceMode.Router)
                {

                    bool fCanPubFound = false;
                    foreach (DataServicePublisher pub in m_MyDataServicePublisher.Publishers)
                    {
                        // Router: the first publisher whose CanPublish accepts the instrument and
                        // that is available wins. If some accept it but none is available, the
                        // selection stays null and the entry is requeued below.
                        if (pub.CanPublish(wle.OriginalRequest.Request))
                        {
                            fCanPubFound = true;
                            if (pub.IsAvailable())
                            {
                                myPrimaryDataServicePublisher = pub;
                                break;
                            }
                        }
                    }

                    // No publisher claims the instrument, so publishers flagged DefaultPublisher
                    // are tried in list order instead.
                    if (!fCanPubFound)
                    {
                        foreach (DataServicePublisher pub in m_MyDataServicePublisher.Publishers)
                        {
                            if (pub.DefaultPublisher)
                            {
                                fCanPubFound = true;
                                if (pub.IsAvailable())
                                {
                                    myPrimaryDataServicePublisher = pub;
                                    break;
                                }
                            }
                        }
                        // No route exists at all: subscribers get a NotFound status and true is
                        // returned without requeueing the entry.
                        if (!fCanPubFound)
                        {
                            log.Warn("Router Mode : No Publisher route found for instrument [" + wle.OriginalRequest.Request + "]",
                                Component.None);

                            MarketServerRequestStatus mssts = new MarketServerRequestStatus(wle.OriginalRequest, enumRequestStatus.NotFound, "No Publisher Route Found for " + wle.OriginalRequest.Request);
                            wle.OnPublishDataStatus(mssts);
                            return true;
                        }
                    }

                    if (myPrimaryDataServicePublisher != null)
                    {
                        if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Subscriber, Severity.DEBUG)) log.Debug("Router Mode : Route request : " + wle.OriginalRequest.UniqueKey +
                             " : to publisher : " + myPrimaryDataServicePublisher.Name);
                    }
                }
                else
                {
                    // pick the least loaded publisher

                    foreach (DataServicePublisher pub in m_MyDataServicePublisher.Publishers)
                    {
                        if (pub.IsAvailable())
                        {
                            // Reached only for a balance mode value other than the three named
                            // ones. It picks the available publisher with the lowest LoadFactor,
                            // keeping the earlier one on ties.
                            if (myPrimaryDataServicePublisher == null)
                            {
                                myPrimaryDataServicePublisher = pub;
                            }
                            if (myPrimaryDataServicePublisher.LoadFactor > pub.LoadFactor)
                            {
                                myPrimaryDataServicePublisher = pub;
                            }
                        }
                    }
                }

                //
                // try to process the request
                //

                if (myPrimaryDataServicePublisher == null)
                {
                    // No usable publisher right now, so the entry goes back on the pre-process
                    // queue and false ends this dispatch round.
                    m_WatchList.QueuePreProcessItems.Enqueue(wle);
                    return false;
                }

                //
                // check if we have a exchange cache type
                //

                if (m_MyDataServicePublisher.CacheActive && m_ServiceType == enumServiceType.Exchange)
                {
                    // Exchange broadcast bookkeeping is registered once an upstream publisher is
                    // chosen, so a request requeued for want of one is not recorded again.
                    ProcessExchangeSubscribe(wle);
                }


                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Subscriber, Severity.DEBUG)) log.Debug("Requesting Object : " + wle.OriginalRequest.UniqueKey +
                     " from : " + myPrimaryDataServicePublisher.Name, Component.Subscriber);

                try
                {
                    // The service-level publisher is passed as the subscriber, so upstream updates
                    // come back to it rather than directly to this object.
                    rid = myPrimaryDataServicePublisher.SubscribeData(m_MyDataServicePublisher, null, wle.OriginalRequest);
                }
                catch (MarketServerException e)
                {
                    enumRequestStatus enumReqStatus = enumRequestStatus.InternalError;
                    // Maps the upstream error code to a request status: -90 NotFound, -80
                    // AlreadyRequested, -70 ResourceExceeded, -60 FunctionNotImplemented, -50
                    // ServiceOutage, -40 NoPermission, -30 InvalidRequest, -20 and -100
                    // InternalError. Any other code becomes ServiceOutage.
                    switch (e.ErrorCode)
                    {
                        case 1:	// this should not really get here
                            {
                                enumReqStatus = enumRequestStatus.Ok;
                                System.Diagnostics.Debug.Assert(false, "Subscribe Exception : Status OK");
                                break;
                            }
                        case -90:
                            {
                                enumReqStatus = enumRequestStatus.NotFound;
                                break;
                            }
                        case -80:
                            {
                                enumReqStatus = enumRequestStatus.AlreadyRequested;
                                break;
                            }
                        case -70:
                            {
                                enumReqStatus = enumRequestStatus.ResourceExceeded;
                                break;
                            }
                        case -60:
                            {
                                enumReqStatus = enumRequestStatus.FunctionNotImplemented;
                                break;
                            }
                        case -50:
                            {
                                enumReqStatus = enumRequestStatus.ServiceOutage;
                                break;
                            }
                        case -40:
                            {
                                enumReqStatus = enumRequestStatus.NoPermission;
                                break;
                            }
                        case -30:
                            {
                                enumReqStatus = enumRequestStatus.InvalidRequest;
                                break;
                            }
                        case -20:
                            {
                                enumReqStatus = enumRequestStatus.InternalError;
                                break;
                            }
                        case -100:
                            {
                                enumReqStatus = enumRequestStatus.InternalError;
                                break;
                            }
                        default:
                            {
                                enumReqStatus = enumRequestStatus.ServiceOutage;
                                break;
                            }
                    }
                    // For an existing upstream subscription, a release is sent using a request id
                    // built from the original request with this publisher as subscriber. The
                    // client is then told ServiceOutage rather than AlreadyRequested.
                    if (enumReqStatus == enumRequestStatus.AlreadyRequested)
                    {
                        log.Error("DataPublisher " + Name + ": Already Requested : " + wle.OriginalRequest.UniqueKey +
                            " : to publisher : " + myPrimaryDataServicePublisher.Name,
                            null, Component.Subscriber);

                        try
                        {
                            // If we already have a subscription then unsubscribe to freeup
                            // the subscription.
                            MarketServerRequestID relRid = new MarketServerRequestID(wle.OriginalRequest, this);

                            myPrimaryDataServicePublisher.UnsubscribeData(m_MyDataServicePublisher, relRid);
                        }
                        catch (Exception ex)
                        {

                            // exit
                            log.Error("DataPublisher " + Name + ": Exception unsubscribing during Already Requested : " + 
                                wle.OriginalRequest.UniqueKey + " : to publisher : " + myPrimaryDataServicePublisher.Name + " : " + ex.Message, ex);
                        }

                        // This should not happen
                        enumReqStatus = enumRequestStatus.ServiceOutage;
                    }

                    // The status text is just the enum name, and the entry forwards it to its
                    // subscribers before the release queue is processed.
                    MarketServerRequestStatus msStatus = new MarketServerRequestStatus(wle.OriginalRequest, enumReqStatus,
                        enumReqStatus.ToString());

                    wle.OnPublishDataStatus(msStatus);

                    // Release any processjobs in the queue which are marked for release

                    ProcessReleaseJobs();

                    return false;

                }

                // A null request id with no exception is a failed dispatch: the entry goes
                // straight to the free queue and false ends the round.
                if (rid == null)
                {
                    log.Error("ProcessRequestJob(): Error Requesting Object : " + wle.OriginalRequest.UniqueKey +
                        " from : " + myPrimaryDataServicePublisher.Name, null, Component.None);

                    //order needed to stop feed releasing twice.
                    m_WatchList.QueueFreeItems.Enqueue(wle);
                    return false;
                }

                // Recording the upstream id and publisher is what lets ProcessReleaseJobs and
                // OnProcessContributeData reach the same publisher later.
                wle.SubscribedRequestID = rid;
                wle.DataServicePublisher = myPrimaryDataServicePublisher;

                // The group id comes from the chosen upstream publisher, so
                // ReleasePublisherGroupID can later release every entry served through that group.
                rid.PublisherGroup = myPrimaryDataServicePublisher.GetPublishGroupID(wle.OriginalRequest);

                // Stamping the request time arms CheckForRequestTimeout for this entry.
                wle.TimeRequested = TimeServer.TimeNow;

                m_WatchList.QueueInProgressItems.Enqueue(wle);

                return true;
            }
        }	// EndFunction ProcessRequestJob

		/// <summary>
		/// Drains the release queue: for each entry it unsubscribes upstream or from the data
		/// source, removes it from the hash table, resets it and returns it to the free queue. It
		/// returns false when the queue was empty.
		/// </summary>
		public bool ProcessReleaseJobs()
		{
            
            lock (m_WatchList)
            {

                // Empty queue returns false without any work; callers use this method freely after
                // operations that might have queued releases.
                if ( m_WatchList.QueueReleaseItems.Count == 0)
                    return false;

                while (m_WatchList.QueueReleaseItems.Count > 0)
				{
					WatchListEntry wle = (WatchListEntry) m_WatchList.QueueReleaseItems.Dequeue();

					if (wle == null)
						return false;

					// Each entry is locked while its upstream ids are read and cleared, on top of
					// the watch-list lock.
					lock (wle)
					{
						// Entries never dispatched upstream, or dispatched through a data source,
						// have no subscribed id and skip the upstream unsubscribe.
						if (wle.SubscribedRequestID != null)
						{
							DataServicePublisher myDataServicePublisher = wle.DataServicePublisher;
							if (myDataServicePublisher == null)
							{
                                if (wle.OriginalRequest != null)
                                {
                                    log.Warn(Name + " Error Releasing Object : Publisher null : " + wle.OriginalRequest.UniqueKey, Component.None);
                                }
                                else
                                {
                                    log.Warn(Name + " Error Releasing Object : Publisher null : Original Request Null", Component.None);
                                }
								// A subscribed entry without a publisher ends the drain; entries
								// still queued are handled on a later call.
								return false;
							}
                            // Exchange bookkeeping is detached before the upstream unsubscribe,
                            // mirroring the order in ProcessRequestJob, where it is registered
                            // before the subscribe.
                            if (m_MyDataServicePublisher.CacheActive && m_ServiceType == enumServiceType.Exchange)
                            {
                                ProcessExchangeUnsubscribe(wle);
                            }					

                            try
							{
                                // Upstream failures are logged only; the entry is still removed
                                // and freed below.
                                myDataServicePublisher.UnsubscribeData(m_MyDataServicePublisher, wle.SubscribedRequestID);
							}
							catch (Exception e)
							{
                                string strUnsubscribeRequest;

                                strUnsubscribeRequest = wle.OriginalRequest == null ? "unknown" : wle.OriginalRequest.UniqueKey;
								log.Error(Name + " Error Releasing Object : "
									+ strUnsubscribeRequest + " : " + e.Message, e);
							}
						}
						try
						{
                            if (wle.OriginalRequest != null)
                            {
                                // Removal uses the original request's unique key, which is the key
                                // OnProcessPublishData and the admin lookups search by.
                                m_WatchList.MyWatchListHashTable.Remove(wle.OriginalRequest.UniqueKey);
                            }

						}
						catch (Exception e)
						{
                            string strUnsubscribeRequest;

                            strUnsubscribeRequest = wle.OriginalRequest == null ? "unknown" : wle.OriginalRequest.UniqueKey;
							log.Error(Name + " Error Releasing Object : "
								+ strUnsubscribeRequest + " : " + e.Message, e);
						}

                        // The data source is told only while it reports itself available.
                        if (m_MyDataSource != null)
                        {
                            if (m_MyDataSource.DataSourceAvailable)
                            {
                                m_MyDataSource.UnsubscribeDataFromDataSource(m_MyDataServicePublisher, wle.PublishedRequestID);
                            }
                        }


                        // The entry is reset before it is queued as free, so a reused entry starts
                        // without the previous request's state.
                        wle.ReInitialise();
						m_WatchList.QueueFreeItems.Enqueue(wle);

					}


				}
			}
			return true;
		}	// EndFunction ProcessReleaseJobs


        /// <summary>
        /// In Failover mode only, keeps the first available upstream publisher and moves watches
        /// off every other available one, so traffic returns to the preferred publisher.
        /// </summary>
        public void RebalancePublishers()
        {
            if (m_MyDataServicePublisher.Publishers.Count <= 1)
                return;

            if (BalanceMode == enumBalanceMode.LoadBalance)
            {
                log.Debug("Rebalance for " + Name + " : LoadBalance Mode. No Action Required",
                    Component.None);
                return;
            }

            if (BalanceMode != enumBalanceMode.Failover)
            {
                log.Debug("Rebalance for " + Name + " : Not In Failover Mode. No Action Required",
                    Component.None);
                return;
            }

            log.Debug("Rebalance request for " + Name, Component.None);

            // breakup publisher connections

            DataServicePublisher pt = null;
            // The first available publisher in list order is kept as the primary and skipped;
            // unavailable ones are ignored entirely.
            foreach (DataServicePublisher dsp in m_MyDataServicePublisher.Publishers)
            {
                if (pt == null && dsp.IsAvailable())
                {
                    pt = dsp;
                    continue;
                }

                if (!dsp.IsAvailable())
                {
                    continue;	// ignore unavailable services
                }
                // The watch list marks this publisher's watches for release and returns how many
                // were affected; ProcessReleaseJobs then unsubscribes them.
                int nUnsubscribeCount = m_WatchList.RebalanceWatchesForPublisher(m_MyDataServicePublisher, dsp);

                ProcessReleaseJobs();

                log.Debug("Rebalance for service : "
                    + Name + ". Unsubscribed from " + dsp.GetName() + ", released count : " +
                    nUnsubscribeCount.ToString(), Component.None);
            }
        }	// EndFunction RebalancePublishers


        // location localization functions

        public WatchListEntry LocateWatchListEntry(MarketTalk msMessage)
        {
            return m_WatchList.LocateWatchListEntry(msMessage);
        }

        public WatchListEntry LocateWatchListEntryByIdx(uint nIdx)
        {
            return m_WatchList.LocateWatchListEntryByIdx(nIdx);
        }

        /// <summary>
        /// The string is treated as a unique key, not a raw instrument name.
        /// </summary>
        public WatchListEntry LocateWatchListEntry(string strInstrument)
        {
            return m_WatchList.LocateWatchListEntryByUniqueKey(strInstrument);
        }

        public WatchListEntry LocateWatchListEntrySubscribed(MarketServerRequestID rid)
        {
            return m_WatchList.LocateWatchListEntryBySubscriber(rid);
        }

        public WatchListEntry LocateWatchListEntryPublished(MarketServerRequestID rid)
        {
            return m_WatchList.LocateWatchListEntryByPublisher(rid);
        }

        // IDataSubscriber functions

        public MarketServerRequestID SubscribeData(IDataSubscriber s, MarketServerCredentials msc, MarketTalk msRequest)
        {

            // The request id is created and returned at once; the watch-list work happens later in
            // OnProcessSubscribeData when the pump runs, so the caller learns of failures only
            // through status callbacks.
            MarketServerRequestID rid = new MarketServerRequestID(msRequest, s);
            rid.Publisher = this;

            rid.Publisher = this;


            m_MessagePump.QueueSubscribeData(rid, msRequest, s, msc);
            
            return rid;
        }

        public bool UnsubscribeData(IDataSubscriber s, MarketServerRequestID rid)
        {

            // Always reports success, because the actual unsubscribe runs later from the pump.
            m_MessagePump.QueueUnsubscribeData(s, rid);
            return true;	// For the time being they will all succeed anyway
        }

        public bool ContributeData(IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution)
        {
            // Credentials are read from the subscriber at queue time and passed along with the
            // contribution.
            m_MessagePump.QueueContributeData(rid, mtContribution, s, s.GetCredentials());

            return true;	// No danger of failure yet
        }

        private bool SendDataStatusResponse(IDataSubscriber s, MarketServerRequestID rid, uint uServiceID, string strObject,
            enumDataRequestType reqType, char cStatus, string strStatusMessage, string strUserData, uint uRequestID)
        {


            MarketTalk mtDataStatus;
            char cReqType;

            // Only streaming, recap and execute requests map to a status code letter; any other
            // type returns false and nothing is sent.
            switch (reqType)
            {

                case enumDataRequestType.RecapAndUpdates:
                    {
                        cReqType = 'U';
                        break;
                    }
                case enumDataRequestType.Recap:
                    {
                        cReqType = 'R';
                        break;
                    }
                case enumDataRequestType.Execute:
                    {
                        cReqType = 'X';
                        break;
                    }
                default:
                    {
                        // Error case
                        return false;

                    }

            }

            // The status is built as a wire message and then wrapped, so the subscriber receives
            // the same form as a status coming from upstream.
            mtDataStatus = MarketTalkMessageBuilder.BuildDataStatusMessage(uServiceID, strObject, cStatus, cReqType,
                strStatusMessage, strUserData, uRequestID);


            MarketServerRequestStatus mrs = new MarketServerRequestStatus(mtDataStatus);


            s.OnPublishDataStatus(rid, mrs);
            return true;
        }	// EndFunction SendDataStatusResponse

        /// <summary>
        /// Runs from the pump for each queued subscribe. It either drops the request while the
        /// service is down, joins an existing watch-list entry, or creates a new one and tries to
        /// dispatch it at once.
        /// </summary>
        public bool OnProcessSubscribeData(MarketServerRequestID rid, MarketTalk mtRequest, IDataSubscriber s,
            MarketServerCredentials msc)
        {
            string strObject = mtRequest.Request;
            lock (m_WatchList)
            {
                WatchListEntry wle = null;

                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG))
                {
                    log.Debug("DataPublisher Subscribe : " + Name + " for object " + rid.UniqueKey, Component.Update);
                }

                // This reads the availability field of the service-level publisher directly, where
                // ProcessRequestJob calls IsAvailable().
                if (!m_MyDataServicePublisher.m_fAvailable)
                {
                    if (!m_fAutoRerequest)
                    {
                        log.Debug("DataPublisher " + s.GetName() + ": SubscribeData : Drop Request. Service Not avaiable : for object " + mtRequest.UniqueKey);

                        // Rejected requests get status code 'k' with the user name, or "Unknown"
                        // when the subscriber has no credentials.
                        SendDataStatusResponse(s, rid, mtRequest.ServiceID, mtRequest.Request, mtRequest.DataRequestType,
                            'k', "User " + (s.GetCredentials() == null ? "Unknown" : s.GetCredentials().User) +
                            " cannot request : service is unavailable : " + mtRequest.Request + mtRequest.UniqueKey,
                            mtRequest.UserData, mtRequest.RequestID);

                        return false;
                    }
                }

                //
                // Try to find an existing watchlist entry for the incoming
                // request
                //
               

                try
                {
                    // only want the globalpermission for the first security type

                    wle = m_WatchList.RequestWatchListEntry(m_MyDataServicePublisher, s, rid, mtRequest);

                    if (wle == null)	// watchlist hit - nothing more to be done
                    {
                        return true;
                    }


                    // A new entry records this publisher on its published id, so callbacks that
                    // look the entry up by that id come back here.
                    wle.PublishedRequestID.Publisher = this;
                }

                catch (MarketServerException mse)
                {
                    // The exception's error code is converted to a status character so the client
                    // sees why the watch-list request failed.
                    char cReqType = MarketTalkUtils.MarketServerRequestToObjectStatus(mse.ErrorCode);

                    SendDataStatusResponse(s, rid, mtRequest.ServiceID, mtRequest.Request, mtRequest.DataRequestType,
                        cReqType, "User[" +
                        (s.GetCredentials() == null ? "Unknown" : s.GetCredentials().User) + "] :" + mse.Message + mtRequest.UniqueKey,
                        mtRequest.UserData, mtRequest.RequestID);


                    // Release any processjobs in the queue which are marked for release

                    ProcessReleaseJobs();


                    // ProcessReleaseJobs runs before returning, since a failed request may have
                    // left entries on the release queue.
                    return false;
                }

                //
                // Process the new watchlist entry
                //

                ProcessRequestJobs();

                // Reports acceptance even when ProcessRequestJobs above deferred dispatch because
                // of the in-progress limit or an unavailable service.
                return true;

            }
        }	// EndFunction OnProcessSubscribeData

        public bool OnProcessUnsubscribeData(IDataSubscriber s, MarketServerRequestID rid)
        {
            lock (m_WatchList)
            {
                // The subscriber is written into the request id before the lookup, so the watch
                // list can match the right subscriber on the entry.
                rid.Subscriber = s;

                WatchListEntry wle = m_WatchList.UnsubscribeSubscriberFromWatchListEntry(rid);

                // Process any release queue

                ProcessReleaseJobs();


                // True only when the watch list found an entry for this subscriber.
                return wle != null;
            }
        }	// EndFunction OnProcessUnsubscribeData

        /// <summary>
        /// Always returns false without touching any subscription.
        /// </summary>
        public virtual bool UnsubscribeAllData(DataSubscriber s)
        {
            // Not yet supported

            return false;
        }	// EndFunction UnsubscribeAllData

        public virtual bool OnProcessContributeData(MarketServerRequestID rid, MarketTalk mtContribution,
            IDataSubscriber s, MarketServerCredentials msc)
        {
            lock (m_WatchList)
            {
                // With a custom data source, contributions go straight to it and no watch-list
                // entry is consulted.
                if (m_MyDataSource != null)
                {
                    // Bypass all caching steps, send the contribution directly
                    // to the DataSource

                    m_MyDataSource.ContributeDataToDataSource(s, rid, mtContribution);

                    return true;
                }
                WatchListEntry wle = m_WatchList.LocateWatchListEntry(rid);

                if (wle != null)
                {
                    if (wle.SubscribedRequestID != null)
                    {
                        // Contributions are passed upstream only for a dispatched entry that is
                        // not throttled and has both a publisher and an original request; all
                        // others are dropped silently, and true is returned in every case.
                        if (!(wle.SubscribedRequestID.RequestStatus == enumRequestStatus.ThrottleExceeded))
                        {
                            DataServicePublisher myDataServicePublisher = wle.DataServicePublisher;

                            if (myDataServicePublisher != null)
                            {
                                if (wle.OriginalRequest != null)
                                {

                                    myDataServicePublisher.ContributeData(m_MyDataServicePublisher, wle.SubscribedRequestID, mtContribution);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }	// EndFunction OnProcessContributeData

        public int ProcessSubscriberQueue()
        {
            // Lets callers drain the message pump directly; it returns the number of messages
            // handled.
            return m_MessagePump.Pump();
        }

        // tool functions

        // Prints the full list of cascaded data publishers starting from a top level        

        public void DumpRelations(DataPublisher wlv)
        {
            log.Debug(" --- Start : Dump Relations : [" + wlv.Name + "]", Component.Subscriber);
            // Walks the Publishers list of the given publisher and recurses into each child,
            // logging parent and child names depth first.
            for (LinkedListNode<IDataPublisher> dp = wlv.Publishers.First; dp != null; dp = dp.Next)
            {
                // Each child is cast to DataPublisher; a different IDataPublisher in the list
                // would throw InvalidCastException.
                DataPublisher svr = (DataPublisher)dp.Value;
                log.Debug("          Parent [" + wlv.Name + "] : child : " + svr.Name, Component.Subscriber);

                DumpRelations(svr);
            }
            log.Debug(" --- End : Dump Relations : [" + wlv.Name + "]", Component.Subscriber);
        }


        // Publication

        public override void OnPublishDataUpdate(MarketServerRequestID rid, MarketTalk mt)
        {
            // Upstream callbacks only queue the message; OnProcessPublishData does the delivery
            // when the pump drains.
            m_MessagePump.QueuePublishData(rid, mt);

        }

        public override void OnPublishDataStatus(MarketServerRequestID rid, MarketServerRequestStatus msStatus)
        {
            m_MessagePump.QueuePublishStatus(rid, msStatus);

        }

        public override void OnPublishBroadcast(MarketTalk mt)
        {
            m_MessagePump.QueuePublishBroadcast(mt);

        }

        public bool OnProcessPublishData(MarketServerRequestID requestID, MarketTalk msUpdate)
        {

            // Updates are matched to entries by unique key, not by the request id argument.
            WatchListEntry wle = m_WatchList.LocateWatchListEntryByUniqueKey(msUpdate.UniqueKey);
            if (wle == null)
            {
                log.Warn(m_MyDataServicePublisher.Name + " : Internal Update for unknown object : " + msUpdate.UniqueKey,
                    Component.None);

                return false;
            }

            // The update is stamped with this publisher's service id before the entry passes it
            // on, so downstream clients see this service.
            msUpdate.ServiceID = ServiceID;
            wle.OnPublishDataUpdate(msUpdate);
            return true;
        }	// EndFunction OnProcessPublishData

        public bool OnProcessPublishBroadcast(MarketTalk msUpdate)
        {

            bool fNew = false;

            msUpdate.ServiceID = ServiceID;

            // Broadcast handling is only meaningful with caching on; otherwise a debug assertion
            // fires and true is still returned.
            if (m_fCacheActive)
            {

                WatchListEntry wle = m_WatchList.LocateWatchListEntryByUniqueKey(msUpdate.UniqueKey);
                if (wle == null)
                {
                    // An unknown instrument gets an entry only from a Recap, since that carries
                    // full state; updates arriving before any recap are dropped.
                    if (msUpdate.DataResponseType == enumDataResponseType.Recap)
                    {
                        wle = m_WatchList.CreateWatchListEntry(msUpdate);

                        fNew = true;

                    }
                    else
                    {
                        log.Error(Name + " OnProcessPublishBroadcast : DroppingUpdate before Recap : " + msUpdate.Request,
                            null, Component.None);

                        return false;
                    }
                }

                if (wle != null)
                {

                    wle.OnProcessPublishBroadcast(msUpdate);
                }


                if (fNew)
                {
                    // A new entry is kept only if some client request on its exchange wants it;
                    // otherwise it is pulled from its queue and released at once.
                    bool bSuccess = SynchClientRequestsToNewBroadcast(wle, msUpdate);

                    if (!bSuccess)
                    {
                        // remove request

                        MarketServerQueue msq = m_WatchList.GetQueueFromWatch(wle);
                        msq.Remove(wle);

                        m_WatchList.ReleaseWatchListEntry(wle);
                    }
                }

                return true;
            }
            else
            {
                System.Diagnostics.Debug.Assert(false);
            }

            return true;
        }	// EndFunction OnProcessPublishBroadcast

        public bool OnProcessPublishStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {

            // Status messages are also matched to entries by unique key; unknown keys are logged
            // as warnings and ignored.
            WatchListEntry wle = m_WatchList.LocateWatchListEntryByUniqueKey(msStatus.UniqueKey);

            if (wle == null)
            {
                log.Warn(m_MyDataServicePublisher.Name + " : Internal Status for unknown object : request : "
                    + msStatus.UniqueKey
                    + " : sts : " +
                    msStatus.Status.ToString() + " :  " +
                    msStatus.StatusMessage,
                    Component.None);
                return false;
            }

            msStatus.ServiceID = ServiceID;
            wle.OnPublishDataStatus(msStatus);
            return true;
        }	// EndFunction OnProcessPublishStatus

        public int ReleasePublisherGroupID(int nPublisherGroup)
        {

            lock (m_WatchList)
            {
                // Delegates to the watch list under its lock and returns the number of entries
                // released.
                int nCtrReleased = m_WatchList.ReleasePublisherGroupID(nPublisherGroup, false);

                return nCtrReleased;
            }
        }	// EndFunction ReleasePublisherGroupID

        // IDataPublisher functions


        public bool CanPublish(string strRequest)
        {
            // No filter means this publisher accepts every request; Router mode parents rely on
            // this check.
            if (m_MyRequestFilter == null)
            {
                return true;
            }

            return m_MyRequestFilter.CanPublish(strRequest);
        }	// EndFunction CanPublish
        // IMessagePumpClient functions

        // Publisher support

        public void ProcessPublisherUnavailable(IServicePublisher src)
        {


            log.Debug("DataPublisher " + Name + ": ProcessPublisherUnavailable : ", Component.Publisher);


            // Holds the message pump's Synch lock while purging, not the watch-list lock used
            // elsewhere.
            lock (m_MessagePump.Synch)
            {
                // With the whole service down, all watches are killed. Otherwise only watches fed
                // by the failed source are killed, and the other upstream publishers keep serving.
                if (!m_MyDataServicePublisher.IsAvailable())
                {
                    log.Debug("DataPublisher " + Name + ": ProcessPublisherUnavailable : service is not available. Dropping all watches",
                        Component.Publisher);

                    // we now have to purge all outstanding jobs and requests

                    m_WatchList.KillWatches(null, false);
                    // Without AutoRerequest the hash table is emptied as well; an error is logged
                    // first if entries survived KillWatches.
                    if (!AutoRerequest)
                    {
                        if (m_WatchList.MyWatchListHashTable.Count != 0)
                        {
                            log.Error("DataPublisher " + Name + ": ProcessPublisherUnavailable : Hashtable contains " + m_WatchList.MyWatchListHashTable.Count +
                                " entries.",
                                null, Component.Publisher);
                        }
                        // purge all entries here

                        m_WatchList.MyWatchListHashTable.Clear();


                    }
                    // Exchange request tables are dropped together with the watches, so later
                    // subscribes start with fresh tables.
                    if (m_MyDataServicePublisher.CacheActive && m_ServiceType == enumServiceType.Exchange)
                    {
                        m_listExchangeRequests.Clear();
                    }
                }
                else
                {
                    log.Debug("DataPublisher " + Name + ": ProcessPublisherUnavailable : sevice is available, dropping watches for source.",
                        Component.Publisher);
                    // The true flag goes with per-source killing, while a full outage passes
                    // false; the flag's effect lies in WatchList.
                    m_WatchList.KillWatches(src, true);
                }
            }
        }	// EndFunction ProcessPublisherUnavailable

        public void ProcessPublisherAvailable(IServicePublisher src)
        {
            // A returning publisher triggers a rebalance only when the Rebalance flag is set;
            // RebalancePublishers itself acts only in Failover mode.
            lock (m_WatchList)
            {
                if (Rebalance)
                {
                    RebalancePublishers();
                }
            }
        }	// EndFunction ProcessPublisherAvailable

        // property functions
        public WorkerThread MyDataPublisherWorkerThread
        {
            get { return m_MyWorkerThread; }
        }

        public int PublisherGroup
        {
            get { return m_nMyPublisherGroupID; }
            set { m_nMyPublisherGroupID = value; }
        }


        bool m_fAutoRerequest = false;			// Flag to indicate that requests should be passed on to DataServiceRouters

        int m_nWatchListSize = 0;			// Configured watchlist size
        int m_nMaxInProgress = DATAPUBLISHER_DEFAULT_MAXINPROGRESS;	// Maximum requests in progress

        public bool AutoRerequest
        {
            get { return m_fAutoRerequest; }
            // The setter also copies the value to the watch list, so both sides agree on whether
            // requests are held during outages.
            set
            {
                m_fAutoRerequest = value;
                m_WatchList.AutoRerequest = value;
            }
        }

        public int WatchlistSize
        {
            get
            {
                // Reports the watch list's own size, which may differ from the configured
                // m_nWatchListSize that RequestCount uses.
                return m_WatchList.Size;
            }
        }

        public int WatchlistUsedSize
        {
            get
            {
                // Counts entries in the update queue only, not those in progress or pending.
                return m_WatchList.QueueUpdateItems.Count;
            }
        }

        public MessagePump TheMessagePump
        {
            get
            {
                return m_MessagePump;
            }
        }

        public RequestFilter ActiveRequestFilter
        {
            get { return m_MyRequestFilter; }
            set { m_MyRequestFilter = value; }
        }

        public bool CacheActive
        {
            get { return m_fCacheActive; }
            set { m_fCacheActive = value; }
        }


        public string BuildRequestList(string strServiceName)
        {
            lock (m_WatchList)
            {
                return m_WatchList.BuildRequestList(strServiceName);
            }
        }

        public string RefreshWatchList(string strRegEx)
        {
            lock (m_WatchList)
            {
                // Holds the watch-list lock around the whole refresh, so release jobs run inside
                // _RefreshWatchList cannot interleave with dispatch.
                string strResponse = _RefreshWatchList(strRegEx);

                return strResponse;
            }
        }
        public string BuildStatus()
        {
            // The pump status is read before the watch-list lock is taken, so the two halves of
            // the string may come from slightly different moments.
            string strMPS = m_MessagePump.Status();
            lock (m_WatchList)
            {
                return strMPS + m_WatchList.BuildShortStatus();
            }
        }

        public string BuildShortStatus()
        {
            lock (m_WatchList)
            {
                return m_WatchList.BuildShortStatus();
            }
        }
        public string BuildShortStatusXML()
        {
            lock (m_WatchList)
            {
                return m_WatchList.BuildShortStatusXML();
            }
        }
        public string _RefreshWatchList(string strRegExSymbols)

        {
            ArrayList al = new ArrayList();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("Refresh Cache with regex " + strRegExSymbols + "\n\n");

            // The pattern is compiled as given; an invalid pattern makes the Regex constructor
            // throw ArgumentException before any entry is touched.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(strRegExSymbols);

            // Matching entries are only collected while the hash table is enumerated. Refreshing
            // them here would remove hash table keys through ProcessReleaseJobs during the
            // enumeration, which throws.
            lock (m_WatchList.MyWatchListHashTable)
            {
                foreach (string str in m_WatchList.MyWatchListHashTable.Keys)
                {

                    WatchListEntry cwle = (WatchListEntry)m_WatchList.MyWatchListHashTable[str];

                    if (cwle == null)
                    {
                        continue;
                    }

                    if (cwle.OriginalRequest != null)
                    {
                        // The pattern is matched against the request name, not the unique key; for
                        // example "^IBM" selects entries whose request starts with IBM.
                        System.Text.RegularExpressions.Match m = regex.Match(cwle.OriginalRequest.Request);
                        if (m.Success)
                        {
                            al.Add(cwle);
                        }
                    }
                }
            }
            // The count covers every entry collected, whether or not its later refresh succeeds.
            sb.AppendFormat("Releasing {0} entries\n", al.Count);
            foreach (WatchListEntry wle in al)
            {
                if (wle == null)
                {
                    continue;
                }

                if (wle.OriginalRequest != null)
                {
                    if (regex.Match(wle.OriginalRequest.Request) != null)
                    {
                        sb.Append("Refreshing " + wle.OriginalRequest.UniqueKey + "\n");
                        try
                        {

                            // Each refresh looks the entry up again by its published id; a failure
                            // is noted in the report and the loop moves on.
                            RefreshWatchListEntry(wle.PublishedRequestID);
                        }
                        catch (Exception e)
                        {
                            sb.Append("Error releasing request : " + e.Message);
                            continue;
                        }

                    }
                }
            }

            al.Clear();

            return sb.ToString();
        }	// EndFunction _RefreshWatchList

        private bool RefreshWatchListEntry(MarketServerRequestID rid)
        {
            // process a release for an entry first

            WatchListEntry wle = m_WatchList.LocateWatchListEntryByPublisher(rid);

            // An entry that cannot be found by its published id is skipped with a debug log and
            // false.
            if (wle == null)
            {
                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Publisher, Severity.DEBUG)) log.Debug("RefreshWatchlistEntry Watchlist Error : Cannot locate watchlist entry : "
                    + rid.UniqueKey, Component.Publisher);
                return false;
            }

            // release the object
            try
            {

                // Refresh on the watch list followed by ProcessReleaseJobs unsubscribes the entry
                // upstream and frees it.
                m_WatchList.Refresh(wle);

                ProcessReleaseJobs();
            }
            catch (Exception e)
            {
                log.Error("Exception : RefreshWatchlistEntry :" + e.Message, e);
                return false;
            }
            return true;
        }	// EndFunction RefreshWatchListEntry

        public ArrayList Subscribers
        {
            get { return m_Subscribers; }
        }

        public enumBalanceMode BalanceMode
        {
            get { return m_BalanceMode; }
            set { m_BalanceMode = value; }
        }

        public bool Rebalance
        {
            get { return m_fRebalance; }
            set { m_fRebalance = value; }
        }

        public bool DefaultPublisher
        {
            get { return m_fDefaultPublisher; }
            set { m_fDefaultPublisher = value; }
        }


        public string GetPublisherName()
        {
            return Name;
        }

        public int RequestCount
        {
            get
            {
                // Configured size minus free entries. For example, 100 configured with 40 free
                // reports 60 requests.
                return m_nWatchListSize - m_WatchList.QueueFreeItems.Count;
            }
        }

        public WatchList WatchList
        {
            get { return m_WatchList; }
        }

        public uint ServiceID
        {
            get { return m_usServiceID; }
        }

        public int RequestTimeout
        {
            get { return m_nRequestTimeout; }
            set { m_nRequestTimeout = value; }
        }

        // end public functions

        public enumServiceType ServiceType
        {
            get { return m_ServiceType; }
        }

    }	// EndClass DataPublisher
}// EndNamespace GALSATO.MarketServer.Core
