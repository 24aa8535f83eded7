/*
 * An ILogger implementation that forwards to an NLog logger once InitializeLog has run; until then
 * every log call is dropped. InitializeLog loads NLog.config from the user Properties folder when
 * present, deletes old MarketManager*.log files and points the "logFile" target into the log
 * directory. It then logs a start line and replays the Queue of pending (level, message) pairs,
 * sending each to the method its key names; any unrecognised key is logged at Info.
 */
using System.Collections.Generic;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace MarketManager.Core {

    public class Logger : ILogger
    {
        /// <summary>
        /// Null until InitializeLog runs. The null-conditional calls below turn earlier logging
        /// into a no-op.
        /// </summary>
        private NLog.Logger logger;

        public Logger()
        {
            Queue = new List<KeyValuePair<string, string>>();
        }

        public List<KeyValuePair<string, string>> Queue { get; }

        public void Debug(object message)
        {
            logger?.Debug(message);
        }

        public void Info(object message)
        {
            logger?.Info(message);
        }

        public void Warn(object message)
        {
            logger?.Warn(message);
        }

        public void Error(object message)
        {
            logger?.Error(message);
        }

        public void Fatal(object message)
        {
            logger?.Fatal(message);
        }

        /// <summary>
        /// Needs AppUtils.Settings, since both the config path and the log path come from it. The
        /// logger is created even when no config file exists.
        /// </summary>
        public void InitializeLog()
        {
            // Initialize the configuration.
            InitializeLogConfig();
            // Create a logger.
            logger = LogManager.GetCurrentClassLogger();
            // Some system information.
            PrintSystemInformation();
            // Print queue.
            PrintQueue();
        }

        private void InitializeLogConfig()
        {
            string configFilePath = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User),
                "Properties", "NLog.config");

            // Without the file, LogManager.Configuration is left as it is and the file target is
            // not redirected.
            if (!File.Exists(configFilePath))
            {
                return;
            }

            LogManager.Configuration = new XmlLoggingConfiguration(configFilePath);

            SetLogFilePath();
        }

        // Overrides the value of the element 'fileName' of node 'file' of node 'targets' to directory Log in user directory.
        private void SetLogFilePath()
        {
            // Log directory path.
            string logDirPath = AppUtils.Settings.GetDirectory(Settings.Directory.Log);

            // A missing log directory is not created, and the file target then keeps the name
            // given in the config.
            if (!Directory.Exists(logDirPath))
            {
                return;
            }

            CheckLogDirectory(logDirPath);

            // Only a target named "logFile" of type FileTarget is redirected; other targets keep
            // their configured paths.
            FileTarget fileTarget = LogManager.Configuration.FindTargetByName("logFile") as FileTarget;

            if (fileTarget == null)
            {
                return;
            }

            fileTarget.FileName = (Layout)(logDirPath + @"\MMF.log");

            // Reconfigure all loggers to use the file target with the new filename.
            LogManager.ReconfigExistingLoggers();
        }

        // Delete previous log files.
        private void CheckLogDirectory(string logDirectory)
        {
            if (Directory.Exists(logDirectory))
            {
                // Delete old log files.
                string[] fileList = Directory.GetFiles(logDirectory, "MarketManager*.log", SearchOption.AllDirectories);

                foreach (string file in fileList)
                {
                    File.Delete(file);
                }
            }
        }

        private void PrintSystemInformation()
        {
            Info("Log gestartet.");
        }

        private void PrintQueue()
        {
            foreach (KeyValuePair<string, string> log in Queue)
            {
                switch (log.Key)
                {
                    // Keys must match exactly, including case. "Info" and any other key fall
                    // through to the default.
                    case "Debug":
                        Debug(log.Value);
                        break;

                    case "Warn":
                        Warn(log.Value);
                        break;

                    case "Error":
                        Error(log.Value);
                        break;

                    case "Fatal":
                        Fatal(log.Value);
                        break;

                    default:
                        Info(log.Value);
                        break;
                }
            }

            // Cleared after the replay, so a later InitializeLog does not log the same entries
            // again.
            Queue.Clear();
        }

    }
}
