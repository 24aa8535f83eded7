using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

using MarketManager.Core;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Encapsulates management of <see cref="Field" />s in the <see cref="FieldCache" />.
    /// </summary>
    /// <remarks>
    /// Extension points that import data from external providers that have objects (like
    /// <c>ConnectionMonitor</c>) can manage them as <see cref="Field" />s in the singleton
    /// <see cref="FieldCache.Instance" />. Derive a specific field manager based on this class to
    /// provide a central point of access for all <see cref="Field" />s of an imported data object.
    /// </remarks>
    public abstract class FieldManager
    {
        /// <summary>
        /// The <see cref="FieldCache" /> instance that is used by the <see cref="FieldManager" />.
        /// </summary>
        protected FieldCache fieldCache;
        /// <summary>
        /// The object holding the data objects to convert into <see cref="Field" />s.
        /// </summary>
        protected object data;
        /// <summary>
        /// <see cref="Type" /> of the records.
        /// </summary>
        private Type typeOfRecord;
        /// <summary>
        /// ID of the provider that performs all calls.
        /// </summary>
        private string providerId;
        /// <summary>
        /// Prefix that is used to generate a unique <see cref="FieldMetaData.Id">MetaData.Id</see>.
        /// </summary>
        private string fieldIdPrefix;

        /// <summary>
        /// Gives an enumerator over all records.
        /// </summary>
        protected abstract System.Collections.IEnumerator GetRecordEnumerator();

        /// <summary>
        /// Gives the unique instrument for the specified record.
        /// </summary>
        /// <param name="record">The object that represents the record.</param>
        protected abstract string GetInstrument(object record);

        /// <summary>
        /// Stores all <see cref="Field" /> instances that the current instance of
        /// <see cref="FieldManager" /> holds a reference to.
        /// </summary>
        private List<Field> fields = new List<Field>();

        /// <summary>
        /// Temporarily stores how often a <see cref="Field" /> is in use by all instances of
        /// <see cref="FieldManager" />.
        /// </summary>
        private static Dictionary<Field, int> fieldsInUse = new Dictionary<Field, int>();
        /// <summary>
        /// Synchronisation root to synchronize multi-thread access to static resources.
        /// </summary>
        private static object fieldsInUseLock = new object();

        /// <summary>
        /// Initializes a new <see cref="FieldManager" />.
        /// </summary>
        /// <param name="fieldCache">
        /// The <see cref="FieldCache" /> instance that is used by the
        /// <see cref="FieldManager" />.
        /// </param>
        /// <param name="data">
        /// The object holding the data objects to convert into <see cref="Field" />s.
        /// </param>
        /// <param name="typeOfRecord">
        /// <see cref="Type" /> of the records.
        /// </param>
        /// <param name="providerId">ID of the provider that performs all calls.</param>
        /// <param name="fieldIdPrefix">
        /// Prefix that is used to generate a unique <see cref="FieldMetaData.Id">MetaData.Id</see>
        /// for every <see cref="Field" />.
        /// </param>
        /// <remarks>
        /// <code>
        /// New FieldManager(FieldCache.Instance, ...)
        /// </code>
        /// </remarks>
        protected FieldManager(FieldCache fieldCache, object data, Type typeOfRecord, string providerId, string fieldIdPrefix)
        {
            if (fieldCache == null){
                throw new ArgumentNullException("fieldCache");
            }
            if (data == null){
                throw new ArgumentNullException("data");
            }
            if (typeOfRecord == null){
                throw new ArgumentNullException("typeOfRecord");
            }
            if (string.IsNullOrEmpty(providerId)){
                throw new ArgumentOutOfRangeException("providerId");
            }
            if (string.IsNullOrEmpty(fieldIdPrefix)){
                throw new ArgumentOutOfRangeException("fieldIdPrefix");
            }

            this.fieldCache = fieldCache;
            this.data = data;
            this.typeOfRecord = typeOfRecord;
            this.providerId = providerId;
            this.fieldIdPrefix = fieldIdPrefix;
        }

        /// <summary>
        /// Gives the <see cref="FieldCache" /> instance that is used by the
        /// <see cref="FieldManager" />.
        /// </summary>
        public FieldCache FieldCache
        {
            get
            {
                return this.fieldCache;
            }
        }

        /// <summary>
        /// Gives the object holding the data objects to convert into <see cref="Field" />s.
        /// </summary>
        public object Data
        {
            get
            {
                return this.data;
            }
        }
        /// <summary>
        /// Gives the <see cref="Type" /> of the records.
        /// </summary>
        public Type TypeOfRecord
        {
            get
            {
                return this.typeOfRecord;
            }
        }
        /// <summary>
        /// Gives the ID of the provider that performs all calls.
        /// </summary>
        public string ProviderId
        {
            get
            {
                return this.providerId;
            }
        }
        /// <summary>
        /// Gives the prefix that is used to generate a unique
        /// <see cref="FieldMetaData.Id">MetaData.Id</see> for every <see cref="Field" />.
        /// </summary>
        public string FieldIdPrefix
        {
            get
            {
                return this.fieldIdPrefix;
            }
        }
        /// <summary>
        /// Gives an array of the instruments of all records.
        /// </summary>
        public string[] GetInstruments()
        {
            List<string> instruments = new List<string>();

            IEnumerator enumerator = GetRecordEnumerator();
            while (enumerator.MoveNext()) {
                instruments.Add(GetInstrument(enumerator.Current));
            }

            return instruments.ToArray();
        }

        /// <summary>
        /// Gives the central access point to be overridden in inherited classes to format special
        /// <see cref="object" />s to be used as <see cref="Field.Value" />s.
        /// </summary>
        /// <remarks>
        /// This overridable feature can be used to handle <see cref="object" />s defined by the
        /// consumer's API for special implementation purpose.
        /// </remarks>
        /// <param name="value">
        /// Reference to the <see cref="object" /> that is to be converted to a
        /// <see cref="Field.Value" />.
        /// </param>
        protected virtual bool IsValidObjectValue(ref object value)
        {
            return false;
        }
        /// <summary>
        /// Handles access to property values from records depending on their <see cref="Type" />
        /// using the CLR <see cref="PropertyInfo" /> object from reflection.
        /// </summary>
        /// <param name="record">The passed instance of <see cref="Type" /> <see cref="typeOfRecord" />.</param>
        /// <param name="propertyInfo">Defines properties of a member of a <see cref="Type" />.</param>
        /// <param name="fieldDataType">
        /// Type of the property value that is converted to
        /// <see cref="MarketManager.Data.Fields.FieldDataType">FieldDataType</see>.
        /// </param>
        /// <param name="value">The value of the property of the record.</param>
        /// <param name="type">Type of the <paramref name="value" />.</param>
        private bool GetValue(object record, PropertyInfo propertyInfo, out FieldDataType fieldDataType, out object value, out Type type)
        {
            // These defaults are what the out parameters hold when the method gives false.
            fieldDataType = FieldDataType.Object;
            value = null;
            type = typeof(object);

            if (record != null) {
                value = propertyInfo.GetValue(record, null);

                if (propertyInfo.PropertyType == typeof(decimal?)) {
                    fieldDataType = FieldDataType.Double;
                    type = typeof(double);

                    decimal? valueTmp = (decimal?)value;
                    // A null decimal becomes NaN, which is DoubleField's "no value" marker, so the
                    // field is cleared rather than skipped.
                    value = (valueTmp.HasValue) ? Convert.ToDouble(valueTmp.Value) : double.NaN;

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(decimal)) {
                    fieldDataType = FieldDataType.Double;
                    type = typeof(double);
                    // The conversion to double can lose precision for decimals with many
                    // significant digits.
                    value = Convert.ToDouble(value);

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(int?)) {
                    fieldDataType = FieldDataType.Int;
                    type = typeof(int);

                    int? valueTmp = (int?)value;
                    // Int64.MinValue is IntegerField's "no value" marker, so a null int clears the
                    // field.
                    value = (valueTmp.HasValue) ? Convert.ToInt64(valueTmp.Value) : Int64.MinValue;

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(int)) {
                    fieldDataType = FieldDataType.Int;
                    type = typeof(int);
                    // The reported type stays int even though the value handed on is a long.
                    value = Convert.ToInt64(value);

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(bool?)) {
                    fieldDataType = FieldDataType.Int;
                    type = typeof(int);

                    if (((bool?)value).HasValue) {
                        // Booleans are stored as integers: true gives 1 and false gives 0.
                        value = Convert.ToInt64(value);
                    }
                    else {
                        value = Int64.MinValue;
                    }

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(bool)) {
                    fieldDataType = FieldDataType.Int;
                    type = typeof(int);
                    value = Convert.ToInt64(value);

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(DateTime?)) {
                    fieldDataType = FieldDataType.Date;
                    type = typeof(DateTime);

                    DateTime? valueTmp = (DateTime?)value;
                    // A null DateTime becomes DateTime.MaxValue, the DateTimeField "no value"
                    // marker.
                    value = (valueTmp.HasValue) ? valueTmp.Value : DateTime.MaxValue;

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(DateTime)) {
                    fieldDataType = FieldDataType.Date;
                    type = typeof(DateTime);

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(TimeSpan)) {
                    fieldDataType = FieldDataType.Time;
                    type = typeof(DateTime);

                    // The TimeSpan is anchored on today's local date, so the same value gives a
                    // different DateTime on each day it is read.
                    DateTime day = DateTime.Now.Date;
                    day = day.Add((TimeSpan)value);
                    value = day;

                    return true;
                }
                else if (propertyInfo.PropertyType == typeof(string)) {
                    fieldDataType = FieldDataType.String;
                    type = typeof(string);

                    return true;
                }
                else {
                    // Other property types, and unhandled nullable types, are cached only if a
                    // derived manager accepts them; a null value is always skipped.
                    if (value != null) {
                        type = value.GetType();

                        return IsValidObjectValue(ref value);
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts the current collection of C# objects into <see cref="Field" />s and stores them
        /// in the <see cref="FieldCache" />.
        /// </summary>
        public void WriteToCache()
        {
            lock (fieldsInUseLock) {
                List<FieldCache.FieldCacheChange> fieldCacheChanges = new List<FieldCache.FieldCacheChange>();
                int firstNewField = fields.Count;

                // Only public instance properties are read; the property set comes from
                // typeOfRecord, so each record must be of that type or derived from it.
                PropertyInfo[] properties = typeOfRecord.GetProperties(BindingFlags.Public | BindingFlags.Instance);

                IEnumerator enumerator = GetRecordEnumerator();
                while (enumerator.MoveNext()) {
                    object record = enumerator.Current;
                    string instrument = this.GetInstrument(record);

                    foreach (PropertyInfo propertyInfo in properties) {
                        FieldDataType fieldDataType;
                        object objValue;
                        Type type;

                        if (this.GetValue(record, propertyInfo, out fieldDataType, out objValue, out type)) {
                            // The id is prefix + "_" + property name, e.g. prefix "CM" and
                            // property Status give "CM_Status".
                            string fieldId = this.fieldIdPrefix + "_" + propertyInfo.Name;

                            // The meta data is registered once per id; if an earlier run
                            // registered the id with another data type, that one is kept.
                            if (this.fieldCache.MetaData[fieldId] == null) {
                                this.fieldCache.MetaData.Add(new FieldMetaData(fieldId, providerId, fieldId, fieldId, "", fieldDataType, false, false));
                            }

                            // The field is added once per record and property, so the same Field
                            // can appear more than once in the list, and each copy is counted
                            // below.
                            fields.Add(this.fieldCache[instrument, fieldId, type, false]);

                            fieldCacheChanges.Add(new FieldCache.FieldCacheChange(instrument, fieldId, objValue, Field.DataQuality.Unknown, Field.DataMode.Unknown));
                        }
                    }
                }

                if (fieldCacheChanges.Count > 0) {
                    // All values go to the cache in one Recap batch, so subscribers get one update
                    // rather than one per property.
                    fieldCache.Add(fieldCacheChanges, MarketManager.Data.Fields.FieldCache.FieldCacheChangeType.Recap);
                }

                // This loop walks only the fields collected by this call, so entries from an
                // earlier WriteToCache are not counted again.
                foreach (Field field in fields.GetRange(firstNewField, fields.Count - firstNewField)) {
                    int inUse;
                    if (fieldsInUse.TryGetValue(field, out inUse)) {
                        inUse++;
                    }
                    else {
                        inUse = 1;
                    }
                    fieldsInUse[field] = inUse;
                }
            }
        }
        /// <summary>
        /// Removes all <see cref="Field" />s that may have been created with
        /// <see cref="WriteToCache" /> from the <see cref="FieldCache" />.
        /// </summary>
        public void RemoveFromCache()
        {
            lock (fieldsInUseLock) {
                List<Field> removableFields = new List<Field>();

                foreach (Field field in fields) {
                    int inUse;
                    if (fieldsInUse.TryGetValue(field, out inUse)) {
                        // A field leaves the cache only when the last manager reference is
                        // released, so managers that share fields do not remove them from each
                        // other.
                        if (--inUse == 0) {
                            fieldsInUse.Remove(field);
                            removableFields.Add(field);
                        }
                        else {
                            fieldsInUse[field] = inUse;
                        }
                    }
                    else {
                        // A field missing from the count is only logged and is not removed.
                        AppUtils.Logger.Info("FieldManager: Fehlendes Feld in RemoveFromCache: '" + field.MetaData.Id + "'.");
                    }
                }

                fields.Clear();

                // Removal happens inside the lock, so a concurrent WriteToCache cannot take up a
                // field that is being removed.
                fieldCache.Remove(removableFields.ToArray());
            }
        }
    }
}
