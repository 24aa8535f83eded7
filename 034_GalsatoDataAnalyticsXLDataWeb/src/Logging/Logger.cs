using System;
using System.IO;

namespace Galsato.DataAnalyticsXL.Logging
{
    /// <summary>
    /// The add-in's general log (logger "DAXL" of the log_config.xml beside this assembly). A
    /// source, where one is given, is written in front of the message.
    /// </summary>
    public class Logger : BaseLogger
    {
        private static readonly Logger m_instance = new Logger();

        private Logger()
            : base(Path.GetDirectoryName(typeof(Logger).Assembly.Location), "DAXL", "log_config.xml")
        {
        }

        public static Logger Instance
        {
            get { return m_instance; }
        }

        private static string Line(object message, string source)
        {
            return string.IsNullOrEmpty(source) ? Convert.ToString(message) : source + ": " + message;
        }

        public void Debug(string message, string source = null)
        {
            base.Logger.Debug(Line(message, source));
        }

        public void Info(string message, string source = null)
        {
            base.Logger.Info(Line(message, source));
        }

        /// <summary>
        /// A message that the add-in also shows the user; in the log it is an info line.
        /// </summary>
        public void InfoExt(string message, string source = null)
        {
            base.Logger.Info(Line(message, source));
        }

        public void Warn(string message, string source = null)
        {
            base.Logger.Warn(Line(message, source));
        }

        public void Error(string message, string source = null)
        {
            base.Logger.Error(Line(message, source));
        }

        public void Error(Exception exception, string source = null)
        {
            base.Logger.Error(Line(exception.Message, source), exception);
        }
    }
}
