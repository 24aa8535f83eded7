/*
 * Symbol subtype that accepts only ids ChainUtils recognises as chain instruments, and converts
 * implicitly to and from string.
 */
using System;
using MarketManager.Data.Common;

namespace MarketManager.Data
{
    public class ChainSymbol : Symbol
    {
        public ChainSymbol(string id) : base(id)
        {
            // The base constructor has already rejected null or empty ids, so this check only sees
            // non-empty text.
            if (!ChainUtils.IsChainInstrument(id))
            {
                throw new ArgumentException("Not a Chain Symbol", "id");
            }
        }

        public static implicit operator string(ChainSymbol s)
        {
            return s.id;
        }

        public static implicit operator ChainSymbol(string s)
        {
            return new ChainSymbol(s);
        }
    }
}
