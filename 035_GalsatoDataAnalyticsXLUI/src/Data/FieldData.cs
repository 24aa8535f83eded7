/*
 * Holds one field's numeric id, name, description and key as plain mutable properties, each
 * reading and writing its backing field with no checks or conversion.
 */
using Galsato.DataAnalyticsXL.UI.Controls;

namespace Galsato.DataAnalyticsXL.UI.Data
{
    public class FieldData
    {
        private int _fieldId;
        private string _fieldName;
        private string _fieldDescription;
        private string _key;

        /// <summary>
        /// Assigns through the setters, so null or empty strings are stored unchanged.
        /// </summary>
        public FieldData(int fieldId, string fieldName, string fieldDescription, string key)
        {
            FieldId = fieldId;
            FieldName = fieldName;
            FieldDescription = fieldDescription;
            Key = key;
        }

        public int FieldId
        {
            get { return _fieldId; }
            set { _fieldId = value; }
        }

        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        public string FieldDescription
        {
            get { return _fieldDescription; }
            set { _fieldDescription = value; }
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
    }
}
