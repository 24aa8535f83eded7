/*
 * Declares the yield-structure query, a SearchParameters for BND_YieldStructure blocks whose
 * constructor only passes on the id.
 */
using GeneratedByXsd = MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  public class YieldStructureParameters : SearchParameters<GeneratedByXsd.BND_YieldStructure>
  {
    public YieldStructureParameters(string id)
      : base(id)
    {
    }
  }
}
