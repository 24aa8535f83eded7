using System.Collections.Generic;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Parameters for request of the estimates of a company Block of type STK_Estimates.
    /// </summary>
    public class EstimatesParameters : InstrumentRequestParameters<GeneratedByXsd.STK_Estimates>
    {
        /// <summary>
        /// The years to preview. The estimates are sent in a maximum of 2 years to preview.
        /// </summary>
        protected int[] yearsToPreview;

        /// <summary>
        /// Initializes a new instance of the <see cref="EstimatesParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        /// <param name="yearsToPreview">The years to preview. The estimates are sent in a maximum of 2 years to preview.</param>
        public EstimatesParameters(string id, string instrument, int[] yearsToPreview)
            : base(id, instrument, "STK_Estimates", null)
        {
            this.yearsToPreview = yearsToPreview;
        }

        /// <summary>
        /// Override this method to add custom parameters to the request.
        /// </summary>
        /// <param name="parameters">Prepopulated parameter list. Instrument and/or language are already added.</param>
        protected override void OnAddParameters(List<GeneratedByXsd.RequestedBlockTypeParameter> parameters)
        {
            // One "year" parameter is added per entry, for example 1 and 2 give fy1 and fy2. A
            // null array throws here; an empty array adds no year.
            foreach (int year in yearsToPreview)
            {
                parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("year", "fy" + year.ToString()));
            }

            // Calling the base keeps any parameters that classes further up add to the request.
            base.OnAddParameters(parameters);
        }
    }
}
