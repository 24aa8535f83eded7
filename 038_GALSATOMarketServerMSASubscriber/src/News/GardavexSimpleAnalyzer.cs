using System.IO;
using Lucene.Net.Analysis;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  /// <summary>
  /// Treats the whole field value as one lowercased token, so symbol and code fields match only on
  /// exact, case-insensitive values.
  /// </summary>
  internal class GardavexSimpleAnalyzer : Analyzer
  {
    public override TokenStream TokenStream(string fieldName, TextReader reader)
    {
      return new LowerCaseFilter(new KeywordTokenizer(reader));
    }


  }
}
