/*
 * Turns each field's whole input into one lower-cased token, because the keyword tokenizer never
 * splits the text and the filter only lowercases it.
 */
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Util;

namespace Teldetra.Net.Analysis
{
    internal class GardavexSimpleAnalyzer : Analyzer
    {
        protected override TokenStreamComponents CreateComponents(string fieldName, System.IO.TextReader reader)
        {
            var source = new KeywordTokenizer(reader);
            return new TokenStreamComponents(source, new LowerCaseFilter(LuceneVersion.LUCENE_48, source));
        }
    }
}
