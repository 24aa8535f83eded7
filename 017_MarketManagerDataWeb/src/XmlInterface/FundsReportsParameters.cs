namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Parameters for request the report summary of a fund Block of type FND_Reports.
    /// </summary>
    public class FundsReportsParameters : InstrumentRequestParameters<GeneratedByXsd.FND_Reports>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FundsReportsParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        public FundsReportsParameters(string id, string instrument)
            : base(id, instrument, "FND_Reports", null) { }
    }
}
