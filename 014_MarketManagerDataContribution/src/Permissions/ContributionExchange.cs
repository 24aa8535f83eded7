/*
 * Wraps one exchange name in a COM-visible object behind IContributionExchange. The name, null
 * included, is fixed by the constructor and can only be read afterwards.
 */
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Permissions
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ContributionExchange : IContributionExchange
    {
        #region Private Member
        string m_exchange = null;
        #endregion

        public ContributionExchange(string exchange)
        {
            m_exchange = exchange;
        }

        #region IExchange Members

        public string Exchange
        {
            get { return m_exchange; }
        }

        #endregion

    }
}
