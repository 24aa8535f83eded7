/*
 * Stores a reference to the QuotePanel that owns a quote grid, with no logic beyond getting and
 * setting it.
 */
namespace MarketManager.Ui.Quotelist
{
    public class QuoteGridTag
    {
        #region Change Properties

        private QuotePanel parentQuotePanel;
        public QuotePanel ParentQuotePanel
        {
            get { return this.parentQuotePanel; }
            set { this.parentQuotePanel = value; }
        }

        #endregion
    }
}
