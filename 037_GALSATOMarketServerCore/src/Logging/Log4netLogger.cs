using System;
using log4net;

namespace GALSATO.MarketServer.Core.Logging
{
    public class Log4netLogger : ILog
    {
        log4net.ILog log4netlogger = null;
        private LoggerConfiguration config = null;
        private String name = "";

        /// <summary>
        /// static instance of eventlogger
        /// </summary>
        private static EventLogger eventLogger = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public Log4netLogger(LoggerConfiguration config, String name)
        {
            this.name = name;
            this.config = config;
            // A null config falls back to the shared factory configuration.
            if (config == null)
                this.config = LoggerFactory.Configuration;
            log4netlogger = log4net.LogManager.GetLogger(name);
        }

        /// <summary>
        /// Logs a debug message, if enabled for the component.
        /// </summary>
        public void Debug(object message, Component component)
        {
            if( config.IsLoggingEnabled(component, Severity.DEBUG))
            {
                log4netlogger.Debug(message);
                // Only messages enabled for the component reach the cache. message.ToString()
                // throws if the message is null.
                LoggerFactory.Cache.AddEntry(message.ToString(), this, component, Severity.DEBUG);
            }
        }

        /// <summary>
        /// Logs an info message, if enabled for the component.
        /// </summary>
        public void Info(object message, Component component)
        {
            if (config.IsLoggingEnabled(component, Severity.INFO))
            {
                log4netlogger.Info(message);
                LoggerFactory.Cache.AddEntry(message.ToString(), this, component, Severity.INFO);
            }
        }

        /// <summary>
        /// Logs a warning message, if enabled for the component.
        /// </summary>
        public void Warn(object message, Component component)
        {
            if (config.IsLoggingEnabled(component, Severity.WARN))
            {
                log4netlogger.Warn(message);
                LoggerFactory.Cache.AddEntry(message.ToString(), this, component, Severity.WARN);
            }
        }

        /// <summary>
        /// Logs an error message, if enabled for the component.
        /// </summary>
        public void Error(object message, Component component)
        {
            Error(message, null, component);
        }

        /// <summary>
        /// Logs an error message with an optional exception, if enabled for the component.
        /// </summary>
        public void Error(object message, Exception e, Component component)
        {
            if (!config.IsLoggingEnabled(component, Severity.ERROR))
                return;

            if (e == null)
            {
                log4netlogger.Error(message);
            }
            else
            {
                log4netlogger.Error(message, e);
            }
            LoggerFactory.Cache.AddEntry(message.ToString(), this, component, Severity.ERROR);
        }

        /// <summary>
        /// Logs a fatal message with an optional exception, if enabled for the component.
        /// </summary>
        public void Fatal(object message, Exception e, Component component)
        {
            if (!config.IsLoggingEnabled(component, Severity.FATAL))
                return;
            if (e == null)
            {
                log4netlogger.Fatal(message);
            }
            else 
            {
                log4netlogger.Fatal(message, e);
            }
            // Fatal entries are cached with ERROR severity, so cache listeners cannot tell them
            // apart from errors.
            LoggerFactory.Cache.AddEntry(message.ToString(), this, component, Severity.ERROR);
        }

        /// <summary>
        /// Writes a message with the given severity.
        /// </summary>
        public void Write(object message, Severity severity, Exception e, Component component)
        {
            switch (severity)
            {
                case Severity.DEBUG:
                    Debug(message, component);
                    break;
                case Severity.INFO:
                    Info(message, component);
                    break;
                case Severity.WARN:
                    Warn(message, component);
                    break;
                case Severity.ERROR:
                    Error(message, e, component);
                    break;
                case Severity.FATAL:
                    Fatal(message, e, component);
                    break;
                default:
                    break;
            }
        }

        public void System(object message)
        {
            // The Info path applies the Component.None level. The system cache entry is added even
            // when that level filters out the Info output.
            Info(message, Component.None);
            LoggerFactory.Cache.AddSystemEntry(message.ToString(), this);
        }

        public void System(Object message, Severity severity)
        {
            Write(message, severity, null, Component.System);
            LoggerFactory.Cache.AddSystemEntry(message.ToString(), this);
        }

        /// <summary>
        /// Writes MSC Server log events also into the eventlog
        /// Is enabled by default. Can be disabled through configuration
        /// </summary>
        /// <param name="severity"></param>
        /// <param name="message"></param>
        public void Syslog(Severity severity, Object message)
        {
            // Reads the global factory configuration, not this logger's config.
            if (!LoggerFactory.Configuration.IsEnableEventlog)
                return;
            if (eventLogger == null)
                eventLogger = new EventLogger();

            eventLogger.Initialize();
            eventLogger.Write(severity, message);
        }

        #region Getter and Setter methods

        string ILog.Name { get { return name; } set { name = value; } }

        #endregion

        
    }
}
