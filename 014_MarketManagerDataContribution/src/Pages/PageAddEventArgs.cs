/*
 * Event data for an added page: its id and the time it was added. Both are set once by the
 * constructor and are read-only afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Pages
{
    [ComVisible(false)]
    public class PageAddEventArgs : EventArgs
    {
        private string m_pageId;
        private DateTime m_addTime;

        public string PageId
        {
            get { return m_pageId; }
        }

        public DateTime AddTime
        {
            get { return m_addTime; }
        }

        /// <summary>
        /// The updateTime argument becomes AddTime.
        /// </summary>
        public PageAddEventArgs(string pageId, DateTime updateTime)
        {
            m_pageId = pageId;
            m_addTime = updateTime;
        }
    }
}
