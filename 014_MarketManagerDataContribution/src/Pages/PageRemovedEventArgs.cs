/*
 * Event data for a removed page: its id, fixed by the constructor and read-only afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Pages
{
    [ComVisible(false)]
    public class PageRemovedEventArgs : EventArgs
    {
        private string m_pageId;

        public string PageId
        {
            get { return m_pageId; }
        }

        public PageRemovedEventArgs(string pageId)
        {
            m_pageId = pageId;
        }
    }
}
