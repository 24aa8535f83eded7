using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;


namespace MarketManager.Data.Web.XmlInterface {
    /// <summary>
    /// Request class for Funds Feri Performance
    /// </summary>
    public class FundsFeriPerformanceParameters : InstrumentRequestParameters<FND_FeriPerformances> {

        /// <summary>
        /// Constructor for Funds Feri Performance request class
        /// </summary>
        /// <param name="id">Request ID</param>
        /// <param name="instrument">Instrument code</param>
        public FundsFeriPerformanceParameters(string id, string instrument)
            : base(id, instrument, "FND_FeriPerformances", null) {}
    }
}
