/*
 * Records one page contribution as a transaction. It holds the page and its PageType plus the
 * shared exchange, destination, action and data-mode fields, all set once in the constructor and
 * then read only through getters.
 */
using MarketManager.Data.Contribution.Pages;

namespace MarketManager.Data.Contribution.Transactions
{
    internal class ContributionPageTransaction : ContributionTransaction
    {
        #region Members

        IContributionPage m_page;
        PageType m_pageType;

        #endregion

        #region Properties 

        public IContributionPage Page
        {
            get { return m_page; }
        }

        public PageType PageType
        {
            get { return m_pageType; }
        }

        #endregion

        /// <summary>
        /// Any IContributionPage is accepted, and nothing is validated, so a null page or null
        /// strings pass through unchanged.
        /// </summary>
        public ContributionPageTransaction(IContributionPage page, PageType pageType, string exchange, string destination, 
            ContributionActionType actionType, ContributionDataMode dataMode)
        {
            m_actionType = actionType;
            m_page = page;
            m_destination = destination;
            m_exchange = exchange;
            m_dataMode = dataMode;
            m_pageType = pageType;
        }
    }
}
