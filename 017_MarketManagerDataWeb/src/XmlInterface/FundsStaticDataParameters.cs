namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Parameters for request of the static data of a fund Block of type FND_StaticData.
    /// </summary>
    public class FundsStaticDataParameters : InstrumentRequestParameters<GeneratedByXsd.FND_StaticData>
    {
        /// <summary>
        /// This constant is not used by the constructors, which pass the literal key themselves.
        /// </summary>
        const string key = "FND_StaticData";

        /// <summary>
        /// Initializes a new instance of the <see cref="FundsStaticDataParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        public FundsStaticDataParameters(string id, string instrument)
            : base(id, instrument, "FND_StaticData", null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FundsStaticDataParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        /// <param name="instrumentIsGalsatoCode">if set to <c>true</c> [instrument is GALSATO code].</param>
        public FundsStaticDataParameters(string id, string instrument, bool instrumentIsGalsatoCode)
            : base(id, instrument, instrumentIsGalsatoCode, "FND_StaticData", null) { }
    }
}
