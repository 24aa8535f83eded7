/*
 * Hands out loggers that all share one static LoggerConfiguration and one LoggerCache. Level
 * changes made through SetComponentLogState or SetLogLevel therefore apply to every logger already
 * created.
 */
using System;

namespace GALSATO.MarketServer.Core.Logging
{
    public class LoggerFactory
    {
        /// <summary>
        /// singleton instance of configuration
        /// </summary>
        private static LoggerConfiguration config = new LoggerConfiguration();
        private static LoggerCache cache = new LoggerCache();

        public static ILog GetLogger(String name)
        {
            // Each call builds a new Log4netLogger; nothing is cached by name.
            return new Log4netLogger(config, name);
        }

        public static void SetComponentLogState(Component component, Severity severity)
        {
            config.SetLoggingLevel(component, severity);
        }

        public static void SetLogLevel(Severity level)
        {
            config.SetGlobalLogLevel(level);
        }

        #region Getter and Setter methods

        public static LoggerConfiguration Configuration { 
            get
            {
                if (config != null)
                    return config;
                else
                {
                    config = new LoggerConfiguration();
                    return config;
                }
            }
        }

        /// <summary>
        /// Shared by all loggers; each message that passes the level check is appended to it.
        /// </summary>
        public static LoggerCache Cache { get { return cache; } }
        #endregion
    }
}
