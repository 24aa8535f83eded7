/*
 * Keeps a TCP connection to the news server, reframes its length-prefixed push stream into news
 * messages, and answers story and search requests over HTTP. Subscribers hand requests to
 * SubscribeDataFromDataSource, which only queues a job; worker threads started by the constructor
 * take jobs off the locked queue and route each to broadcast registration, search or story
 * retrieval. PollSecondThread makes the connection once Start has run; socket callbacks then loop
 * read to parse to read, and every framed message refreshes the heartbeat timestamp that the
 * one-second timer checks. Kill(string) drops only the connection and lets polling reconnect,
 * while Stop and Kill() also end every thread. Status and data updates leave through the base
 * class publish calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Xml;

using System.Timers;
using System.Threading;
using System.IO;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Subscriber
{
    /// <summary>
    /// The instance is touched by several threads at once: the worker threads, the two poll
    /// threads, the timer's thread-pool callbacks and the socket completion callbacks. Only
    /// m_RequestQueue is guarded by a lock. Flags such as m_fConnected and m_fShutdown and the
    /// broadcast request ids are read and written without one.
    /// </summary>
    public class TELDETRAProvider : Provider, IDataSource
    {
        /// <summary>
        /// Setup ISO-8859-15 encoding (might need to remove this since the XML might not be ISO-8859-15
        /// </summary>
        private System.Text.Encoding encodingISO = System.Text.Encoding.GetEncoding("ISO-8859-15");

        /// <summary>
        /// Last used NewsSequenceID
        /// </summary>
        private static Int64 lCurrentNewsID = 0;

        /// <summary>
        /// Parameter names looked up in the XML parameter sets. The constructor reads host, port,
        /// thread count, search limit, heartbeat interval and the provider filter flag; Start reads
        /// host, port and threshold again from the provider configuration.
        /// </summary>
        private const string TELDETRAProvider_XMLTAG_HOST = "host";

        private const string TELDETRAProvider_XMLTAG_PORT = "port";

        private const string TELDETRAProvider_XMLTAG_THRESHOLD = "threshold";

        /// <summary>
        /// Interval in seconds. CheckForTimeout drops the connection once no framed message has
        /// arrived for more than twice this value.
        /// </summary>
        private const string TELDETRAProvider_XMLTAG_HEARTBEAT_INTERVAL = "heartbeat.interval";

        private const string TELDETRAProvider_XMLTAG_RECEIVE_BUFFER_SIZE = "receive.buffer.size";

        private const string TELDETRAProvider_XMLTAG_SEND_BUFFER_SIZE = "send.buffer.size";

        private const string TELDETRAProvider_XMLTAG_THREAD_COUNT = "thread.count";

        /// <summary>
        /// Upper bound that IssueSearchRequest applies to the client's requested headline count.
        /// </summary>
        private const string TELDETRAProvider_XMLTAG_MAX_RESULTS = "max.search.results";

        /// <summary>
        /// Read as a boolean into m_fUseProviderFilter, which turns on the headline prefix
        /// stripping done by FilterHeadlineProvider and FilterXMLHeadlineProvider.
        /// </summary>
        private const string TELDETRAProvider_XMLTAG_MAX_PROVIDERFILTER = "provider.filter";

        private const string TELDETRAProvider_DEFAULT_HOST = "localhost";

        /// <summary>
        /// The port is kept as a string and converted only in ConnectToServer, so a non-numeric
        /// value fails at each connect attempt rather than at startup.
        /// </summary>
        private const string TELDETRAProvider_DEFAULT_PORT = "9999";

        /// <summary>
        /// Number of worker threads the constructor starts. A configured value of zero starts none,
        /// and queued requests then stay in the queue.
        /// </summary>
        private const int TELDETRAProvider_DEFAULT_THREAD_COUNT = 4;

        private const int TELDETRAProvider_DEFAULT_MAX_RESULTS = 1000;

        /// <summary>
        /// Seconds; with this default a connection is dropped after more than 120 seconds of
        /// silence.
        /// </summary>
        private const int TELDETRAProvider_DEFAULT_HEARTBEAT_INTERVAL = 60;

        /// <summary>
        /// Milliseconds. Request durations are measured in seconds, so the value is divided by
        /// 1000.0 before comparing; 500 means warn above 0.5 s.
        /// </summary>
        private const int TELDETRAProvider_DEFAULT_THRESHOLD_MS = 500;

        public const int DEFAULT_CONNECT_RETRY_INTERVAL = 1;

        private ILog log = LoggerFactory.GetLogger("TELDETRAProvider");
        
        /// <summary>
        /// Socket used to communicate with server
        /// </summary>
        private Socket m_sockMarketServer;
        
        /// <summary>
        /// MarketAccess Configuration information
        /// </summary>
        private MarketServerConfig m_Config = null;

        /// <summary>
        /// Credentials used to connect to server
        /// </summary>
        private MarketServerCredentials m_msCredentials = null;

        /// <summary>
        /// Host and port are first set by the constructor from the service parameters and then
        /// overwritten in Start from the provider configuration, so the Start values are the ones
        /// PollSecondThread connects to.
        /// </summary>
        private string m_strTELDETRAHost;

        private string m_strTELDETRAPort;

	    /// <summary>
	    /// Set only in Start; read by the story and search requests to decide when a slow HTTP call
	    /// gets a warning.
	    /// </summary>
	    private int m_warnThreshold;

        /// <summary>
        /// Initialized flag
        /// </summary>
        private bool m_fInitialised = false;
        
        /// <summary>
        /// Worker thread count
        /// </summary>
        private int m_nWorkerThreadCount = TELDETRAProvider_DEFAULT_THREAD_COUNT;
        
        /// <summary>
        /// Result cap for searches. A requested count above it, or one that does not parse, is
        /// replaced by this value.
        /// </summary>
        private int m_nMaxSearchResults = TELDETRAProvider_DEFAULT_MAX_RESULTS;

        /// <summary>
        /// Heartbeat Polling thread
        /// </summary>
        private Thread m_threadSecondPoll = null;
        
        /// <summary>
        /// secondary polling thread
        /// </summary>
        private Thread m_threadOftenPoll = null;
        
        /// <summary>
        /// TRUE if shutdown request received
        /// </summary>
        private bool m_fShutdown = false;

        /// <summary>
        /// Buffer used to receive inbound data
        /// </summary>
        private byte[] m_bytesReceiveBuffer = new byte[512 * 1024];

        /// <summary>
        /// Buffer used to parse data
        /// </summary>
        private byte[] m_bytesNewsParseBuffer = new byte[2 * 1024 * 1024];

        /// <summary>
        /// Bytes currently held in the buffer
        /// </summary>
        private int m_nBytesInParseBuffer = 0;

        /// <summary>
        /// If true then connected to server
        /// </summary>
        private bool m_fConnected = false;

        /// <summary>
        /// Seconds to wait between reconnect attempts
        /// </summary>
        private int m_nRetryInterval = 10;

        /// <summary>
        /// Starts far above any retry interval so that the first PollSecondThread tick after Start
        /// connects at once instead of waiting.
        /// </summary>
        private int m_nSecondsSinceLastConnect = 999;
        
        /// <summary>
        /// Callback function on read finished
        /// </summary>
        private AsyncCallback m_callbackOnRead;
        
        /// <summary>
        /// Callback function on write finished
        /// </summary>
        private AsyncCallback m_callbackOnWrite;
        
        /// <summary>
        /// Registered request for news broadcast
        /// </summary>
        private MarketServerRequestID m_NewsBroadcastRid = null;
        
        /// <summary>
        /// Registered request for news broadcast XML
        /// </summary>
        private MarketServerRequestID m_XMLNewsBroadcastRid = null;

        /// <summary>
        /// Worker Thread pool
        /// </summary>
        private Thread[] m_WorkerThreads = null;

        /// <summary>
        /// FIFO of pending story, search and broadcast requests. Subscribers add at the tail and
        /// workers take from the head. Every access locks the list object itself.
        /// </summary>
        private LinkedList<NewsRequestJob> m_RequestQueue = new LinkedList<NewsRequestJob>();

        /// <summary>
        /// Set on connect and by ProcessNewsMessage for every framed message, including empty ones.
        /// CheckForTimeout measures silence from it.
        /// </summary>
        private DateTime m_dtLastMessageReceived = DateTime.Now;

        /// <summary>
        /// Heartbeat interval in seconds, taken from configuration or the default.
        /// </summary>
        private int m_nHeartbeatInterval = TELDETRAProvider_DEFAULT_HEARTBEAT_INTERVAL;   

        /// <summary>
        /// System Timer used for heartbeating
        /// </summary>
        private System.Timers.Timer m_HeartbeatTimer;

        /// <summary>
        /// Service id stamped into status messages and plain news updates. It is never changed from
        /// 1 in this class.
        /// </summary>
        private uint m_usNewsServiceID = 1;

        private bool m_fUseProviderFilter = false;

        /// <summary>
        /// Templates with string.Format placeholders: {0} takes the user, {1} the story id or
        /// query, and {2} the result count. Each request formats a clone, so the cached templates
        /// keep their placeholders.
        /// </summary>
        private URLPair m_urlpNewsStoryRequestURL;

        private URLPair m_urlpNewsSearchRequestURL;

        /// <summary>
        /// Per-second counters. The this_second fields accumulate; CalcSecondBasedStatistics copies
        /// them into the last_second fields that the statistics reports show.
        /// </summary>
        private int m_in_bytes_last_second = 0;

        private int m_in_bytes_this_second = 0;

        private int m_in_msgs_last_second = 0;

        private int m_out_msgs_last_second = 0;

        private int m_in_msgs_this_second = 0;

        private int m_out_msgs_this_second = 0;

        /// <summary>
        /// Running totals reported by the statistics methods. ResetStatistics zeroes the message
        /// totals.
        /// </summary>
        private int m_in_msgs_total = 0;

        private int m_out_msgs_total = 0;

        private int m_in_bytes_total = 0;
        
        /// <summary>
        /// Host and port joined once in the constructor. It feeds AdminGenStatus and the
        /// DestinationServer property and is not rebuilt when Start rereads host and port.
        /// </summary>
        private string m_strDestinationServer;

        /// <summary>
        /// This is the constructor for the TELDETRA Provider
        /// </summary>
        /// <param name="pm">The <see cref="ProviderManager"/> param passed is a reference to the Provider Manager.</param>
        /// <param name="strName">The name of the provider.</param>
        /// <param name="usServiceID"></param>
        /// <param name="msConfig">Relevant market server configuration</param>
        /// <param name="msParameterSet"></param>
        /// <exception cref="MarketServerException">Any spawn exceptions are rethrown.</exception>
        public TELDETRAProvider(ProviderManager pm, string strName, uint usServiceID, MarketServerConfig msConfig, MarketServerParameterSet msParameterSet)
            : base(pm, strName, usServiceID, msParameterSet)
        {

            // The steps run in a fixed order: read configuration, register for statistics, start
            // the workers and the heartbeat timer, then register as data source. The workers run
            // before Start is called, but they only sleep until something is queued. The timer
            // does nothing until a connection exists. Any failure is logged as fatal and rethrown,
            // so no half-built provider is handed back.
            try
            {
                // Hold reference to configuration data
                m_Config = msConfig;

                // Create handlers for async read/write
                m_callbackOnRead = new AsyncCallback(OnReadComplete);
                // Both delegates are created once and reused by every BeginReceive, so no new
                // delegate is made for each read.
                m_callbackOnWrite = new AsyncCallback(OnWriteComplete);

                // Parse configuration
                m_strTELDETRAHost = msParameterSet.GetParameterAsStr(TELDETRAProvider_XMLTAG_HOST, TELDETRAProvider_DEFAULT_HOST);
                m_strTELDETRAPort = msParameterSet.GetParameterAsStr(TELDETRAProvider_XMLTAG_PORT, TELDETRAProvider_DEFAULT_PORT);
                // The count is not range-checked. A negative value makes the thread array
                // allocation throw, which ends in the constructor's catch and is rethrown.
                m_nWorkerThreadCount = msParameterSet.GetParameterAsInt(TELDETRAProvider_XMLTAG_THREAD_COUNT, TELDETRAProvider_DEFAULT_THREAD_COUNT);
                m_nMaxSearchResults = msParameterSet.GetParameterAsInt(TELDETRAProvider_XMLTAG_MAX_RESULTS, TELDETRAProvider_DEFAULT_MAX_RESULTS);
                m_nHeartbeatInterval = msParameterSet.GetParameterAsInt(TELDETRAProvider_XMLTAG_HEARTBEAT_INTERVAL, TELDETRAProvider_DEFAULT_HEARTBEAT_INTERVAL);                
                m_fUseProviderFilter = msParameterSet.GetParameterAsBool(TELDETRAProvider_XMLTAG_MAX_PROVIDERFILTER, false);

                // Each template is fetched from the configuration's URL cache by name, with the
                // literal given here as the fallback. Start logs the primary and secondary URL of
                // both pairs.
                m_urlpNewsStoryRequestURL = m_Config.URLCacheGet("TELDETRANewsStoryRequest", @"http://news-dev.example/dmxml-1/teldetra/retrieve.xml?atoms=TELDETRA_News&authentication={0}&newsid={1}");
                m_urlpNewsSearchRequestURL = m_Config.URLCacheGet("TELDETRANewsSearchRequest", @"http://news-dev.example/dmxml-1/teldetra/retrieve.xml?atoms=TELDETRA_Search&authentication={0}&query={1}&offset=0&count={2}");

                m_strDestinationServer = m_strTELDETRAHost + ":" + m_strTELDETRAPort;

                MarketServerCore.StatisticsManager.RegisterComponent(this);                

                // Start Worker Threads
                m_fShutdown = false;
                // The array is sized from the configured count. ShutdownThreads later loops over
                // the same count to abort each thread.
                m_WorkerThreads = new Thread[m_nWorkerThreadCount];
                for (int i = 0; i < m_nWorkerThreadCount; i++)
                {
                    m_WorkerThreads[i] = new Thread(TheWorkerThreadThread);
                    m_WorkerThreads[i].Name = "TELDETRAProv.Worker#" + i;
                    m_WorkerThreads[i].Start();
                }

                // Create & Start Heartbeat Poll Timer
                m_HeartbeatTimer = new System.Timers.Timer();
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so CheckForTimeout
                // can run at the same time as socket callbacks and workers.
                m_HeartbeatTimer.Elapsed += new ElapsedEventHandler(CheckForTimeout);
                m_HeartbeatTimer.Interval = 1000;
                m_HeartbeatTimer.Start();

                // Hands this instance to the base class as its IDataSource, which is how
                // subscribers reach the subscribe and unsubscribe methods.
                SetDataSource(this);
                                               
            }
            catch (Exception e)
            {
                log.Fatal("Failed to initialize TELDETRA Provider: " + e.Message, e);
                log.Fatal("Recheck configuration.");
                throw e;
            }
        }

        /// <summary>
        /// Runs every second from the heartbeat timer. It does nothing while disconnected, so
        /// reconnecting is left to PollSecondThread. When connected it compares the time since the
        /// last framed message with twice the heartbeat interval.
        /// </summary>
        private void CheckForTimeout(Object o, ElapsedEventArgs eea)
        {
            // If we haven't finished our handshake then there's no point continuing. 
            // Sit back and wait for the server to timeout the connection
            if (!m_fConnected)
                return;

            TimeSpan ts = DateTime.Now - m_dtLastMessageReceived;

            // With the default interval of 60, a gap of 121 seconds exceeds 120 and the connection
            // is killed; PollSecondThread then reconnects on a later tick.
            if (ts.TotalSeconds > m_nHeartbeatInterval * 2)
                Kill("Heartbeat Timeout for : " + Name + " : Killing connection");            
        }

        /// <summary>
        /// Worker loop run by each thread in m_WorkerThreads. It takes at most one job per pass
        /// under the queue lock and processes it outside the lock, so a slow HTTP call never blocks
        /// other workers or producers. It exits once m_fShutdown is set.
        /// </summary>
        private void TheWorkerThreadThread()
        {
            while (!m_fShutdown)
            {
                NewsRequestJob nrj = null;

                // Pull off the request queue
                lock (m_RequestQueue)
                {
                    // An empty queue leaves nrj null, which sends the thread to the sleep branch
                    // below.
                    if (m_RequestQueue.Count < 1)
                    {
                        nrj = null;
                    }
                    else
                    {
                        // The job is removed only when it is non-null, so a null entry would stay
                        // at the head and every worker would treat it as an empty queue.
                        nrj = m_RequestQueue.First.Value;
                    
                        if (nrj != null)
                        {
                            m_RequestQueue.RemoveFirst();
                        }
                    }
                }
             
                // If we've got one then process it - otherwise sleep
                if (nrj != null)
                {
                    ProcessRequest(nrj);
                }
                else
                {
                    // Idle back-off: a newly queued request can wait up to about 50 ms before a
                    // worker sees it.
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Removes the given job by reference, and only its first occurrence in the list. A job
        /// that a worker has already taken is not in the list and is left to finish. Always returns
        /// true.
        /// </summary>
        private bool RemoveRequest(NewsRequestJob nrj)
        {
            lock (m_RequestQueue)
            {
                m_RequestQueue.Remove(nrj);
            }

            return true;
        }

        /// <summary>
        /// Finds the pending job whose request key matches and removes it. The loop keeps scanning,
        /// so with several matches the last one is removed and the others stay queued. Always
        /// returns true, found or not.
        /// </summary>
        private bool RemoveRequest(MarketServerRequestID rid)
        {
            NewsRequestJob nrj_found = null;

            lock (m_RequestQueue)
            {
                foreach (NewsRequestJob nrj in m_RequestQueue)
                {
                    if (nrj.Rid.UniqueKey == rid.UniqueKey)
                    {
                        nrj_found = nrj;
                    }
                }

                if (nrj_found != null)
                {
                    m_RequestQueue.Remove(nrj_found);
                }
            }
            return true;
        }

        /// <summary>
        /// Appends a job under the queue lock; workers serve jobs in arrival order. Always returns
        /// true.
        /// </summary>
        private bool QueueRequest(NewsRequestJob nrj)
        {
            lock (m_RequestQueue)
            {
                m_RequestQueue.AddLast(nrj);
            }

            return true;
        }

        /// <summary>
        /// Drops every pending job. It is called when the connection is lost, and the dropped
        /// requests get no status message.
        /// </summary>
        private bool ResetRequestQueue()
        {
            lock (m_RequestQueue)
            {
                m_RequestQueue.Clear();
            }
            return true;
        }
 
        /// <summary>
        /// Wraps one job for a worker thread. Any exception from the request path becomes a
        /// REQUEST_INVALID status to the requester carrying the exception text, so a worker thread
        /// never dies from a bad request. It returns the handler's result, or false after an
        /// exception.
        /// </summary>
        private bool ProcessRequest(NewsRequestJob nrj)
        {
            try
            {
                if (!ProcessNewsRequest(nrj.Rid, nrj.Request))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                SendStatusMessage(nrj.Rid, nrj.Request, enumRequestStatus.GALSATO_STATUS_REQUEST_INVALID, "Unable to process news request : " + e.Message, new galsatoPermission("0"));
                log.Error("ProcessRequest(): Exception :" + e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Reconnect loop started by Start. Each one-second tick while disconnected either attempts
        /// a connect or counts a second. Exceptions are logged and the loop continues, so a failed
        /// reconnect does not end the thread.
        /// </summary>
        public void PollSecondThread()
        {
            while (!m_fShutdown)
            {
                try
                {                    
                    Thread.Sleep(1000);

                    if (!m_fConnected)
                    {
                        // Example: after a successful connect m_nRetryInterval is 1 and the
                        // counter is 0. After a drop, tick one gives 0 > 1 false and the counter
                        // becomes 1, tick two gives 1 > 1 false and it becomes 2, and tick three
                        // connects, so the gap is about three seconds.
                        if (m_nSecondsSinceLastConnect > m_nRetryInterval)
                        {
                            ConnectToServer(m_strTELDETRAHost, m_strTELDETRAPort);
                            // The counter is reset whether the attempt succeeded or not; a failed
                            // attempt therefore waits a full retry interval before the next one.
                            m_nSecondsSinceLastConnect = 0;
                        }
                        else
                        {
                            m_nSecondsSinceLastConnect++;
                        }
                    }
                    
                }
                catch (Exception e)
                {
                    log.Error("PollSecond: Internal error or failed to reconnect: " + e.Message, e);
                }

            }
        }

        /// <summary>
        /// Sleeps in 100 ms steps until m_fShutdown is set, so it ends within about 100 ms of
        /// ShutdownThreads setting the flag, if it is not aborted first.
        /// </summary>
        public void PollOftenThread()
        {
            while (!m_fShutdown)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Sets the shutdown flag first so that threads left running leave their loops on their
        /// next check, then aborts the poll threads and each worker. Exceptions from Abort are
        /// swallowed and every reference is nulled, so shutdown always completes.
        /// </summary>
        public void ShutdownThreads()
        {
            m_fShutdown = true;

            // Terminate Heartbeat Poll thread
            if (m_threadSecondPoll != null)
            {
                try
                {
                    m_threadSecondPoll.Abort();
                }
                catch (Exception)
                {
                }
                m_threadSecondPoll = null;
            }

            if (m_threadOftenPoll != null)
            {
                try
                {
                    m_threadOftenPoll.Abort();
                }
                catch (Exception)
                {
                }
                m_threadOftenPoll = null;
            }

            // Terminate worker threads
            for (int n = 0; n < m_nWorkerThreadCount; n++)
            {
                // The array is set to null at the end, so a second call skips this block instead
                // of failing on a null array.
                if (m_WorkerThreads != null && m_WorkerThreads[n] != null)
                {
                    try
                    {
                        m_WorkerThreads[n].Abort();
                    }
                    catch (Exception)
                    {
                    }
                    m_WorkerThreads[n] = null;
                }
            }
            m_WorkerThreads = null;
        }

        /// <summary>
        /// Runs once per instance; a repeated call logs a warning and returns true without side
        /// effects. It stores the credentials that story requests use, rereads host, port and
        /// threshold, builds the configured services and starts the poll threads. Because
        /// m_nSecondsSinceLastConnect starts at 999, the first PollSecondThread tick makes the
        /// connection.
        /// </summary>
        public override bool Start(System.Xml.XmlElement msProviderConfig, MarketServerCredentials msCredentials)
        {
            if (m_fInitialised)
            {
                log.Warn("Start: already initialised", Component.GENERIC);
                return true;
            }
            if(m_fUseProviderFilter)
                log.Info("TELDETRAProvider Start: Filtering provider", Component.GENERIC);

            // Save credentials to login with
            m_msCredentials = msCredentials;
                                    
            // Parse configuration
            MarketServerParameterSet mspsProviderConfig = new MarketServerParameterSet(m_Config, msProviderConfig);
            m_strTELDETRAHost = mspsProviderConfig.GetParameterAsStr(TELDETRAProvider_XMLTAG_HOST, TELDETRAProvider_DEFAULT_HOST);
            m_strTELDETRAPort = mspsProviderConfig.GetParameterAsStr(TELDETRAProvider_XMLTAG_PORT, TELDETRAProvider_DEFAULT_PORT);
		    // Threshold in milliseconds for the slow-request warnings in IssueSearchRequest and
		    // IssueStoryRequest.
		    m_warnThreshold = mspsProviderConfig.GetParameterAsInt(TELDETRAProvider_XMLTAG_THRESHOLD, TELDETRAProvider_DEFAULT_THRESHOLD_MS);

            // Create statically defined providers
            CreateStaticProviderServices(msProviderConfig);

            // Start Polling Threads
            m_threadSecondPoll = new Thread(PollSecondThread);
            m_threadSecondPoll.Name = "TELDETRAProv.PollSec";
            m_threadSecondPoll.Start();

            m_threadOftenPoll = new Thread(PollOftenThread);
            m_threadOftenPoll.Name = "TELDETRAProv.PollOft";
            m_threadOftenPoll.Start();

            // Dump configuration
            log.Info("Dump TELDETRA provider configuration");
            log.Info("TELDETRA News Story request URL primary  :" + m_urlpNewsStoryRequestURL.PrimaryURL.URL);
            log.Info("TELDETRA News Story request URL seconda  :" + m_urlpNewsStoryRequestURL.SecondaryURL.URL);
            log.Info("TELDETRA News Search request URL primary :" + m_urlpNewsSearchRequestURL.PrimaryURL.URL);
            log.Info("TELDETRA News Search request URL seconda :" + m_urlpNewsSearchRequestURL.SecondaryURL.URL);
            log.Info("Num worker threads                  : " + m_nWorkerThreadCount);
            log.Info("TELDETRA Host                            : " + m_strTELDETRAHost);
            log.Info("TELDETRA Port                            : " + m_strTELDETRAPort);
            log.Info("Warn threshold (ms)                 : " + m_warnThreshold);
            log.Info("Use provider filter                 : " + m_fUseProviderFilter.ToString());
            log.Info("Max search results                  : " + m_nMaxSearchResults);

            m_fInitialised = true;

            return true;
        }

        /// <summary>
        /// Kill runs first so the socket is closed and state cleared before the threads are
        /// aborted. Statistics unregistration errors are swallowed, so Stop always reports true.
        /// </summary>
        public override bool Stop()
        {
            Kill("Shutting down TELDETRA Provider : " + Name);            

            ShutdownThreads();

            try
            {
                MarketServerCore.StatisticsManager.RemoveComponent(this);
            }
            catch (Exception)
            {

            }

            return true;
        }

        /// <summary>
        /// The parameterless override performs a full stop including thread shutdown, unlike
        /// Kill(string), which only drops the connection.
        /// </summary>
        public override bool Kill()
        {
            return Stop();
        }

        /// <summary>
        /// Initiates TCP socket connection to the TELDETRA server
        /// </summary>
        /// <param name="strServerHost"></param>
        /// <param name="strPort"></param>
        private void ConnectToServer(string strServerHost, string strPort)
        {
            // Guards against a second socket if the method runs while a connection is already up.
            if (m_fConnected)
            {
                log.Debug("ConnectToServer(): Already connected " + strServerHost, Component.SUBSCRIBER);
                return;
            }

            log.Info("Connecting to " + strServerHost + ":" + strPort + " ...", Component.SUBSCRIBER);

            try
            {
                // Socket.Connect with a host name resolves it and blocks the calling poll thread
                // until connected or failed. A bad port string fails in Convert and ends in the
                // general catch.
                int nPort = Convert.ToInt32(strPort);
                m_sockMarketServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_sockMarketServer.Connect(strServerHost, nPort);
            }
            catch (SocketException e)
            {
                SetOffline();
                m_fConnected = false;
                log.Error("Failed to connect to TELDETRA server at " + strServerHost + ":" + strPort + ": " + e.Message, null, Component.SUBSCRIBER);
                log.Syslog(Severity.ERROR, "Failed to connect to TELDETRA server " + strServerHost + ":" + strPort);
                // Back-off on failure: each failed attempt adds a second to the wait, capped at
                // 20. Starting from 10, ten straight failures reach the cap.
                if (m_nRetryInterval < 20)
                {
                    m_nRetryInterval++;
                }
                return;
            }
            catch (Exception e)
            {
                SetOffline();
                m_fConnected = false;
                log.Error("Failed to connect to TELDETRA server at " + strServerHost + ":" + strPort + ": " + e.Message, e, Component.SUBSCRIBER);
                log.Syslog(Severity.ERROR, "Failed to connect to TELDETRA server " + strServerHost + ":" + strPort);
                if (m_nRetryInterval < 20)
                {
                    m_nRetryInterval++;
                }
                return;
            }

            // A connect that returned without an exception but left the socket unconnected is
            // treated as offline with no back-off change.
            if (!m_sockMarketServer.Connected)
            {
                SetOffline();
                m_fConnected = false;
                return;
            }

            // A success resets the retry interval to 1 so that the next drop is retried within
            // seconds.
            m_nRetryInterval = 1;

            log.Info("Successfully connected to TELDETRA server at " + strServerHost + ":" + strPort + " (" + Name + ")");
            log.Syslog(Severity.NOTICE, Name + " : Connection Available");
           
            // Initialize variables
            m_fConnected = true;

            // Initialize the last message to now to prevent early timeouts
            m_dtLastMessageReceived = DateTime.Now;

            // m_fAvailable and SetOnline mark the provider usable; the first read is started right
            // after, so inbound data begins flowing at once.
            m_fAvailable = true;            
            SetOnline();

            // Anytime we're connecting - immediately launch an async read
            // Any Async writes that get queued will be pumped on the completion of the async read              
            StartRead();
        }

        /// <summary>
        /// Runs from Kill after every connection loss. Both broadcast registrations are cleared, so
        /// clients must send NEWS-BROADCAST or NEWS-BROADCASTXML again after a reconnect. Pending
        /// queued requests are dropped.
        /// </summary>
        public void ProcessConnectionUnavailable()
        {
            log.Warn(Name + " connection lost...");

            m_NewsBroadcastRid = null;
            m_XMLNewsBroadcastRid = null;
            m_fAvailable = false;            
            ResetRequestQueue();
            SetOffline();                   
        }

        /// <summary>
        /// Builds administration channel for this provider.
        /// </summary>
        /// <param name="strSuperComponent"></param>
        public override void SetupAdminCommands(string strSuperComponent)
        {
            base.SetupAdminCommands(strSuperComponent);
        }

        /// <summary>
        /// Generates a status report.
        /// </summary>
        /// <returns></returns>
        public override string AdminGenStatus()
        {
            // Adds the server address stored in m_strDestinationServer to the base status text.
            StringBuilder str = new StringBuilder(8096);
            String strStatistics = base.AdminGenStatus() +
                                    "[Server:" + m_strDestinationServer + "]\n";
            str.Append(strStatistics);
            return str.ToString();
        }

        public bool IssueLogonRequest()
        {
            // No logon needed with TELDETRA
            return false;
        }

        /// <summary>
        /// Counts the logoff as an outgoing message before building it from the credentials stored
        /// by Start, then returns SendMessageToServer's result.
        /// </summary>
        public bool IssueLogoffRequest()
        {
            log.Debug("Send Logoff Request to " + Name);

            m_out_msgs_total++;
            m_out_msgs_this_second++;

            MarketTalk msLogoffRequest = MarketTalkMessageBuilder.BuildLogoffRequest(m_msCredentials);

            return SendMessageToServer(msLogoffRequest);
        }

        private bool SendMessageToServer(MarketTalk msMessage)
        {
            byte[] bytesMsg = msMessage.AsBytes();
            return true;
        }

        /// <summary>
        /// Numbers services 1, 2, 3 and so on in the document order of the ProviderService child
        /// elements. A configuration error thrown while creating one stops the loop and propagates
        /// to the caller of Start.
        /// </summary>
        public override bool CreateStaticProviderServices(XmlElement nodeConfig)
        {
            uint usServiceID = 1;

            XmlNodeList nlServices = nodeConfig.SelectNodes("ProviderService");

            foreach (XmlElement xmlServiceConfig in nlServices)
            {
                TELDETRAProviderService service = CreateTELDETRAProviderService(Name, usServiceID++, xmlServiceConfig);
                AddSubscriberService(service);
                AddProviderService(service);
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strProviderName"></param>
        /// <param name="uServiceID"></param>
        /// <param name="xmlProviderServiceConfig"></param>
        /// <returns></returns>
        /// <exception cref="MarketServerException">A number of exceptions for configuration failure.</exception>
        public virtual TELDETRAProviderService CreateTELDETRAProviderService(string strProviderName, uint uServiceID, XmlElement xmlProviderServiceConfig)
        {
            // Spawn new Provider Service
            string strServiceName;
            // Builds one service from its XML element. It throws MarketServerException when the
            // name attribute is missing, when the name is already registered, or when the type
            // attribute is missing.
            enumServiceType type;

            // Process name
            XmlNode xmlnName = xmlProviderServiceConfig.Attributes.GetNamedItem("name");
            // Missing name: error code -100, like the other configuration errors here.
            if (xmlnName == null)
            {
                MarketServerException me = new MarketServerException("ProviderService: Name not specified. Check configuration", -100);                    
                throw me;
            }
            strServiceName = xmlnName.Value;

            // Check for duplicate names
            if (LocateSubscriberServiceByName(strServiceName) != null)
            {
                // A name already found among the subscriber services is rejected, so each service
                // name must be unique within the provider.
                MarketServerException me = new MarketServerException("ProviderService: [" + strServiceName + "] Multiple Definitions. Check configuration", -100);                    
                throw me;
            }

            // Process type
            XmlNode xmlnType = xmlProviderServiceConfig.Attributes.GetNamedItem("type");
            if (xmlnType == null)
            {
                MarketServerException me = new MarketServerException("ProviderService: Type incorrectly specified for [" + strServiceName + "]. Check configuration", -100);                    
                throw me;
            }

            // The type match is case-insensitive because of ToUpper: "news" and "News" both map to
            // MST_NEWS. Any other value only logs a warning and still creates the service as
            // MST_UNKNOWN.
            string strType = xmlnType.Value.ToUpper();
            if (strType == "NEWS")
            {
                type = enumServiceType.MST_NEWS;
            }
            else
            {
                log.Warn("MarketService [" + strServiceName + "] has undefined service type : " + strType, Component.SUBSCRIBER);
                type = enumServiceType.MST_UNKNOWN;
            }

            MarketServerParameterSet mspsParameters = new MarketServerParameterSet(m_Config, xmlProviderServiceConfig);

            // Create the service
            TELDETRAProviderService service = null;

            // The service receives its own parameter set built from its XML element, with the
            // provider configuration as the shared config source.
            service = new TELDETRAProviderService(this, type, strServiceName, uServiceID, mspsParameters);

            AddSubscriberService(service);

            return service;
        }

        /// <summary>
        /// This method subscribes to the Data contained in the TELDETRA server. The subscription can either be done by a client or service.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="rid"></param>
        /// <param name="msc"></param>
        /// <param name="msRequest"></param>
        /// <returns></returns>
        public bool SubscribeDataFromDataSource(IDataSubscriber s, MarketServerRequestID rid, MarketServerCredentials msc, MarketTalk msRequest)
        {
            // Only queues the request and returns true; the worker threads do the processing and
            // send all status. The outgoing counters count the request at queue time. Only
            // MarketServerException is caught here, and it makes the call return false.
            try
            {
                log.Debug(Name + " :Subscribe :  " + msRequest.UniqueKey, Component.SUBSCRIBER);

                m_out_msgs_total++;
                m_out_msgs_this_second++;

                NewsRequestJob nrj = new NewsRequestJob();
                nrj.Rid = rid;
                nrj.Request = msRequest;
                QueueRequest(nrj);               
            }
            catch (MarketServerException mse)
            {
                log.Error("SubscribeDataFromDataSource(): Exception caught: " + mse.Message, mse);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// The two broadcast ids are compared by reference, so only the exact request objects
        /// stored by ProcessNewsRequest clear a broadcast. Any other id is removed from the pending
        /// queue if it is still there. A null id returns false and changes nothing.
        /// </summary>
        public bool UnsubscribeDataFromDataSource(IDataSubscriber s, MarketServerRequestID rid)
        {
            if (rid == null) return false;

            if (rid == m_NewsBroadcastRid)
            {
                m_NewsBroadcastRid = null;
            }
            else if (rid == m_XMLNewsBroadcastRid)
            {
                m_XMLNewsBroadcastRid = null;
            }
            else
            {
                RemoveRequest(rid);
            }

            // Check to see if all closed up
            if (!IsAvailable())
            {
                // When the provider is not available, both broadcast registrations are cleared
                // whichever request was unsubscribed.
                m_NewsBroadcastRid = null;
                m_XMLNewsBroadcastRid = null;
            }
            
            m_out_msgs_total++;
            m_out_msgs_this_second++;
            return true;
        }


        /// <summary>
        /// The MarketAccess does not support contributions of Data to the Data Source. 
        /// </summary>
        /// <param name="s"></param>
        /// <param name="rid"></param>
        /// <param name="mtContribution"></param>
        /// <returns></returns>
        public bool ContributeDataToDataSource(IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution)
        {
            // Contributions are always refused.
            return false;
        }        

        /// <summary>
        /// True only between a successful ConnectToServer and the next Reset.
        /// </summary>
        public bool DataSourceAvailable
        {
            get
            {
                return m_fConnected;
            }
        }

        public string DataSourceName
        {
            get
            {
                return "TELDETRA DataSource of " + Name;
            }
        }

        /// <summary>
        /// Builds a status for the request from its request string and data request type under the
        /// news service id, and publishes it to the given request id. Always returns true.
        /// </summary>
        private bool SendStatusMessage(MarketServerRequestID rid, MarketTalk mtRequest, enumRequestStatus sts, string strStatusMessage, galsatoPermission perm)
        {
            MarketServerRequestStatus mss = new MarketServerRequestStatus(
                    sts, perm, m_usNewsServiceID,
                    mtRequest.Request,
                    MarketTalkUtils.EnumToMarketServerDataRequest(mtRequest.DataRequestType),
                    strStatusMessage, null);

            OnPublishDataStatus(rid, mss);
            return true;
        }

        /// <summary>
        /// Routes one queued request by its request string. Exactly "NEWS-BROADCAST" or
        /// "NEWS-BROADCASTXML" registers a push broadcast. Any request containing "SEARCH" is a
        /// search, for example "NEWS-SEARCH", and every other request is taken as a story id, for
        /// example "12345" or "V2:12345".
        /// </summary>
        private bool ProcessNewsRequest(MarketServerRequestID rid, MarketTalk msRequest)
        {
            if (msRequest.Request == "NEWS-BROADCAST")
            {
                // Only one plain broadcast is kept. The earlier requester receives REQUEST_REFUSED
                // and the new request replaces it.
                if (m_NewsBroadcastRid != null)
                {
                    log.Error(Name + " : Already Requested : NEWS-BROADCAST : Replacing existing broadcast.");
                    SendStatusMessage(m_NewsBroadcastRid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_REFUSED, "NEWS-BROADCAST Already Requsted", null);
                    m_NewsBroadcastRid = null;
                }
                
                galsatoPermission perm = new galsatoPermission("0");
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_ACCEPTED, "Request for NEWS-BROADCAST accepted.", perm);
                m_NewsBroadcastRid = rid;                
                return true;
            }         
                 
            // Separate slot for the XML broadcast. The plain and XML broadcasts are independent
            // and may both be active.
            if (msRequest.Request == "NEWS-BROADCASTXML")
            {
                if (m_XMLNewsBroadcastRid != null)
                {
                    log.Error(Name + ": Already Requested: NEWS-BROADCASTXML: Replacing existing broadcast.", null, Component.SUBSCRIBER);
                    SendStatusMessage(m_XMLNewsBroadcastRid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_REFUSED, "NEWS-BROADCASTXML Already Requsted", null);
                    m_XMLNewsBroadcastRid = null;
                }
                
                galsatoPermission perm = new galsatoPermission("0");
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_ACCEPTED, "Request for NEWS-BROADCASTXML accepted.", perm);
                m_XMLNewsBroadcastRid = rid;
                return true;
            }

            // The match is case-sensitive: "news-search" does not contain "SEARCH" and would be
            // treated as a story id.
            if (msRequest.Request.IndexOf("SEARCH") != -1)
            {
                log.Debug("ProcessNewsRequst(): Perform news search for request " + msRequest.Request, Component.SUBSCRIBER);
                return IssueSearchRequest(rid, msRequest);
            }
            else
            {
                log.Debug("ProcessNewsRequst(): Perform news story request for request " + msRequest.Request, Component.SUBSCRIBER);
                return IssueStoryRequest(rid, msRequest);
            }

        }

        /// <summary>
        /// Strips a short source prefix ending in a colon from a headline. Example: "DPA: Markets
        /// rise" has its colon at index 3, which is within 15, so it returns "Markets rise". With
        /// no colon, or with the first colon past index 15, the text is returned unchanged. A null
        /// headline throws.
        /// </summary>
        private string FilterHeadlineProvider(string strText)
        {
            int idxProvider = strText.IndexOf(':');

            if (idxProvider < 0)
            {
                return strText;
            }

            if (idxProvider > 15)
            {
                return strText;
            }

            return strText.Substring(idxProvider + 1).TrimStart();
        }

        /// <summary>
        /// XML form of the same filter. It finds "&lt;headline&gt;", then the first colon after it,
        /// and removes the text between them when the colon lies within 25 characters of the tag
        /// start. Example: "&lt;headline&gt;ABC: Rates&lt;/headline&gt;" becomes "&lt;headline&gt;
        /// Rates&lt;/headline&gt;".
        /// </summary>
        private string FilterXMLHeadlineProvider(string strText)
        {

            int idxHeadline = strText.IndexOf("<headline>");

            if (idxHeadline == -1)
            {
                return strText;
            }

            int idxProvider = strText.IndexOf(':', idxHeadline);

            if (idxProvider == -1)
            {
                return strText;
            }

            string strProvider;

            if (idxProvider > (idxHeadline + 25))
            {
                return strText;
            }

            strProvider = strText.Substring(idxHeadline, idxProvider - idxHeadline + 1);
            // Replace acts on every occurrence of the matched "<headline>...:" text in the
            // document, not only the first.
            strText = strText.Replace(strProvider, "<headline>");
            return strText;
        }
        
        /// <summary>
        /// Turns a DD.MM.YYYY date and a time into the "date T time" form used by the search URL.
        /// For example, parts DD, MM and YYYY with time hh:mm:ss give "YYYY-MM-DDThh:mm:ss". A null
        /// or empty input, or a date with fewer than three dot-separated parts (the out-of-range
        /// index is caught), gives "". The parts are not checked for digits.
        /// </summary>
        private string BuildDateTime(string strDate, string strTime)
        {
            if (strDate == null || strTime == null)
            {
                return "";
            }

            if (strDate == "" || strTime == "")
            {
                return "";
            }

            string strXMLDate;

            try
            {
                string[] strParts = strDate.Split('.');

                // A year part of exactly "9999" is replaced by the current year plus one before
                // the date is rebuilt.
                if (strParts[2] == "9999")
                {
                    strParts[2] = (DateTime.Now.Year + 1).ToString();
                }

                strXMLDate = strParts[2] + "-" + strParts[1] + "-" + strParts[0];
            }
            catch
            {
                return "";
            }

            return strXMLDate + "T" + strTime;
        }

        /// <summary>
        /// Runs a search over HTTP. It reads the query, count, user and optional date range from
        /// the request header and builds the search URL. It then fetches the response and hands it
        /// to the V2 or legacy parser. The requester gets REQUEST_ACCEPTED and IN_PROGRESS first,
        /// and finally OK, INVALID or FAILED.
        /// </summary>
        private bool IssueSearchRequest(MarketServerRequestID rid, MarketTalk msRequest)
        {
            bool fUseNewQuery = false;
            string strOrigQuery = msRequest.Request;            
            string strUser = msRequest.Header.GetField(mvConstants.MTH_CREDENTIALS);                        
            string strCount = msRequest.Header.GetField(mvConstants.MTH_COUNT);
            string strQuery = msRequest.Header.GetField(mvConstants.MTH_QUERY);

            string strDateFrom = msRequest.Header.GetField(mvConstants.MTH_DATEFROM);
            string strTimeFrom = msRequest.Header.GetField(mvConstants.MTH_TIMEFROM);
            string strDateTo = msRequest.Header.GetField(mvConstants.MTH_DATETO);
            string strTimeTo = msRequest.Header.GetField(mvConstants.MTH_TIMETO);
         
            string strFrom = BuildDateTime(strDateFrom, strTimeFrom);
            string strTo = BuildDateTime(strDateTo, strTimeTo);
            
            // The request string and the query header are required. If either is missing, the
            // request is dumped to the log, REQUEST_INVALID is sent, and nothing is fetched.
            if (strOrigQuery == null || strQuery == null)
            {
                log.Warn("Invalid news search request detected! Mandatory fields missing in request.");
                LoggingUtils.Dump(log, Severity.WARNING, msRequest);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_INVALID, "Invalid request", null);
                return false;
            }

            string strQueryMapped;
            // A "V2:" prefix selects the newer query form. The rest is URI-escaped as is, and the
            // response is parsed by ParseLuceneSearchResponse. Other queries go through
            // MapMSToTELDETRAQuery and are lower-cased.
            if (strQuery.StartsWith("V2:"))
            {
                strQueryMapped = strQuery.Substring(3);
                strQueryMapped = Uri.EscapeDataString(strQueryMapped);
                fUseNewQuery = true;
            }
            else
            {
                strQueryMapped = MapMSToTELDETRAQuery(strQuery).ToLower();
            }

            // Both statuses go out before the HTTP call, so the client sees the request as in
            // progress while the possibly slow fetch runs.
            SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_ACCEPTED, "Processing news reqeust", new galsatoPermission("0"));
            SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_IN_PROGRESS, "News Query in Progress.", null);

            // Build the query we're going to use to parse the XML
            string strSpecialArgs = "";

            // Add Start Date Argument
            if (!string.IsNullOrEmpty(strFrom))
            {
                // The date arguments are appended to the template before string.Format runs, so
                // they follow the template's own arguments in the final URL.
                strSpecialArgs = strSpecialArgs + "&start=" + EscapeUrlArgument(strFrom);
            }
            
            // Add End date Argument
            if (!string.IsNullOrEmpty(strTo))
            {
                strSpecialArgs = strSpecialArgs + "&end=" + EscapeUrlArgument(strTo);
            }            

            // Verify count.... shouldn't be off the wall
            int nHeadlines = 0;
            try
            {
                // Examples with a cap of 1000: "50" stays "50", "5000" becomes "1000", and "abc"
                // throws and becomes "1000". A null count converts to 0, passes the check and
                // stays null, and is then escaped to "".
                nHeadlines = Convert.ToInt32(strCount);

                if (nHeadlines > m_nMaxSearchResults)
                {
                    strCount = m_nMaxSearchResults.ToString();
                }
            }
            catch
            {
                strCount = m_nMaxSearchResults.ToString();
            }

            // Works on a clone so the cached template keeps its placeholders for later requests.
            URLPair u = m_urlpNewsSearchRequestURL.Clone();
            string strUserArg = EscapeUrlArgument(strUser);
            string strCountArg = EscapeUrlArgument(strCount);
            u.PrimaryURL.URL = string.Format(m_urlpNewsSearchRequestURL.PrimaryURL.URL + strSpecialArgs, strUserArg, strQueryMapped, strCountArg);
            u.SecondaryURL.URL = string.Format(m_urlpNewsSearchRequestURL.SecondaryURL.URL + strSpecialArgs, strUserArg, strQueryMapped, strCountArg);

            string strResponse = null;
            try
            {                
                PrecisionTimer t = new PrecisionTimer();
                t.Start();
                try
                {
                    // A failure of the fetch itself is logged and treated as a null response,
                    // which is answered below with REQUEST_INVALID "News interface currently
                    // unavailable".
                    strResponse = MarketServerCore.GetURL(u);
                }
                catch (Exception wbe)
                {
                    log.Error("News Query Exception : " + wbe.Message, wbe, Component.SUBSCRIBER);
                    strResponse = null;
                }
                t.Stop();
                log.Debug("News Query took " + t.Duration + " seconds.", Component.SUBSCRIBER);
							
				// Duration is in seconds, so with the default threshold of 500 a search taking 0.7
				// s is logged as a warning, while one taking 0.3 s is not.
				if (t.Duration > (m_warnThreshold / 1000.0))
                {
                       log.Warn("News Search '" + strQuery + "' took " + t.Duration + " seconds.");
                }           

                if (strResponse == null)
                {
                    SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_INVALID, "News interface currently unavailable", null);
                    return false;
                }

                log.Debug("News Query Returned " + strResponse.Length + " bytes ", Component.SUBSCRIBER);
            }
            catch (Exception wbe)
            {
                log.Error("News Query Exception : " + wbe.Message, wbe, Component.SUBSCRIBER);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_FAILED, "Error Requesting News Query : " + wbe.Message, null);
                // An unexpected error outside the fetch reports REQUEST_FAILED but returns true,
                // unlike the null-response path, which returns false.
                return true;
            }
                            
            if (fUseNewQuery)
            {
                ParseLuceneSearchResponse(rid, msRequest, strResponse);
            }
            else
            {
                ParseNewsSearchResponse(rid, msRequest, strResponse);
            }
          
            return true;
        }

        /// <summary>
        /// Fetches one story by id and publishes it as a final recap update. A "V2:" prefix makes
        /// it publish the raw XML element through BuildXMLNewsUpdate instead of the field-based
        /// update.
        /// </summary>
        private bool IssueStoryRequest(MarketServerRequestID rid, MarketTalk msRequest)
        {
            // The id is trimmed and upper-cased before the prefix test, so " v2:ab12 " becomes
            // "V2:AB12" and then the id "AB12".
            string strStoryID = msRequest.Request.Trim().ToUpper();
            bool fV2Query = false;
            if (strStoryID.StartsWith("V2:"))
            {
                fV2Query = true;
                strStoryID = strStoryID.Substring(3);
            }

            URLPair u = m_urlpNewsStoryRequestURL.Clone();
            string strStoryIDArg = EscapeUrlArgument(strStoryID);
            // The user comes from the credentials stored by Start. If Start has not run they are
            // null; the resulting exception is caught by ProcessRequest and becomes a
            // REQUEST_INVALID status.
            u.PrimaryURL.URL = string.Format(m_urlpNewsStoryRequestURL.PrimaryURL.URL, m_msCredentials.User, strStoryIDArg);
            u.SecondaryURL.URL = string.Format(m_urlpNewsStoryRequestURL.SecondaryURL.URL, m_msCredentials.User, strStoryIDArg);

            string strResponse = null;
            PrecisionTimer t = new PrecisionTimer();
		    t.Start();
            try
            {
                strResponse = MarketServerCore.GetURL(u);
            }
            catch (Exception wbe)
            {
                log.Error("Failed to get Story body. Request was '" + u.PrimaryURL.URL + "': Error: " + wbe.Message, wbe);
            }
						
			t.Stop();
            log.Debug("News Story request took " + t.Duration + " seconds.", Component.SUBSCRIBER);
            if (t.Duration > (m_warnThreshold / 1000.0))
            {
                        log.Warn("News Story request of ID '" + strStoryID + "' took " + t.Duration + " seconds.");
            }
            
            if (strResponse == null)
            {
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_INVALID, "News story " + strStoryID + " unavailable", null);
                return false;
            }

            // Parse Response
            galsatoTELDETRANews n = new galsatoTELDETRANews(strResponse);

            // The headline is filtered before the validity check, so the filter runs on stories
            // that are rejected afterwards as well.
            if (m_fUseProviderFilter)
            {
                n.Headline = FilterHeadlineProvider(n.Headline);
            }

            // A story the parser marks invalid is logged with the full response and answered with
            // REQUEST_INVALID; nothing is published.
            if (!n.Valid)
            {
                log.Warn(Name + " IssueStoryRequest : invalid news story : " + msRequest.UniqueKey, Component.SUBSCRIBER);
                log.Warn(Name + " IssueStoryRequest : invalid news story Dump : " + strResponse, Component.SUBSCRIBER);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_INVALID, "StoryID : " + msRequest.UniqueKey + " could not be requested", null);
                return false;
            }

            MarketTalk msUpdate;
            if (fV2Query)
            {
                
                // The V2 path sends only the first element node of the response. If that node is
                // missing, the resulting null reference is caught here and answered with
                // REQUEST_INVALID.
                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.InnerXml = strResponse;
                    XmlNode xmlNewsItem = xmlDocument.SelectSingleNode("//response/data/block/element");
                    strResponse = xmlNewsItem.OuterXml;
                    if (m_fUseProviderFilter)
                    {                
                        strResponse = FilterXMLHeadlineProvider(strResponse);
                    }
                } 
                catch(Exception e)
                {
                    log.Error(Name + " IssueStoryRequest : invalid news story : " + msRequest.UniqueKey + " : reason : " + e.Message, e, Component.SUBSCRIBER);
                    log.Warn(Name + " IssueStoryRequest : Response=" + strResponse, Component.SUBSCRIBER);
                    SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_INVALID, "StoryID : " + msRequest.UniqueKey + " could not be requested : " + e.Message , null);
                    return false;
                }
                // Both flags are true: a story answer is a single final recap, so the operation
                // field gets the done marker.
                msUpdate = BuildXMLNewsUpdate(rid, n, strResponse, true, true);                
            }
            else
            {
                msUpdate = BuildNewsUpdate(rid, n, true, true);
            }

            // The update is published only when a watch list entry is found for it; otherwise only
            // a warning is logged and the requester receives nothing further.
            WatchListEntry wl = LocateWatchListEntry(msUpdate);

            if (wl != null)
            {
                OnPublishDataUpdate(rid, msUpdate);
            }
            else
            {
                log.Warn(Name + " IssueStoryRequest : failed to locate update : " + msUpdate.UniqueKey, Component.SUBSCRIBER);
            }
            return true;
        }

        /// <summary>
        /// Null becomes "" so string.Format never gets a null argument for the escaped fields.
        /// </summary>
        private static string EscapeUrlArgument(string strValue)
        {
            return strValue == null ? "" : Uri.EscapeDataString(strValue);
        }

        /// <summary>
        /// Map the incoming query to the format that TELDETRA accepts
        /// </summary>
        /// <param name="strInQuery"></param>
        /// <returns></returns>
        private string MapMSToTELDETRAQuery(string strInQuery)
        {
            // Rewrites the legacy query syntax into the server's field names. Example: "headline
            // ct gold" becomes "HEADLINE CT GOLD", then "HEADLINE = GOLD", then "HEADLINE=GOLD"
            // once spaces are removed, then "keyword=GOLD"; the caller lower-cases it to
            // "keyword=gold".
            string strQuery = strInQuery.ToUpper();

            strQuery = strQuery.Replace(" CT ", " = ");
            strQuery = strQuery.Replace("& !", "&!");
            strQuery = strQuery.Replace(" ", "");
            // STORY, HEADLINE and KEYWORDS all become the single field name keyword. The bracketed
            // forms replaced below are reduced to the plain name.
            strQuery = strQuery.Replace("STORY", "keyword");
            strQuery = strQuery.Replace("HEADLINE", "keyword");
            strQuery = strQuery.Replace("KEYWORDS", "keyword");
            strQuery = strQuery.Replace("CATEGORY", "category");
            strQuery = strQuery.Replace("REFERENCES", "reference");
            strQuery = strQuery.Replace("LANGUAGE", "language");
            strQuery = strQuery.Replace("PROVIDER", "provider");
            strQuery = strQuery.Replace("(keyword)", "keyword");
            strQuery = strQuery.Replace("(category)", "category");
            strQuery = strQuery.Replace("(reference)", "reference");
            strQuery = strQuery.Replace("(language)", "language");
            strQuery = strQuery.Replace("(provider)", "provider");
            // http non-safe characters
            strQuery = strQuery.Replace(" ", "%20");
            // Because the mapped query is inserted into the URL without further escaping, an "&"
            // between terms must become "%26" so that it stays inside the query argument instead
            // of starting a new URL argument.
            strQuery = strQuery.Replace("&", "%26");


            return strQuery;
        }

        /// <summary>
        /// Parses a legacy search response and publishes each result element as a recap update,
        /// followed by a synthetic end marker. An unknown watch returns false at once. Malformed
        /// XML, or an error node in the response, is answered with REQUEST_FAILED and returns true.
        /// </summary>
        private bool ParseNewsSearchResponse(MarketServerRequestID rid, MarketTalk msRequest, string strResponse)
        {
            // Locate Watchlist entry for request - need it for broadcasting changes to the original request
            WatchListEntry wl = LocateWatchListEntry(msRequest);
            if (wl == null)
            {
                log.Warn("ParseNewsSearchResponse(): Watch not found : " + msRequest.UniqueKey, Component.SUBSCRIBER);
                return false;
            }
            
            XmlDocument xmldocResponse = new XmlDocument();

            try
            {
                xmldocResponse.InnerXml = strResponse;
            }
            catch (Exception e)
            {
                log.Error("Error processing News response : " + e.Message, e, Component.SUBSCRIBER);
                log.Error("XML was: " + strResponse, null, Component.SUBSCRIBER);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_FAILED, "Error Processing News Response : " + e.Message, null);
                return true;
            }
            
            XmlNode xmlnError = null;
            try
            {
                // An /response/data/error node means the server rejected the query; its text is
                // sent to the client as the failure reason.
                xmlnError = xmldocResponse.SelectSingleNode("/response/data/error");
            }
            catch (Exception e)
            {
                log.Error("Error processing News response : " + e.Message, e, Component.SUBSCRIBER);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_FAILED, "Error Processing News Response : " + e.Message, null);
                return true;
            }
            
            if (xmlnError != null)
            {
                log.Error("TELDETRA reported error processing news search: " + strResponse);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_FAILED, "Error Processing News Response : " + xmlnError.InnerText, null);
                return true;
            }

            MarketTalk msUpdate;

            // Each result element is parsed on its own into a news object and published. With no
            // elements, only the end marker and the OK status are sent.
            XmlNodeList xmlnlNewsItems = xmldocResponse.SelectNodes("//response/data/block/element");

            log.Debug(Name + ": Processing " + xmlnlNewsItems.Count + " headline(s).", Component.SUBSCRIBER);
            
            foreach (XmlNode xmln in xmlnlNewsItems)
            {
                galsatoTELDETRANews n = new galsatoTELDETRANews(xmln.OuterXml);

                if (m_fUseProviderFilter)
                {
                    n.Headline = FilterHeadlineProvider(n.Headline);
                }

                // Results go out with the last-update flag false; the end marker and the OK status
                // tell the client the search is finished.
                msUpdate = BuildNewsUpdate(rid, n, false, true);

                OnPublishDataUpdate(rid, msUpdate);
            }

            // The synthetic end item carries the current date and time, the headline "- END OF
            // SEARCH -" and priority HIGH, so clients can tell where the result list ends.
            galsatoTELDETRANews nEOQ = new galsatoTELDETRANews();
            nEOQ.Datestamp = System.DateTime.Now.ToShortDateString();
            nEOQ.Timestamp = System.DateTime.Now.ToLongTimeString();
            nEOQ.Headline = "- END OF SEARCH -";
            nEOQ.Priority = "HIGH";
            msUpdate = BuildNewsUpdate(rid, nEOQ, false, true);
            OnPublishDataUpdate(rid, msUpdate);

            SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_OK, "News Query Complete.", null);
            return true;
        }

        /// <summary>
        /// V2 counterpart of ParseNewsSearchResponse. Each result element is published as raw XML
        /// through BuildXMLNewsUpdate and no end-of-search item is sent; the OK status alone closes
        /// the search. Error handling is the same.
        /// </summary>
        private bool ParseLuceneSearchResponse(MarketServerRequestID rid, MarketTalk msRequest, string strResponse)
        {
            // Locate Watchlist entry for request - need it for broadcasting changes to the original request
            WatchListEntry wl = LocateWatchListEntry(msRequest);
            if (wl == null)
            {
                log.Error("ParseLuceneNewsSearchResponse(): Watch not found : " + msRequest.UniqueKey, null, Component.SUBSCRIBER);
                return false;
            }
            
            XmlDocument xmldocResponse = new XmlDocument();
            try
            {
                xmldocResponse.InnerXml = strResponse;
            }
            catch (Exception e)
            {
                log.Error(Name + ": ParseLuceneNewsResponse(): Error processing News response : " + e.Message, e, Component.SUBSCRIBER);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_FAILED, "Error Processing News Response : " + e.Message, null);
                return true;
            }
            
            XmlNode xmlnError = null;
            try
            {
                xmlnError = xmldocResponse.SelectSingleNode("/response/data/error");
            }
            catch (Exception e)
            {
                log.Error(Name + ": Error processing News response : " + e.Message, e, Component.SUBSCRIBER);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_FAILED, "Error Processing News Response : " + e.Message, null);
                return true;
            }
            if (xmlnError != null)
            {
                log.Error(Name + ": TELDETRA reported error processing News response : " + xmlnError.InnerText, null, Component.SUBSCRIBER);
                SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_REQUEST_FAILED, "Error Processing News Response : " + xmlnError.InnerText, null);
                return true;
            }

            MarketTalk msUpdate;

            XmlNodeList xmlnlNewsItems = xmldocResponse.SelectNodes("//response/data/block/element");

            log.Debug(Name + ": Processing " + xmlnlNewsItems.Count + " headlines in result.");
            
            foreach (XmlNode xmln in xmlnlNewsItems)
            {
                string strXMLNews = xmln.OuterXml;
                galsatoTELDETRANews n = new galsatoTELDETRANews(strXMLNews);

                if (m_fUseProviderFilter)
                {                
                    // With the filter on, both the raw XML and the parsed headline are stripped,
                    // so the published XML and the parsed news object agree.
                    strXMLNews = FilterXMLHeadlineProvider(strXMLNews);
                    n.Headline = FilterHeadlineProvider(n.Headline);
                }

                msUpdate = BuildXMLNewsUpdate(rid, n, strXMLNews, false, true);

                OnPublishDataUpdate(rid, msUpdate);
            }
            
            SendStatusMessage(rid, msRequest, enumRequestStatus.GALSATO_STATUS_OK, "News Query Complete.", null);
            return true;
        }

        /// <summary>
        /// Completes a send and calls StartWrite. A send error kills the connection; a null socket
        /// means Kill has already run and the callback returns.
        /// </summary>
        private void OnWriteComplete(IAsyncResult ar)
        {
            if (m_sockMarketServer == null)
            {
                return;
            }

            if (ar.IsCompleted)
            {
                try
                {
                    m_sockMarketServer.EndSend(ar);                    
                }
                catch (Exception e)
                {
                    Kill("Error writing to socket : " + Name + " : " + e.Message);
                    return;                    
                }
            }

            StartWrite();
        }

        /// <summary>
        /// Starts an asynchronous receive into the full 512 KB buffer. A failure to start it kills
        /// the connection, and PollSecondThread reconnects later.
        /// </summary>
        private void StartRead()
        {
            if (m_sockMarketServer == null)
            {
                return;
            }

            try
            {
                m_sockMarketServer.BeginReceive(m_bytesReceiveBuffer, 0, m_bytesReceiveBuffer.Length,
                                    SocketFlags.None, m_callbackOnRead, null);                
            }
            catch (Exception e)
            {
                Kill("Error reading socket : " + e.Message + " : " + Name);
            }           
        }

        private void StartWrite()
        {           
        }

        private bool SendBytesToServer(byte[] bytesMsg, bool fCanCompress)
        {         
            return false;
        }

        /// <summary>
        /// Receive completion. It finishes the read, counts the bytes, and parses them before the
        /// next read is started. The order matters because the next BeginReceive refills the same
        /// buffer, and ParseNewsMessages either handles the bytes at once or copies them away. Any
        /// read error kills the connection.
        /// </summary>
        private void OnReadComplete(IAsyncResult ar)
        {
            bool fErrored = false;
            int nBytesRead = 0;

            if (m_sockMarketServer == null)
            {
                return;
            }

            try
            {               
                if (m_sockMarketServer != null)
                {
                    nBytesRead = m_sockMarketServer.EndReceive(ar);
                }
                else
                {
                    fErrored = true;
                }
                log.Debug(Name + "EndPoint read " + nBytesRead + " bytes", Component.PROTOCOL);
            }
            catch (Exception e) 
            {
                log.Error(Name + "OnReadComplete(): read error : " + e.Message, e);
                fErrored = true;
            }


            // Bail on errors
            if (fErrored)
            {
                Kill("Error Reading Socket " + Name + " : Connection lost...");
                return;
            }


            // Byte counters are updated only for non-empty reads.
            if (nBytesRead > 0)
            {
                m_in_bytes_this_second += nBytesRead;
                m_in_bytes_total += nBytesRead;

                ParseNewsMessages(m_bytesReceiveBuffer, nBytesRead);
            }

            // A completed read of zero bytes means the peer closed the connection, so the
            // connection is killed instead of starting another read.
            if (nBytesRead == 0)
            {
                Kill("Socket not connected for : " + Name + " : Connection lost : read 0 bytes");
            }
            else
                StartRead();
        }

        /// <summary>
        /// Splits the stream into frames of a 4-byte big-endian length followed by that many bytes
        /// of UTF-8 XML. A read that is exactly one frame is handled straight from the receive
        /// buffer. Everything else is appended to the 2 MB parse buffer, complete frames are
        /// handled from its front, and the partial tail is kept for the next read. The return value
        /// is true only on the single-frame fast path.
        /// </summary>
        private bool ParseNewsMessages(byte[] inBytes, int nLen)
        {
            log.Debug(Name + ": Parsing TELDETRA push stream : read bytes length : " + nLen, Component.SUBSCRIBER);

            // First we're going to check if we need to use the "parse" buffer because we didn't get a 
            // clean read originally, otherwise we're going to parse straight from the read buffer.

            // We're going to receive a length. Get it and strip it out and verify it.
            // The format of any given data source read is :
            //  {nLen}{XML...}{nLen}{XML...}{nLen}{XML...}

            // No pre-read in progress - check to see if we've got a full message
            if (nLen > 50 && m_nBytesInParseBuffer == 0)
            {
                // Decode the next length signifier, in network byte order.....
                byte[] bytesLength = new byte[4];
                // The fast path applies only when more than 50 bytes arrived and nothing is
                // pending. The four prefix bytes are reversed before BitConverter reads them,
                // which yields the big-endian value on a little-endian machine. For example, bytes
                // 00 00 01 2C give 300, so a read of exactly 304 bytes is a whole frame.
                bytesLength[0] = inBytes[3];
                bytesLength[1] = inBytes[2];
                bytesLength[2] = inBytes[1];
                bytesLength[3] = inBytes[0];

                int nLenFromStream = BitConverter.ToInt32(bytesLength, 0);

                // If we've got 4 bytes for our length + the specified length is the read length then just parse from here
                if (nLenFromStream + 4 == nLen)
                {
                    log.Debug(Name + ": Parsing Complete message : length : " + nLen, Component.SUBSCRIBER);
                    m_in_msgs_this_second += 1;
                    // The payload starts after the 4-byte prefix, so a 304-byte read passes offset
                    // 4 and length 300.
                    ProcessNewsMessage(inBytes, 4, nLen - 4);
                    return true;
                }
            }

            // Message was incomplete - we're going to have to do a full pass over it using our parse buffer(s)
            log.Debug(Name + ": Bytes awaiting parsing : " + m_nBytesInParseBuffer, Component.SUBSCRIBER);

            // First, move new data to bottom of the parse buffer
            if (m_nBytesInParseBuffer + nLen > m_bytesNewsParseBuffer.Length)
            {
                // When the pending bytes plus the new read would exceed the 2 MB parse buffer, the
                // connection is dropped; Reset then empties the parse buffer.
                log.Warn(Name + ": Buffer overflow parsing news story. Dropping connection.", Component.SUBSCRIBER);
                Kill("Buffer overflow parsing news story. Dropping connection");
                return false;
            }

            // New bytes go after any partial frame left from earlier reads, so a frame split
            // across reads is rejoined in order.
            Array.Copy(inBytes, 0, m_bytesNewsParseBuffer, m_nBytesInParseBuffer, nLen);
            m_nBytesInParseBuffer += nLen;

            log.Debug(Name + ": Bytes awaiting parsing including new bytes : " + m_nBytesInParseBuffer, Component.SUBSCRIBER);

            // Then we're going to run over the parse buffer, using the following structure:
            //  {nLen}{XML...}{nLen}{XML...}{nLen}{XML...}

            bool fDone = true;
            // idxStep is the start of the next frame not yet handled; idxLastCompleteMessage is
            // the end of the last complete frame and marks how much to discard afterwards.
            int idxLastCompleteMessage = 0;
            int idxStep = 0;
            // fDone is the keep-going flag: it turns false when fewer than 4 bytes remain or when
            // the next frame is not yet complete.
            while (fDone)
            {
                // 1 == Bytes remaining
                int nBytesRemaining = m_nBytesInParseBuffer - idxStep;

                // 2 == nLength
                const int nLenLength = 4;

                log.Debug(Name + ": Parsing Buffer : bytes remaining :  " + nBytesRemaining, Component.SUBSCRIBER);

                if (nBytesRemaining < nLenLength)
                {
                    fDone = false;
                    log.Debug(Name + ": Parsing complete : bytes remaining : " + m_nBytesInParseBuffer, Component.SUBSCRIBER);
                    continue;
                }

                // Decode the next length signifier, in network byte order.....
                byte[] bytesLength2 = new byte[nLenLength];
                bytesLength2[0] = m_bytesNewsParseBuffer[idxStep + 3];
                bytesLength2[1] = m_bytesNewsParseBuffer[idxStep + 2];
                bytesLength2[2] = m_bytesNewsParseBuffer[idxStep + 1];
                bytesLength2[3] = m_bytesNewsParseBuffer[idxStep + 0];
                // Same big-endian decode as the fast path, but read at idxStep inside the parse
                // buffer.
                int nLen2 = BitConverter.ToInt32(bytesLength2, 0);

                // Calculate expected length of message
                int nExpectedMessageLen = nLen2 + nLenLength;

                log.Debug(Name + ": Parsing Buffer : expecting data length " + nLen2, Component.SUBSCRIBER);

                // Example: 10 pending bytes whose first prefix says 4 form one complete 8-byte
                // frame. After it, 2 bytes remain, which is fewer than 4, so the loop stops with
                // those 2 bytes kept.
                if (nBytesRemaining < nExpectedMessageLen)
                {
                    log.Debug(Name + ": Parsing Buffer Exit : bytes in buffer " + m_nBytesInParseBuffer, Component.SUBSCRIBER);
                    fDone = false;
                    continue;
                }

                try
                {
                    log.Debug(Name + ": Found complete news message : length " + nExpectedMessageLen, Component.SUBSCRIBER);
                    // Errors in one frame are logged and parsing continues with the next, so one
                    // bad message does not stall the stream.
                    ProcessNewsMessage(m_bytesNewsParseBuffer, idxStep + 4, nExpectedMessageLen - 4);
                }
                catch (Exception e)
                {
                    log.Error(Name + ": Exception while parsing incoming news: " + e.Message, e, Component.SUBSCRIBER);
                }

                // Move along
                idxStep = idxStep + nExpectedMessageLen;
                // Advances past the prefix and the payload to the next frame.
                idxLastCompleteMessage = idxStep;
            }

            // Using the remaining byte information, move remaining bytes left
            if (idxLastCompleteMessage != 0)
            {
                // Based on where our last length byte was located, erase
                // everything up to and including that point 

                // Determine bytes to move up
                if (idxLastCompleteMessage > (m_nBytesInParseBuffer - 1))
                {
                    // Every pending byte was consumed, so the buffer is simply marked empty.
                    m_nBytesInParseBuffer = 0;
                }
                else
                {
                    int nUnparsedBytes = m_nBytesInParseBuffer - idxLastCompleteMessage;

                    // Shift left
                    if (nUnparsedBytes > 0)
                    {
                        // The unparsed tail is moved to the front of the buffer. In the 10-byte
                        // example, the 2 bytes at offsets 8 and 9 move to offsets 0 and 1, and the
                        // count becomes 2.
                        Array.Copy(m_bytesNewsParseBuffer, idxLastCompleteMessage, m_bytesNewsParseBuffer, 0, nUnparsedBytes);
                        m_nBytesInParseBuffer = nUnparsedBytes;
                    }
                    else if (nUnparsedBytes < -1)
                    {
                        log.Error("TELDETRAProvider Parsing Error : UnparsedBytes :" + nUnparsedBytes + " : m_nBytesInParseBuffer " + m_nBytesInParseBuffer + " : idxLastCompleteMessage : " + idxLastCompleteMessage, null, Component.SUBSCRIBER);
                        Kill("Kill Connection : TELDETRAProvider Parsing Error : UnparsedBytes :" + nUnparsedBytes + " : m_nBytesInParseBuffer " + m_nBytesInParseBuffer + " : idxLastCompleteMessage : " + idxLastCompleteMessage);
                    }
                    else
                    {
                        m_nBytesInParseBuffer = nUnparsedBytes;
                    }
                }
            }         

            return false;
        }

        /// <summary>
        /// Handles one framed payload. It refreshes the heartbeat time, decodes UTF-8, parses the
        /// news and, when a broadcast is registered, publishes to the plain and XML broadcast
        /// requests. It returns true for an empty frame or when there is no broadcast subscriber,
        /// and false otherwise, including after a parse error.
        /// </summary>
        private bool ProcessNewsMessage(byte[] bytesNews, int idxStart, int idxLen)
        {
            // The timestamp is refreshed before the zero-length check, so an empty frame still
            // keeps the connection alive for CheckForTimeout.
            m_dtLastMessageReceived = DateTime.Now;

            if (idxLen == 0)
                return true;

            string strUTF8News = System.Text.Encoding.UTF8.GetString(bytesNews, idxStart, idxLen);

            // Now construct the news
            galsatoTELDETRANews news = null;
            try
            {
                news = new galsatoTELDETRANews(strUTF8News);
                if (m_fUseProviderFilter)
                {
                    news.Headline = FilterHeadlineProvider(news.Headline);
                }
            }
            catch (Exception e)
            {
                log.Error(Name + "Failed to parse incoming news broadcast : " + e.Message, e, Component.SUBSCRIBER);
                log.Error(Name + "Dump: " + strUTF8News);
                return false;
            }
            
            // Broadcast this update
            if (m_NewsBroadcastRid == null && m_XMLNewsBroadcastRid == null)
            {
                // Without a broadcast subscriber the message is parsed only to log parse errors,
                // and is then dropped.
                return true;
            }

            // lCurrentNewsID is static and so shared by every provider instance. The first id seen
            // is stored. Later, an id that is not greater than the stored one logs a possible
            // sequence error and becomes the stored value.
            if (lCurrentNewsID == 0)
            {
                lCurrentNewsID = Convert.ToInt64(news.NewsID);
            }
            else
            {
                if (Convert.ToInt64(news.NewsID) <= lCurrentNewsID)
                {
                    log.Warn("TELDETRA: Possible sequence number error: current=" + lCurrentNewsID + ", received=" + news.NewsID, Component.SUBSCRIBER);
                    lCurrentNewsID = Convert.ToInt64(news.NewsID);
                }
            }

            // For the plain broadcast, each message first sends an ACCEPTED status with permission
            // "0" and then the update. If no watch list entry exists for the update, the
            // registration is dropped, so later messages are no longer built for it.
            if (m_NewsBroadcastRid != null)
            {
                MarketTalk msUpdate = BuildNewsUpdate(m_NewsBroadcastRid, news, false, true);

                WatchListEntry wl = LocateWatchListEntry(msUpdate);
                
                // Catch and handle publish errors
                if (wl != null)
                {
                    galsatoPermission perm = new galsatoPermission("0");
                    SendStatusMessage(m_NewsBroadcastRid, msUpdate, enumRequestStatus.GALSATO_STATUS_REQUEST_ACCEPTED, "News Broadcast Updating.", perm);

                    OnPublishDataUpdate(m_NewsBroadcastRid, msUpdate);
                }
                else
                {
                    log.Error(Name + " ProcessNewsUpdate : failed to publish broadcast rid : " + msUpdate.UniqueKey, null, Component.SUBSCRIBER);
                    m_NewsBroadcastRid = null;
                }
            }

            // The XML broadcast gets the same treatment using the raw UTF-8 payload, filtered at
            // the XML level when the provider filter is on. Its registration is dropped on its
            // own, independently of the plain one.
            if (m_XMLNewsBroadcastRid != null)
            {
                // Handle provider filter
                if (m_fUseProviderFilter)
                {
                    strUTF8News = FilterXMLHeadlineProvider(strUTF8News);
                }

                MarketTalk msUpdate = BuildXMLNewsUpdate(m_XMLNewsBroadcastRid, news, strUTF8News, false, true);

                WatchListEntry wl = LocateWatchListEntry(msUpdate);

                // Catch and handle publish errors
                if (wl != null)
                {
                    galsatoPermission perm = new galsatoPermission("0");
                    SendStatusMessage(m_XMLNewsBroadcastRid, msUpdate, enumRequestStatus.GALSATO_STATUS_REQUEST_ACCEPTED, "XML News Broadcast Updating.", perm);

                    OnPublishDataUpdate(m_XMLNewsBroadcastRid, msUpdate);
                }
                else
                {
                    log.Error(Name + " ProcessNewsUpdate : failed to publish broadcast rid : " + msUpdate.UniqueKey, null, Component.SUBSCRIBER);
                    m_XMLNewsBroadcastRid = null;
                }              
            }

            return false;
        }

        /// <summary>
        /// Builds a field-based news update addressed by the request's atom name and data request
        /// type. fRecap picks the RECAP or UPDATE action. The operation is CLEAR, with DONE
        /// appended when fLastUpdate is set. The body holds one envelope whose field numbers come
        /// from TELDETRAProviderService.enumNewsField.
        /// </summary>
        private MarketTalk BuildNewsUpdate(MarketServerRequestID Rid, galsatoTELDETRANews news, bool fLastUpdate, bool fRecap)
        {
            MarketTalkBuilder mtb = new MarketTalkBuilder();

            mtb.AddField(mvConstants.MTH_ATOMNAME, Rid.Request);
            mtb.AddField(mvConstants.MTH_MTID, mvConstants.MT_GALSATO_DATA);
            mtb.AddField(mvConstants.MTH_SERVICEID, m_usNewsServiceID.ToString());
            mtb.AddField(mvConstants.MTH_DATAREQUEST, MarketTalkUtils.EnumToMarketServerDataRequest(Rid.DataRequestType));            
            
            if (fRecap)
            {
                mtb.AddField(mvConstants.MTH_ACTION, mvConstants.MT_GALSATO_DATA_ACTION_RECAP);
            }
            else
            {
                mtb.AddField(mvConstants.MTH_ACTION, mvConstants.MT_GALSATO_DATA_ACTION_UPDATE);
            }
            
            // The news selectors are turned into the numeric key list by
            // MapSelectorListSymbolsToNumeric.
            mtb.AddField(mvConstants.MTH_KEYS, MapSelectorListSymbolsToNumeric(news.Selectors));

            string strOperation = "";
            strOperation += mvConstants.MT_GALSATO_DATA_OPERATION_CLEAR;
            if (fLastUpdate)
            {
                strOperation += mvConstants.MT_GALSATO_DATA_OPERATION_DONE;
            }
            mtb.AddField(mvConstants.MTH_OPERATION, strOperation);

            mtb.StartBody();
            mtb.StartEnvelope(new galsatoSelectorPermission(0, 0));

            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.Priority).ToString(), news.Priority);
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.NewsID).ToString(), news.NewsID);
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.Topics).ToString(), news.Topics);
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.Date).ToString(), news.Datestamp);
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.Headline).ToString(), news.Headline);
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.HLanguage).ToString(), news.Language);
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.Provider).ToString(), news.Provider);
            // The body field is written only when the story is longer than one character, so an
            // empty or one-character story leaves the field out.
            if (news.Story.Length > 1)
            {                
                mtb.AddField(((int)TELDETRAProviderService.enumNewsField.Body).ToString(), news.Story);
            }
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.Time).ToString(), news.Timestamp);
            // References are sent as WPKNS and ISINS joined with a comma; when both are empty the
            // field is just ",".
            mtb.AddField(((int)TELDETRAProviderService.enumNewsField.REFERENCES).ToString(), news.WPKNS + "," + news.ISINS);

            mtb.EndEnvelope();
            mtb.EndMessage();

            MarketTalk msUpdate = new MarketTalk(mtb);

            return msUpdate;
        }

        /// <summary>
        /// XML form of BuildNewsUpdate. The header is the same except that it has no service id
        /// field, and the body is a single NewsXML field holding the raw XML text.
        /// </summary>
        private MarketTalk BuildXMLNewsUpdate(MarketServerRequestID Rid, galsatoTELDETRANews news, string strXMLNews, bool fLastUpdate, bool fRecap)
        {
            MarketTalkBuilder mtb = new MarketTalkBuilder();

            mtb.AddField(mvConstants.MTH_ATOMNAME, Rid.Request);
            mtb.AddField(mvConstants.MTH_MTID, mvConstants.MT_GALSATO_DATA);            
            mtb.AddField(mvConstants.MTH_DATAREQUEST, MarketTalkUtils.EnumToMarketServerDataRequest(Rid.DataRequestType));

            if (fRecap)
            {
                mtb.AddField(mvConstants.MTH_ACTION, mvConstants.MT_GALSATO_DATA_ACTION_RECAP);
            }
            else
            {
                mtb.AddField(mvConstants.MTH_ACTION, mvConstants.MT_GALSATO_DATA_ACTION_UPDATE);
            }
            
            mtb.AddField(mvConstants.MTH_KEYS, MapSelectorListSymbolsToNumeric(news.Selectors));

            string strOperation = "";
            strOperation += mvConstants.MT_GALSATO_DATA_OPERATION_CLEAR;
            if (fLastUpdate)
            {
                strOperation += mvConstants.MT_GALSATO_DATA_OPERATION_DONE;
            }
            mtb.AddField(mvConstants.MTH_OPERATION, strOperation);
  
            mtb.StartBody();
            mtb.StartEnvelope(new galsatoSelectorPermission(0, 0));

            mtb.AddField(((int)TELDETRAProviderService.enumXMLNewsField.NewsXML).ToString(), strXMLNews);

            mtb.EndEnvelope();
            mtb.EndMessage();

            MarketTalk msUpdate = new MarketTalk(mtb);

            return msUpdate;
        }

        /// <summary>
        /// Splits the selector list on comma, dot, space and semicolon, skips empty pieces, and
        /// maps each piece to a number. Example: "1A, 3B" gives "1", "3B" and an empty piece, which
        /// map to "1 54". A piece that cannot be mapped becomes -1. A null list throws.
        /// </summary>
        private string MapSelectorListSymbolsToNumeric(string strSelectors)
        {
            string strMappedSelectors = "";

            string[] strSelectorSymbols = strSelectors.Split(new char[] { ',', '.', ' ', ';' });

            foreach (string strSelector in strSelectorSymbols)
            {
                if (strSelector != "")
                {
                    int n = MapSymbolicToNumericSelector(strSelector);
                    strMappedSelectors = strMappedSelectors + n + " ";
                }
            }
            return strMappedSelectors.Trim(new char[] { ',', ' ' });
        }

        /// <summary>
        /// A selector ending in a digit is parsed as a plain integer, so "12" gives 12. Otherwise
        /// the leading digits form a group and the last character a letter within that group. A
        /// piece that does not parse returns -1.
        /// </summary>
        private int MapSymbolicToNumericSelector(string strSelector)
        {
            int nLen = strSelector.Length;

            // Safety conditions
            if (nLen == 0)
            {
                return -1;
            }

            try
            {
                char cLast = strSelector[nLen - 1];

                if (char.IsDigit(cLast))
                {
                    return Convert.ToInt32(strSelector);
                }

                // Decode the alpha portion
                char cFirst = cLast;                
                string strInteger = strSelector.Substring(0, nLen - 1);
                int nInteger = Convert.ToInt32(strInteger);
                // Example "3B": nInteger 3 and 'B' with code 66 give (3 - 1) * 26 + (66 - 65) + 1
                // = 54; "1A" gives 1. The arithmetic uses the raw character code, so the letter is
                // read as an upper-case A to Z.
                int nMappedSelector = ((nInteger - 1) * 26) + ((int)cFirst - 65) + 1;
                return nMappedSelector;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Drops the connection without stopping the threads: it closes the socket with errors
        /// ignored, clears the connection state, then clears broadcasts and the pending queue.
        /// Socket callbacks that arrive later see the null socket and return. PollSecondThread
        /// reconnects after the retry interval.
        /// </summary>
        public virtual void Kill(string strErrorMessage)
        {            
            // Give 'em the bad news - close the socket and clean up the connection            
            log.Error("Kill(): Closing socket connections for : " + Name, null, Component.SUBSCRIBER);
            log.Error("Kill(): Reason: " + strErrorMessage, null, Component.SUBSCRIBER);
            
            if (m_sockMarketServer != null)
            {
                try
                {
                    m_sockMarketServer.Shutdown(SocketShutdown.Both);
                    m_sockMarketServer.Close();
                }
                catch (Exception)
                { }
                m_sockMarketServer = null;
            }

            // Reset runs first so that m_fConnected is false before the provider is marked
            // offline; a timer tick in between therefore skips the heartbeat check.
            Reset();
            ProcessConnectionUnavailable();        
        }

        /// <summary>
        /// Resets a MarketAccess connection by e.g. resetting internal buffers.
        /// </summary>
        public void Reset()
        {
            // Clears the connection flags, any partial frame in the parse buffer, both broadcast
            // registrations and the per-second counters.
            m_fConnected = false;
            m_nBytesInParseBuffer = 0;           
            m_fAvailable = false;
            m_NewsBroadcastRid = null;
            m_XMLNewsBroadcastRid = null;
            ResetSecondBasedStatistics();
        }

        /// <summary>
        /// Reports the message totals and the last per-second snapshot with the current time, for
        /// example "total  : in_msgs[10] out_msgs[4]".
        /// </summary>
        public override string GetShortStatistics()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Statistics TELDETRAProvider[{0}] Time. {1} {2}\n", Name, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
            sb.AppendFormat("total  : in_msgs[{0}] out_msgs[{1}]\n", m_in_msgs_total, m_out_msgs_total);
            sb.AppendFormat("second : in_msgs[{0}] out_msgs[{1}] \n\n", m_in_msgs_last_second, m_out_msgs_last_second);
            sb.AppendFormat("second : in_bytes[{0}] \n\n", m_in_bytes_last_second);            
            return sb.ToString();
        }

        public override string GetLongStatistics()
        {
            return GetShortStatistics();
        }

        /// <summary>
        /// XML form of the same counters; it leaves out the byte rate that the text report
        /// includes.
        /// </summary>
        public override string xmlGetShortStatistics()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<TELDETRAProvider type=\"TELDETRAProvider\">");
            sb.Append("<Total>");
            sb.AppendFormat("<in_msgs type=\"int\">{0}</in_msgs><out_msgs>{1}</out_msgs>", m_in_msgs_total, m_out_msgs_total);
            sb.Append("</Total>");
            sb.AppendFormat("<Second time=\"{0} {1}\">", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
            sb.AppendFormat("<in_msgs>{0}</in_msgs><out_msgs>{1}</out_msgs>", m_in_msgs_last_second, m_out_msgs_last_second);
            sb.Append("</Second>");
            sb.Append("</TELDETRAProvider>");
            return sb.ToString();
        }

        public override string xmlGetLongStatistics()
        {
            return xmlGetShortStatistics();
        }

        /// <summary>
        /// Copies the running per-second counts into the reported snapshot; the running counts are
        /// zeroed separately by ResetSecondBasedStatistics.
        /// </summary>
        public override void CalcSecondBasedStatistics()
        {
            m_in_msgs_last_second = m_in_msgs_this_second;
            m_out_msgs_last_second = m_out_msgs_this_second;
            m_in_bytes_last_second = m_in_bytes_this_second;
        }

        /// <summary>
        /// Zeroes the running per-second counters. Reset also calls it on every connection drop.
        /// </summary>
        public override void ResetSecondBasedStatistics()
        {
            m_in_msgs_this_second = 0;
            m_out_msgs_this_second = 0;
            m_in_bytes_this_second = 0;
        }

        /// <summary>
        /// Clears the per-second counters, their snapshot and the message totals; the byte total
        /// and the byte snapshot are left as they are.
        /// </summary>
        public override void ResetStatistics()
        {
            ResetSecondBasedStatistics();
            m_in_msgs_last_second = 0;
            m_out_msgs_last_second = 0;
            m_in_msgs_total = 0;
            m_out_msgs_total = 0;
        }

        /// <summary>
        /// The setter changes only the reported address; connections use m_strTELDETRAHost and
        /// m_strTELDETRAPort.
        /// </summary>
        public string DestinationServer
        {
            get
            {
                return m_strDestinationServer;
            }
            set
            {
                m_strDestinationServer = value;               
            }
        }        
    }
}
