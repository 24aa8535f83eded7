using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Globalization;

using MarketManager.Core;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Field item representing a single feature of an object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="Field" /> objects are used to exchange market data between different parts of the
    /// program. They are organized in the central <see cref="FieldCache">field cache</see>.
    /// </para>
    /// <para>
    /// Every <see cref="Field" /> consists of a <see cref="FieldMetaData">meta data item</see> that
    /// describes common properties, and the dynamic data that is referenced by an instrument.
    /// </para>
    /// </remarks>
    [Serializable()]
    public abstract class Field : IComparable<Field>
    {
        /// <summary>
        /// Gives the current quality of a data item.
        /// </summary>
        public enum DataQuality
        {
            /// <summary>
            /// No data present. The <see cref="Field"/> item is entirely empty.
            /// </summary>
            Unknown,
            /// <summary>
            /// Data has been received in real-time.
            /// </summary>
            Realtime,
            /// <summary>
            /// Data has been received with a defined delay (typically 15 minutes).
            /// </summary>
            Delayed,
            /// <summary>
            /// Data has been received as end-of-day data (live data is not available).
            /// </summary>
            EndOfDay,
            /// <summary>
            /// Text that is no market data (captions, headers, previews): painted in the default
            /// colours.
            /// </summary>
            Good,
            /// <summary>
            /// Same as <see cref="Good" />.
            /// </summary>
            Normal = Good,
            // Other parts' names for the qualities above.
            None = Unknown,
            Undefined = Unknown,
            UNDEFINED = Unknown,
            Valid = Good
        }
        /// <summary>
        /// A field's <see cref="Change"/> as the pages window (025) casts it: the values of
        /// <see cref="FieldChange"/>, None for Undefined.
        /// </summary>
        public enum ChangeDirection
        {
            Undefined = FieldChange.Undefined,
            Down = FieldChange.Down,
            Neutral = FieldChange.Neutral,
            Up = FieldChange.Up,
            None = Undefined
        }
        /// <summary>
        /// Gives the way data is received from the data provider.
        /// </summary>
        public enum DataMode
        {
            /// <summary>
            /// Undefined mode. No data has been received so far.
            /// </summary>
            Unknown,
            /// <summary>
            /// Data is continuously pushed from the data provider via a data subscriber connection.
            /// </summary>
            Push,
            /// <summary>
            /// Data is regularily pulled from the data provider at the interval given in the provider's settings.
            /// </summary>
            Pull
        }

        /// <summary>
        /// Represents the method that will be called on changes in the data object of a <see cref="Field" />.
        /// </summary>
        /// <param name="sender">The <see cref="Field" /> that data has been changed.</param>
        public delegate void ChangedEventHandler(Field sender);

        /// <summary>
        /// A <see cref="StaticFieldValues" /> object holds the centrally defined static settings of
        /// all <see cref="Field" /> instances:
        /// </summary>
        [Serializable()]
        public class StaticFieldValues
        {
            /// <summary>
            /// <see cref="NumberFormatInfo" /> for <see cref="NumericField" /> related methods
            /// </summary>
            public NumberFormatInfo  NumberFormatInfo;
            /// <summary>
            /// <see cref="DateTimeFormatInfo" /> for <see cref="DateTimeField" /> related methods
            /// </summary>
            public DateTimeFormatInfo DateTimeFormatInfo;
            /// <summary>
            /// Switch that activates the accurate display of <see cref="double" /> values with exactly
            /// the defined number of decimal digits.
            /// </summary>
            /// <seealso cref="DoubleField.UseDoubleFormatOverride" />
            public bool UseDoubleFormatOverride;
            /// <summary>
            /// A String with maximum length of 10 characters that defines the masked characters for digits right of
            /// the decimal delimiter. Each character defines the maximum number of digits displayed at that position.
            /// </summary>
            public string DoubleFormatBase;
            /// <summary>
            /// A String defining the format of the integer part of a double value.
            /// </summary>
            /// <remarks>
            /// <para>
            /// Standard Examples are:
            /// </para>
            /// <code>
            /// 0000000000000000 places a maximum of 16 digits without any masking
            /// ###,###,###,###0 places a maximum of 16 digits with masking and grouping marks
            /// 0000,0000,00## places a maximum of 10 digits with grouping marks behind every fourth digit
            /// </code>
            /// <para>
            /// It is recommended to configure grouping by the regional settings of the system. If
            /// grouping separators are manually defined here, a check against the system's regional
            /// settings should be enabled.
            /// </para>
            /// <para>
            /// A defined value can be transferred to the static <see cref="NumericField" /> members by
            /// passing it to <see cref="Field.ImportStaticFieldValues" />. A new value can be
            /// optionally assigned to <see cref="DoubleField.UseDoubleFormatOverride" />.
            /// </para>
            /// </remarks>
            public string IntegerFormat;
        }


        /// <summary>
        /// Meta data describing the <see cref="Field" />.
        /// </summary>
        private FieldMetaData metaData;
        /// <summary>
        /// The instrument that is referenced by this <see cref="Field" />.
        /// </summary>
        private string instrument;
        /// <summary>
        /// Indicates if a valid data value is available.
        /// </summary>
        protected bool hasValidValue = false;
        /// <summary>
        /// <para>
        /// Current change in value.
        /// </para>
        /// <para>
        /// Extension points using the <see cref="FieldCache.Changed" /> event can implement visual
        /// features that highlight this state change by colors.
        /// </para>
        /// </summary>
        protected FieldChange change = FieldChange.Undefined;
        /// <summary>
        /// Current grade of <see cref="DataQuality" />.
        /// </summary>
        private DataQuality dataQuality = DataQuality.Unknown;
        /// <summary>
        /// Current <see cref="DataMode" />, e. g. whether the data was pull or pushed.
        /// </summary>
        private DataMode dataMode = DataMode.Unknown;


        /// <summary>
        /// Initializes a new <see cref="Field" /> instance using the passed
        /// <paramref name="metaData" />.
        /// </summary>
        /// <param name="metaData">The underlying <see cref="FieldMetaData" />.</param>
        /// <param name="instrument">The instrument that is referenced by this <see cref="Field" />.</param>
        /// <exception cref="ArgumentNullException"><paramref name="metaData"></paramref> is <c>null</c>.</exception>
        protected internal Field(FieldMetaData metaData, string instrument)
        {
            // Only the meta data is checked; a null instrument is accepted and stored as is.
            if (metaData == null){
                throw new ArgumentNullException("metaData");
            }
            // The meta data is fixed for the life of the field, so its DataType decides which
            // typed accessors the field answers and which of them only log.
            this.metaData = metaData;
            this.instrument = instrument;
        }

        /// <summary>
        /// Gets/Sets the value of the <see cref="Field" /> as <see cref="object" />.
        /// </summary>
        public abstract object Value { get; set; }

        /// <summary>
        /// Defines the event that occurs when a value is assigned to the <see cref="Field" />.
        /// </summary>
        /// <remarks>
        /// If a new value of <see cref="Field" /> is assigned, it will invoke all subscribed event
        /// handler.
        /// </remarks>
        public event Field.ChangedEventHandler Changed;
        /// <summary>
        /// Raised when a new value has been assigned.
        /// </summary>
        protected void OnChanged()
        {
            // The handler list is read twice here, so a handler removed on another thread between
            // the check and the call can still leave a null invocation list.
            if (Changed != null){
                Changed(this);
            }
        }

        /// <summary>
        /// Gives the <see cref="FieldMetaData" /> of this <see cref="Field" />.
        /// </summary>
        public FieldMetaData MetaData
        {
            get
            {
                return metaData;
            }
        }

        /// <summary>
        /// Gives the instrument associated with this instance of a <see cref="Field" />.
        /// </summary>
        public string Instrument
        {
            get
            {
                return instrument;
            }
        }
        /// <summary>
        /// Gives the <see cref="FieldChange">FieldChange</see> value
        /// of the current <see cref="Field" />.
        /// </summary>
        public FieldChange Change
        {
            get
            {
                return change;
            }
        }
        /// <summary>
        /// Indicates if the <see cref="Field" /> holds a valid value.
        /// </summary>
        public bool HasValidValue
        {
            get
            {
                return hasValidValue;
            }
        }
        /// <summary>
        /// Indicates how current the value of the <see cref="Field" /> is.
        /// </summary>
        public DataQuality Quality
        {
            get
            {
                return dataQuality;
            }
            set
            {
                // Quality is not part of the value, so a change here neither raises Changed nor
                // touches Change or HasValidValue.
                if (value != dataQuality){
                    dataQuality = value;
                }
            }
        }
        /// <summary>
        /// Indicates the mode in which the data for this <see cref="Field" /> was provided.
        /// </summary>
        public DataMode Mode
        {
            get
            {
                return dataMode;
            }
            set
            {
                // Mode is bookkeeping only; a change here raises no Changed event.
                if (value != dataMode){
                    dataMode = value;
                }
            }
        }
        /// <summary>
        /// Indicates if the delayed value of the <see cref="Field" /> is available.
        /// </summary>
        /// <remarks>
        /// If <see cref="IsDelayed" /> is set to true its <see cref="Quality" /> field will be set
        /// to <see cref="DataQuality.Delayed" />.
        /// </remarks>
        public bool IsDelayed
        {
            // Only DataQuality.Delayed reads as true; Realtime, EndOfDay and Unknown all read as
            // false.
            get
            {
                return dataQuality == DataQuality.Delayed;
            }
            // Assigning true sets the quality to Delayed; assigning false clears a Delayed quality
            // back to Unknown and leaves any other quality as it is.
            set
            {
                // Note: This property setter should never be used to set the field's value. However this is the only
                // way to enable XmlSerialization marking this a a setter-only property.
                if (value){
                    dataQuality = DataQuality.Delayed;
                }
                else if (dataQuality == DataQuality.Delayed){
                    dataQuality = DataQuality.Unknown;
                }
            }
        }
        /// <summary>
        /// Indicates if the value of the data <see cref="Field" /> is one of the supported data types for numeric values.
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                // The answer comes from the meta data type alone, not from whether a valid value
                // is present.
                return IsDoubleValue || IsIntegerValue;
            }
        }
        /// <summary>
        /// Gives the maximum number of decimal digits that should be displayed in the UI. If not set a default value
        /// will be applied.
        /// </summary>
        /// <remarks>
        /// If the value is not important for the current locale setting, gets passed as <c>-1</c> and may
        /// be interpreted as a grouping character for integers.
        /// </remarks>
        [XmlIgnore()]
        public virtual int Digits
        {
            // -1 means the number of decimal digits does not apply; DoubleField and IntegerField
            // override this.
            get
            {
                return -1;
            }
            set
            {
                // Do nothing by default.
            }
        }
        /// <summary>
        /// Gives the default format string to apply to the UI representation.
        /// </summary>
        /// <remarks>
        /// This format string variable can be populated by the UI implementation on a per-item-basis.
        ///
        /// The string can be used by predefined extensions points to format any string representation of the
        /// <see cref="Field" /> appropriately.
        /// </remarks>
        public virtual string FormatString
        {
            get
            {
                // Non-numeric, non-date fields have no format, so callers get an empty string
                // rather than null.
                return "";
            }
        }

        /// <summary>
        /// Indicates if the value of the data <see cref="Field" /> is a <see cref="double" />.
        /// </summary>
        public bool IsDoubleValue
        {
            get
            {
                return this.metaData.DataType == FieldDataType.Double;
            }
        }

        /// <summary>
        /// Gives the <see cref="double" /> value of the <see cref="Field" />.
        /// </summary>
        /// <remarks>
        /// The <see cref="double" /> value is only valid if <see cref="IsDoubleValue" /> equals
        /// <c>true</c>.
        /// </remarks>
        [XmlIgnore()]
        public virtual double DoubleValue
        {
            get
            {
                // A field of another data type only logs the access and gives NaN, so callers must
                // check IsDoubleValue rather than expect an exception.
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf DoubleValue für Field '" + MetaData.Id + "'.");
                return double.NaN;
            }
            set
            {
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf DoubleValue für Field '" + MetaData.Id + "'.");
            }
        }

        /// <summary>
        /// Indicates if the value of the data <see cref="Field" /> is a <see cref="Int64" />.
        /// </summary>
        public bool IsIntegerValue
        {
            get
            {
                return metaData.DataType == FieldDataType.Int;
            }
        }
        /// <summary>
        /// Gives the <see cref="Int64" /> value of the <see cref="Field" />.
        /// </summary>
        /// <remarks>
        /// The <see cref="Int64" /> value is only valid if <see cref="IsIntegerValue" /> equals
        /// <c>true</c>.
        /// </remarks>
        [XmlIgnore()]
        public virtual long IntegerValue
        {
            get
            {
                // Int64.MinValue is also the "no value" marker of IntegerField, so a wrong-type
                // access reads the same as an empty integer field.
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf IntegerValue für Field '" + MetaData.Id + "'.");
                return Int64.MinValue;
            }
            set
            {
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf IntegerValue für Field '" + MetaData.Id + "'.");
            }
        }

        /// <summary>
        /// Indicates if the value of the data <see cref="Field" /> is handled as a <see cref="DateTime" />.
        /// </summary>
        public bool IsDateTimeValue
        {
            get
            {
                // Both Date and Time data are held in a DateTime; only the display type differs
                // between them.
                switch (metaData.DataType)
                {
                    case FieldDataType.Date:
                    case FieldDataType.Time:
                    {
                        return true;
                    }
                    default:
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the <see cref="DateTime" /> value of the <see cref="Field" />.
        /// </summary>
        /// <remarks>
        /// The <see cref="DateTime" /> value is only valid if <see cref="IsDateTimeValue" /> equals
        /// <c>true</c>.
        /// </remarks>
        [XmlIgnore()]
        public virtual DateTime DateTimeValue
        {
            get
            {
                // DateTime.MinValue is given for wrong-type access; note that DateTimeField marks
                // "no value" with DateTime.MaxValue instead.
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf DateTimeValue für Field '" + MetaData.Id + "'.");
                return DateTime.MinValue;
            }
            set
            {
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf DateTimeValue für Field '" + MetaData.Id + "'.");
            }
        }

        /// <summary>
        /// Indicates if the value of the data <see cref="Field" /> is of <see cref="String" /> data type.
        /// </summary>
        public bool IsStringValue
        {
            get
            {
                return metaData.DataType == FieldDataType.String;
            }
        }
        /// <summary>
        /// Gives the <see cref="String" /> value of the <see cref="Field" />.
        /// </summary>
        /// <remarks>
        /// The <see cref="String" /> value is only valid if <see cref="IsStringValue" /> equals
        /// <c>true</c>.
        /// </remarks>
        [XmlIgnore()]
        public virtual string StringValue
        {
            get
            {
                // A null from here cannot be told apart from an empty StringField.
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf StringValue für Field '" + this.MetaData.Id + "'.");
                return null;
            }
            set
            {
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf StringValue für Field '" + this.MetaData.Id + "'.");
            }
        }

        /// <summary>
        /// Indicates if the value of the data <see cref="Field" /> is a <see cref="ReadOnlyCollection{T}">ReadOnlyCollection(Of String)</see>.
        /// </summary>
        public bool IsStringListValue
        {
            get
            {
                return this.metaData.DataType == FieldDataType.StringList;
            }
        }
        /// <summary>
        /// Gives the <see cref="ReadOnlyCollection{T}">ReadOnlyCollection(Of String)</see> value of the <see cref="Field" />
        /// </summary>
        /// <remarks>
        /// The <see cref="ReadOnlyCollection{T}">ReadOnlyCollection(Of String)</see> value is only valid if <see cref="IsStringListValue" />
        /// equals <c>true</c>.
        /// </remarks>
        public virtual ReadOnlyCollection<string> StringListValue
        {
            get
            {
                // The logged name says ListValue rather than StringListValue; search logs for that
                // text.
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf ListValue für Field '" + this.MetaData.Id + "'.");
                return null;
            }
            set
            {
                AppUtils.Logger.Info("Field: Unzulässiger Zugriff auf ListValue für Field '" + this.MetaData.Id + "'.");
            }
        }

        /// <summary>
        /// Indicates if the value of the data <see cref="Field" /> is an <see cref="object"/>.
        /// </summary>
        private bool IsObjectValue
        {
            get
            {
                return metaData.DataType == FieldDataType.Object;
            }
        }


        /// <summary>
        /// Gets String representation of the <see cref="Field"/> object <see cref="Value"/>.
        /// </summary>
        /// <param name="useSystemSettings">Defines if the value should get formatted according to the user's system settings.</param>
        /// <remarks>
        /// This String representation gets used for value formatting in the user interface.
        /// </remarks>
        public virtual string ToString(bool useSystemSettings)
        {
            // Subclasses that format by culture override this; the base just ignores the flag.
            return ToString();
        }

        ///<summary>
        /// Simulates a changed event.
        ///</summary>
        ///<param name="callback">Callback for the <see cref="Changed"></see> event.</param>
        ///<param name="ignoreEmpty">If set to <c>true</c> and the <see cref="Field"/> has no valid value, no callback event will be raised.</param>
        public void SimulateChanged(Field.ChangedEventHandler callback, bool ignoreEmpty)
        {
            // With ignoreEmpty false the callback fires even for a field that never got a value,
            // so handlers must check HasValidValue.
            if (hasValidValue || !ignoreEmpty){
                callback(this);
            }
        }

        /// <summary>
        /// Subscribes cache events and simulates changed events for new subscribers.
        /// </summary>
        /// <param name="callback">Callback procedure for the <see cref="Field.Changed">Changed</see> event.</param>
        /// <param name="ignoreEmpty">Determines if simulated events get raised for uninitialized <see cref="Field"/> objects.</param>
        public void SubscribeAndSimulateChanged(Field.ChangedEventHandler callback, bool ignoreEmpty)
        {
            // Simulating and subscribing under the cache lock means no real change can slip in
            // between the two steps, so the subscriber neither misses an update nor sees one
            // before its initial state.
            lock (FieldCache.SyncRoot){
                // The simulated call runs before the handler is added, so it reaches only the new
                // subscriber.
                this.SimulateChanged(callback, ignoreEmpty);
                this.Changed += callback;
            }
        }

        /// <summary>
        /// Gets the static <see cref="Field" /> settings currently used as default for all
        /// <see cref="Field" /> instances.
        /// </summary>
        public static StaticFieldValues ExportStaticFieldValues()
        {
            // The format info objects are handed out by reference, so changes made to them through
            // the result also change the live settings.
            StaticFieldValues staticFieldValues = new StaticFieldValues();
            staticFieldValues.NumberFormatInfo = NumericField.numberFormatInfo;
            staticFieldValues.UseDoubleFormatOverride = DoubleField.useDoubleFormatOverride;
            staticFieldValues.DoubleFormatBase = NumericField.doubleFormatBase;
            staticFieldValues.IntegerFormat = NumericField.integerFormat;
            staticFieldValues.DateTimeFormatInfo = DateTimeField.dateTimeFormatInfo;
            return staticFieldValues;
        }
        /// <summary>
        /// Updates all static  <see cref="Field" /> instances to use new settings.
        /// </summary>
        /// <param name="staticFieldValues">New <see cref="Field">Field</see> settings.</param>
        public static void ImportStaticFieldValues(StaticFieldValues staticFieldValues)
        {
            // Null entries are copied as well, so every member of the passed object must be filled
            // in before import.
            NumericField.numberFormatInfo = staticFieldValues.NumberFormatInfo;
            // This writes the backing field directly and skips the UseDoubleFormatOverride setter,
            // so overrideFormatString is not rebuilt here.
            DoubleField.useDoubleFormatOverride = staticFieldValues.UseDoubleFormatOverride;
            NumericField.doubleFormatBase = staticFieldValues.DoubleFormatBase;
            // Format strings already cached by DoubleField.GetFormatString, and formats already
            // set on each DoubleField through Digits, keep the old integer format.
            NumericField.integerFormat = staticFieldValues.IntegerFormat;
            DateTimeField.dateTimeFormatInfo = staticFieldValues.DateTimeFormatInfo;
        }

        /// <summary>
        /// Compares the current <see cref="Field" /> instance with another object of the same type.
        /// </summary>
        /// <returns>
        /// <para>
        /// This method determines the relative order of two objects of the same type for the purpose
        /// of sorting.
        /// </para>
        /// <para>
        /// If the provided instance precedes the current instance a positive value is returned,
        /// otherwise a negative value. Zero is returned if the objects are equal or not distinct for
        /// sorting purposes.
        /// </para>
        /// </returns>
        public virtual int CompareTo(Field other) {
            // The fields value that should be compared is singular and depends on the data type.
            // 1. If the other field is null, nothing is to be compared, so this field is "greater".
            if (other == null) {
                // Null sorts before every field, including fields that hold no value.
                return 1;
            }
            // 2. If both of the fields do not have valid values, they are equal.
            else if (!this.HasValidValue && !other.HasValidValue) {
                // Fields without a value sort before fields with one; rule 3 gives that order.
                return 0;
            }
            // 3. If this field's value is invalid and the other is not, this one is "less",
            //    and in the reverse case this one is "greater".
            else if (!this.HasValidValue && other.hasValidValue) {
                // The lower-case hasValidValue is the same field that the HasValidValue property
                // reads.
                return -1;
            }
            else if (this.HasValidValue && !other.HasValidValue) {
                return 1;
            }
            // 4. If both of the fields have valid values and their value does support IComparable,
            //    perform the comparing operation of their values.
            else if (this.Value is IComparable) {
                // Both fields hold valid values here, so no sentinel value such as NaN,
                // Int64.MinValue or DateTime.MaxValue is compared.
                return (this.Value as IComparable).CompareTo(other.Value);
            }
            // 5. Last resort: the values cannot be compared, so the fields are treated as equal.
            else
                return 0;
        }
    }
}
