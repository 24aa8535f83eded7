using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// One quotation of an instrument: the symbol it is requested by.
    /// </summary>
    public class QuotationInfo
    {
        private QuotationInfo(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; private set; }

        /// <summary>
        /// False for a quotation without a symbol, which could not be requested.
        /// </summary>
        internal static bool Create(QuoteData quoteData, out QuotationInfo quotationInfo)
        {
            quotationInfo = null;
            if (quoteData != null && !string.IsNullOrEmpty(quoteData.vwdcode))
            {
                quotationInfo = new QuotationInfo(quoteData.vwdcode);
            }
            return quotationInfo != null;
        }
    }
}
