using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;


namespace MarketManager.Data.Web.XmlInterface {
    /// <summary>
    /// Requests bond price data; the instrument may be a galsato code depending on the flag.
    /// </summary>
    public class BondPriceDataParameters : InstrumentRequestParameters<BND_PriceData>
    {
        public BondPriceDataParameters(string id, string instrument, bool instrumentIsGalsatoCode)
            : base(id, instrument, instrumentIsGalsatoCode, "BND_PriceData", null)
        {}
    }
}
