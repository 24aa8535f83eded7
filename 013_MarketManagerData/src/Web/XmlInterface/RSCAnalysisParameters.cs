using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Requests one research analysis (block RSC_Analysis); the caller names it by the additional
    /// parameter "analysisid". The search server gives its answer a research provider, as it does
    /// for the RSC finder.
    /// </summary>
    public class RSCAnalysisParameters : SearchParameters<RSC_Analysis>
    {
        public RSCAnalysisParameters(string id)
            : base(id, null, 0, 0, null, false, "RSC_Analysis")
        {
        }
    }
}
