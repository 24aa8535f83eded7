using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Implements <see cref="double" /> values for <see cref="Field" /> instances.
    /// </summary>
    [Serializable()]
    public class DoubleField : NumericField
    {
        /// <summary>
        /// Value of <see cref="DoubleField" />.
        /// </summary>
        private double doubleValue = Double.NaN;

        /// <summary>
        /// Fixed number of decimal digits to display.
        /// </summary>
        private string formatString = null;

        /// <summary>
        /// Indicates if <see cref="Field.FormatString" /> property uses
        /// <see cref="overrideFormatString" /> as format. This static setting
        /// applies to all instances of the <see cref="NumericField" />
        /// class.
        /// </summary>
        internal static bool useDoubleFormatOverride = false;
        /// <summary>
        /// Defines the format using to format values of <see cref="DoubleField" />
        /// instances by invariant fixed number of decimal digits to display.
        /// </summary>
        private static string overrideFormatString = null;

        /// <summary>
        /// Temporarily stores <see cref="string">String</see> representations of all possible digit
        /// formats for higher performance.
        /// </summary>
        private static Dictionary<int, string> formatStrings = new Dictionary<int, string>();

        /// <summary>
        /// Data object's <see cref="double">double</see> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="DoubleField">DoubleField</see>
        /// type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="DoubleField" />-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <see cref="FieldDataType.Double" /> data type.
        /// </exception>
        internal DoubleField(FieldMetaData metaData, string instrument) : base(metaData, instrument)
        {
            if (this.MetaData.DataType != FieldDataType.Double) {
                throw new ArgumentNullException("metaData", "Wrong DataType.");
            }
        }

        /// <summary>
        /// Invariant value for setting the number of decimals to exactly the size of
        /// <see cref="NumericField.doubleFormatBase" />, thus displaying double values with exactly
        /// the defined number of decimal digits.
        /// </summary>
        /// <remarks>
        /// This setting is static, and will affect all instances of the
        /// <see cref="NumericField" /> class.
        /// </remarks>
        [XmlIgnore()]
        public static bool UseDoubleFormatOverride
        {
            get
            {
                return DoubleField.useDoubleFormatOverride;
            }
            set
            {
                // The override format is rebuilt only when the flag flips, so later changes to
                // integerFormat or to the number of decimals are not picked up until it is
                // switched off and on again.
                if (value != DoubleField.useDoubleFormatOverride) {
                    DoubleField.useDoubleFormatOverride = value;

                    if (useDoubleFormatOverride) {
                        overrideFormatString = NumericField.integerFormat;

                        // A null numberFormatInfo throws here when the override is switched on.
                        int numberDecimalDigits = NumericField.numberFormatInfo.NumberDecimalDigits;
                        if (numberDecimalDigits > 0) {
                            overrideFormatString += ".";
                        }

                        for (int index = 0; index < numberDecimalDigits; index++) {
                            overrideFormatString += "0";
                        }

                        // The "#" loop runs from numberDecimalDigits up to 10 inclusive, so there
                        // are always 11 decimal places in total; e.g. 2 decimal digits give
                        // integerFormat + ".00#########".
                        for (int index = numberDecimalDigits; index <= 10; index++) {
                            overrideFormatString += "#";
                        }
                    }
                    else {
                        overrideFormatString = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets the data object's current <see cref="double" /> value (for
        /// <see cref="DoubleField" /> only).
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="DoubleField" />-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <see cref="FieldDataType.Double">Double</see> data type.
        /// </exception>
        public override double DoubleValue {
            get {
                return doubleValue;
            }
            set {
                double oldValue = doubleValue;
                doubleValue = value;

                // Change comes from CompareTo, whose result is -1, 0 or 1, shifted by 2 into the
                // FieldChange range; both the old and the new value must be numbers for this to
                // work.
                if (!double.IsNaN(doubleValue) && !double.IsNaN(oldValue)) {
                    change = (FieldChange)(2 + doubleValue.CompareTo(oldValue));
                }
                else {
                    change = FieldChange.Undefined;
                }

                // NaN is the only "no value" marker; infinities still count as valid values.
                hasValidValue = !double.IsNaN(doubleValue);

                // The first assignment gives every field two digits unless Digits was set before;
                // after that the value no longer changes the format.
                if (formatString == null) {
                    Digits = 2;
                }

                OnChanged();
            }
        }

        /// <summary>
        /// The data objects's <see cref="Object" /> value.
        /// </summary>
        /// <remarks>
        /// This of course is only valid for data objects of
        /// <see cref="DoubleField">DoubleField</see> type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="DoubleField" />-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <see cref="FieldDataType.Double">Double</see> data type.
        /// </exception>
        [XmlIgnore()]
        public override object Value {
            get {
                return this.DoubleValue;
            }
            set {
                // Non-double input, including float, decimal or boxed int, clears the field to NaN
                // without any conversion.
                double objValue = double.NaN;

                if (value is double){
                    objValue = (double) value;
                }
                else if (value is double?){
                    double? nullable = (double?)value;
                    if (nullable.HasValue){
                        objValue = nullable.Value;
                    }
                }

                this.DoubleValue = objValue;
            }
        }

        /// <summary>
        /// Gives the value of the <see cref="Field" /> as <see cref="double" />.
        /// </summary>
        /// <remarks>
        /// If no valid value is present <see cref="double.NaN" /> will be returned.
        /// </remarks>
        public override double NumericValue
        {
            get
            {
                return doubleValue;
            }
        }

        /// <summary>
        /// Gets/Sets the data object's count of decimal digits (for <see cref="DoubleField" /> only).
        /// </summary>
        /// <remarks>
        /// This property forces the <see cref="String" /> value returned by Display shown in the User Interface.
        /// This will not influence the <see cref="double" /> value returned by
        /// <see cref="Field.DoubleValue" />.
        ///
        /// Setting the property to
        /// a negative value will indicate that the number of decimal digits is insignificant
        /// and so should be interpreted as a thousands separator.
        /// </remarks>
        public override int Digits
        {
            get
            {
                // A null format means Digits was never set; -1 lets the setter below accept any
                // value from 0 upwards.
                if (formatString == null) {
                    return -1;
                }
                else if (formatString.Length == 1) {
                    // A one-character format is taken as having no decimals.
                    return 0;
                }
                else {
                    // The digits count is the number of characters after the last dot, e.g.
                    // "###,##0.0000" gives 4.
                    int lastDot = this.formatString.LastIndexOf(".");
                    if (lastDot > -1) {
                        return  this.formatString.Length - lastDot - 1;
                    }
                    else {
                        return 0;
                    }
                }
            }
            set
            {
                // The comparison with the current Digits skips rebuilding the format; negative
                // values are ignored here instead of being clamped.
                if (value != Digits && value > -1 && this.IsDoubleValue) {
                    // Values above the format base length (10 by default) are clamped to it.
                    if (value > doubleFormatBase.Length) {
                        value = doubleFormatBase.Length;
                    }

                    // With no decimals the format has no trailing dot.
                    if (value == 0) {
                        formatString = integerFormat;
                    }
                    else {
                        formatString = integerFormat + "." + doubleFormatBase.Substring(0, value);
                    }
                }
            }
        }
        /// <summary>
        /// Gives the <see cref="Field.FormatString" /> according to <see cref="Digits" />.
        /// </summary>
        public override string FormatString
        {
            get
            {
                return this.formatString;
            }
        }

        /// <summary>
        /// Gets the <see cref="FormatString" /> that represents a <see cref="double" /> value with the given number of decimal digits.
        /// </summary>
        /// <param name="digits">The number of decimals that are to be represented in a rendered <see cref="String">string</see>.</param>
        /// <returns>
        /// <para>
        /// If digits is out of range (less than 0 or greater than <see cref="NumericField.doubleFormatBase">doubleFormatBase.Length</see>)
        /// digits will be adjusted to the nearest value in the allowed range (0 or <see cref="NumericField.doubleFormatBase">doubleFormatBase.Length</see>)
        /// and this value will be returned.
        /// </para>
        /// </returns>
        public static string GetFormatString(int digits)
        {
            if (digits < 0){
                digits = 0;
            }
            else if (digits > doubleFormatBase.Length) {
                digits = doubleFormatBase.Length;
            }

            string formatString;

            // The cache is keyed only by the number of digits and is never cleared, so a later
            // change to integerFormat or doubleFormatBase does not reach entries that are already
            // cached; the dictionary is also used without a lock.
            if (!formatStrings.TryGetValue(digits, out formatString)) {
                // Unlike the Digits setter, 0 digits still gets a trailing dot, e.g.
                // "###,###,###,##0.".
                formatString = integerFormat + "." + doubleFormatBase.Substring(0, digits);
                formatStrings.Add(digits, formatString);
            }
            return formatString;
        }

        /// <summary>
        /// Converts a <see cref="double" /> value to <see cref="String" />.
        /// </summary>
        /// <param name="value">The <see cref="double" /> value to be converted.</param>
        /// <param name="format">
        /// String specifying the format of the textual representation of
        /// <paramref name="value" />.
        /// </param>
        /// <param name="formatProvider">
        /// <see cref="IFormatProvider" /> instance describing how to interpret
        /// <paramref name="format" />.
        /// </param>
        /// <returns>
        /// The <see cref="String" /> representation of <paramref name="value" />.
        /// </returns>
        public static string GetString(double value, string format, IFormatProvider formatProvider)
        {
            return value.ToString(format, formatProvider);
        }
        /// <summary>
        /// Converts a <see cref="double" /> value to <see cref="String" />.
        /// </summary>
        /// <param name="value">The <see cref="double" /> value to be converted.</param>
        /// <param name="format">
        /// <see cref="String" /> specifying the format of the textual representation of
        /// <paramref name="value" />.
        /// </param>
        /// <returns>
        /// The <see cref="String" /> representation of <paramref name="value" />.
        /// </returns>
        public static string GetString(double value, string format)
        {
            // Try to get SystemInformationFormatInfo - if not available revert to default ApplicationFormatInfo.
            IFormatProvider formatProvider = (systemNumberFormatInfo != null) ? systemNumberFormatInfo : numberFormatInfo;

            return GetString(value, format, formatProvider);
        }
        /// <summary>
        /// Converts a <see cref="double" /> value to <see cref="String" />.
        /// </summary>
        /// <param name="value">The <see cref="double" /> value to be converted.</param>
        /// <param name="format">
        /// <see cref="String" /> specifying the format of the textual representation of
        /// <paramref name="value" />.
        /// </param>
        /// <param name="useDoubleFormatOverride">
        /// Indicates if internal formatting should be allowed to be overriden in favor of
        /// <paramref name="format" />.
        /// </param>
        /// <param name="useSystemSettings">
        /// Indicates if the system-default <see cref="NumberFormatInfo" /> should be used for
        /// formatting (if available, applicable and necessary).
        /// </param>
        /// <returns>
        /// The <see cref="String" /> representation of <paramref name="value" />.
        /// </returns>
        public static string GetString(double value, string format, bool useDoubleFormatOverride, bool useSystemSettings)
        {
            // Try to get SystemInformationFormatInfo - if not available revert to default ApplicationFormatInfo.
            IFormatProvider formatProvider = (useSystemSettings && systemNumberFormatInfo != null) ? systemNumberFormatInfo : numberFormatInfo;

            // Both the caller's request and the global switch must be on for the override format
            // to win; with the switch on but the override never built, the format here is null.
            string applicableFormat = (useDoubleFormatOverride && DoubleField.useDoubleFormatOverride) ? overrideFormatString : format;
            return GetString(value, applicableFormat, formatProvider);
        }
        /// <summary>
        /// Converts a <see cref="double" /> value to <see cref="String" />.
        /// </summary>
        /// <param name="value">The <see cref="double" /> value to be converted.</param>
        /// <param name="digits">The number of decimals that are to be represented in a rendered <see cref="String">string</see>.</param>
        /// <param name="useDoubleFormatOverride">
        /// Indicates if internal formatting should be allowed to be overriden in favor of
        /// <paramref name="digits" />.
        /// </param>
        /// <param name="useSystemSettings">
        /// Indicates if the system-default <see cref="NumberFormatInfo" /> should be used for
        /// formatting (if available, applicable and necessary).
        /// </param>
        /// <returns>
        /// The <see cref="String" /> representation of <paramref name="value" /> with
        /// <paramref name="digits" /> decimal digits.
        /// </returns>
        public static string GetString(double value, int digits, bool useDoubleFormatOverride, bool useSystemSettings)
        {
            string formatString = GetFormatString(digits);

            return GetString(value, formatString, useDoubleFormatOverride, useSystemSettings);
        }
        /// <summary>
        /// Converts a <see cref="double" /> value to <see cref="String" />.
        /// </summary>
        /// <param name="value">The <see cref="double" /> value to be converted.</param>
        /// <param name="digits">The number of decimals that are to be represented in a rendered <see cref="String">string</see>.</param>
        /// <returns>
        /// The <see cref="String" /> representation of <paramref name="value" /> with
        /// <paramref name="digits" /> decimal digits.
        /// </returns>
        public static string GetString(double value, int digits)
        {
            return GetString(value, digits, false, false);
        }

        /// <summary>
        /// Gets <see cref="string" /> representation of the <see cref="Field">Field</see> number value with a culture specific format.
        /// </summary>
        /// <param name="format">The format string that is to be used for the textual representation of the <see cref="Field" /> number value.</param>
        /// <returns>Textual representation of the <see cref="Field">Field</see> number value.</returns>
        public override string ToString(string format)
        {
            if (hasValidValue) {
                // The override is never used here, so the caller's format always applies.
                return GetString(doubleValue, format, false, false);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns <see cref="string" /> representation of the <see cref="Field">Field</see> number value with a culture specific format.
        /// </summary>
        /// <param name="useSystemSettings">
        /// Indicates if the system-default <see cref="NumberFormatInfo" /> should be used for
        /// formatting (if available, applicable and necessary).
        /// </param>
        /// <returns>
        /// Textual representation of the <see cref="Field">Field</see> number value.
        /// </returns>
        public override string ToString(bool useSystemSettings)
        {
            if (hasValidValue) {
                // More digits than the culture's default keep the field's own format; otherwise
                // the global override may replace it.
                if (this.Digits > numberFormatInfo.NumberDecimalDigits) {
                    // formatString can be null if no value was ever assigned, which gives the
                    // general format.
                    return GetString(doubleValue, formatString, false, useSystemSettings);
                }
                else {
                    return GetString(doubleValue, formatString, true, useSystemSettings);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns culture specific <see cref="string" /> representation of the <see cref="Field">Field</see> 
        /// number value.
        /// </summary>
        public override string ToString()
        {
            return ToString(false);
        }
    }
}
