/*
 * Base for search parameter values. Clone makes a shallow member-wise copy and wraps any failure
 * in CPIException. Equals at this level only checks that both values are empty or both are not,
 * leaving content comparison to subclasses.
 */
using System;
using System.Xml.Serialization;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Provides the minimum base for the value management including the new cloning feature
    /// </summary>
    class SearchParameterValue : IEquatable<SearchParameterValue>, ICloneable
    {
        public object Clone()
        {
            try
            {
                return this.MemberwiseClone();
            }
            catch (Exception ex)
            {
                throw new CPIException("SearchParameterValue cloning failed.", ex);
            }
        }

        public virtual bool IsEmpty { get; set; }

        #region IEquatable<SearchParameterValue> Members

        public virtual bool Equals(SearchParameterValue other)
        {
            if (other == null)
            {
                return false;
            }

            if (IsEmpty && other.IsEmpty)
            {
                return true;
            }

            // Two non-empty values count as equal here.
            return !IsEmpty && !other.IsEmpty;
        }

        #endregion
    }
}
