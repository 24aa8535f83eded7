/*
 * Keeps the last contributed state of each page by identifier and sends pages on through
 * ContributionServiceHelper, either whole or as only the changed cells. Both send paths share
 * m_firstContribution, keyed by each page's GetUniqueID, to flag the first successful send of a
 * page. The sent cells are folded into the cached copy only after the helper reports success, so a
 * failed send leaves the cache as it was.
 */
using System;
using System.Collections.Generic;


using MarketManager.Data.Contribution.Settings;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Contribution.Core;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Pages
{
    /// <summary>
    /// ContributionPage Cache. No MSA nor MarketServer dependency.
    /// </summary>
    [ComVisible(false)]
    class ContributionPageCache : ISettingsConsumer
    {
        #region private members

        private Dictionary<string, IContributionPage> m_pages;
        private Dictionary<string, bool> m_firstContribution;           //helper to send full page when first triggered not only differences

        
        ContributionServiceHelper m_ContributionServiceHelper = null;

        #endregion 


        internal ContributionPageCache(ContributionServiceHelper contributionServiceHelper)
        {
            m_pages = new Dictionary<string, IContributionPage>();

            m_firstContribution = new Dictionary<string, bool>();

            m_ContributionServiceHelper = contributionServiceHelper;
        }

        /// <summary>
        /// The page is not stored in m_pages, so a later lookup by this identifier will not find
        /// it.
        /// </summary>
        internal IContributionPage CreateNonCachedPage(string identifier)
        {
           return new ContributionPage(identifier);
        }

        internal bool PageExists(string identifier)
        {
            return m_pages.ContainsKey(identifier);
        }

        /// <summary>
        /// Creates and stores an empty page on first request. The new page's id is the identifier,
        /// so the key it is stored under matches the lookup key.
        /// </summary>
        internal IContributionPage GetOrCreate(string identifier)
        {
            IContributionPage page = null;

            if (!m_pages.TryGetValue(identifier, out page))
            {
                page = new ContributionPage(identifier);
                m_pages.Add(page.GetId(), page);
            }
            return page;
        }

        /// <summary>
        /// Replaces any page stored under identifier with the given one. It sends nothing and
        /// always returns null.
        /// </summary>
        internal List<PageCell> PutPage(string identifier, IContributionPage page, PageType pageType)
        {
            if (m_pages.ContainsKey(identifier))
            {
                m_pages.Remove(identifier);
            }
            m_pages.Add(identifier, page);

            return null;
        }
        /// <summary>
        /// toAddChanged stays true until this unique id has had one successful send. Every
        /// non-empty cell of page is contributed, not a diff. The cached page that is updated is
        /// found by page.GetId(), which need not equal identifier.
        /// </summary>
        internal bool PutCompletePage(string identifier, IContributionPage page, PageType pageType)
        {
            bool toAddChanged = !m_firstContribution.ContainsKey(page.GetUniqueID());

            IContributionPage currPage = GetOrCreate(page.GetId());

            List<PageCell> cells = page.CellList;

            bool success = m_ContributionServiceHelper.ContributePage(identifier, 
                                            page.Exchange,
                                            page.Destination, cells, pageType, toAddChanged);
            if (success)
            {
                currPage.SetCells(cells);
                if (toAddChanged)
                    m_firstContribution.Add(page.GetUniqueID(), false);
            }

            return success;
        }

        /// <summary>
        /// Diffs page against the cached copy found by its id and sends only those cells. The diff
        /// is returned whether or not the send succeeds, and an empty diff still reaches the helper
        /// as an empty list.
        /// </summary>
        internal List<PageCell> PutPageDifferences(string identifier, IContributionPage page, PageType pageType)
        {
            bool toAddChanged = !m_firstContribution.ContainsKey(page.GetUniqueID());

            IContributionPage currPage = GetOrCreate(page.GetId());

            List<PageCell> differences = currPage.CompareTo(page);
            bool success = m_ContributionServiceHelper.ContributePage(identifier, 
                                            page.Exchange,
                                            page.Destination, 
                                            differences, pageType, toAddChanged);
            if (success)
            {
                currPage.SetCells(differences);
                if (toAddChanged)
                    m_firstContribution.Add(page.GetUniqueID(), false);
            }

            return differences;
        }

        /// <summary>
        /// Creates the page if it is missing, so stamping a time can add an empty page to the
        /// cache.
        /// </summary>
        internal void SetLastUpdateCheck(string pageId, DateTime time)
        {
            IContributionPage page = this.GetOrCreate(pageId);
            page.SetLastUpdateCheck(time);
        }

        internal void SetLastContributionTime(string pageId, DateTime time)
        {
            IContributionPage page = this.GetOrCreate(pageId);
            page.SetLastContributionTime(time);
        }

        /// <summary>
        /// Leaves m_firstContribution as it is, so a page added again under the same unique id is
        /// not treated as a first send.
        /// </summary>
        internal void RemovePage(string pageId)
        {
            m_pages.Remove(pageId);
        }        

        public void ApplySettings(string configName, ContributionSettings.SettingsRow settings, ContributionSettings.FailReactionRow failReaction)
        {
        }
    }
}
