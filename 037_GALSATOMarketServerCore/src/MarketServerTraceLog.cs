/*
 * Collects the market server's diagnostic output and fans each message out to several sinks. A
 * trace message is formatted, stored in an in-memory ring buffer, raised to OnTraceLogUpdate and
 * OnClientNotificationUpdate subscribers, and handed to an ILog logger while a rolling trace file
 * stays open. Start must run first, because every write path returns early until m_fInitialsed is
 * set. Stop clears that flag and closes every stream. Separate lazily opened writers hold the
 * daily statistics file, the protocol dump, hex dumps of raw bytes in and out, and an audit log.
 * When a non-zero tracelog port is configured, a TCP accept thread admits up to m_MaxClients
 * sockets and TraceLogUpdate pushes each message to them. A one-second timer resets the per-second
 * write counter that throttles event notifications.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Timers;
using GALSATO.MarketServer.Core.Logging;
using Component = GALSATO.MarketServer.Core.Logging.Component;

namespace GALSATO.MarketServer.Core
{
    using System;

    public class MarketServerTraceLog
    {
        /// <summary>
        /// Signature shared by both events; Write passes this instance as the sender, and the args
        /// carry one MarketServerTraceLogMsg.
        /// </summary>
        public delegate void TraceLogHandler(object MarketService, TraceLogUpdateEventArgs tracelogUpdate);

        /// <summary>
        /// Logger that receives the text of every message that reaches the file stage of the
        /// private Write; the trace type picks the Debug, Info, Warn or Error method.
        /// </summary>
        private ILog log = LoggerFactory.GetLogger("TraceLog");

        /// <summary>
        /// Flags filled from the parameter set in Start when InitialiseFromConfiguration is true;
        /// DebugProtocol gates LogProtocol and DebugRawProtocol gates LogRawProtocol.
        /// </summary>
        public TraceOptions Options = new TraceOptions();

        /// <summary>
        /// Zero means no TCP tracelog server; Start opens the listener only for a different value,
        /// and Stop calls ShutdownServer only for a different value.
        /// </summary>
        public const int TRACELOG_SERVER_PORT = 0;
        /// <summary>
        /// Suffix under which CreateProtocolFile, CreateRawInFile and CreateRawOutFile keep exactly
        /// one previous generation of their dump file.
        /// </summary>
        public const string TRACELOG_LAST_EXT = ".last";
        public const string DEFAULT_TRACELOG_NAME = "galsatoMarketServerAPI.log";
        public const string DEFAULT_BASELOGDIR = "log";
        public const int DEFAULT_MAX_LOG_FILES = 10;
        /// <summary>
        /// 0xA00000 is 10 * 1024 * 1024 = 10,485,760 bytes.
        /// </summary>
        public const int DEFAULT_MAXSIZE_LOG_FILE = 0xA00000; // 10Meg

        /// <summary>
        /// Created and started in CreateServerPort, blocked on in WaitForClient, stopped in
        /// ShutdownServer.
        /// </summary>
        private TcpListener m_TcpListener;

        /// <summary>
        /// One lock per stream, so writes to the trace, protocol and stats files serialize
        /// independently of each other and of the lock(this) taken by the write methods.
        /// </summary>
        private object m_lockTraceLog = new object();
        private object m_lockProtocol = new object();
        private object m_lockStats = new object();


        /// <summary>
        /// Slot of the newest system message; it is incremented before each store, so the first
        /// message lands in slot 1, not 0.
        /// </summary>
        private int m_idxCurrentSystemMsg = 0;

        private const int MAX_SYSTEMLOG_MESSAGE_SIZE = 100; // Only keep the last 100 system messages
        /// <summary>
        /// Fixed ring of 100 entries written by UpdateSystemMessageCache and read newest-first by
        /// GetSystemMessageCache; null slots mark places never written.
        /// </summary>
        private string[] m_astrSystemMessageCache = new string[MAX_SYSTEMLOG_MESSAGE_SIZE];
        private object m_objectSystemCache = new object();

        /// <summary>
        /// Slot of the newest tracelog message, advanced before each store exactly like
        /// m_idxCurrentSystemMsg.
        /// </summary>
        private int m_idxCurrentTracelogMsg = 0;

        private const int MAX_TRACELOG_MESSAGE_SIZE = 1000; // Only keep the last 1000 tracelog messages
        /// <summary>
        /// Ring of the last 1000 formatted trace messages, read by GetTraceLogMessageCache.
        /// </summary>
        private string[] m_astrTracelogCache = new string[MAX_TRACELOG_MESSAGE_SIZE];
        private object m_objectTracelogCache = new object();


        /// <summary>
        /// Byte threshold compared with the trace and stats stream lengths on every hundredth
        /// write; exceeding it makes Write rotate the trace file and LogStatistic reopen the stats
        /// file.
        /// </summary>
        private int m_usMaxTraceLogFileLen = DEFAULT_MAXSIZE_LOG_FILE;
        /// <summary>
        /// Shared by Write and LogStatistic, so stats writes and trace writes both advance the same
        /// hundred-write cadence of size checks.
        /// </summary>
        private int m_usWriteCount = 0;          // Will check for max logfile size after each MAX_SYSTEMLOG_MESSAGE_SIZE writes

        private StreamWriter m_StreamTraceLog = null;
        private StreamWriter m_StreamProto = null;
        private StreamWriter m_StreamRawIn = null;
        private StreamWriter m_StreamRawOut = null;
        private StreamWriter m_StreamStats = null;

        private string m_strTraceLogFile = DEFAULT_TRACELOG_NAME;
        private string m_strBaseDir = DEFAULT_BASELOGDIR;

        /// <summary>
        /// Gates both opening and writing of every file stream; Stop clears it so that no file is
        /// reopened during shutdown.
        /// </summary>
        private bool m_fEchoToDisk = true;
        private bool m_fFlushOnWrite = false;
        /// <summary>
        /// Set by Start and cleared by Stop; while false, every write method returns without side
        /// effects except SystemWrite's cache update and the write counter.
        /// </summary>
        private bool m_fInitialsed = false;

        private int m_nServerPort = TRACELOG_SERVER_PORT;

        public bool EnableLogging = true;
        public bool EnableStatistics = true;
        public bool InitialiseFromConfiguration = false;

        private StringBuilder m_sb = new StringBuilder();
        private ArrayList m_TraceLogComponents = new ArrayList();

        /// <summary>
        /// Raised for every message written while under the per-second limit; CreateServerPort
        /// subscribes TraceLogUpdate here to stream messages to TCP clients.
        /// </summary>
        public event TraceLogHandler OnTraceLogUpdate;
        /// <summary>
        /// Raised only for usr and sys messages, and never throttled.
        /// </summary>
        public event TraceLogHandler OnClientNotificationUpdate;
        /// <summary>
        /// Maps a connection id to its accepted Socket; entries are added in WaitForClient and
        /// removed in KillThread or cleared in ShutdownServer.
        /// </summary>
        Hashtable socketHolder = new Hashtable();
        /// <summary>
        /// Maps a connection id to the thread that serves it; the accept thread is also stored
        /// here, under the id current when it was created, so ShutdownServer aborts it together
        /// with the readers.
        /// </summary>
        Hashtable threadHolder = new Hashtable();
        /// <summary>
        /// Static, so the id sequence is shared by every instance; it counts up to 10000 and then
        /// restarts at 1.
        /// </summary>
        static long connectId = 0;
        /// <summary>
        /// Ends the accept loop once it is next checked and makes CreateLogFile refuse to open a
        /// file.
        /// </summary>
        bool m_fShutdown = false;

        /// <summary>
        /// Connections accepted while this many sockets are registered are closed at once.
        /// </summary>
        private int m_MaxClients = 2;

        private uint m_usBackupIndex = 0;
        /// <summary>
        /// Read from "tracelog.maxfilesize" in Start and cast to uint.
        /// </summary>
        uint m_MaxLogFileSize = DEFAULT_MAXSIZE_LOG_FILE;


        /// <summary>
        /// Created in Start and disposed of by reference in Stop; Stop dereferences it, so Stop
        /// must only follow a Start.
        /// </summary>
        private System.Timers.Timer m_TraceLogCountTimer = null;
        /// <summary>
        /// Set when the throttle first trips within a one-second window, so only one "Dropping log
        /// messages" notice is raised per window; the timer clears it.
        /// </summary>
        private bool m_ClientNotifyDisabled = false;


        /// <summary>
        /// Counts calls to the private Write within the current second; ResetTraceLogCount zeroes
        /// it.
        /// </summary>
        private long m_lTracelogWritesPerSecond = 0;
        public MarketServerTraceLog()
        {
            // Turns the default relative "log" directory into an absolute path based on the
            // process's current directory, so the path stays fixed even if that directory later
            // changes.
            m_strBaseDir = Path.GetFullPath(m_strBaseDir);
        }

        private bool m_WriteToEventLog = true;
        private StreamWriter m_StreamAudit = null;
        /// <summary>
        /// Day of year of the open stats file; the initial 0 never equals DayOfYear (1 to 366), so
        /// the first LogStatistic always opens a file.
        /// </summary>
        private int m_nThisDay = 0;
        private int m_MaxLogFiles = DEFAULT_MAX_LOG_FILES;


        /// <summary>
        /// Marks the instance initialised, takes the log directory from the configuration as given,
        /// optionally loads every option from the parameter set, prepares the Windows event log
        /// source, and starts the one-second throttle timer.
        /// </summary>
        public void Start(MarketServerConfig msConfig, MarketServerCredentials msCredentials, MarketServerParameterSet ps)
        {
            this.m_fInitialsed = true;
            this.m_strBaseDir = msConfig.LogDirectory;

            if (this.InitialiseFromConfiguration)
            {
                // setall becomes the default for every individual debug flag, so
                // "tracelog.setallon" true turns every option on except those whose own key is set
                // to false.
                bool setall = ps.GetParameterAsBool("tracelog.setallon", false);
                this.Options.SetAll(setall);
                this.Options.Locked = ps.GetParameterAsBool("tracelog.locked", false);
                this.Options.DebugAdmin = ps.GetParameterAsBool("tracelog.debugoption.admin", setall);
                this.Options.DebugApplication = ps.GetParameterAsBool("tracelog.debugoption.app", setall);
                this.Options.DebugAPI = ps.GetParameterAsBool("tracelog.debugoption.api", setall);
                this.Options.DebugParser = ps.GetParameterAsBool("tracelog.debugoption.parser", setall);
                this.Options.DebugPermissions = ps.GetParameterAsBool("tracelog.debugoption.permissions", setall);
                this.Options.DebugProtocol = ps.GetParameterAsBool("tracelog.debugoption.protocol", setall);
                this.Options.DebugRawProtocol = ps.GetParameterAsBool("tracelog.debugoption.raw", setall);
                this.Options.DebugPublisher = ps.GetParameterAsBool("tracelog.debugoption.publisher", setall);
                this.Options.DebugSubscriber = ps.GetParameterAsBool("tracelog.debugoption.subscriber", setall);
                this.Options.DebugUpdates = ps.GetParameterAsBool("tracelog.debugoption.updates", setall);
                this.Options.DebugCore = ps.GetParameterAsBool("tracelog.debugoption.core", setall);

                this.EchoToDisk = ps.GetParameterAsBool("tracelog.write", true);
                this.EnableLogging = ps.GetParameterAsBool("tracelog.enable", true);
                this.FlushOnWrite = ps.GetParameterAsBool("tracelog.flush", false);
                this.WriteToEventLog = ps.GetParameterAsBool("eventlog.enable", true);
                this.m_MaxLogFileSize = (uint)ps.GetParameterAsInt("tracelog.maxfilesize", DEFAULT_MAXSIZE_LOG_FILE);
                this.m_MaxLogFiles = ps.GetParameterAsInt("tracelog.maxfiles", DEFAULT_MAX_LOG_FILES);
                this.m_nServerPort = ps.GetParameterAsInt("tracelog.server.port", TRACELOG_SERVER_PORT);

                try
                {
                    // Failures while creating the listener are swallowed, so a port that cannot be
                    // bound leaves file and event logging working.
                    if (this.m_nServerPort != TRACELOG_SERVER_PORT)
                    {
                        // Streaming Connection is setup via Thread
                        this.CreateServerPort();
                    }
                }
                catch (Exception) { }
            }

            if (this.WriteToEventLog)
            {
                string secName = "galsato market server cache";
                string logName = "galsato msc log";
                try
                {
                    this.m_eventLog = new System.Diagnostics.EventLog();

                    // Checking for and registering an event source needs administrative rights;
                    // without them, the catch below takes over.
                    if (!System.Diagnostics.EventLog.SourceExists(secName))
                    {
                        System.Diagnostics.EventLog.CreateEventSource(secName, logName);
                    }

                    this.m_eventLog.Source = secName;
                }
                catch (Exception ex)
                {
                    // Fallback: registers the source under the Application log just long enough to
                    // write two error entries that explain why, then deletes the source again; any
                    // failure here is ignored.
                    try
                    {
                        System.Diagnostics.EventLog.CreateEventSource(secName, "Application");
                        this.m_eventLog.Source = "Application";
                        this.m_eventLog.WriteEntry("The custom event log '" + logName + "' could not be created:" + ex.Message + ". Please run 'CreateMSCCustomEvent' as administrator to enable EventLogging.", System.Diagnostics.EventLogEntryType.Error);
                        this.m_eventLog.WriteEntry("EventLogging is disabled for MSC.", System.Diagnostics.EventLogEntryType.Error);
                        System.Diagnostics.EventLog.DeleteEventSource(secName);
                    }
                    catch (Exception) { }
                    // WriteToTraceLog only writes when the trace stream is already open, which
                    // during Start is normally not yet the case, so it returns false.
                    this.WriteToTraceLog("Exception:" + ex.ToString(), true);

                    // From here on, EventLogWrite writes nothing for the rest of the run.
                    this.WriteToEventLog = false;
                }
            }

            // Elapsed runs on a thread-pool thread every 1000 ms and reopens the throttle window
            // used by the private Write.
            m_TraceLogCountTimer = new System.Timers.Timer();
            m_TraceLogCountTimer.Elapsed += new ElapsedEventHandler(this.ResetTraceLogCount);
            m_TraceLogCountTimer.Interval = 1000.0; // 1sec
            m_TraceLogCountTimer.Start();
        }

        private void ResetTraceLogCount(Object o, ElapsedEventArgs eea)
        {
            this.m_lTracelogWritesPerSecond = 0;
            m_ClientNotifyDisabled = false;
        }

        /// <summary>
        /// Clears the flags first so that concurrent writers bail out before the streams are
        /// closed, then flushes and closes each stream in its own try, so one failing stream does
        /// not keep the others open.
        /// </summary>
        public void Stop()
        {
            this.m_fInitialsed = false;
            this.m_fEchoToDisk = false;
            m_fShutdown = true;
            this.EnableLogging = false;
            m_TraceLogCountTimer.Stop();
            m_TraceLogCountTimer = null;

            if (this.m_StreamTraceLog != null)
            {
                try
                {
                    this.m_StreamTraceLog.Flush();
                    this.m_StreamTraceLog.Close();
                    this.m_StreamTraceLog = null;
                }
                catch (Exception) { }
            }

            if (this.m_StreamStats != null)
            {
                try
                {
                    this.m_StreamStats.Flush();
                    this.m_StreamStats.Close();
                    this.m_StreamStats = null;
                }
                catch (Exception) { }
            }

            if (this.m_StreamProto != null)
            {
                try
                {
                    this.m_StreamProto.Flush();
                    this.m_StreamProto.Close();
                    this.m_StreamProto = null;
                }
                catch (Exception) { }
            }

            if (this.m_StreamRawIn != null)
            {
                try
                {
                    this.m_StreamRawIn.Flush();
                    this.m_StreamRawIn.Close();
                    this.m_StreamRawIn = null;
                }
                catch (Exception) { }
            }

            if (this.m_StreamRawOut != null)
            {
                try
                {
                    this.m_StreamRawOut.Flush();
                    this.m_StreamRawOut.Close();
                    this.m_StreamRawOut = null;
                }
                catch (Exception) { }
            }

            if (this.m_StreamAudit != null)
            {
                try
                {
                    this.m_StreamAudit.Flush();
                    this.m_StreamAudit.Close();
                    this.m_StreamAudit = null;
                }
                catch (Exception) { }
            }

            // Stop our Server port Thread
            if (this.ServerPort != TRACELOG_SERVER_PORT)
            {
                // ServerPort is compared again, so a port changed through the property after Start
                // still decides whether the server is shut down.
                ShutdownServer();
            }
        }

        /// <summary>
        /// Starts a listener on all interfaces at ServerPort and a background accept thread, then
        /// subscribes TraceLogUpdate to MarketServerCore.TraceLog so that messages written there
        /// are forwarded to the connected sockets; it returns false, without subscribing, when the
        /// listener fails.
        /// </summary>
        private bool CreateServerPort()
        {

            MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "Tracelog : Creating TCP Server on Port {0}", this.ServerPort);
            try
            {
                m_TcpListener = new TcpListener(IPAddress.Any, ServerPort);
                m_TcpListener.Start();
                Thread td = new Thread(new ThreadStart(this.WaitForClient));
                td.Name = "MarketServerCore.TraceLog.WaitforClient";
                // Registering the accept thread under the current connectId lets ShutdownServer
                // abort it with the client readers.
                threadHolder.Add(connectId, td);
                td.Start();

            }
            catch (Exception ex)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest, "Tracelog : Error creating TCP Server on Port {0}:{1}", this.m_nServerPort, ex.Message);
                return false;
            }

            MarketServerCore.TraceLog.OnTraceLogUpdate += new TraceLogHandler(TraceLogUpdate);
            MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Highest, "Tracelog : Initialised successfully");

            return true;

        }
        #region TCP Server Logic
        /// <summary>
        /// Blocks in AcceptSocket, so m_fShutdown is only checked after a connection arrives;
        /// ShutdownServer ends the loop by aborting this thread and stopping the listener.
        /// </summary>
        public void WaitForClient()
        {
            while (!this.m_fShutdown)
            {
                Socket sc = m_TcpListener.AcceptSocket();
                // Ids cycle 1 to 10000; for example, after id 10000 the next connection gets 1.
                if (connectId < 10000) Interlocked.Increment(ref connectId);
                else connectId = 1;

                if (socketHolder.Count < m_MaxClients)
                {
                    // Skips ids still held by live connections after wraparound, so a long-lived
                    // client keeps its entry.
                    while (socketHolder.Contains(connectId))
                    {
                        Interlocked.Increment(ref connectId);
                    }
                    socketHolder.Add(connectId, sc);

                    // ReadSocket finds its socket by reading connectId when it starts, which is
                    // the id just registered.
                    Thread td = new Thread(new ThreadStart(this.ReadSocket));
                    td.Name = "MarketServerCore.AdminManager.ReadSocket";
                    threadHolder.Add(connectId, td);
                    td.Start();
                }
                else
                {
                    try
                    {
                        sc.Close();
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Reads from and discards whatever the client sends; the loop exists only to notice a
        /// disconnect (Receive returning 0, or an exception once the socket reports not connected),
        /// after which KillThread removes the connection.
        /// </summary>
        public void ReadSocket()
        {
            long realId = connectId;
            Socket s = (Socket)socketHolder[realId];

            while (true)
            {
                if (s.Connected)
                {
                    // 128-byte buffer; received text is decoded as ASCII and not acted upon.
                    byte[] bytes = new byte[128];
                    try
                    {
                        if (!s.Connected)
                        {
                            break;
                        }
                        int k = s.Receive(bytes, bytes.Length, SocketFlags.None);
                        if (k > 0)
                        {

                            string recieved = null;
                            recieved = Encoding.ASCII.GetString(bytes, 0, k);
                            if (recieved.Length > 0)
                            {
                            }
                        }
                        else
                        {
                            // remote client closed connection
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        if (!s.Connected)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }
            // KillThread aborts the thread registered under realId, which is this thread, so
            // nothing placed after this call runs.
            KillThread(realId);

        }



        /// <summary>
        /// Formats a message as "long-time type | message" followed by "\n\r", encodes it as ASCII
        /// (non-ASCII characters become '?'), and sends it to every registered socket; it holds the
        /// same lock as KillThread and ShutdownServer, so entries are not removed during the
        /// enumeration.
        /// </summary>
        public void TraceLogUpdate(Object theTraceLog, TraceLogUpdateEventArgs tl)
        {
            String SendingString = tl.TraceLogMsg.Timestamp.ToLongTimeString() + " " + tl.TraceLogMsg.LogType.ToString() + " | " + tl.TraceLogMsg.Message + "\n\r";
            byte[] SendingBuffer = Encoding.ASCII.GetBytes(SendingString);
            lock (threadHolder)
            {
                foreach (long key in threadHolder.Keys)
                {
                    Thread td = (Thread)threadHolder[key];
                    Socket s = (Socket)socketHolder[key];
                    // The accept thread's id can have no socket, so null entries are skipped.
                    if (s != null)
                    {
                        s.Send(SendingBuffer);

                    }

                }
            }
        }


        /// <summary>
        /// Removes the socket and thread entries for one connection under the shared lock, then
        /// aborts that connection's thread.
        /// </summary>
        private void KillThread(long realId)
        {
            lock (threadHolder)
            {
                socketHolder.Remove(realId);
                Thread td = (Thread)threadHolder[realId];
                if (td != null)
                {
                    threadHolder.Remove(realId);
                    td.Abort();
                }


            }
        }
        /// <summary>
        /// Aborts every registered thread and shuts down both directions of every socket, then
        /// stops the listener, empties both tables and sets m_fShutdown; it returns true in every
        /// case.
        /// </summary>
        public bool ShutdownServer()
        {

            lock (threadHolder)
            {
                foreach (long key in threadHolder.Keys)
                {
                    Thread td = (Thread)threadHolder[key];
                    Socket s = (Socket)socketHolder[key];
                    if (td != null)
                        td.Abort();
                    if (s != null)
                        s.Shutdown(SocketShutdown.Both);


                }
            }
            if (m_TcpListener != null)
            {
                m_TcpListener.Stop();
                threadHolder.Clear();
                socketHolder.Clear();
            }
            m_fShutdown = true;


            return true;
        }
        #endregion
        /// <summary>
        /// tracelog port number - 0 = don't use - otherwise open a tracelog port
        /// </summary>
        public int ServerPort
        {
            get { return this.m_nServerPort; }
            set { this.m_nServerPort = value; }
        }


        /// <summary>
        /// Base name of the current trace file inside the root directory; rotated backups are named
        /// "&lt;name&gt;.NNN.log".
        /// </summary>
        public string FileName
        {
            get { return this.m_strTraceLogFile; }

            set { this.m_strTraceLogFile = value; }
        }

        public string RootDirectory
        {
            get { return this.m_strBaseDir; }

            set
            {
                // Normalised to an absolute path, unlike the LogDirectory value that Start assigns
                // directly.
                string strRootDir = Path.GetFullPath(value);
                this.m_strBaseDir = strRootDir;
            }
        }

        /// <summary>
        /// Flushes only the trace file stream; the protocol, raw, stats and audit writers are
        /// flushed by their own writes or by Stop.
        /// </summary>
        public void Flush()
        {
            if (!this.m_fInitialsed)
            {
                // do nothing - we have not been initialised
                return;
            }

            if (this.m_StreamTraceLog != null)
            {
                try
                {
                    this.m_StreamTraceLog.Flush();
                }
                catch (Exception) { }
            }
        }

        public bool EchoToDisk
        {
            get { return this.m_fEchoToDisk; }

            set { this.m_fEchoToDisk = value; }
        }

        public bool FlushOnWrite
        {
            get { return this.m_fFlushOnWrite; }

            // Enabling flushes the trace stream at once; after that, the protocol, stats and raw
            // writers flush after every write, while WriteToTraceLog always flushes.
            set
            {
                this.m_fFlushOnWrite = value;

                if (this.m_fFlushOnWrite)
                {
                    this.Flush();
                }
            }
        }

        public bool Initialised
        {
            get { return this.m_fInitialsed; }
        }

        private int OldestTracelogFile()
        {
            int backupIndex = 0;
            DateTime oldestFileDate = DateTime.MinValue;

            string strFileName = this.m_strBaseDir + Path.DirectorySeparatorChar + this.m_strTraceLogFile;

            for (int k = 0; k < this.m_MaxLogFiles; k++)
            {
                string strTracelogBackup = String.Format("{0}.{1:000}.log", strFileName, k);

                try
                {
                    if (File.Exists(strTracelogBackup))
                    {
                        DateTime backupDate = File.GetCreationTime(strTracelogBackup);

                        if (oldestFileDate == DateTime.MinValue)
                        {
                            oldestFileDate = backupDate;
                            backupIndex = k;
                        }
                        else
                        {
                            if (backupDate < oldestFileDate)
                            {
                                oldestFileDate = backupDate;
                                backupIndex = k;
                            }
                        }
                    }
                    else
                    {
                        return k;
                    }
                }
                catch (Exception) { }
            }

            return backupIndex;

        }

        /// <summary>
        /// Closes any open trace writer, moves an existing trace file into the slot picked by
        /// OldestTracelogFile (deleting what was there), and opens a fresh, truncated file. It
        /// returns false when not initialised, after shutdown, or on an IO error, and true without
        /// opening anything while echo to disk is off.
        /// </summary>
        private bool CreateLogFile()
        {
            string strFileName = this.m_strBaseDir + Path.DirectorySeparatorChar + this.m_strTraceLogFile;

            if (!this.m_fInitialsed)
            {
                // do nothing - we have not been initialised
                return false;
            }

            if (this.m_fShutdown)
            {
                return false;
            }

            if (this.m_fEchoToDisk)
            {

                if (this.m_StreamTraceLog != null)
                {
                    // close the previous log file
                    this.m_StreamTraceLog.Close();
                    this.m_StreamTraceLog = null;


                }

                try
                {
                    if (File.Exists(strFileName))
                    {
                        this.m_usBackupIndex = (uint)OldestTracelogFile();

                        string strBackup = String.Format("{0}.{1:000}.log", strFileName, this.m_usBackupIndex);

                        if (File.Exists(strBackup))
                        {
                            File.Delete(strBackup);
                        }
                        File.Move(strFileName, strBackup);

                        this.m_usBackupIndex = (this.m_usBackupIndex + 1) % DEFAULT_MAX_LOG_FILES;
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                try
                {
                    // Now create new File and StreamWriter for the tracelog
                    this.m_StreamTraceLog = new StreamWriter(strFileName, false);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        private bool CreateStatsFile()
        {
            // The date is built from unpadded numbers, giving names like "stats.D-M-YYYY.log"; the
            // same pattern is rebuilt in the cleanup loop, so the two must stay in step.
            string strDate = (DateTime.Now.Day).ToString() + "-" + (DateTime.Now.Month).ToString() + "-" + (DateTime.Now.Year).ToString();
            string strFileName = this.m_strBaseDir + Path.DirectorySeparatorChar + "stats." + strDate + ".log";


            if (!this.m_fInitialsed)
            {
                // do nothing - we have not been initialised
                return false;
            }

            // Checked before any file work, so disabled statistics neither open a file nor prune
            // old ones.
            if (!EnableStatistics)
            {
                // do nothing if statistics are disabled.
                return false;
            }

            if (this.m_fEchoToDisk)
            {
                if (this.m_StreamStats != null)
                {
                    try
                    {
                        this.m_StreamStats.Close();
                    }
                    catch (Exception) { }
                    this.m_StreamStats = null;
                }

                try
                {
                    // Now create new File and StreamWriter for the stats log
                    this.m_StreamStats = new StreamWriter(strFileName, true);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // Remove stats files from 7 to 29 days ago
            for (int i = 7; i < 30; i++)
            {
                DateTime date = DateTime.Now - new TimeSpan(i, 0, 0, 0);
                string strFile = date.Day.ToString() + "-" + date.Month.ToString() + "-" + date.Year.ToString();
                strFileName = this.m_strBaseDir + Path.DirectorySeparatorChar + "stats." + strFile + ".log";
                try
                {
                    File.Delete(strFileName);
                }
                catch (Exception)
                {

                }
            }

            return true;
        }

        /// <summary>
        /// Keeps the previous protocol dump as "ProtocolDump.log.last", replacing any older copy,
        /// and opens a new, empty "ProtocolDump.log"; LogProtocol calls it lazily when no writer is
        /// open.
        /// </summary>
        private bool CreateProtocolFile()
        {
            string strFileName = this.m_strBaseDir + Path.DirectorySeparatorChar + "ProtocolDump.log";

            if (!this.m_fInitialsed)
            {
                // do nothing - we have not been initialised
                return false;
            }

            if (this.m_fEchoToDisk)
            {

                if (this.m_StreamProto != null)
                {
                    this.m_StreamProto.Close();

                    this.m_StreamProto = null;
                }

                try
                {
                    if (File.Exists(strFileName))
                    {
                        // If there is a previous dump keep it
                        if (File.Exists(strFileName + TRACELOG_LAST_EXT))
                        {
                            File.Delete(strFileName + TRACELOG_LAST_EXT);
                        }
                        File.Move(strFileName, strFileName + TRACELOG_LAST_EXT);
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                try
                {
                    // Now create new File and StreamWriter for the protocol dump
                    this.m_StreamProto = new StreamWriter(strFileName, false);

                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same one-generation scheme as CreateProtocolFile for the received-bytes hex dump.
        /// </summary>
        private bool CreateRawInFile()
        {
            string strFileName = this.m_strBaseDir + Path.DirectorySeparatorChar + "Protocol.raw.in.bin";

            if (!this.m_fInitialsed)
            {
                // do nothing - we have not been initialised
                return false;
            }

            if (this.m_fEchoToDisk)
            {

                if (this.m_StreamRawIn != null)
                {
                    this.m_StreamRawIn.Close();

                    this.m_StreamRawIn = null;
                }

                try
                {
                    if (File.Exists(strFileName))
                    {
                        // If there is a previous dump keep it
                        if (File.Exists(strFileName + TRACELOG_LAST_EXT))
                        {
                            File.Delete(strFileName + TRACELOG_LAST_EXT);
                        }
                        File.Move(strFileName, strFileName + TRACELOG_LAST_EXT);
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                try
                {
                    // Now create new File and StreamWriter for the raw in dump
                    this.m_StreamRawIn = new StreamWriter(strFileName, false);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same one-generation scheme as CreateProtocolFile for the sent-bytes hex dump.
        /// </summary>
        private bool CreateRawOutFile()
        {
            string strFileName = this.m_strBaseDir + Path.DirectorySeparatorChar + "Protocol.raw.out.bin";

            if (!this.m_fInitialsed)
            {
                // do nothing - we have not been initialised
                return false;
            }

            if (this.m_fEchoToDisk)
            {

                if (this.m_StreamRawOut != null)
                {
                    this.m_StreamRawOut.Close();

                    this.m_StreamRawOut = null;
                }

                try
                {
                    if (File.Exists(strFileName))
                    {
                        // If there is a previous dump keep it
                        if (File.Exists(strFileName + TRACELOG_LAST_EXT))
                        {
                            File.Delete(strFileName + TRACELOG_LAST_EXT);
                        }
                        File.Move(strFileName, strFileName + TRACELOG_LAST_EXT);
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                try
                {
                    // Now create new File and StreamWriter for the raw out dump
                    this.m_StreamRawOut = new StreamWriter(strFileName, false);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        public bool WriteToEventLog
        {
            get { return this.m_WriteToEventLog; }
            set { this.m_WriteToEventLog = value; }
        }

        private EventLog m_eventLog;
        /// <summary>
        /// Writes a timestamped entry to the event log only while WriteToEventLog is true; ftl and
        /// err become Error, wrn becomes Warning, and every other type becomes Information. Format
        /// errors and event log failures are all swallowed.
        /// </summary>
        public void EventLogWrite(enumTraceLogType logType, string strFormat, params object[] list)
        {
            try
            {
                if (this.WriteToEventLog)
                {
                    string strMessage = (string.Format(strFormat, list));
                    string eventLogMessage = TimeServer.TimeStamp + " " + strMessage;
                    System.Diagnostics.EventLogEntryType type;
                    switch (logType)
                    {
                        case enumTraceLogType.ftl:
                        case enumTraceLogType.err:
                            type = System.Diagnostics.EventLogEntryType.Error;
                            break;
                        case enumTraceLogType.wrn:
                            type = System.Diagnostics.EventLogEntryType.Warning;
                            break;
                        default:
                            type = System.Diagnostics.EventLogEntryType.Information;
                            break;
                    }
                    this.m_eventLog.WriteEntry(eventLogMessage, type);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the timestamped message in the system cache even when logging is disabled or
        /// Start has not run, then sends it through Write as a sys message at Highest level, which
        /// also raises OnClientNotificationUpdate.
        /// </summary>
        public void SystemWrite(enumTraceLogComponent logComp, string strFormat, params object[] list)
        {
            string strMessage = (string.Format(strFormat, list));
            string sysMessage = TimeServer.TimeStamp + " " + strMessage;

            // drop the actual message into the system cache
            try
            {
                this.UpdateSystemMessageCache(sysMessage);
            }
            catch (Exception) { }

            if (this.EnableLogging)
            {
                if (this.m_fInitialsed)
                {
                    // ensure that no recursion in logging takes place
                    lock (this)
                    {
                        this.Write(logComp, enumTraceLogType.sys, enumTraceLogLevel.Highest, strMessage);
                    }
                }
            }
        }
        public void Debug(string strMessage)
        {
            // Calls inside this class that pass a plain message bind to the private string
            // overload (C# prefers a candidate applicable without params expansion), so the text
            // is not run through string.Format.
            this.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, strMessage);
        }
        public void Info(string strMessage)
        {
            this.Write(enumTraceLogComponent.Core, enumTraceLogType.inf, enumTraceLogLevel.Medium, strMessage);
        }
        public void Warn(string strMessage)
        {
            this.Write(enumTraceLogComponent.Core, enumTraceLogType.wrn, enumTraceLogLevel.Medium, strMessage);
        }

        /// <summary>
        /// When an exception is given, a second err entry holds its message immediately followed by
        /// its stack trace, with no separator between them.
        /// </summary>
        public void Error(string strMessage, Exception ex = null)
        {
            this.Write(enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Medium, strMessage);
            if (ex != null)
                this.Write(enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Medium, ex.Message + ex.StackTrace);
        }

        /// <summary>
        /// Public entry point: formats the message inside a try, so a malformed format string or a
        /// failure anywhere downstream is swallowed, then passes the result to the private
        /// overload.
        /// </summary>
        public void Write(enumTraceLogComponent logComp, enumTraceLogType logType, enumTraceLogLevel logLevel, string strFormat, params object[] list)
        {
            // bail early if we can
            if (!this.EnableLogging)
            {
                return;
            }

            if (!this.m_fInitialsed)
            {
                return;
            }

            try
            {
                // ensure that no recursion in logging takes place
                lock (this)
                {
                    string strMessage = (string.Format(strFormat, list));
                    this.Write(logComp, logType, logLevel, strMessage);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Core write path. It counts the call, stores "timestamp+type | message" in the tracelog
        /// ring, raises OnTraceLogUpdate subject to the per-second limit, raises
        /// OnClientNotificationUpdate for usr and sys messages, and finally hands the text to the
        /// logger, rotating the trace file when it grows too large.
        /// </summary>
        private void Write(enumTraceLogComponent logComp, enumTraceLogType logType, enumTraceLogLevel logLevel, string strMessage)
        {
            // increment counter for Tracelog writes per second
            m_lTracelogWritesPerSecond++;

            // bail early if we can
            if (!this.EnableLogging)
            {
                return;
            }

            if (!this.m_fInitialsed)
            {
                return;
            }

            try
            {
                // ensure that no recursion in logging takes place
                lock (this)
                {
                    DateTime dtNow = TimeServer.TimeNow;

                    string logMessage = TimeServer.TimeStamp + logType.ToString() + " | " + strMessage;

                    // drop the actual message into the message cache
                    this.UpdateTracelogCache(logMessage);

                    // If Clients are receiving a lot of updates then
                    // we start dropping tracelog messages to save bandwidth.

                    if (this.OnTraceLogUpdate != null)
                    {
                        // Drop messages?
                        if (m_lTracelogWritesPerSecond > 200)
                        {
                            if (!m_ClientNotifyDisabled)
                            {
                                m_ClientNotifyDisabled = true;

                                MarketServerTraceLogMsg tracelogMsg1 = new MarketServerTraceLogMsg(dtNow, logComp, logType,
                                                                                        logLevel, "Dropping log messages...check file...");
                                TraceLogUpdateEventArgs tracelogEvent1 = new TraceLogUpdateEventArgs(tracelogMsg1);
                                try
                                {
                                    this.OnTraceLogUpdate.Invoke(this, tracelogEvent1);
                                }
                                catch (Exception) { }
                            }
                        }
                        else
                        {
                            MarketServerTraceLogMsg tracelogMsg = new MarketServerTraceLogMsg(dtNow, logComp, logType,
                                                                                   logLevel, strMessage);
                            TraceLogUpdateEventArgs tracelogEvent = new TraceLogUpdateEventArgs(tracelogMsg);
                            try
                            {
                                this.OnTraceLogUpdate.Invoke(this, tracelogEvent);



                            }
                            catch (Exception) { }
                        }
                    }
                    if ((logType == enumTraceLogType.usr) || (logType == enumTraceLogType.sys))
                    {
                        if (this.OnClientNotificationUpdate != null)
                        {
                            MarketServerTraceLogMsg tracelogMsg = new MarketServerTraceLogMsg(dtNow, logComp, logType,
                                                                                   logLevel, strMessage);
                            TraceLogUpdateEventArgs tracelogEvent = new TraceLogUpdateEventArgs(tracelogMsg);
                            try
                            {

                                this.OnClientNotificationUpdate.Invoke(this, tracelogEvent);

                            }
                            catch (Exception) { }
                        }
                    }
                    try
                    {
                        // If we have not been initialised yet - don't do anything
                        // This ensures that the system can boot up BEFORE we use
                        // the parameter set to find configured items - like
                        // how much we are allowed to log
                        if (!this.m_fInitialsed)
                        {
                            return;
                        }


                        // create the log file?
                        if (this.m_StreamTraceLog == null)
                        {
                            // The trace file is opened lazily on the first write; if that fails,
                            // the field stays null and every later write tries again.
                            this.CreateLogFile();
                        }

                        // write to trace log?
                        if ((this.m_StreamTraceLog != null) & this.m_fEchoToDisk)
                        {
                            string logFileMessage = TimeServer.TimeStamp + " | " + logType.ToString() + " " + strMessage;

                            try
                            {
                                // Maps dbg to Debug; inf, sys and cfg to Info; wrn to Warn; err to
                                // Error; any other type goes to Info with the type appended in
                                // brackets.
                                switch (logType)
                                {
                                    case enumTraceLogType.dbg: log.Debug(strMessage, Component.None); break;
                                    case enumTraceLogType.inf: log.Info(strMessage, Component.None); break;
                                    case enumTraceLogType.sys: log.Info(strMessage, Component.None); break;
                                    case enumTraceLogType.cfg: log.Info(strMessage, Component.None); break;
                                    case enumTraceLogType.wrn: log.Warn(strMessage, Component.None); break;
                                    case enumTraceLogType.err: log.Error(strMessage, null, Component.None); break;
                                    default: log.Info(strMessage + " [" + logType.ToString() + "]", Component.None); break;
                                }

                                // check file size every MAX_SYSTEMLOG_MESSAGE_SIZE messages
                                if ((this.m_usWriteCount % MAX_SYSTEMLOG_MESSAGE_SIZE) == 0)
                                {
                                    if (this.m_StreamTraceLog.BaseStream.Length > this.m_usMaxTraceLogFileLen)
                                    {
                                        // close and reopen the tracelog file
                                        this.CreateLogFile();
                                    }
                                }
                                this.m_usWriteCount++;
                            }
                            catch
                            {
                                // Any failure drops the writer reference, so the next write goes
                                // back through CreateLogFile, which rotates the file that was in
                                // use.
                                this.m_StreamTraceLog = null;
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Appends "timestamp " and the statistic line to the stats file for the current day,
        /// opening a new file whenever the day of year changes, and reopens the file when it has
        /// grown past the size threshold.
        /// </summary>
        public void LogStatistic(string strStatistic)
        {
            if (!this.m_fInitialsed)
            {
                // do nothing if we have not been initialised
                return;
            }

            if (!this.EnableLogging)
            {
                return;
            }

            if (!EnableStatistics)
            {
                // do nothing if statistics are disabled.
                return;
            }

            if (this.m_nThisDay != DateTime.Now.DayOfYear)
            {
                this.m_nThisDay = DateTime.Now.DayOfYear;
                this.CreateStatsFile();
            }
            // write to stats log?
            if ((this.m_StreamStats != null) & this.m_fEchoToDisk)
            {
                string strStatisticHeader = TimeServer.TimeStamp + " ";
                try
                {
                    this.WriteToStats(strStatisticHeader, false);
                    this.WriteToStats(strStatistic, true);

                    // check file size every MAX_SYSTEMLOG_MESSAGE_SIZE messages
                    if ((this.m_usWriteCount % MAX_SYSTEMLOG_MESSAGE_SIZE) == 0)
                    {
                        if (this.m_StreamStats.BaseStream.Length > this.m_usMaxTraceLogFileLen)
                        {
                            // close and reopen the stats file
                            this.CreateStatsFile();
                        }
                    }
                    this.m_usWriteCount++;
                }
                catch (Exception)
                {
                    // A failed write drops the writer; it is only reopened when the day of year
                    // next changes.
                    this.m_StreamStats = null;
                }
            }
        }

        /// <summary>
        /// Dumps one MarketTalk message to ProtocolDump.log: a direction line naming the peer
        /// component, the header dump, ByteString of the full serialized message, and two carriage
        /// returns. When DebugProtocol is off, the dump file is closed on the next call instead.
        /// </summary>
        public void LogProtocol(string strComponent, bool fReceived, MarketTalk mt)
        {
            if (!this.m_fInitialsed)
            {
                // do nothing if we have not been initialised
                return;
            }

            if (!this.EnableLogging)
            {
                return;
            }

            if (mt == null)
            {
                return;
            }

            if (!this.Options.DebugProtocol)
            {
                if (this.m_StreamProto != null)
                {
                    this.m_StreamProto.Flush();
                    this.m_StreamProto.Close();
                    this.m_StreamProto = null;
                }

                return;
            }

            // ensure that no recursion in logging takes place
            lock (this)
            {

                string strLogFileMessage;
                string strLogTime = TimeServer.TimeStamp;
                string strCommand = "MESSAGE:UNKNOWN";

                // Message types not listed below keep the label "MESSAGE:UNKNOWN".
                switch (mt.MessageType)
                {
                    case MTProtocol.VMT_MSG_LOGON_REQUEST: strCommand = "VMT_MSG_LOGON_REQUEST"; break;
                    case MTProtocol.VMT_MSG_LOGOFF_REQUEST: strCommand = "VMT_MSG_LOGOFF_REQUEST"; break;
                    case MTProtocol.VMT_MSG_DATA_REQUEST: strCommand = "VMT_MSG_DATA_REQUEST"; break;
                    case MTProtocol.VMT_MSG_RELEASE_REQUEST: strCommand = "VMT_MSG_RELEASE_REQUEST"; break;
                    case MTProtocol.VMT_MSG_HEARTBEAT_REQUEST: strCommand = "VMT_MSG_HEARTBEAT_REQUEST"; break;
                    case MTProtocol.VMT_MSG_CONTRIB_REQUEST: strCommand = "VMT_MSG_CONTRIB_REQUEST"; break;

                    case MTProtocol.VMT_MSG_LOGON_RESPONSE: strCommand = "VMT_MSG_LOGON_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_LOGOFF_RESPONSE: strCommand = "VMT_MSG_LOGOFF_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_DATA_RESPONSE: strCommand = "VMT_MSG_DATA_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_DATA_STATUS_RESPONSE: strCommand = "VMT_MSG_DATA_STATUS_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_RELEASE_RESPONSE: strCommand = "VMT_MSG_RELEASE_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_HEARTBEAT_RESPONSE: strCommand = "VMT_MSG_HEARTBEAT_RESPONSE"; break;

                    case MTProtocol.VMT_MSG_SERVICE_STATUS: strCommand = "VMT_MSG_SERVICE_STATUS"; break;
                    case MTProtocol.VMT_MSG_REJECT: strCommand = "VMT_MSG_REJECT"; break;
                    case MTProtocol.VMT_MSG_BROADCAST: strCommand = "VMT_MSG_BROADCAST"; break;
                }

                if (fReceived)
                {
                    strLogFileMessage = strLogTime + " <-- Received " + strCommand + " from [" + strComponent + "]\r";
                }
                else
                {
                    strLogFileMessage = strLogTime + " --> Sent " + strCommand + " to [" + strComponent + "]\r";
                }

                // DumpHeader and ByteString run even when no file can be opened; the result is
                // simply discarded below.
                strLogFileMessage += this.DumpHeader(mt);
                strLogFileMessage += this.ByteString(mt.AsBytes());
                strLogFileMessage += "\r\r";


                if (this.m_StreamProto == null)
                {
                    this.CreateProtocolFile();
                }

                // write to protocol log?
                if ((this.m_StreamProto != null) & this.m_fEchoToDisk)
                {
                    try
                    {
                        this.WriteToProtocol(strLogFileMessage, true);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Wraps the header and body into a MarketTalk only to serialize it with AsBytes for the
        /// byte overload.
        /// </summary>
        public void LogRawProtocol(string strComponent, bool fReceived, MarketTalkHeader _mth, MarketTalkBody _mtb)
        {
            MarketTalk mt = new MarketTalk();
            mt.Header = _mth;
            mt.Body = _mtb;
            LogRawProtocol(strComponent, fReceived, mt.AsBytes());
        }
        /// <summary>
        /// Writes a 64-bytes-per-line hex dump of the data to the received or the sent file.
        /// Turning DebugRawProtocol off closes both files on the next call; turning it on reopens
        /// them, each with one previous generation kept.
        /// </summary>
        public void LogRawProtocol(string strComponent, bool fReceived, byte[] data)
        {
            if (!this.m_fInitialsed)
            {
                // do nothing if we have not been initialised
                return;
            }

            if (!this.EnableLogging)
            {
                return;
            }


            // ensure that no recursion in logging takes place
            lock (this)
            {
                if (!this.Options.DebugRawProtocol)
                {
                    if (this.m_StreamRawIn != null)
                    {
                        this.m_StreamRawIn.Flush();
                        this.m_StreamRawIn.Close();
                        this.m_StreamRawIn = null;
                    }

                    if (this.m_StreamRawOut != null)
                    {
                        this.m_StreamRawOut.Flush();
                        this.m_StreamRawOut.Close();
                        this.m_StreamRawOut = null;
                    }

                    return;
                }

                // Both files are opened as soon as either direction is logged, so each is rotated
                // on first use.
                if (this.m_StreamRawIn == null)
                {
                    this.CreateRawInFile();
                }

                if (this.m_StreamRawOut == null)
                {
                    this.CreateRawOutFile();
                }




                if (fReceived)
                {
                    // write to raw in dump?
                    if ((this.m_StreamRawIn != null) & this.m_fEchoToDisk)
                    {
                        try
                        {
                            this.m_StreamRawIn.WriteLine(TimeServer.TimeLong + " <-- Received bytes from [" + strComponent + "]\r");
                            // WriteLine after HexDump, whose lines already end in NewLine, leaves
                            // a blank line after each received dump; the sent side uses Write and
                            // leaves none.
                            this.m_StreamRawIn.WriteLine(MarketServerTraceLog.HexDump(data, 64));

                            if (this.m_fFlushOnWrite)
                            {
                                this.m_StreamRawIn.Flush();
                            }
                        }
                        catch (Exception) { }
                    }
                }
                else
                {
                    // write to raw out dump?
                    if ((this.m_StreamRawOut != null) & this.m_fEchoToDisk)
                    {
                        try
                        {
                            this.m_StreamRawOut.WriteLine(TimeServer.TimeLong + " --> Sent bytes to [" + strComponent + "]\r");
                            this.m_StreamRawOut.Write(MarketServerTraceLog.HexDump(data, 64));
                            if (this.m_fFlushOnWrite)
                            {
                                this.m_StreamRawOut.Flush();
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Writes straight to the trace stream under its own lock and always flushes; it returns
        /// false, writing nothing, while no trace file is open.
        /// </summary>
        private bool WriteToTraceLog(string strMessage, bool fWriteLine)
        {
            if (this.m_StreamTraceLog == null)
            {
                return false;
            }

            lock (this.m_lockTraceLog)
            {
                if (fWriteLine)
                {
                    this.m_StreamTraceLog.WriteLine(strMessage);
                    this.m_StreamTraceLog.Flush();
                }
                else
                {
                    this.m_StreamTraceLog.Write(strMessage);
                    this.m_StreamTraceLog.Flush();
                }
            }

            return true;
        }

        /// <summary>
        /// The flush happens outside m_lockProtocol, controlled by FlushOnWrite.
        /// </summary>
        private bool WriteToProtocol(string strMessage, bool fWriteLine)
        {
            if (this.m_StreamProto == null)
            {
                return false;
            }

            lock (this.m_lockProtocol)
            {
                if (fWriteLine)
                {
                    this.m_StreamProto.WriteLine(strMessage);
                }
                else
                {
                    this.m_StreamProto.Write(strMessage);
                }
            }
            if (this.m_fFlushOnWrite)
            {
                this.m_StreamProto.Flush();
            }

            return true;
        }
        private bool WriteToStats(string strMessage, bool fWriteLine)
        {
            if (this.m_StreamStats == null)
            {
                return false;
            }

            lock (this.m_lockStats)
            {
                if (fWriteLine)
                {
                    this.m_StreamStats.WriteLine(strMessage);
                }
                else
                {
                    this.m_StreamStats.Write(strMessage);
                }
            }
            if (this.m_fFlushOnWrite)
            {
                this.m_StreamStats.Flush();
            }

            return true;
        }

        /// <summary>
        /// Appends "date time action parameters" to audit.log in the root directory, opening the
        /// file lazily in append mode. While logging is disabled or the instance is not
        /// initialised, it closes the writer and returns false. Entries are not flushed here; they
        /// reach disk when the buffer fills or the writer is closed.
        /// </summary>
        public bool CreateAuditEntry(enumAuditAction action, string strParameters)
        {
            if ((!this.EnableLogging) || (!this.m_fInitialsed))
            {
                if (this.m_StreamAudit != null)
                {
                    this.m_StreamAudit.Close();
                    this.m_StreamAudit = null;
                }
                return false;
            }

            if (this.m_StreamAudit == null)
            {
                try
                {
                    this.m_StreamAudit = new StreamWriter(this.m_strBaseDir + Path.DirectorySeparatorChar + "audit.log", true);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            this.m_StreamAudit.WriteLine(
                TimeServer.DateShort + " " +
                TimeServer.TimeLong + " " +
                action.ToString() + " " +
                strParameters);

            return true;
        }

        /// <summary>
        /// Renders bytes as rows of offset, hex and printable columns. For 16 bytes per line: the
        /// hex column starts at 11, the character column at 11 + 48 + 1 + 2 = 62, and each row is
        /// 62 + 16 + 2 = 80 characters with a two-character NewLine. LogRawProtocol passes 64,
        /// giving 212 + 64 + 2 = 278. A null array yields "&lt;null&gt;".
        /// </summary>
        public static string HexDump(byte[] bytes, int bytesPerLine = 16)
        {
            if (bytes == null) return "<null>";
            int bytesLength = bytes.Length;

            char[] HexChars = "0123456789ABCDEF".ToCharArray();

            int firstHexColumn =
                  8                   // 8 characters for the address
                + 3;                  // 3 spaces

            int firstCharColumn = firstHexColumn
                + bytesPerLine * 3       // - 2 digit for the hexadecimal value and 1 space
                + (bytesPerLine - 1) / 8 // - 1 extra space every 8 characters from the 9th
                + 2;                  // 2 spaces 

            int lineLength = firstCharColumn
                + bytesPerLine           // - characters to show the ascii value
                + Environment.NewLine.Length; // Carriage return and line feed (should normally be 2)

            // One row template, filled with spaces and ending in NewLine, is reused for every row;
            // its length equals lineLength only when NewLine is two characters, such as "\r\n".
            char[] line = (new String(' ', lineLength - 2) + Environment.NewLine).ToCharArray();
            // Ceiling division: 100 bytes at 16 per line gives (100 + 15) / 16 = 7 rows for the
            // initial capacity.
            int expectedLines = (bytesLength + bytesPerLine - 1) / bytesPerLine;


            StringBuilder result = new StringBuilder(expectedLines * lineLength);

            for (int i = 0; i < bytesLength; i += bytesPerLine)
            {
                // Writes the row's byte offset as eight hex digits, most significant first; for
                // example, i = 64 gives "00000040".
                line[0] = HexChars[(i >> 28) & 0xF];
                line[1] = HexChars[(i >> 24) & 0xF];
                line[2] = HexChars[(i >> 20) & 0xF];
                line[3] = HexChars[(i >> 16) & 0xF];
                line[4] = HexChars[(i >> 12) & 0xF];
                line[5] = HexChars[(i >> 8) & 0xF];
                line[6] = HexChars[(i >> 4) & 0xF];
                line[7] = HexChars[(i >> 0) & 0xF];

                int hexColumn = firstHexColumn;
                int charColumn = firstCharColumn;

                for (int j = 0; j < bytesPerLine; j++)
                {
                    // Adds one extra space before each group of eight bytes; at 16 per line, the
                    // hex for byte 8 of a row starts at column 11 + 24 + 1 = 36.
                    if (j > 0 && (j & 7) == 0) hexColumn++;
                    // The template still holds the previous row's characters, so the unused cells
                    // of a short final row must be blanked explicitly.
                    if (i + j >= bytesLength)
                    {
                        line[hexColumn] = ' ';
                        line[hexColumn + 1] = ' ';
                        line[charColumn] = ' ';
                    }
                    else
                    {
                        byte b = bytes[i + j];
                        line[hexColumn] = HexChars[(b >> 4) & 0xF];
                        line[hexColumn + 1] = HexChars[b & 0xF];
                        // Bytes below 32 show as a middle dot; bytes from 128 up are cast directly
                        // to the char of the same code.
                        line[charColumn] = (b < 32 ? '·' : (char)b);
                    }
                    hexColumn += 3;
                    charColumn++;
                }
                result.Append(line);
            }

            return result.ToString();
        }

        /// <summary>
        /// Concatenates the dump of every FastFieldDataSet in body.m_listBody, each one labelled
        /// "FieldDataSet--".
        /// </summary>
        public string DumpFields(string strMessage, MarketTalkBody body)
        {
            StringBuilder sb = new StringBuilder();

            foreach (FastFieldDataSet ffds in body.m_listBody)
            {
                sb.Append(DumpFields("FieldDataSet--", ffds));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Wraps the header's own Dump text between start and end markers, with "\r" as the line
        /// ending.
        /// </summary>
        public string DumpHeader(MarketTalkHeader mtHeader)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("--Start Of Header\r");

            sb.Append(mtHeader.Dump());


            sb.Append("--End Of Header\r");

            return sb.ToString();
        }

        public string DumpHeader(MarketTalk mt)
        {
            return (this.DumpHeader(mt.Header));
        }

        public string DumpBody(MarketTalk mt)
        {
            return (this.DumpBody(mt.Body));
        }

        /// <summary>
        /// A null body still produces the start and end markers with nothing between them.
        /// </summary>
        public string DumpBody(MarketTalkBody mtBody)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("--Start Of Body\r");

            if (mtBody != null)
                foreach (FastFieldDataSet ffds in mtBody.m_listBody)
                {
                    sb.Append(DumpFields("FieldDataSet--", ffds));
                }

            sb.Append("--End Of Body\r");

            return sb.ToString();
        }

        /// <summary>
        /// A null set yields a single "fieldcount 0" line. Otherwise it writes the permission (or
        /// "null"), then each field as "name value" through the iterator, with no separator between
        /// fields, then the end marker carrying strMessage.
        /// </summary>
        public string DumpFields(string strMessage, FastFieldDataSet fds)
        {
            StringBuilder sb = new StringBuilder();
            string strFieldName = "";
            string strValue = "";

            if (fds == null)
            {
                return ("\n" + strMessage + " fieldcount 0\r");
            }
            else
            {
                sb.AppendFormat("\r[FieldSet] : perm {0}\r", fds.Permission == null ? "null" : fds.Permission.AsString());

                ArrayList alFields = new ArrayList();

                // create our basic list
                FieldDataSetIterator fdsi = default(FieldDataSetIterator);

                fdsi.SetFieldDataSet(fds);

                fdsi.SetFirstField();
                while (fdsi.GetNextField(ref strFieldName, ref strValue))
                {
                    sb.AppendFormat(strFieldName + " " + strValue);
                }

                sb.Append("--End " + strMessage);

                return (sb.ToString());
            }
        }

        /// <summary>
        /// Renders message bytes as readable text: ordinary bytes, including FS (28) and RS (30)
        /// markers, build up a text run. ETX, STX, GS, US, SI, and bytes 14 and 1 (both written as
        /// "&lt;SO&gt;") emit a marker right away, after first flushing the pending run as its own
        /// line. For example, 'A','B',2,'C' gives "AB", a line break, then "&lt;STX&gt;C[End]".
        /// data must not be null.
        /// </summary>
        public string ByteString(byte[] data)
        {
            string strBinaryDump = "";
            string strControlDump = "";
            StringBuilder sb = new StringBuilder(1024);

            sb.Append("Dump Bytes : count[" + data.GetLength(0).ToString() + "]\r[start]\r");


            int max = data.GetLength(0);

            for (int i = 0; i < max; i++)
            {
                byte nextByte = data[i];

                bool fDumpTraceLog = false;

                // L<length of message in decimal> <application header: (must always be 6 chars of hex at present)> <reference id> <response code> <session id> <selected binary value hex dump bytes for any binary fields in body> <payload> <seperator>
                // lengthtype(2) anytype(6) indicator(2) respcode(2) sessionid(2) noofbytes(1) xxbytes () seperators(n) [delimiter]

                switch (nextByte)
                {
                    case 3: strControlDump += "<ETX>"; break;
                    case 2: strControlDump += "<STX>"; break;
                    case 28: strBinaryDump += "<FS>"; break;
                    case 29: strControlDump += "<GS>"; break;
                    case 30: strBinaryDump += "<RS>"; break;
                    case 31: strControlDump += "<US>"; break;
                    case 15: strControlDump += "<SI>"; break;
                    case 14: strControlDump += "<SO>"; break;
                    case 1: strControlDump += "<SO>"; break;
                    default: strBinaryDump += Convert.ToChar(nextByte); break;
                }

                // write out non-hex chars now...
                if (strBinaryDump.Length > MAX_SYSTEMLOG_MESSAGE_SIZE)
                {
                    fDumpTraceLog = true;
                }

                if (strControlDump.Length > 0)
                {
                    fDumpTraceLog = true;
                }

                if (fDumpTraceLog)
                {
                    if (strBinaryDump.Length > 0)
                    {
                        sb.AppendLine(strBinaryDump);
                        strBinaryDump = "";
                    }
                }

                if (strControlDump.Length > 0)
                {
                    sb.Append(strControlDump);
                    strControlDump = "";
                }
            }

            if (strBinaryDump.Length > 0)
            {
                sb.Append(strBinaryDump);
            }

            sb.AppendLine("[End]");

            return sb.ToString();
        }

        /// <summary>
        /// Turns every byte into text: the eight named control bytes become markers, other control
        /// characters become " 0x" plus hex, and all other bytes become a space plus hex. For
        /// example, 0x41, 0x00, 0x02 gives " 41 0x0&lt;STX&gt;". Whenever the pending text exceeds
        /// 100 characters, it is appended followed by "\r".
        /// </summary>
        public string BinaryString(byte[] data)
        {
            string strBinaryDump = "";

            string strMessage = "Dump Bytes : count[" + data.GetLength(0).ToString() + "]\r[start]\r";

            for (int i = 0; i < data.GetLength(0); i++)
            {
                byte nextByte = data[i];
                char dv = Convert.ToChar(data[i]);


                bool fDumpTraceLog = false;

                switch (dv)
                {
                    case (char)0x03: strBinaryDump += "<ETX>"; break;
                    case (char)0x02: strBinaryDump += "<STX>"; break;
                    case (char)0x1C: strBinaryDump += "<FS>"; break;
                    case (char)0x1D: strBinaryDump += "<GS>"; break;
                    case (char)0x1E: strBinaryDump += "<RS>"; break;
                    case (char)0x1F: strBinaryDump += "<US>"; break;
                    case (char)0x0F: strBinaryDump += "<SI>"; break;
                    case (char)0x0E: strBinaryDump += "<SO>"; break;

                    default:

                        if (Char.IsControl(dv))
                            strBinaryDump += " 0x" + nextByte.ToString("X");
                        else
                            strBinaryDump += " " + data[i].ToString("X");

                        break;
                }

                // write out non-hex chars now...
                if (strBinaryDump.Length > MAX_SYSTEMLOG_MESSAGE_SIZE)
                {
                    fDumpTraceLog = true;
                }

                if (fDumpTraceLog && strBinaryDump.Length > 0)
                {
                    strMessage = strMessage + strBinaryDump + "\r";
                    strBinaryDump = "";
                }
            }

            if (strBinaryDump.Length > 0)
            {
                strMessage = strMessage + strBinaryDump;
            }

            return strMessage;
        }

        /// <summary>
        /// Writes the bytes into the trace log as a series of dbg entries at Low level, between a
        /// count header and an "[End]" entry. FS and RS markers stay inline in the text run, while
        /// other control markers become separate entries, each one first flushing the pending text.
        /// A run that exceeds 100 characters is also written as its own entry. Because these calls
        /// use the private overload, braces in the data are written literally.
        /// </summary>
        public void DumpBytes(byte[] data)
        {
            if (!this.EnableLogging)
            {
                return;
            }

            string strAsciiDump = "";
            string strBinaryDump = "";

            this.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Low, "Dump Bytes : count[" + data.GetLength(0).ToString() + "][Start]\n");

            for (int i = 0; i < data.GetLength(0); i++)
            {

                char dv = Convert.ToChar(data[i]);

                bool fDumpTraceLog = false;

                // L<length of message in decimal> <application header: (must always be 6 chars of hex at present)> <reference id> <response code> <session id> <selected binary value hex dump bytes for any binary fields in body> <payload> <seperator>
                // lengthtype(2) anytype(6) indicator(2) respcode(2) sessionid(2) noofbytes(1) xxbytes () seperators(n) [delimiter]

                switch (dv)
                {
                    case (char)0x03: strBinaryDump += "<ETX>"; break;
                    case (char)0x02: strBinaryDump += "<STX>"; break;
                    case (char)0x1C: strAsciiDump += "<FS>"; break;
                    case (char)0x1D: strBinaryDump += "<GS>"; break;
                    case (char)0x1E: strAsciiDump += "<RS>"; break;
                    case (char)0x1F: strBinaryDump += "<US>"; break;
                    case (char)0x0F: strBinaryDump += "<SI>"; break;
                    case (char)0x0E: strBinaryDump += "<SO>"; break;
                    default: strAsciiDump += dv.ToString(); break;
                }

                // write out non-hex chars now...
                if (strAsciiDump.Length > MAX_SYSTEMLOG_MESSAGE_SIZE)
                {
                    fDumpTraceLog = true;
                }

                if (strBinaryDump.Length > 0)
                {
                    fDumpTraceLog = true;
                }

                if (fDumpTraceLog && strAsciiDump.Length > 0)
                {
                    this.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Low, strAsciiDump);
                    strAsciiDump = "";
                }

                if (strBinaryDump.Length > 0)
                {
                    this.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Low, strBinaryDump);
                    strBinaryDump = "";
                }
            }

            if (strAsciiDump.Length > 0)
            {
                this.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Low, strAsciiDump);
            }

            this.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Low, "\r[End]");

        }
        /// <summary>
        /// Advances before storing, so the ring wraps modulo 100: starting from 0, messages 1 to 99
        /// go to slots 1 to 99, the 100th goes to slot 0, and the 101st overwrites slot 1.
        /// </summary>
        private void UpdateSystemMessageCache(string strMessage)
        {
            lock (this.m_objectSystemCache)
            {
                this.m_idxCurrentSystemMsg = (this.m_idxCurrentSystemMsg + 1) % MAX_SYSTEMLOG_MESSAGE_SIZE;
                this.m_astrSystemMessageCache[this.m_idxCurrentSystemMsg] = strMessage;
            }
        }

        /// <summary>
        /// Walks backwards from the newest slot, appending each message and a "\n", and stops at
        /// the first null slot or after 100 entries. Before the first wrap, slot 0 is still null,
        /// so at most 99 messages are returned; once the ring has wrapped, all 100 are.
        /// </summary>
        public string GetSystemMessageCache()
        {
            lock (this.m_objectSystemCache)
            {
                StringBuilder sb = new StringBuilder();
                int idxCurrentMsg = this.m_idxCurrentSystemMsg;

                for (int i = 0; i < MAX_SYSTEMLOG_MESSAGE_SIZE; i++)
                {
                    string strMessage = this.m_astrSystemMessageCache[idxCurrentMsg];
                    if (strMessage == null)
                    {
                        break;
                    }

                    sb.Append(strMessage);
                    sb.Append("\n");

                    idxCurrentMsg--;
                    if (idxCurrentMsg == -1)
                    {
                        idxCurrentMsg = MAX_SYSTEMLOG_MESSAGE_SIZE - 1;
                    }
                }
                return (sb.ToString());
            }
        }

        private void UpdateTracelogCache(string strMessage)
        {
            lock (this.m_objectTracelogCache)
            {
                this.m_idxCurrentTracelogMsg = (this.m_idxCurrentTracelogMsg + 1) % MAX_TRACELOG_MESSAGE_SIZE;
                this.m_astrTracelogCache[this.m_idxCurrentTracelogMsg] = strMessage;
            }
        }

        /// <summary>
        /// Returns up to nCount messages, newest first, after skipping the nStartIdx newest ones;
        /// skipped and returned entries share the 1000-step loop, so their sum cannot exceed 1000.
        /// For example, with messages in slots 1 to 5, nStartIdx 2 and nCount 2 return slots 3 and
        /// 2. An nCount of 0 or less returns an empty string.
        /// </summary>
        public string GetTraceLogMessageCache(int nStartIdx, int nCount)
        {
            lock (this.m_objectTracelogCache)
            {
                StringBuilder sb = new StringBuilder();
                int count = 0;
                int idxCurrentMsg = this.m_idxCurrentTracelogMsg;

                for (int i = 0; i < MAX_TRACELOG_MESSAGE_SIZE; i++)
                {
                    if (i < nStartIdx)
                    {
                        // skip messages until we reach start
                        idxCurrentMsg--;
                        if (idxCurrentMsg == -1)
                        {
                            idxCurrentMsg = MAX_TRACELOG_MESSAGE_SIZE - 1;
                        }
                        continue;
                    }

                    if (count >= nCount)
                    {
                        break;
                    }
                    count++;

                    string strMessage = this.m_astrTracelogCache[idxCurrentMsg];
                    // Reaching an unwritten slot means the older history has run out, so the walk
                    // ends there.
                    if (strMessage == null)
                    {
                        break;
                    }

                    sb.Append(strMessage);
                    sb.Append("\n");

                    idxCurrentMsg--;
                    if (idxCurrentMsg == -1)
                    {
                        idxCurrentMsg = MAX_TRACELOG_MESSAGE_SIZE - 1;
                    }
                }
                return (sb.ToString());
            }
        }
    }
}
