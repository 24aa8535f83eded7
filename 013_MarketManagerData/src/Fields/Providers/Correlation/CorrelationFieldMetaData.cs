/*
 * Declares an empty class with no members or behavior.
 */
using MarketManager.Core;
using static MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RSC_Finder;

namespace MarketManager.Data.Fields.Providers.Correlation
{
  class CorrelationFieldMetaData
  {
  }
}
