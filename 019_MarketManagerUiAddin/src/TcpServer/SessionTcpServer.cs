/*
 * Runs a small TCP endpoint that another process uses both for keep-alive pings and for logging
 * in, and turns those messages into session status events. A thread-pool loop accepts one
 * connection at a time, reads one chunk of ASCII text, passes it to ProcessClientResponse and
 * replies with the current local time. The current SessionTcpStatus decides how the text is read.
 * In Default or Reconnect, any message just refreshes LastDateTimePing; in any other state it is
 * parsed as credentials for a first login or a later reconnect. A ten-second timer turns missing
 * pings into Disconnect, and every status change goes through OnSessionStatusChanged.
 */
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.UI.Xls;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Timers;
using MarketManager.Ui.Addin;
using MarketManager.Data;

namespace MarketManager.Ui.Addin.TcpServer
{
    public class SessionTcpServer
    {
        private TcpListener _listener;

        private System.Timers.Timer _stayAliveTimer;
        /// <summary>
        /// Seconds without a ping, read from the config file, after which the timer reports
        /// Disconnect.
        /// </summary>
        private int _keepAliveInterval;
        public bool LogPing = false;

        public DateTime LastDateTimePing { get; set; }

        public Credentials Credentials { get; set; }

        public event EventHandler SessionStatusChanged;

        public SessionTcpStatus SessionTcpStatus { get; set; } = SessionTcpStatus.Default;

        /// <summary>
        /// True until the first credential message is handled; that message becomes Login, and
        /// every later one is checked as a reconnect.
        /// </summary>
        private bool _isInitialLogin = true;
        /// <summary>
        /// Stop clears this flag so the accept loop exits once the stopped listener makes
        /// AcceptTcpClient throw.
        /// </summary>
        private bool _tcpServerLoop = true;

        public SessionTcpServer()
        {
            InitializeTcpServer();
        }

