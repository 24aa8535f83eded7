/*
 * Defines the operators for combining search conditions and the quick search modes.
 */
using MarketManager.Ui.Search.Wrapper;

using MarketManager.Data;
using MarketManager.Data.Metadata;

using MarketManager.Ui.Search.Result;
using System.Windows.Forms;

namespace MarketManager.Ui.Search
{
    public enum LogicalOperator
    {
        /// <summary>
        /// Set to -1 so that Equals is 0; default(LogicalOperator) is therefore Equals, not
        /// Unknown.
        /// </summary>
        Unknown = -1,

        Equals = 0,
        And,
        Or,
        AndNot
    };

    public enum QuickSearchMode { FullTextSearch = 0, ArbitrageSearch };
}
