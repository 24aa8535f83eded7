/*
 * Holds the certificate-type mapping read from XML as a typed DataSet with two tables of the same
 * shape, certificateType and certificateTypeFENDAZO. Each row gives a key, displayName,
 * specificControl and a hidden flag. The DataSet owns both tables from construction, and callers
 * reach them through the two typed properties. The second table copies its columns from a
 * throwaway certificateTypeDataTable, so a column change made in that constructor reaches both
 * tables. Its row class inherits every accessor from certificateTypeRow.
 */
using System;
using System.Data;

namespace MarketManager.Ui.Search.SpecificSearchMapping.Schema
{
    /// <summary>
    /// SpecificSearchMapping.xml as a typed DataSet: per certificate type (and per certificate
    /// type of the FENDAZO list) its key, display name, the specific control that searches it and
    /// whether it is hidden. The file ships beside this class.
    /// </summary>
    public class SpecificSearchMappings : DataSet
    {
        /// <summary>
        /// ReadXml fills a table from elements whose name equals its TableName, so this name must
        /// match the element name in the XML.
        /// </summary>
        private readonly certificateTypeDataTable tableCertificateType = new certificateTypeDataTable("certificateType");
        private readonly certificateTypeFENDAZODataTable tableCertificateTypeFENDAZO = new certificateTypeFENDAZODataTable();

        public SpecificSearchMappings()
        {
            DataSetName = "SpecificSearchMappings";
            Tables.Add(tableCertificateType);
            Tables.Add(tableCertificateTypeFENDAZO);
        }

        public certificateTypeDataTable certificateType { get { return tableCertificateType; } }
        public certificateTypeFENDAZODataTable certificateTypeFENDAZO { get { return tableCertificateTypeFENDAZO; } }

        public class certificateTypeDataTable : TypedTableBase<certificateTypeRow>
        {
            public certificateTypeDataTable(string name)
            {
                TableName = name;
                // The text columns map to XML attributes, so each row is one element and its
                // attributes carry the values.
                foreach (string column in new string[] { "key", "displayName", "specificControl" })
                    Columns.Add(new DataColumn(column, typeof(string), null, MappingType.Attribute));
                // Because hidden defaults to false, a row read without that attribute counts as
                // not hidden.
                Columns.Add(new DataColumn("hidden", typeof(bool), null, MappingType.Attribute) { DefaultValue = false });
            }
            /// <summary>
            /// Overriding both row hooks makes NewRow and ReadXml create certificateTypeRow
            /// objects, which the typed accessors need.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new certificateTypeRow(builder); }
            protected override Type GetRowType() { return typeof(certificateTypeRow); }
        }

        public class certificateTypeFENDAZODataTable : TypedTableBase<certificateTypeFENDAZORow>
        {
            public certificateTypeFENDAZODataTable()
            {
                TableName = "certificateTypeFENDAZO";
                // The template table takes this table's name, and only its column definitions are
                // copied, including the false default of hidden.
                foreach (DataColumn column in new certificateTypeDataTable(TableName).Columns)
                    Columns.Add(new DataColumn(column.ColumnName, column.DataType, null, MappingType.Attribute) { DefaultValue = column.DefaultValue });
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new certificateTypeFENDAZORow(builder); }
            protected override Type GetRowType() { return typeof(certificateTypeFENDAZORow); }
        }

        public class certificateTypeRow : DataRow
        {
            protected internal certificateTypeRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// The string getters cast the stored value directly, so they expect the attribute to
            /// be present in the row.
            /// </summary>
            public string key { get { return (string)this["key"]; } }
            public string displayName { get { return (string)this["displayName"]; } }
            public string specificControl { get { return (string)this["specificControl"]; } }
            public bool hidden { get { return (bool)this["hidden"]; } }
        }

        public class certificateTypeFENDAZORow : certificateTypeRow
        {
            protected internal certificateTypeFENDAZORow(DataRowBuilder builder) : base(builder) { }
        }
    }
}
