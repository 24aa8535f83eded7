namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Parameters for request of the performance of a fund Block of type FND_Performance.
    /// </summary>
    public class FundsPerformanceParameters : InstrumentRequestParameters<GeneratedByXsd.FND_Performance>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FundsPerformanceParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        public FundsPerformanceParameters(string id, string instrument)
            : base(id, instrument, "FND_Performance", null) { }
    }
}
