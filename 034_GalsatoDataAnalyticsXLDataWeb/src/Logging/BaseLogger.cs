using System.IO;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace Galsato.DataAnalyticsXL.Logging
{
    /// <summary>
    /// A named log4net logger, configured from a log4net configuration file in a folder (the add-in
    /// copies its log_config.xml there). Loggers of one file share one log4net repository.
    /// </summary>
    public class BaseLogger
    {
        private static readonly object repositoryLock = new object();

        private readonly ILog m_logger;

        public BaseLogger(string configDirectory, string loggerName, string configFileName)
        {
            string configFile = Path.GetFullPath(Path.Combine(configDirectory ?? "", configFileName ?? ""));
            lock (repositoryLock)
            {
                ILoggerRepository repository = null;
                foreach (ILoggerRepository existing in LogManager.GetAllRepositories())
                {
                    if (existing.Name == configFile)
                        repository = existing;
                }
                if (repository == null)
                {
                    repository = LogManager.CreateRepository(configFile);
                    if (File.Exists(configFile))
                        XmlConfigurator.Configure(repository, new FileInfo(configFile));
                }
            }
            m_logger = LogManager.GetLogger(configFile, loggerName);
        }

        /// <summary>
        /// The log4net logger that writes this logger's lines.
        /// </summary>
        public ILog Logger
        {
            get { return m_logger; }
        }
    }
}
