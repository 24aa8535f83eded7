using log4net;
using log4net.Core;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace GALSATO.MarketServer.Core.Logging
{
    /// <summary>
    /// TraceListener redirecting to log4net.
    /// </summary>
    public class Log4NetTraceListener : TraceListener
    {
        private log4net.ILog _log;

        private ConcurrentQueue<string> _deferred;

        /// <summary>
        /// Constructor. The log writes messages through Debug
        /// with the "Log4NetTraceListener" class.
        /// </summary>
        public Log4NetTraceListener()
        {
            _deferred = new ConcurrentQueue<string>();

            // Give log4net 10 seconds to fully initialize and then flush.
            var x = Task.Factory.StartNew(async () =>
            {
                _log = LogManager.GetLogger(typeof(Log4NetTraceListener));
                // Taking a local copy before nulling the field lets WriteLine keep queuing into
                // the captured queue until the switch. Messages enqueued after the switch but
                // before the drain still get flushed.
                var deferred = _deferred; // Atomic.
                _deferred = null; // Flush and switch.
                await Task.Delay(TimeSpan.FromSeconds(10));
                if (!deferred.IsEmpty)
                {
                    _log.Debug("--- Deferred messages start ---");
                    string message;
                    while (deferred.TryDequeue(out message))
                    {
                        _log.Debug(message);
                    }
                    _log.Debug("--- Deferred messages end ---");
                }
            });
        }

        /// <summary>
        /// Constructor with log.
        /// </summary>
        /// <param name="log">Logger to redirect calls to</param>
        public Log4NetTraceListener(log4net.ILog log)
        {
            if (log == null) throw new ArgumentNullException("log");
            _log = log;
        }

        #region Overrides of TraceListener

        /// <summary>
        /// Write Trace event data to log4net.
        /// </summary>
        /// <param name="eventCache">trace event cache</param>
        /// <param name="source">source name</param>
        /// <param name="eventType">trace event type</param>
        /// <param name="id">trace event id</param>
        /// <param name="message">trace event  message</param>
        [ComVisible(false)]
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            TraceEvent(eventCache, source, eventType, id, message, null);
        }

        /// <summary>
        /// Write trace event data to log4net.
        /// </summary>
        /// <param name="eventCache">trace event cache</param>
        /// <param name="source">source name</param>
        /// <param name="eventType">trace event type</param>
        /// <param name="id">trace event id</param>
        /// <param name="messageOrFormat">trace event data message or format if args provided</param>
        /// <param name="args">formatting args</param>
        [ComVisible(false)]
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string messageOrFormat, params object[] args)
        {
            // Returns early without a logger, so the default constructor drops trace events until
            // the background task assigns _log.
            if (_log == null || Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, messageOrFormat, null, null, null)) return;
            // With args present, string.Format throws if the format text and the args do not
            // agree.
            var message = args != null ? string.Format(messageOrFormat, args) : messageOrFormat;
            Exception exception = null;
            if (args != null && args.Length != 0)
            {
                // An Exception passed as the first format argument is attached to the log entry as
                // well as formatted into the text.
                exception = args[0] as Exception;
            }
            switch (eventType)
            {
                case TraceEventType.Critical:
                    if (exception != null) _log.Fatal(message, exception);
                    else _log.Fatal(message);
                    break;
                case TraceEventType.Error:
                    if (exception != null) _log.Error(message, exception);
                    else _log.Error(message);
                    break;
                case TraceEventType.Warning:
                    if (exception != null) _log.Warn(message, exception);
                    else _log.Warn(message);
                    break;
                case TraceEventType.Information:
                    if (exception != null) _log.Info(message, exception);
                    else _log.Info(message);
                    break;
                default:
                    if (exception != null) _log.Debug(message, exception);
                    else _log.Debug(message);
                    break;
            }
        }

        /// <summary>
        /// Pass on a Trace.Write to Debug level.
        /// </summary>
        /// <param name="message">the message to pass on</param>
        public override void Write(string message)
        {
            // Write does not buffer partial lines; each fragment becomes its own debug entry.
            WriteLine(message);
        }

        /// <summary>
        /// Pass on a Trace.WriteLine to Debug level.
        /// </summary>
        /// <param name="message">the message to pass on</param>
        public override void WriteLine(string message)
        {
            if (_log != null)
            {
                _log.Debug(message);
                return;
            }

            // HACK: Handle initialization race with log4net.
            var deferred = _deferred; // Atomic.
            if (deferred != null)
            {
                deferred.Enqueue(message);
            }
            else
            {
                // Failsafe.
                if (_log != null)
                {
                    _log.Debug(message);
                }
            }
        }

        #endregion
    }
}
