using System.Xml.Serialization;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Immutable pair of optional bounds. Either bound may be null for an open range.
    /// </summary>
    class SearchParameterValueRangeBase<T> : SearchParameterValue where T: struct // with the new restriction for use as generic only basic struct types are possible
    {
        public SearchParameterValueRangeBase(T? lowerValue, T? higherValue)
        {
            this.lowerValue = lowerValue;
            this.higherValue = higherValue;
        }

        private T? lowerValue;
        /// <summary>
        /// The lower value of the range
        /// </summary>
        public T? LowerValue
        {
            get { return lowerValue; }
        }

        private T? higherValue;
        /// <summary>
        /// The higher value of the range
        /// </summary>
        public T? HigherValue
        {
            get { return higherValue; }
        }

        /// <summary>
        /// The comparison functionality for the range.
        /// Use comparison based on the standard T 
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(SearchParameterValue other)
        {
            bool result = false;
            // CPI Check
            if (base.Equals(other))
            {
                // Here other must be the same closed generic type; any other type throws on this
                // cast.
                SearchParameterValueRangeBase<T> value = (SearchParameterValueRangeBase<T>)other;

                bool lowerValueResult = false;
                // Bounds match when both are null or both hold equal values. A null bound against
                // a set one fails.
                if (lowerValue == null && value.lowerValue == null)
                {
                    lowerValueResult = true;
                }
                else
                {
                    if (lowerValue != null && value.lowerValue != null)
                    {
                        // standard isEqual
                        lowerValueResult = lowerValue.Equals(value.lowerValue);
                    }                    
                }


                bool higherValueResult = false;
                if (higherValue == null && value.higherValue == null)
                {
                    higherValueResult = true;
                }
                else
                {
                    if (higherValue != null && value.higherValue != null)
                    {
                        // standard isEqual
                        higherValueResult = higherValue.Equals(value.higherValue);
                    }
                }

                result = (lowerValueResult && higherValueResult);
            }
            return result;
        }

        public override bool IsEmpty
        {
            get 
            {
                // The range is empty only when both bounds are null.
                return (lowerValue == null && higherValue == null);
            }
        }
    }
}
