/*
 * Wraps an instrument identifier in a value-like type whose equality and hashing use only the id
 * string. A plain string converts implicitly through SymbolFactory into the matching subtype,
 * which tests for a chain first, then a watchlist, and otherwise builds a QuotationSymbol.
 */
using System;
using MarketManager.Data.Common;

namespace MarketManager.Data
{
    public abstract class Symbol
    {
        protected readonly string id;
        public Symbol(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("key");
            }
            this.id = id;
        }

        /// <summary>
        /// Any two Symbols with the same id are equal whatever their subtype, using case-sensitive
        /// ordinal string comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Symbol symbolObj = obj as Symbol;
            if (symbolObj == null)
            {
                return false;
            }
            return this.id.Equals(symbolObj.id);
        }
        public override int GetHashCode()
        {
            return this.id.GetHashCode();
        }

        /// <summary>
        /// object.Equals treats two nulls as equal and one null as unequal before it calls the
        /// virtual Equals, so comparing with null never throws.
        /// </summary>
        public static bool operator ==(Symbol a, Symbol b)
        {
            return object.Equals(a, b);
        }
        public static bool operator !=(Symbol a, Symbol b)
        {
            return !object.Equals(a, b);
        }
        public static implicit operator string(Symbol s)
        {
            return s.id;
        }
        public static implicit operator Symbol(string s)
        {
            return SymbolFactory.Create(s);
        }
    }

    static class SymbolFactory
    {
        public static Symbol Create(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }
            if (ChainUtils.IsChainInstrument(id)) { return new ChainSymbol(id); }
            if (WatchlistUtils.IsWatchlistInstrument(id)) { return new WatchlistSymbol(id); }
            return new QuotationSymbol(id);
        }
    }
}
