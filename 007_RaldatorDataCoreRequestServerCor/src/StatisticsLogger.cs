using System;
using System.IO;
using log4net;
using log4net.Config;
using System.Diagnostics;

namespace Raldator.DataCore.RequestServer.Core
{
    /// <summary>
    /// Wraps a separate log4net logger for statistics; the logger and the initialised flag are
    /// static, so every instance shares them.
    /// </summary>
    public class StatisticsLogger
    {
        private static bool m_initialised = false;

        /// <summary>
        /// Stays null until Initialise finds an existing configuration file, so callers must handle
        /// a null Log.
        /// </summary>
        private static ILog m_logger = null;

        public static ILog Log
        {
            get { return m_logger; }
        }

        public StatisticsLogger(string configFilePath, string loggerName, string configFileName)
        {
            InitialiseResult result = Initialise(configFilePath, loggerName, configFileName);
            if (result.success)
            {
                Trace.WriteLine("Enable logger " + loggerName + " with configuration from " + result.ConfigFileName);
            }
            else
            {
                Trace.WriteLine("Disable logger " + loggerName + " because logging configuration file does not exists: " + result.ConfigFileName);
            }
        }

        /// <summary>
        /// Success requires both a non-empty directory and an existing file at the combined path;
        /// ConfigFileName stays null when no directory is given.
        /// </summary>
        public static InitialiseResult Initialise(string configFilePath, string loggerName, string configFileName)
        {
            // create a default initialised result where success is false
            InitialiseResult initialiseResult = new InitialiseResult();
            initialiseResult.success = false;

            // logging is only performed if a path to the config file is available
            if (!String.IsNullOrEmpty(configFilePath))
            {
                // check existence of file
                string fullPath = Path.Combine(configFilePath, configFileName);
                initialiseResult.ConfigFileName = fullPath;
                if (!File.Exists(fullPath))
                {
                    initialiseResult.success = false;
                }
                else
                {
                    // we have a valid configuration file
                    initialiseResult.success = true;

                    // only perform global initialisation once
                    if (!m_initialised)
                    {
                        //configure the loggingstuff
                        XmlConfigurator.ConfigureAndWatch(new FileInfo(fullPath));

                        // we say first initialisation is done. We have not to do a complete initialization for a new logger
                        m_initialised = true;
                    }

                    // obtain new logger instance
                    m_logger = LogManager.GetLogger(loggerName);
                }
            }

            return initialiseResult;
        }
        
        public class InitialiseResult
        {
            public string ConfigFileName;
            public bool success;
        }
    }
}
