using System.Collections.Generic;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis.Util;
using Lucene.Net.Util;
using Teldetra.Net.Analysis;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  /// <summary>
  /// Used only for headline and text; all other fields fall back to the keyword analyzer.
  /// </summary>
  internal class NewsAnalyzer : StopwordAnalyzerBase
  {
    public static Analyzer CreateNewsAnalyzer()
    {
      var analyzers = new Dictionary<string, Analyzer>();
      var d = new PerFieldAnalyzerWrapper(new GardavexSimpleAnalyzer(), analyzers);
      Analyzer na = new NewsAnalyzer();

      analyzers.Add(News2Document.FieldHeadline, na);
      analyzers.Add(News2Document.FieldText, na);
      return d;
    }

    /// <summary>
    /// An empty stop word table keeps every word searchable.
    /// </summary>
    private NewsAnalyzer() : base(LuceneVersion.LUCENE_48, CharArraySet.EMPTY_SET)
    {
    }

    protected override TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
    {
      // Tokens shorter than 2 or longer than 512 characters are dropped, so single-letter words
      // never match.
      // The chain of StandardAnalyzer (with the empty stop word set), then folding and length.
      var source = new StandardTokenizer(m_matchVersion, reader);
      var standard = new StopFilter(m_matchVersion, new LowerCaseFilter(m_matchVersion, new StandardFilter(m_matchVersion, source)), m_stopwords);
      return new TokenStreamComponents(source, new LengthFilter(m_matchVersion, new ASCIIFoldingFilterMM(standard), 2, 512));
    }
  }
}
