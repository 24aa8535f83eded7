/*
 * Groups contribution transactions under an identifier the caller chooses, and is exposed to COM
 * only through INamedTransactionScope. AddQuote and AddPage each wrap their arguments in a new
 * quote or page transaction and append it, so the list keeps call order. Code in the same assembly
 * reads the live list through Transactions and empties it with Clear, after which the scope can
 * collect again.
 */
using MarketManager.Data.Contribution.Pages;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace MarketManager.Data.Contribution.Transactions
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class NamedTransactionScope : INamedTransactionScope
    {

        #region Members

        List<ContributionTransaction> m_transactions;
        string m_identifier;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made through it are seen by the
        /// scope.
        /// </summary>
        internal List<ContributionTransaction> Transactions
        {
            get { return m_transactions; }
        }

        #endregion

        public NamedTransactionScope(string identifier)
        {
            m_transactions = new List<ContributionTransaction>();
            m_identifier = identifier;
        }

        #region INamedTransactionScope Members
        public void AddQuote(string instrument, string exchange, int secType, string fieldId, object value, string destination, int precision, ContributionActionType actionType, ContributionDataMode dataMode)
        {
            ContributionQuoteTransaction transaction =
                new ContributionQuoteTransaction(instrument, exchange, secType, fieldId, value, destination, precision, actionType, dataMode);

            m_transactions.Add(transaction);
        }

        public string Identifier
        {
            get 
            {
                return m_identifier;
            }
        }

        /// <summary>
        /// The concrete page is stored in the transaction as an IContributionPage, and none of the
        /// arguments are checked.
        /// </summary>
        public void AddPage(ContributionPage page, PageType pageType, string exchange, string destination, ContributionActionType actionType, ContributionDataMode dataMode)
        {
            ContributionPageTransaction transaction = new ContributionPageTransaction(page, pageType, exchange, destination, actionType, dataMode);
            m_transactions.Add(transaction);
        }
        #endregion

        internal void Clear()
        {
            m_transactions.Clear();
        }
    }
}
