using System;
using System.Collections;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Util;

namespace Teldetra.Net.Analysis
{
    public class NewsAnalyzer : StandardAnalyzer
    {
        public static Analyzer CreateNewsAnalyzer()
        {
            // Fields without a registered analyzer, including the keyword fields, use the general
            // analyzer.
            var general = new PerFieldAnalyzerWrapper(new GardavexSimpleAnalyzer());
            var news = new NewsAnalyzer();
            general.AddAnalyzer(News2Document.FieldHeadline, news);
            general.AddAnalyzer(News2Document.FieldTeaser, news);
            general.AddAnalyzer(News2Document.FieldText, news);
            return general;
        }

        private NewsAnalyzer()
            : base(Lucene.Net.Util.Version.LUCENE_29, new Hashtable())
        {
        }

        public override TokenStream TokenStream(String fieldName, TextReader reader)
        {
            // Folding runs before the length check, so the 2 to 512 limit applies to folded
            // tokens.
            return new LengthFilter(new ASCIIFoldingFilterMM(base.TokenStream(fieldName, reader)), 2, 512);
        }
    }
}
