using System.Collections.Generic;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Parameters for request of the allocation of a fund Block of type FND_Allocations.
    /// </summary>
    public class FundsAllocationsParameters : InstrumentRequestParameters<GeneratedByXsd.FND_Allocations>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FundsAllocationsParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        public FundsAllocationsParameters(string id, string instrument)
            : base(id, instrument, "FND_Allocations", null) { }

        /// <summary>
        /// Override this method to add custom parameters to the request.
        /// </summary>
        /// <param name="parameters">Prepopulated parameter list. Instrument and/or language are already added.</param>
        protected override void OnAddParameters(List<GeneratedByXsd.RequestedBlockTypeParameter> parameters)
        {
            // Sent as "True", the bool.ToString form. The base method is not called, so nothing
            // from it is added.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("withConsolidatedAllocations", true.ToString()));
        }
    }
}
