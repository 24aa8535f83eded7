using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Implements <see cref="System.Object">Object</see> values for <see cref="Field">Fields</see>.
    /// </summary>
    public class ObjectField : Field
    {
        /// <summary>
        /// Value of <see cref="ObjectField" />.
        /// </summary>
        private object value = null;

        /// <summary>
        /// Data object's <see cref="object">object</see> value.
        /// </summary>
        /// <remarks>
        /// This value is only valid for data objects of <see cref="ObjectField">ObjectField</see> type.
        /// </remarks>
        protected internal ObjectField(FieldMetaData metaData, string instrument) : base(metaData, instrument)
        {
            if (this.MetaData.DataType != FieldDataType.Object) {
                throw new ArgumentNullException("metaData", "Wrong DataType.");
            }
        }

        /// <summary>
        /// Value of <see cref="ObjectField" />.
        /// </summary>
        [XmlIgnore()]
        public override object Value {
            get {
                return value;
            }
            set {
                this.value = value;
                // An ObjectField counts as valid for any non-null value; no change direction is
                // tracked.
                hasValidValue = this.value != null;

                OnChanged();
            }
        }
    }
}
