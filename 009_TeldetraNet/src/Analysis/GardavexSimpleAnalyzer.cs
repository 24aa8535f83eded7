using Lucene.Net.Analysis;

namespace Teldetra.Net.Analysis
{
    internal class GardavexSimpleAnalyzer : Analyzer
    {
        public override TokenStream TokenStream(string fieldName, System.IO.TextReader reader)
        {
            // The whole field value becomes one lowercased token, so matches are exact and
            // case-insensitive rather than by word.
            return new LowerCaseFilter(new KeywordTokenizer(reader));
        }
    }
}
