using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Miscellaneous;

namespace Teldetra.Net.Analysis
{
    /// <summary>
    /// Folds accented letters of each token to their ASCII form (é to e, ü to u, ß to ss), so that
    /// a plain-ASCII query matches accented text. Used by the news analyzers of 009 and 038.
    /// </summary>
    public sealed class ASCIIFoldingFilterMM : TokenFilter
    {
        public ASCIIFoldingFilterMM(TokenStream input)
            : base(new ASCIIFoldingFilter(input))
        {
        }

        public override bool IncrementToken()
        {
            return m_input.IncrementToken();
        }
    }
}
