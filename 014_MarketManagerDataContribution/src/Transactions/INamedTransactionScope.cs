using System;
using System.Linq;
using MarketManager.Data.Contribution.Pages;
using MarketManager.Data.Contribution.Quotes;

namespace MarketManager.Data.Contribution.Transactions
{
    /// <summary>
    /// Named transaction scope which is user identifyable and gets 
    /// committed from within collected data.
    /// 
    /// NOTE: the transaction scope is only committed once 
    /// per instantiate (guarded). Second calls with no action will just return old transaction result!
    /// 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface INamedTransactionScope
    {

        /// <summary>
        /// Adds a quote to the transaction.
        /// </summary>
        /// <param name="instrument">The instrument to be updated.</param>
        /// <param name="exchange">The exchange.</param>
        /// <param name="secType">Type of the sec.</param>
        /// <param name="fieldId">The field identifier to update.</param>
        /// <param name="value">The value - only string, double, int and True/Flase are supported</param>
        /// <param name="destination">The destination.</param>
        /// <param name="precision">Precesion value for double values (only relevant for REUTERS Chart Integration Feed)</param>
        [System.Runtime.InteropServices.DispId(3002)]
        void AddQuote(string instrument, string exchange, int secType, string fieldId, object value,
            string destination, int precision, ContributionActionType actionType, ContributionDataMode dataMode);

        /// <summary>
        /// Adds a page to the transaction.
        /// </summary>
        /// <param name="page">The page to contribute.</param>
        /// <param name="pageType">Type of the page.</param>
        [System.Runtime.InteropServices.DispId(3003)]
        void AddPage(ContributionPage page, PageType pageType, string exchange, string destination, ContributionActionType actionType, ContributionDataMode dataMode);

        #region Scope of Excel interop

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        string Identifier { [System.Runtime.InteropServices.DispId(3099)] get; }

        #endregion

    }
}
