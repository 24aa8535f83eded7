namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Parameters for request of the ratio data of a fund Block of type FND_RatioData.
    /// </summary>
    public class FundsRatioDataParameters : InstrumentRequestParameters<GeneratedByXsd.FND_RatioData>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FundsRatioDataParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        public FundsRatioDataParameters(string id, string instrument)
            : base(id, instrument, "FND_RatioData", null) { }
    }
}
