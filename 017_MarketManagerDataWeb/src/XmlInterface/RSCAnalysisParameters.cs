using System;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Requests the research analysis block of an instrument in the given language.
    /// </summary>
    public class RSCAnalysisParameters : InstrumentRequestParameters<RSC_Analysis>
    {
        public RSCAnalysisParameters(String id, String instrument, String language) : base(id, instrument, "RSC_Analysis", language)
        { }
    }
}
