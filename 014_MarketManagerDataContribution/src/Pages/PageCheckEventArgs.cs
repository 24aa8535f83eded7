/*
 * Event data for a page check: the page id and the update time, both fixed by the constructor and
 * read-only afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Pages
{
    [ComVisible(false)]
    public class PageCheckEventArgs : EventArgs
    {
        private string m_pageId;
        private DateTime m_updateTime;

        public string PageId
        {
            get { return m_pageId; }
        }

        public DateTime UpdateTime
        {
            get { return m_updateTime; }
        }

        /// <summary>
        /// Stores both arguments as given, without checking them.
        /// </summary>
        public PageCheckEventArgs(string pageId, DateTime updateTime)
        {
            m_pageId = pageId;
            m_updateTime = updateTime;
        }
    }
}
