/*
 * Writes server messages to the Windows event log under a custom source, and reports its own
 * problems through a logger from LoggerFactory. Initialize must run before Write so that the
 * source is set. Initialize does its setup only once, and after a failed setup Write silently
 * discards every message.
 */
using System;
using System.Diagnostics;

namespace GALSATO.MarketServer.Core.Logging
{
    public class EventLogger
    {
        /// <summary>
        /// Constants
        /// </summary>
        private const string EVENT_SOURCE = "galsato market server cache";
        private const string EVENT_LOG = "galsato msc log";
        private const string EVENT_APP = "Application";

        /// <summary>
        /// This class reports through a Log4netLogger, whose Error method does not call back into
        /// the event log, so a failed write cannot recurse.
        /// </summary>
        private ILog log = LoggerFactory.GetLogger("EventLogger");
        private bool initialized = false;
        /// <summary>
        /// Read with initialized: both false means setup was never tried, tried and true means
        /// ready, and tried and false means event logging is disabled.
        /// </summary>
        private bool initializationTried = false;

        /// <summary>
        /// Event log used to write the entries
        /// </summary>
        private EventLog eventLog = new EventLog();

        /// <summary>
        /// Create MSC event log.
        /// If it fails, default to use application event log
        /// </summary>
        public bool Initialize()
        {
            try
            {
                // Later calls return the first attempt's result without touching the event log
                // again.
                if (initializationTried)
                    return  initialized;

                // Create the event source if does not exists
                if (!EventLog.SourceExists(EVENT_SOURCE))
                {
                    log.Warn("Custom Event log 'galsato market server cache' not found, try to create it.", Component.None);
                    // If this call or SourceExists throws, the catch below disables event logging.
                    EventLog.CreateEventSource(EVENT_SOURCE, EVENT_LOG);
                }
                eventLog.Source = EVENT_SOURCE;
                initialized = true;
                initializationTried = true;
                log.Debug("Event logging successfully initialized.", Component.None);
            }
            catch (System.Exception exception)
            {
                
                try
                {
                    log.Error("Custom EventLog not found! Create with 'CreateEventLog' utility. EventLogging disabled !!!", null, Component.None);

                    // The source is registered under the Application log only long enough to write
                    // two error entries, then removed again. Any failure in this sequence is
                    // swallowed.
                    EventLog.CreateEventSource(EVENT_SOURCE, EVENT_APP);
                    eventLog.Source = EVENT_APP;
                    eventLog.WriteEntry("The custom event log 'galsato market server cache' could not be created:" + exception.Message + ". Please run 'CreateEventLog' as administrator to enable EventLogging.", EventLogEntryType.Error);
                    eventLog.WriteEntry("EventLogging is disabled for MSC.", EventLogEntryType.Error);
                    EventLog.DeleteEventSource(EVENT_SOURCE);
                }
                catch (Exception e)
                {
                    // No possibility to log here.
                }
                finally
                {
                    // This runs on every path out of the catch, so the disabled state holds even
                    // if the fallback writes throw.
                    initializationTried = true;
                    initialized = false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes an Event into EventLog with the given severity
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="severity">severity to determine type of eventlog entry</param>
        public void Write(Severity severity, object message)
        {
            try
            {
                // Only a failed Initialize blocks writing; before any Initialize call the write is
                // still attempted.
                if (initializationTried && !initialized)
                   return;

                string prefix = "";
                if (MarketServerCore.Credentials != null)
                {
                    // For example, user "ops" turns "started" into "[ops] started".
                    prefix = "[" + MarketServerCore.Credentials.User + "] ";
                }
                eventLog.WriteEntry(prefix + message.ToString(), MapSeverity(severity));
            }
            catch(Exception e)
            {
                // Write failures are reported to the logger and are not rethrown.
                log.Error("Failed to write into EventLog: " + e.Message, e, Component.None);
                log.Error("Message was: " + message, null, Component.None);
            }
        }

        /// <summary>
        /// Map severity to eventlog style
        /// </summary>
        /// <param name="severity"></param>
        private EventLogEntryType MapSeverity(Severity severity)
        {
            switch (severity)
            {
                case Severity.DEBUG:
                case Severity.INFO:
                    // DEBUG and INFO share the Information type, and any value not listed falls
                    // through to Error.
                    return EventLogEntryType.Information;
                case Severity.WARN:
                    return EventLogEntryType.Warning;
                case Severity.ERROR:
                case Severity.FATAL:
                default:
                    return EventLogEntryType.Error;
            }
        }
    }
}
