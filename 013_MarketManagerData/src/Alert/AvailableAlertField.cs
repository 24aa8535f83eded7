/*
 * Keeps the field ids that alerts can be placed on, each with a FieldType, in one static list
 * shared by the whole process. The Fields getter reads that list from an XML file on first use. If
 * nothing is deserialized, Fields falls back to six default ids parsed as Numeric. NumericFields,
 * TextFields and TryGetAvailableAlertField all filter this shared list. Serialize writes an
 * instance list to the same file, and Contains searches an instance by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MarketManager.Core;
using MarketManager.Core.Xml;

namespace MarketManager.Data.Alert
{
    [Serializable]
    public class AvailableAlertField
    {
        public string FieldId { get; set; }
        public FieldType FieldType { get; set; }

        /// <summary>
        /// Gives an empty id and FieldType.Undefined. TryGetAvailableAlertField hands out such an
        /// instance when no id matches.
        /// </summary>
        public AvailableAlertField()
            : this(string.Empty, FieldType.Undefined)
        { }

        /// <summary>
        /// Constructor. Throws an error, if FieldType is not defined
        /// </summary>
        /// <param name="_fieldId"></param>
        /// <param name="_fieldType"></param>
        public AvailableAlertField(string _fieldId, string _fieldType)
            : this(_fieldId, (FieldType)Enum.Parse(typeof(FieldType), _fieldType))
        { }

        public AvailableAlertField(string _fieldId, FieldType _fieldType)
        {
            this.FieldId = _fieldId;
            this.FieldType = _fieldType;
        }
    }

    [Serializable]
    public class AvailableAlertFieldList : List<AvailableAlertField>
    {
        /// <summary>
        /// Marks that a load was attempted, so the file is read at most once, even when it yields
        /// an empty list.
        /// </summary>
        static bool loaded;
        /// <summary>
        /// Fields returns this instance itself, not a copy, so changes made through it are seen by
        /// every later caller.
        /// </summary>
        static AvailableAlertFieldList fieldList;

        public AvailableAlertFieldList()
        {
        }

        internal static AvailableAlertFieldList Fields
        {
            get
            {
                if (fieldList == null || fieldList.Count == 0)
                {
                    if (!loaded)
                    {
                        try
                        {
                            // A missing file leaves fieldList null, which leads to the defaults in
                            // finally.
                            if (File.Exists(FileName))
                                fieldList = XmlSerializationHelper.Deserialize<AvailableAlertFieldList>(new StreamReader(FileName));
                        }
                        catch (Exception ex)
                        {
                            // The exception is only logged, and finally still supplies the
                            // defaults.
                            AppUtils.Logger.Info(ex);
                        }
                        finally
                        {
                            // Runs after a missing file or a failed read. Each default passes
                            // through the string constructor, where Enum.Parse turns "Numeric"
                            // into FieldType.Numeric.
                            if (fieldList == null)
                            {
                                AppUtils.Logger.Info("Could not deserialize AvailableAlertFields. Add default fields.");
                                fieldList = new AvailableAlertFieldList();
                                fieldList.Add(new AvailableAlertField("80", "Numeric"));
                                fieldList.Add(new AvailableAlertField("81", "Numeric"));
                                fieldList.Add(new AvailableAlertField("28", "Numeric"));
                                fieldList.Add(new AvailableAlertField("29", "Numeric"));
                                fieldList.Add(new AvailableAlertField("30", "Numeric"));
                                fieldList.Add(new AvailableAlertField("31", "Numeric"));
                                loaded = true;
                            }
                        }
                        // Set whatever the outcome. A file that deserializes to an empty list
                        // therefore stays empty: the count check passes again, but loaded blocks a
                        // retry.
                        loaded = true;
                    }
                }
                return fieldList;
            }
        }

        internal static AvailableAlertFieldList NumericFields
        {
            get
            {
                AvailableAlertFieldList fields = Fields;
                AvailableAlertFieldList numericAlertFields = new AvailableAlertFieldList();
                for (int i = 0; i < fields.Count; i++)
                {
                    // Undefined counts as numeric, so untyped fields appear here and not in
                    // TextFields.
                    if (fields[i].FieldType == FieldType.Numeric || fields[i].FieldType == FieldType.Undefined)
                    {
                        numericAlertFields.Add(fields[i]);
                    }
                }
                return numericAlertFields;
            }
        }

        internal static AvailableAlertFieldList TextFields
        {
            get
            {
                AvailableAlertFieldList fields = Fields;
                AvailableAlertFieldList textAlertFields = new AvailableAlertFieldList();
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].FieldType == FieldType.Text)
                    {
                        textAlertFields.Add(fields[i]);
                    }
                }
                return textAlertFields;
            }
        }

        /// <summary>
        /// Rebuilt from the current settings on every access.
        /// </summary>
        internal static string FileName
        {
            get
            {
                return Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Xml), "AvailableAlertFields.xml");
            }
        }

        /// <summary>
        /// The out value is never null: it is a fresh empty field when nothing matches. Ids are
        /// compared with ordinal string Equals, and with duplicate ids the first wins.
        /// </summary>
        public static bool TryGetAvailableAlertField(string fieldId, out AvailableAlertField field)
        {
            field = new AvailableAlertField();

            var fields = Fields;
            for (int i = 0; i < fields.Count; i++)
            {
                if (fields[i].FieldId.Equals(fieldId))
                {
                    field = fields[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Overwrites the file with this instance, not with the static cache. The cache is not
        /// refreshed, so Fields keeps what it already holds. Errors are logged and swallowed.
        /// </summary>
        public void Serialize()
        {
            try
            {
                using (StreamWriter serializationStream = new StreamWriter(FileName))
                {
                    XmlSerializationHelper.Serialize(this, serializationStream);
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// Matches ids with ordinal ==, returning at the first hit.
        /// </summary>
        public bool Contains(string fieldId)
        {
            foreach (var field in this)
            {
                if (field.FieldId == fieldId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
