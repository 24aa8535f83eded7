using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Implements read-only (immutable) <see cref="ReadOnlyCollection{String}">string</see> collections
    /// for <see cref="Field" /> instances.
    /// </summary>
    [Serializable()]
    public class StringListField : Field
    {
        /// <summary>
        /// Value of <see cref="StringListField" />.
        /// </summary>
        private ReadOnlyCollection<string> stringListValue;

        /// <summary>
        /// Data object's <see cref="ReadOnlyCollection{String}">ReadOnlyCollection(of String)</see> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="StringListField" /> type.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="StringListField">StringListField</see>-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <c>FieldDataType.StringList</c> data type.
        /// </exception>
        internal StringListField(FieldMetaData metaData, string instrument) : base(metaData, instrument)
        {
            if (this.MetaData.DataType != FieldDataType.StringList) {
                throw new ArgumentNullException("metaData", "Wrong DataType.");
            }
        }

        /// <summary>
        /// Gets/Sets the data object's current <see cref="ReadOnlyCollection{String}">ReadOnlyCollection(Of String)</see> value.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// There was an access to <see cref="StringListField">StringListField</see>-specific properties even if
        /// <see cref="Field.MetaData">MetaData</see> does not describe data of
        /// <c>FieldDataType.StringList</c> data type.
        /// </exception>
        public override ReadOnlyCollection<string> StringListValue
        {
            get
            {
                return stringListValue;
            }
            set
            {
                stringListValue = value;
                hasValidValue = this.stringListValue != null;

                OnChanged();
            }
        }

        /// <summary>
        /// The data objects's <see cref="Object" /> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="StringListField">StringListField</see> type.
        /// </remarks>
        [XmlIgnore()]
        public override object Value {
            get {
                return StringListValue;
            }
            set{
                ReadOnlyCollection<string> objValue = null;

                if (value is ReadOnlyCollection<string>){
                    objValue = (ReadOnlyCollection<string>)value;
                }
                // A ReadOnlyCollection is itself an IList<string>, so it is wrapped again here;
                // the wrapper only reads through to the passed list, so later changes to a mutable
                // list show up in the field.
                if (value is IList<string>){
                    // The field also accepts an IList as its value. This way we can avoid
                    // creating a large amount of ReadOnlyCollection's if they are not meant only
                    // for display but also for evaluation.
                    objValue = new ReadOnlyCollection<string>((IList<string>)value);
                }

                StringListValue = objValue;
            }
        }

        /// <summary>
        /// Returns culture <see cref="String">string</see> representation of the <see cref="StringListField">StringListField</see> value.
        /// </summary>
        public override string ToString()
        {
            if (!hasValidValue){
                return "";
            }

            // The display text is the number of entries, not their content, e.g. three entries
            // show "3".
            return this.stringListValue.Count.ToString();
        }
    }
}
