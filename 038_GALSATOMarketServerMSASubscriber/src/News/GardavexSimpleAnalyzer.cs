/*
 * Turns a whole field value into one lower-cased token, so keyword fields such as symbols match
 * only as complete values, ignoring case.
 */
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Util;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  internal class GardavexSimpleAnalyzer : Analyzer
  {
    protected override TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
    {
      var source = new KeywordTokenizer(reader);
      return new TokenStreamComponents(source, new LowerCaseFilter(LuceneVersion.LUCENE_48, source));
    }


  }
}
