using System;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Pages
{
    /// <summary>
    /// Additional information about the received data chunk
    /// </summary>
    [ComVisible(false)]
    public class PageUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// page identifier
        /// </summary>
        string m_pageId;
        /// <summary>
        /// page identifier
        /// </summary>
        public string PageId { get { return m_pageId; } }

        /// <summary>
        /// time of the update
        /// </summary>
        DateTime m_updateTime;
        /// <summary>
        /// time of the update
        /// </summary>
        public DateTime UpdateTime { get { return m_updateTime; } }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="pageId">page identifier</param>
        /// <param name="updateTime">time of the update</param>
        public PageUpdateEventArgs(string pageId, DateTime updateTime)
        {
            // Both values are stored unchecked and can only be read afterwards, so handlers
            // receive a fixed page id and time.
            m_pageId = pageId;
            m_updateTime = updateTime;
        }
    }
}
