using System.Collections;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Util;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  /// <summary>
  /// Used only for headline and text; all other fields fall back to the keyword analyzer.
  /// </summary>
  internal class NewsAnalyzer : StandardAnalyzer
  {
    public static Analyzer CreateNewsAnalyzer()
    {
      var d = new PerFieldAnalyzerWrapper(new GardavexSimpleAnalyzer());
      Analyzer na = new NewsAnalyzer();

      d.AddAnalyzer(News2Document.FieldHeadline, na);
      d.AddAnalyzer(News2Document.FieldText, na);
      return d;
    }

    /// <summary>
    /// An empty stop word table keeps every word searchable.
    /// </summary>
    private NewsAnalyzer() : base(Version.LUCENE_29, new Hashtable())
    {
    }

    public override TokenStream TokenStream(string fieldName, TextReader reader)
    {
      // Tokens shorter than 2 or longer than 512 characters are dropped, so single-letter words
      // never match.
      return new LengthFilter(new ASCIIFoldingFilterMM(base.TokenStream(fieldName, reader)), 2, 512);
    }
  }
}