        public void InitializeTcpServer()
        {
            UriConfig uri = ReadUriConfig();
            _listener = new TcpListener(uri.Url, uri.Port);
            _listener.Start();
            _keepAliveInterval = uri.KeepAliveInterval;
            LogPing = uri.LogPing;

            // A single buffer serves all connections because the loop handles one client at a
            // time; only the first Read, at most 256 bytes, is interpreted.
            var buffer = new Byte[256];

            ThreadPool.QueueUserWorkItem(o =>
            {
                while (_tcpServerLoop)
                {
                    try
                    {
                        using (TcpClient client = _listener.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            var i = stream.Read(buffer, 0, buffer.Length);

                            var tcpResponse = Encoding.ASCII.GetString(buffer, 0, i);
                            ProcessClientResponse(tcpResponse);

                            // The reply is always the current timestamp, whatever
                            // ProcessClientResponse returned.
                            Byte[] sendBytes = Encoding.ASCII.GetBytes(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
                            stream.Write(sendBytes, 0, sendBytes.Length);
                            client.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Leaves the loop after Stop or when the listener is no longer usable;
                        // other failures are logged, and the next connection is accepted.
                        if (!_tcpServerLoop || ex is InvalidOperationException || ex is ObjectDisposedException) break;
                        Logger.Instance.Info($"Tcp client connection failed: {ex.Message}");
                    }
                }
            });

            SetTimer();
            Logger.Instance.Info("The http Server was started succesfully.");
        }

        public void Stop()
        {
            _tcpServerLoop = false;
            _listener.Stop();
        }

        /// <summary>
        /// Example: after startup the status is Default, so each message counts as a ping. If pings
        /// stop, the timer sets Disconnect, and the next message is parsed as credentials; being
        /// the first, it produces Login. While in Login, later messages produce Reconnect if they
        /// match the stored credentials or InvalidCredentials if not, and Reconnect returns to ping
        /// handling. Text that fails to parse changes nothing.
        /// </summary>
        private string ProcessClientResponse(string tcpResponse)
        {
            if (SessionTcpStatus == SessionTcpStatus.Default || SessionTcpStatus == SessionTcpStatus.Reconnect)
            {
                LastDateTimePing = DateTime.Now;
                LogLastDateTimePing(LastDateTimePing);
                return DateTime.Now.ToString();
            }

            if (TryParseCredentials(tcpResponse, out Credentials credentials))
            {
                if (_isInitialLogin)
                {
                    _isInitialLogin = false;
                    LastDateTimePing = DateTime.Now;
                    ProcessLogin(credentials);
                }
                else
                {
                    LastDateTimePing = DateTime.Now;
                    ProcessReconnect(credentials);
                }
            }
            return DateTime.Now.ToString();
        }

        private void LogLastDateTimePing(DateTime dateTime)
        {
            if (LogPing) Logger.Instance.Info($"PING '{dateTime.ToLongTimeString()}'");
        }

        private bool TryParseCredentials(string tcpResponse, out Credentials credentials)
        {
            credentials = new Credentials();
            try
            {
                // Only the first CRLF-separated line is used; it is expected to hold the galsatoId
                // and password markers and possibly a trailing HTTP version.
                var lines = tcpResponse.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                if (lines.Length < 1) return false;

                var firstLine = lines[0];
                int indexGalsatoId = firstLine.IndexOf("galsatoId");
                int indexPassword = firstLine.IndexOf("password");

                var indexHtmlPath = firstLine.IndexOf("HTTP");

                var galsatoId = firstLine.Substring(indexGalsatoId + 6, indexPassword - (1 + indexGalsatoId + 6));
                // The password starts nine characters after the word password and runs to HTTP
                // when that follows, or else to the end of the line, with trailing blanks trimmed:
                // '...password=abc HTTP/1.1' gives 'abc'.
                var passwordEnd = indexHtmlPath > indexPassword ? indexHtmlPath : firstLine.Length;
                var password = firstLine.Substring(indexPassword + 9, passwordEnd - (indexPassword + 9)).TrimEnd();

                credentials.GalsatoId = galsatoId;
                credentials.Password = password;
                return true;
            }
            catch
            {
                // A Substring failure, for example a negative length when the password marker is
                // absent, means the message does not count as credentials.
                return false;
            }
        }

        private void ProcessLogin(Credentials credentials)
        {
            Credentials = credentials;
            OnSessionStatusChanged(SessionTcpStatus.Login);
        }

        private void ProcessReconnect(Credentials credentials)
        {
            // A reconnect requires both the ID and the password to equal those stored at login.
            if (credentials.Equals(Credentials))
            {
                OnSessionStatusChanged(SessionTcpStatus.Reconnect);
                return;
            }

            OnSessionStatusChanged(SessionTcpStatus.InvalidCredentials);
        }

        private UriConfig ReadUriConfig()
        {
            var tcpServerConfigPath = GetConfigFilePath();
            var tcpServerConfigReader = new TcpServerConfigReader(tcpServerConfigPath);
            return tcpServerConfigReader.GetUriConfig();
        }
        private string GetConfigFilePath()
        {
            // CodeBase is a file URI, so its path is unescaped before the directory is taken; the
            // config is expected in a TcpServer subfolder beside the assembly.
            var urlBuilder = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            string currentAssemblyDirectoryName = System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(urlBuilder.Path));
            string configFileName = "tcpServerConfig.xml";
            string configFile = System.IO.Path.Combine(currentAssemblyDirectoryName, "TcpServer", configFileName);

            return configFile;
        }

        private void SetTimer()
        {
            // Create a timer with a ten second interval.
            _stayAliveTimer = new System.Timers.Timer(10000); // 10 seconds
            // Hook up the Elapsed event for the timer. 
            _stayAliveTimer.Elapsed += OnTimedEvent;
            _stayAliveTimer.AutoReset = true;
            _stayAliveTimer.Enabled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Example with KeepAliveInterval 30: with the last ping at
        /// 10:00:00 and a tick at 10:00:35, the cutoff is 10:00:05, which is later, so Disconnect
        /// is raised. That leaves the ping states, so later ticks stay quiet until the status
        /// returns to Default or Reconnect.
        /// </summary>
        private void OnTimedEvent(Object sender, ElapsedEventArgs e)
        {

            if (SessionTcpStatus == SessionTcpStatus.Default || SessionTcpStatus == SessionTcpStatus.Reconnect)
            {
                if (DateTime.Now.AddSeconds(-_keepAliveInterval) > LastDateTimePing)
                {
                    Logger.Instance.Info($"Disconnect tcpServer. LastDateTimePing from torviDex '{LastDateTimePing.ToLongTimeString()}'");
                    OnSessionStatusChanged(SessionTcpStatus.Disconnect);
                }
            }
        }

        public void OnSessionStatusChanged(SessionTcpStatus sessionTcpServer)
        {
            // The status is stored even without subscribers; logging and the event, dispatched
            // through UiThreadHelper.CallEventHandler, happen only when a handler is attached.
            SessionTcpStatus = sessionTcpServer;
            if (SessionStatusChanged != null)
            {
                Logger.Instance.Info($"OnSessionStatusChanged -> {sessionTcpServer}");
                UiThreadHelper.CallEventHandler(SessionStatusChanged, this, "SessionTcpServer", false);
            }
        }
        /// <summary>
        /// Stops the listener if one exists, then detaches and disposes the keep-alive timer.
        /// </summary>
        public void Dispose()
        {
            Logger.Instance.Info("Start Dispose SessionTcpServer.");
            _listener?.Stop();

            _stayAliveTimer.Elapsed -= OnTimedEvent;
            _stayAliveTimer.Dispose();
        }
    }

    public class UriConfig
    {
        public IPAddress Url { get; set; }
        public int Port { get; set; }
        public int KeepAliveInterval { get; set; }
        public bool LogPing { get; set; }

        public override string ToString()
        {
            // Formats the config as address:port.
            return $"{Url}:{Port}";
        }
    }
}
