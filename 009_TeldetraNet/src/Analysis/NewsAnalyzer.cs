/*
 * Builds the analyzer used for indexing news: a per-field wrapper sends the headline, teaser and
 * text fields through the NewsAnalyzer chain and every other field through GardavexSimpleAnalyzer.
 * The constructor is private, so CreateNewsAnalyzer is the only way to get this chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis.Util;
using Lucene.Net.Util;

namespace Teldetra.Net.Analysis
{
    public class NewsAnalyzer : StopwordAnalyzerBase
    {
        public static Analyzer CreateNewsAnalyzer()
        {
            var analyzers = new Dictionary<string, Analyzer>();
            var general = new PerFieldAnalyzerWrapper(new GardavexSimpleAnalyzer(), analyzers);
            // One instance serves all three text fields, so they are analyzed the same way.
            var news = new NewsAnalyzer();
            analyzers.Add(News2Document.FieldHeadline, news);
            analyzers.Add(News2Document.FieldTeaser, news);
            analyzers.Add(News2Document.FieldText, news);
            return general;
        }

        /// <summary>
        /// With the empty stop word set, the StopFilter in CreateComponents removes nothing, so
        /// words like "the" stay searchable.
        /// </summary>
        private NewsAnalyzer()
            : base(LuceneVersion.LUCENE_48, CharArraySet.EMPTY_SET)
        {
        }

        protected override TokenStreamComponents CreateComponents(String fieldName, TextReader reader)
        {
            // Folding runs before the length check, so the 2 to 512 limit applies to folded
            // tokens.
            // The chain of StandardAnalyzer (with the empty stop word set), then folding and length.
            var source = new StandardTokenizer(m_matchVersion, reader);
            var standard = new StopFilter(m_matchVersion, new LowerCaseFilter(m_matchVersion, new StandardFilter(m_matchVersion, source)), m_stopwords);
            // Tokens shorter than 2 or longer than 512 characters are dropped, so a lone letter
            // such as "a" never reaches the index.
            return new TokenStreamComponents(source, new LengthFilter(m_matchVersion, new ASCIIFoldingFilterMM(standard), 2, 512));
        }
    }
}
