using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Implements <see cref="string" /> values for <see cref="Field" /> instances.
    /// </summary>
    [Serializable()]
    public class StringField : Field
    {
        /// <summary>
        /// Value of <see cref="StringField" />.
        /// </summary>
        private string stringValue = null;

        /// <summary>
        /// Data object's <see cref="string" /> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="StringField">StringField</see> type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="StringField" />-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <see cref="FieldDataType.String">String</see> data type.
        /// </exception>
        internal StringField(FieldMetaData metaData, string instrument) : base(metaData, instrument)
        {
            if (this.MetaData.DataType != FieldDataType.String) {
                throw new ArgumentNullException("metaData", "Wrong DataType.");
            }
        }

        /// <summary>
        /// Gets/Sets the data object's current <see cref="String">String</see> value.
        /// </summary>
        public override string StringValue
        {
            get
            {
                return stringValue;
            }
            set
            {
                stringValue = value;
                // An empty string still counts as a valid value; only null marks the field as
                // empty.
                hasValidValue = stringValue != null;

                OnChanged();
            }
        }

        /// <summary>
        /// The data objects's <see cref="Object" /> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="StringField">StringField</see> type.
        /// </remarks>
        [XmlIgnore()]
        public override object Value {
            get {
                return StringValue;
            }
            set
            {
                string objValue = null;

                // Non-string values are not converted with ToString; they clear the field.
                if (value is string){
                    objValue = (string)value;
                }

                StringValue = objValue;
            }
        }

        /// <summary>
        /// Returns culture <see cref="String">string</see> representation of the <see cref="StringField">StringField</see> value.
        /// </summary>
        public override string ToString()
        {
            if (!hasValidValue){
                return "";
            }

            return stringValue;
        }
    }
}
