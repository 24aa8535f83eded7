using System;
using System.Xml.Serialization;
using System.Globalization;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Base class for <see cref="Field">Fields</see> objects with numeric values.
    /// </summary>
    /// <remarks>
    /// Represents a common base for <see cref="Field" /> objects that support numeric values
    /// (double or Int64).
    /// </remarks>
    [Serializable()]
    public abstract class NumericField : Field
    {
        /// <summary>
        /// <see cref="NumberFormatInfo">Formatting setting</see> used by all instances of
        /// <see cref="NumericField">NumericField</see>.
        /// </summary>
        protected internal static NumberFormatInfo numberFormatInfo = null;
        /// <summary>
        /// <see cref="NumberFormatInfo">Formatting setting</see> that is used by default if
        /// formatting with system default regional settings is desired.
        /// </summary>
        protected internal static NumberFormatInfo systemNumberFormatInfo = null;
        /// <summary>
        /// Format characters for the decimal digits of a double value.
        /// </summary>
        protected internal static string doubleFormatBase = "0000000000";
        /// <summary>
        /// Format of the integer part of a numeric value.
        /// </summary>
        protected internal static string integerFormat = "###,###,###,##0";


        /// <summary>
        /// Gives the value of the <see cref="Field" /> as <see cref="double" />.
        /// </summary>
        public abstract double NumericValue { get; }
        /// <summary>
        /// Gets <see cref="string" /> representation of the <see cref="Field">Field</see> number value with a culture specific format.
        /// </summary>
        /// <param name="format">The format string that is to be used for the textual representation of the <see cref="Field">Field</see> number value.</param>
        /// <returns>Textual representation of the <see cref="Field">Field</see> number value.</returns>
        public abstract string ToString(string format);

        /// <summary>
        /// Initializes a new <see cref="NumericField" /> for <see cref="FieldDataType.Int" /> or
        /// <see cref="FieldDataType.Double" /> data.
        /// </summary>
        internal NumericField(FieldMetaData metaData, string instrument) : base(metaData, instrument)
        {
            // This guard runs before the subclass constructors, so a wrong type is reported here
            // first.
            if (this.MetaData.DataType != FieldDataType.Int && this.MetaData.DataType != FieldDataType.Double) {
                throw new ArgumentNullException("metaData", "Wrong DataType.");
            }
        }
    }
}
