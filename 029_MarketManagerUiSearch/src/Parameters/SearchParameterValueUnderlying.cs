/*
 * Wraps a BaseValue as a search parameter value. Each constructor leads to the four-string one,
 * which builds a new BaseValue, so a parameterless instance holds empty strings. Equality needs
 * the base check plus matching underlyings, and emptiness depends only on the code.
 */
using System;
using MarketManager.Ui.Search.Structures;

namespace MarketManager.Ui.Search.Parameters
{
    internal class SearchParameterValueUnderlying : SearchParameterValue
    {
        private BaseValue underlying;

        /// <summary>
        /// Basic Constructor
        /// </summary>
        public SearchParameterValueUnderlying()
            : this(string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Single value Constructor
        /// </summary>
        public SearchParameterValueUnderlying(BaseValue baseValue)
            : this(baseValue.UnderlyingvwdCode, baseValue.Name, baseValue.Wkn, baseValue.Isin)
        {
        }

        /// <summary>
        /// Multiple value Constructor
        /// </summary>
        public SearchParameterValueUnderlying(string underlyingvwdCode, string name, string wkn, string isin)
        {
            // BaseValue takes the code last, after name, wkn and isin, unlike this constructor's
            // parameter order.
            underlying = new BaseValue(name, wkn, isin, underlyingvwdCode);
        }


        public BaseValue Value
        {
            get { return underlying; }
        }

        public override bool Equals(SearchParameterValue other)
        {
            bool result = false;
            if (base.Equals(other))
            {
                // If either side's underlying is null, the result stays false, even when both are
                // null.
                if (underlying != null && ((SearchParameterValueUnderlying)other).underlying != null)
                {
                    result = underlying.Equals(((SearchParameterValueUnderlying)other).underlying);
                }
            }

            return result;
        }

        public override bool IsEmpty
        {
            get
            {
                // Name, wkn and isin are ignored here, so a parameterless instance is empty.
                return underlying == null || string.IsNullOrEmpty(underlying.UnderlyingvwdCode);
            }
        }

    }
}
