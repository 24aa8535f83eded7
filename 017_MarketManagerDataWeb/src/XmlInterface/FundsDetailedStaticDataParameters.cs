using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;


namespace MarketManager.Data.Web.XmlInterface {
    /// <summary>
    /// Request class for Funds Detailed Static Data
    /// </summary>
    public class FundsDetailedStaticDataParameters : InstrumentRequestParameters<FND_DetailedStaticData> {
        /// <summary>
        /// Constructor for Funds Detailed Static Data request class
        /// </summary>
        /// <param name="id">Request ID</param>
        /// <param name="instrument">Instrument code</param>
        public FundsDetailedStaticDataParameters(string id, string instrument)
            : base(id, instrument, "FND_DetailedStaticData", null) {}
    }
}
