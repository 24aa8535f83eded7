using System;
using System.Collections.Generic;
using System.Text;

namespace GALSATO.MarketServer.Core.Logging
{
    /// <summary>
    /// In-memory ring of recent log lines, with system entries kept separately. Adding to either
    /// list is locked; reading the lists has no locking.
    /// </summary>
    public class LoggerCache
    {
        public delegate void NewLogEntry(Object message, String loggerName, Component component, Severity level);
        public event NewLogEntry OnNewLogEntry;

        private const Int32 DEFAULT_CACHE_SIZE = 800;
        private Int32 cacheSize = DEFAULT_CACHE_SIZE;
        private List<String> m_systemMessage = new List<String>();
        private List<String> m_messages = new List<String>();

        /// <summary>
        /// Adds Entry to activity log (in memory cache) and fires 
        /// new message event.
        /// </summary>
        /// <param name="message"></param>
        public void AddEntry(String message, ILog log, Component component, Severity level)
        {
            string msgWithTime = DateTime.Now.ToShortDateString() + " "
                + DateTime.Now.ToLongTimeString() + " | " + message;
            lock (m_messages)
            {
                m_messages.Add(msgWithTime);

                // Trims one entry per add, so lowering EntriesInCache shrinks the list by only one per
                // call rather than at once.
                if (m_messages.Count > EntriesInCache)
                {
                    m_messages.RemoveAt(0);
                }
            }

            if (OnNewLogEntry != null)
            {
                try
                {
                    // Listeners get the message without the timestamp. Listener exceptions are
                    // swallowed so logging never fails.
                    OnNewLogEntry(message.ToString(), log.Name, component, level);
                }
                catch(Exception e)
                {}
            }
        }

        /// <summary>
        /// Adds a System entry, which is store in a separate list
        /// </summary>
        /// <param name="message"></param>
        /// <param name="log"></param>
        public void AddSystemEntry(String message, ILog log)
        {
            string msgWithTime = DateTime.Now.ToShortDateString() + " "
                + DateTime.Now.ToLongTimeString() + " | " + message;
            lock (m_systemMessage)
            {
                m_systemMessage.Add(msgWithTime);

                if (m_systemMessage.Count > EntriesInCache)
                {
                    m_systemMessage.RemoveAt(0);
                }
            }

            if (OnNewLogEntry != null)
            {
                try
                {
                    OnNewLogEntry(message, log.Name, Component.System, Severity.INFO);
                }
                catch (Exception e)
                { }
            }
        }

        /// <summary>
        /// Returns all log entries as list of strings
        /// </summary>
        /// <returns></returns>
        public List<String> GetLogEntries()
        {
            return new List<string>(m_messages);
        }

        /// <summary>
        /// Returns the log entries as one string
        /// </summary>
        /// <returns></returns>
        public String GetLogEntriesAsString()
        {
            StringBuilder result = new StringBuilder(8192);

            // Newest first, the reverse of the order GetLogEntries returns.
            for (int i = m_messages.Count - 1; i >= 0; i--)
            {
                result.AppendLine(m_messages[i]);
            }
            return result.ToString();
        }


        /// <summary>
        /// Returns all system entries as list of strings
        /// </summary>
        /// <returns></returns>
        public List<String> GetSystemEntries()
        {
            return new List<string>(m_systemMessage);
        }

        /// <summary>
        /// Returns the system entries as one string
        /// </summary>
        /// <returns></returns>
        public String GetSystemEntriesAsString()
        {
            StringBuilder result = new StringBuilder(8192);

            for (int i = m_systemMessage.Count - 1; i >= 0; i--)
            {
                result.AppendLine(m_systemMessage[i]);
            }
            return result.ToString();
        }

        #region Getter and Setter methods

        public Int32 EntriesInCache { 
            get { return cacheSize; }
            set { cacheSize = value; }
        }

        #endregion
    }
}
