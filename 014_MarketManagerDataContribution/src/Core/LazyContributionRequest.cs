/*
 * Holds the identity of a contribution request (instrument, exchange, security type and
 * destination) and turns it into a string key; the page variant fixes the security type at zero
 * and adds a page type. Key passes these four fields to ContributionRequest.GetKey, not to the
 * GetKey declared in this class.
 */
using System.Runtime.InteropServices;
using PageType = MarketManager.Data.Contribution.Pages.PageType;

namespace MarketManager.Data.Contribution.Core
{
#region class LazyContributionRequest
    [ComVisible(false)]
    internal class LazyContributionRequest
    {
        /// <summary>
        /// Fields are protected but only the constructor assigns them here, so an instance keeps
        /// its identity and its Key inputs unchanged.
        /// </summary>
        protected string m_instrument;
        protected string m_exchange;
        protected uint m_secType;
        protected string m_destination;

        public string Instrument
        {
            get { return m_instrument; }
        }
        public string Exchange 
        {
            get { return m_exchange; }
        }
        public uint SecType 
        {
            get { return m_secType; }
        }
        public string Destination 
        {
            get { return m_destination; }
        }

        public LazyContributionRequest(string instrument, string exchange, uint secType, string destination)
        {
            m_instrument = instrument;
            m_exchange = exchange;
            m_secType = secType;
            m_destination = destination;
        }

        /// <summary>
        /// Joins the four parts with hyphens, for example ("ABC", "X", 3, "D") gives "ABC-X-3-D"; a
        /// null string joins as empty, so ("A", null, 0, "D") gives "A--0-D".
        /// </summary>
        public static string GetKey(string instrument, string exchange, uint secType, string destination)
        {
            return instrument + "-" + exchange + "-" + secType + "-" + destination;
        }

        public string Key
        {
            get
            {
                return ContributionRequest.GetKey(m_instrument, m_exchange, m_secType, m_destination);
            }
        }
    }
#endregion

#region class LazyPageContributionRequest
    [ComVisible(false)]
    internal class LazyPageContributionRequest : LazyContributionRequest
    {
        PageType m_pageType;

        public PageType PageType 
        {
            get { return m_pageType; }
        }

        /// <summary>
        /// Passing zero as the security type means a page request's key inputs never include a real
        /// security type. Because the page type is kept only here and not passed to the base, two
        /// page requests that differ only in page type give Key the same inputs.
        /// </summary>
        public LazyPageContributionRequest(string instrument, string exchange, string destination, PageType pageType) :
            base(instrument, exchange, (uint)0, destination)
        {
            m_pageType = pageType;
        }
    }
#endregion
}
