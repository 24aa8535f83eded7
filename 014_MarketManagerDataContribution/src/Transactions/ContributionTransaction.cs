/*
 * Common base for contribution transactions, holding action type, destination, exchange and data
 * mode. The fields are protected so each derived constructor assigns them directly, while outside
 * code can only read them through the getters.
 */
namespace MarketManager.Data.Contribution.Transactions
{
    internal abstract class ContributionTransaction
    {
        #region Members

        protected ContributionActionType m_actionType;
        protected string m_destination;
        protected string m_exchange;
        protected ContributionDataMode m_dataMode;

        #endregion

        #region Properties

        public ContributionActionType ActionType
        {
            get { return m_actionType; }
        }

        public string Destination
        {
            get { return m_destination; }
        }

        public string Exchange
        {
            get { return m_exchange; }
        }

        public ContributionDataMode DataMode
        {
            get { return m_dataMode; }
        }
        #endregion


    }
}
