using System;
using System.Xml.Serialization;
using System.Globalization;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Implements <see cref="DateTime" /> values for <see cref="Field" /> instances.
    /// </summary>
    [Serializable()]
    public class DateTimeField : Field
    {
        /// <summary>
        /// Gives some kind of display types that are freqently used.
        /// </summary>
        /// <example>
        /// <para>As an example if you wish to display the date 19.11.2008 17:50 in a custom control,
        /// you can use the methods of <see cref="DateTimeField">DateTimeField</see> according to the
        /// desired display type:</para>
        /// <code>
        /// ' Will display [19.11.2008 17:50] (dependend on the thread's culture settings)
        /// DateTimeField.GetString(myDateTime, DateTimeDisplayType.DateTime)
        ///
        /// ' Will display [19.11.2008] (dependend on the thread's culture settings)
        /// DateTimeField.GetString(myDateTime, DateTimeDisplayType.Date)
        ///
        /// ' Will display [17:50] (dependend on the thread's culture settings)
        /// DateTimeField.GetString(myDateTime, DateTimeDisplayType.Time)
        /// </code>
        /// </example>
        public enum DateTimeDisplayType
        {
            /// <summary>
            /// Display both the date and the time.
            /// </summary>
            DateTime,
            /// <summary>
            /// Display only the date and ignore the time.
            /// </summary>
            Date,
            /// <summary>
            /// Display only the time and ignore the date.
            /// </summary>
            Time,
            /// <summary>
            /// Display the date and the time in ISO 8601 order, e.g. 2008-11-19 17:50:00.
            /// </summary>
            ISO_Date_Time,
            /// <summary>
            /// Display both the date and the time (the name the times and sales window uses).
            /// </summary>
            TimeAndDate = DateTime
        }


        /// <summary>
        /// <see cref="DateTimeFormatInfo">Formatting setting</see> used by all instances of <see cref="DateTimeField">DateTimeField</see>.
        /// </summary>
        internal static DateTimeFormatInfo dateTimeFormatInfo = null;

        /// <summary>
        /// <see cref="DateTimeFormatInfo">Formatting setting</see> that is used by default if formatting with system
        /// default regional settings is desired.
        /// </summary>
        internal static DateTimeFormatInfo systemDateTimeFormatInfo = null;


        /// <summary>
        /// Value of <see cref="DateTimeField" />.
        /// </summary>
        private DateTime dateTimeValue = DateTime.MinValue;

        /// <summary>
        /// Data object's <see cref="DateTime">DateTime</see> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="DateTimeField" /> type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="DateTimeField">DateTimeField</see>-specific properties even if <see cref="Field.MetaData"/>
        /// does not describe data of Date or Time data type.
        /// </exception>
        internal DateTimeField(FieldMetaData metaData, string instrument) : base(metaData, instrument)
        {
            // ArgumentNullException is thrown for a wrong type too, so callers cannot tell a bad
            // type from null meta data by exception type.
            if (this.MetaData.DataType != FieldDataType.Date && this.MetaData.DataType != FieldDataType.Time) {
                throw new ArgumentNullException("metaData", "Wrong DataType.");
            }
        }

        /// <summary>
        /// Gets/Sets this data object's <see cref="DateTime" /> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="DateTimeField" /> type.
        /// </remarks>
        public override DateTime DateTimeValue
        {
            get
            {
                return dateTimeValue;
            }
            set
            {
                this.dateTimeValue = value;
                // DateTime.MaxValue is the "no value" marker, while MinValue still counts as
                // valid; the date display shows MinValue as FieldCache.EmptyDateString.
                this.hasValidValue = this.dateTimeValue != DateTime.MaxValue;

                // No FieldChange is worked out for dates, so Change stays Undefined.
                this.OnChanged();
            }
        }


        /// <summary>
        /// The data objects's <see cref="Object" /> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="DateTimeField" /> type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="DateTimeField">DateTimeField</see>-specific properties even if <see cref="Field.MetaData"/>
        /// does not describe data of Date or Time data type.
        /// </exception>
        [XmlIgnore()]
        public override object Value
        {
            get
            {
                return this.DateTimeValue;
            }
            set
            {
                // Anything that is not a DateTime, including null, a null DateTime? and strings,
                // clears the field to the MaxValue marker.
                DateTime objValue = DateTime.MaxValue;

                if (value is DateTime){
                    objValue = (DateTime)value;
                }
                else if (value is DateTime?){
                    DateTime? nullable = (DateTime?)value;
                    if (nullable.HasValue){
                        objValue = nullable.Value;
                    }
                }

                this.DateTimeValue = objValue;
            }
        }

        /// <summary>
        /// Gives the <see cref="Field.FormatString" />:
        /// <list type="">
        /// <item><description><see cref="DateTimeFormatInfo.ShortDatePattern" /> for <see cref="DateTimeField.MetaData">MetaData</see> with <see cref="FieldDataType.Date" /></description></item>
        /// <item><description><see cref="DateTimeFormatInfo.LongTimePattern" /> for <see cref="DateTimeField.MetaData">MetaData</see> with <see cref="FieldDataType.Time" /></description></item>
        /// <item><description>Empty <see cref="String" /> for other <see cref="FieldDataType">values</see></description></item>
        /// </list>
        /// </summary>
        public override string FormatString
        {
            get
            {
                switch (this.MetaData.DataType)
                {
                    case FieldDataType.Date:
                        // This always uses the application format info; a null dateTimeFormatInfo
                        // would throw here.
                        return GetFormatString(dateTimeFormatInfo, DateTimeDisplayType.Date);
                    case FieldDataType.Time:
                        return GetFormatString(dateTimeFormatInfo, DateTimeDisplayType.Time);
                    default:
                        return "";
                }
            }
        }


        /// <summary>
        /// Gets a format string for <see cref="DateTime">DateTimes</see> that can be used in a given <see cref="DateTimeFormatInfo">DateTimeFormatInfo</see>.
        /// </summary>
        /// <param name="formatInfo">Source of the result.</param>
        /// <param name="displayType">Specifies which parts of the <see cref="DateTime">DateTimes</see> are to be formatted.</param>
        public static string GetFormatString(DateTimeFormatInfo formatInfo, DateTimeDisplayType displayType)
        {
            switch (displayType)
            {
                case DateTimeDisplayType.DateTime:
                    // Date and time are joined with a single space, e.g. a short date pattern of
                    // dd.MM.yyyy and a long time pattern of HH:mm:ss give "dd.MM.yyyy HH:mm:ss".
                    return formatInfo.ShortDatePattern + " " +  formatInfo.LongTimePattern;
                case DateTimeDisplayType.Date:
                    return formatInfo.ShortDatePattern;
                case DateTimeDisplayType.Time:
                    return formatInfo.LongTimePattern;
                case DateTimeDisplayType.ISO_Date_Time:
                    return "yyyy-MM-dd HH:mm:ss";
                default:
                    // An unknown display type gives an empty format, which DateTime.ToString
                    // treats as the general format.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets a format string for <see cref="DateTime">DateTimes</see> that can be used in a given <see cref="DateTimeFormatInfo">DateTimeFormatInfo</see>.
        /// </summary>
        /// <param name="displayType">Specifies which parts of the <see cref="DateTime">DateTimes</see> are to be formatted.</param>
        public static string GetFormatString(DateTimeDisplayType displayType)
        {
            return GetFormatString(GetFormatInfo(false), displayType);
        }
        /// <summary>
        /// Gets <see cref="DateTimeFormatInfo" /> most suitable for general purpose of <see cref="DateTimeField" />.
        /// </summary>
        /// <param name="useSystemSettings">Indicates if the user's OS formatting settings should be applied.</param>
        private static DateTimeFormatInfo GetFormatInfo(bool useSystemSettings)
        {
            // The system settings are used only when they are asked for and available; otherwise
            // the application settings apply, so an unset system format info falls back quietly.
            return (useSystemSettings && systemDateTimeFormatInfo != null) ? systemDateTimeFormatInfo : dateTimeFormatInfo;
        }

        /// <summary>
        /// Gets the string representation of a <see cref="DateTime" /> using a defined format and <see cref="IFormatProvider">format provider</see>.
        /// </summary>
        /// <param name="value"><see cref="DateTime" /> to represent as <see cref="String" /></param>
        /// <param name="format"><see cref="String" /> to format the <see cref="DateTime" /> with</param>
        /// <param name="formatProvider"><see cref="IFormatProvider" /> to use for formatting</param>
        public static string GetString(DateTime value, string format, IFormatProvider formatProvider)
        {
            return value.ToString(format, formatProvider);
        }
        /// <summary>
        /// Gets the string representation of a <see cref="DateTime" />.
        /// </summary>
        /// <param name="value"><see cref="DateTime" /> to represent as <see cref="String" />.</param>
        /// <param name="format"><see cref="String" /> to format the <see cref="DateTime" /> with.</param>
        /// <param name="useSystemSettings">Indicates if the user's OS formatting settings should be applied.</param>
        public static string GetString(DateTime value, string format, bool useSystemSettings)
        {
            return GetString(value, format, GetFormatInfo(useSystemSettings));
        }
        /// <summary>
        /// Gets the string representation of a <see cref="DateTime" />.
        /// </summary>
        /// <param name="value"><see cref="DateTime" /> to represent as <see cref="String" />.</param>
        /// <param name="displayType">Specifies which parts of the <see cref="DateTime" /> are to be formatted.</param>
        /// <param name="useSystemSettings">Indicates if the user's OS formatting settings should be applied.</param>
        public static string GetString(DateTime value, DateTimeDisplayType displayType, bool useSystemSettings)
        {
            // Only the Date display maps MinValue to the empty date text; the Time and DateTime
            // displays still format MinValue.
            if (displayType == DateTimeDisplayType.Date && value == DateTime.MinValue) {
                return FieldCache.EmptyDateString;
            }
            else {
                DateTimeFormatInfo formatInfo = GetFormatInfo(useSystemSettings);
                return GetString(value, GetFormatString(formatInfo, displayType), formatInfo);
            }
        }
        /// <summary>
        /// Gets the string representation of a <see cref="DateTime" />.
        /// </summary>
        /// <param name="value"><see cref="DateTime" /> to represent as <see cref="String" />.</param>
        /// <param name="displayType">Specifies which parts of the <see cref="DateTime" /> are to be formatted.</param>
        public static string GetString(DateTime value, DateTimeDisplayType displayType)
        {
            return GetString(value, displayType, false);
        }

        /// <summary>
        /// Gets <see cref="String" /> representation of the <see cref="DateTimeField" /> object <see cref="Field.Value">Value</see>.
        /// </summary>
        /// <param name="useSystemSettings">Indicates if the user's OS formatting settings should be applied.</param>
        public override string ToString(bool useSystemSettings)
        {
            if (this.hasValidValue) {
                // Every data type other than Date shows as Time; the constructor allows only Date
                // and Time.
                DateTimeDisplayType displayType = DateTimeDisplayType.Time;

                if (this.MetaData.DataType == FieldDataType.Date) {
                    displayType = DateTimeDisplayType.Date;
                }

                return GetString(this.dateTimeValue, displayType, useSystemSettings);
            }
            // The MaxValue marker never reaches formatting, because invalid fields give an empty
            // string.
            return string.Empty;
        }
        /// <summary>
        /// Gets <see cref="String" /> representation of the <see cref="DateTimeField" /> object value.
        /// </summary>
        public override string ToString()
        {
            return ToString(false);
        }
    }
}
