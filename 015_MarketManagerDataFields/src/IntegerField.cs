using System;
using System.Xml.Serialization;
using System.Globalization;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Implements <see cref="Int64" /> values for <see cref="Field" /> instances.
    /// </summary>
    [Serializable()]
    public class IntegerField : NumericField
    {
        /// <summary>
        /// Value of <see cref="IntegerField" />.
        /// </summary>
        private long integerValue = long.MinValue;

        /// <summary>
        /// Defines the format used to format <c>Long</c> values.
        /// </summary>
        private static string formatString = "###,###,###,##0";


        /// <summary>
        /// Data object's <see cref="Int64">Int64</see> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="IntegerField">IntegerField</see> type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="IntegerField">IntegerField</see>-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <see cref="FieldDataType.Int">int</see> data type.
        /// </exception>
        internal IntegerField(FieldMetaData metaData, string instrument) : base(metaData, instrument)
        {
            if (this.MetaData.DataType != FieldDataType.Int) {
                throw new ArgumentNullException("metaData", "Wrong DataType.");
            }
        }

        /// <summary>
        /// Gets/Sets the data object's current <see cref="Int64">Int64</see> value (for
        /// <see cref="IntegerField">IntegerField</see> only).
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="IntegerField">IntegerField</see>-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <see cref="FieldDataType.Int">int</see> data type.
        /// </exception>
        public override long IntegerValue {
            get {
                return integerValue;
            }
            set {
                long oldValue = integerValue;
                integerValue = value;

                // Int64.MinValue stands for "no value", so it can never be stored as a real
                // number, and no change direction is worked out next to it.
                if (integerValue != Int64.MinValue && oldValue != Int64.MinValue) {
                    // CompareTo gives -1, 0 or 1; adding 2 maps these onto the FieldChange values.
                    change = (FieldChange)(2 + integerValue.CompareTo(oldValue));
                }
                else {
                    change = FieldChange.Undefined;
                }

                this.hasValidValue = integerValue != Int64.MinValue;

                this.OnChanged();
            }
        }

        /// <summary>
        /// The data objects's <see cref="Object" /> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of
        /// <see cref="IntegerField">IntegerField</see> type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="IntegerField">IntegerField</see>-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <see cref="FieldDataType.Int">int</see> data type.
        /// </exception>
        [XmlIgnore()]
        public override object Value {
            get {
                return this.IntegerValue;
            }
            set {
                // Other types, such as short, ulong or double, clear the field to the
                // Int64.MinValue marker.
                long objValue = Int64.MinValue;

                // A uint always fits in Int64, so no value is lost.
                if (value is uint) {
                    objValue = Convert.ToInt64(value);
                }
                else if (value is uint?) {
                    uint? nullable = (uint?)value;
                    if (nullable.HasValue) {
                        objValue = Convert.ToInt64(nullable.Value);
                    }
                }
                else if (value is int) {
                    objValue = (int)value;
                }
                else if (value is int?) {
                    int? nullable = (int?)value;
                    if (nullable.HasValue){
                        objValue = nullable.Value;
                    }
                }
                else if (value is long){
                    objValue = (long)value;
                }
                else if (value is long?) {
                    long? nullable = (long?)value;
                    if (nullable.HasValue) {
                        objValue = nullable.Value;
                    }
                }

                this.IntegerValue = objValue;
            }
        }

        /// <summary>
        /// Gives the value of the <see cref="Field" /> as <see cref="double" />.
        /// </summary>
        public override double NumericValue
        {
            get
            {
                // An empty field gives Int64.MinValue here, not NaN.
                return integerValue;
            }
        }


        /// <summary>
        /// Gets/Sets the data object's count of decimal digits (for <see cref="IntegerField" /> only).
        /// </summary>
        /// <remarks>
        /// Always gives <c>0</c>; assigned values are ignored. The <see cref="Int64" /> value returned by
        /// <see cref="Field.IntegerValue" /> is <b>NOT</b> influenced.
        /// </remarks>
        [XmlIgnore()]
        public override int Digits
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gives <see cref="Field.FormatString" /> for all instances of <see cref="IntegerField" />.
        /// </summary>
        public override string FormatString
        {
            get
            {
                // All integer fields share this one format, which is independent of
                // NumericField.integerFormat.
                return IntegerField.formatString;
            }
        }


        /// <summary>
        /// Gets the <see cref="FormatString" /> that represents a <see cref="Int64" /> value.
        /// </summary>
        /// <returns>
        /// The static <see cref="FormatString" /> of <see cref="IntegerField" />.
        /// </returns>
        public static string GetFormatString()
        {
            return formatString;
        }

        /// <summary>
        /// Converts a <see cref="Int64">Int64</see> value to <see cref="String">String</see>.
        /// </summary>
        /// <param name="value">The <see cref="Int64">Int64</see> value to be converted.</param>
        /// <param name="format">
        /// String specifying the format of the textual representation of
        /// <paramref name="value" />.
        /// </param>
        /// <param name="formatProvider">
        /// <see cref="IFormatProvider">IFormatProvider</see> instance describing how to interpret
        /// <paramref name="format" />.
        /// </param>
        /// <returns>
        /// The <see cref="String">String</see> representation of <paramref name="value" />.
        /// </returns>
        public static string GetString(long value, string format, IFormatProvider formatProvider)
        {
            return value.ToString(format, formatProvider);
        }
        /// <summary>
        /// Converts a <see cref="Int64">Int64</see> value to <see cref="String">String</see>.
        /// </summary>
        public static string GetString(long value, string format)
        {
            // As DoubleField.GetString(double, string): the system format when there is one.
            IFormatProvider formatProvider = (systemNumberFormatInfo != null) ? systemNumberFormatInfo : numberFormatInfo;

            return GetString(value, format, formatProvider);
        }
        /// <summary>
        /// Converts a <see cref="Int64">Int64</see> value to <see cref="String">String</see>.
        /// </summary>
        /// <param name="value">The <see cref="Int64">Int64</see> value to be converted.</param>
        /// <param name="format">
        /// <see cref="String">String</see> specifying the format of the textual representation of
        /// <paramref name="value" />.
        /// </param>
        /// <param name="useSystemSettings">
        /// Indicates if the system-default <see cref="NumberFormatInfo" /> should be used for
        /// formatting (if available, applicable and necessary).
        /// </param>
        /// <returns>
        /// The <see cref="String">String</see> representation of <paramref name="value" />.
        /// </returns>
        public static string GetString(long value, string format, bool useSystemSettings)
        {
            // Try to get SystemInformationFormatInfo - if not available revert to default ApplicationFormatInfo.
            IFormatProvider formatProvider = (useSystemSettings && systemNumberFormatInfo != null) ? systemNumberFormatInfo : numberFormatInfo;

            // A null numberFormatInfo falls back to the current thread culture inside
            // Int64.ToString.
            return GetString(value, format, formatProvider);
        }
        /// <summary>
        /// Converts a <see cref="Int64">Int64</see> value to <see cref="String">String</see>.
        /// </summary>
        /// <param name="value">The <see cref="Int64">Int64</see> value to be converted.</param>
        /// <param name="useSystemSettings">
        /// Indicates if the system-default <see cref="NumberFormatInfo" /> should be used for
        /// formatting (if available, applicable and necessary).
        /// </param>
        /// <returns>
        /// The <see cref="String">String</see> representation of <paramref name="value" />.
        /// </returns>
        public static string GetString(long value, bool useSystemSettings)
        {
            return GetString(value, formatString, useSystemSettings);
        }
        /// <summary>
        /// Converts a <see cref="Int64">Int64</see> value to <see cref="String">String</see>.
        /// </summary>
        /// <param name="value">The <see cref="Int64">Int64</see> value to be converted.</param>
        /// <returns>
        /// The <see cref="String">String</see> representation of <paramref name="value" />.
        /// </returns>
        public static string GetString(long value)
        {
            return GetString(value, false);
        }

        /// <summary>
        /// Returns <see cref="string" /> representation of the <see cref="Field">Field</see> number value
        /// with a culture specific format.
        /// </summary>
        /// <param name="format">The format string that is to be used for the textual representation of
        /// the <see cref="Field">Field</see> number value.</param>
        /// <returns>Textual representation of the <see cref="Field">Field</see> number value.</returns>
        public override string ToString(string format)
        {
            if (hasValidValue) {
                return GetString(integerValue, format, false);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns <see cref="string" /> representation of the <see cref="Field">Field</see> number value
        /// with a culture specific format.
        /// </summary>
        /// <param name="useSystemSettings">
        /// Indicates if the system-default <see cref="NumberFormatInfo" /> should be used for
        /// formatting (if available, applicable and necessary).
        /// </param>
        /// <returns>Textual representation of the <see cref="Field">Field</see> number value.</returns>
        public override string ToString(bool useSystemSettings)
        {
            if (hasValidValue) {
                return GetString(integerValue, useSystemSettings);
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns culture specific <see cref="string">string</see> representation of the <see cref="Field">Field</see>
        /// number value.
        /// </summary>
        public override string ToString()
        {
            return ToString(false);
        }
    }
}
