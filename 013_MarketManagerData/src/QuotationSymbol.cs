/*
 * Symbol subtype with no check beyond the base non-empty rule; SymbolFactory falls back to it for
 * ids that are neither chains nor watchlists.
 */
namespace MarketManager.Data
{
    public class QuotationSymbol : Symbol
    {
        public QuotationSymbol(string id) : base(id)
        {

        }
        public static implicit operator string(QuotationSymbol s)
        {
            return s.id;
        }

        public static implicit operator QuotationSymbol(string s)
        {
            return new QuotationSymbol(s);
        }
    }
}
