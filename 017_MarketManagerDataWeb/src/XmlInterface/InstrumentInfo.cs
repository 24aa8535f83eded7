using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// An instrument found by its ISIN, with its valid quotations.
    /// </summary>
    public class InstrumentInfo
    {
        private InstrumentInfo(string isin, QuotationInfo[] quotations)
        {
            Isin = isin;
            Quotations = quotations;
        }

        public string Isin { get; private set; }

        public QuotationInfo[] Quotations { get; private set; }

        /// <summary>
        /// False for an instrument without an ISIN, since it was asked for by one.
        /// </summary>
        internal static bool Create(InstrumentData instrumentData, QuotationInfo[] quotations, out InstrumentInfo instrumentInfo)
        {
            instrumentInfo = null;
            if (instrumentData != null && !string.IsNullOrEmpty(instrumentData.isin))
            {
                instrumentInfo = new InstrumentInfo(instrumentData.isin, quotations);
            }
            return instrumentInfo != null;
        }
    }
}
