/*
 * Builds, in code, a DataSet of three tables that reads and writes the defaults XML: a
 * FileDefaults root table and two child tables holding FileDefault and StyleDefault rows. Each
 * child row carries a hidden integer FileDefaults_Id that points to the root's auto-incremented
 * key. The two relations are nested, so the XML writer places the child elements inside the
 * FileDefaults element. Data columns map to XML attributes, and the typed row classes read them
 * back as strings.
 */
using System;
using System.Data;

namespace MarketManager.Ui
{
    /// <summary>
    /// Typed DataSet of the user's FileDefaults.xml: the default file and default style chosen per
    /// control type, e.g. &lt;FileDefaults&gt;&lt;FileDefault control="QuoteList" value="x.mmq"
    /// absolute_path="" default_files_directory=""/&gt;&lt;/FileDefaults&gt;.
    /// </summary>
    public class DefaultFiles : DataSet
    {
        private FileDefaultsDataTable tableFileDefaults = new FileDefaultsDataTable();
        private FileDefaultDataTable tableFileDefault = new FileDefaultDataTable();
        private StyleDefaultDataTable tableStyleDefault = new StyleDefaultDataTable();

        public DefaultFiles()
        {
            DataSetName = "DefaultFiles";
            Tables.Add(tableFileDefaults);
            Tables.Add(tableFileDefault);
            Tables.Add(tableStyleDefault);
            // Nested = true puts child rows inside their parent element when writing, and lets
            // ReadXml link them back by filling in FileDefaults_Id.
            Relations.Add("FileDefaults_FileDefault", tableFileDefaults.Columns["FileDefaults_Id"], tableFileDefault.Columns["FileDefaults_Id"]).Nested = true;
            Relations.Add("FileDefaults_StyleDefault", tableFileDefaults.Columns["FileDefaults_Id"], tableStyleDefault.Columns["FileDefaults_Id"]).Nested = true;
        }

        public FileDefaultsDataTable FileDefaults { get { return tableFileDefaults; } }

        public FileDefaultDataTable FileDefault { get { return tableFileDefault; } }

        public StyleDefaultDataTable StyleDefault { get { return tableStyleDefault; } }

        /// <summary>
        /// Every named column becomes a string XML attribute. The FileDefaults_Id column, added
        /// last, is Hidden, so it is never written to XML and only links a row to its parent.
        /// </summary>
        private static void AddColumns(DataTable table, params string[] names)
        {
            foreach (string name in names)
            {
                table.Columns.Add(name, typeof(string)).ColumnMapping = MappingType.Attribute;
            }
            table.Columns.Add("FileDefaults_Id", typeof(int)).ColumnMapping = MappingType.Hidden;
        }

        public class FileDefaultsDataTable : DataTable
        {
            internal FileDefaultsDataTable() : base("FileDefaults")
            {
                // This is the root row's auto-incremented primary key; being Hidden keeps it out
                // of the XML, so its value exists only in memory.
                DataColumn key = Columns.Add("FileDefaults_Id", typeof(int));
                key.ColumnMapping = MappingType.Hidden;
                key.AutoIncrement = true;
                PrimaryKey = new DataColumn[] { key };
            }

            public FileDefaultsRow AddFileDefaultsRow()
            {
                // This cast only works because the overrides below make NewRow create a
                // FileDefaultsRow.
                FileDefaultsRow row = (FileDefaultsRow)NewRow();
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// These two overrides make the table create its typed row class, and every cast to the
            /// row type depends on them.
            /// </summary>
            protected override Type GetRowType() { return typeof(FileDefaultsRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FileDefaultsRow(builder); }
        }

        public class FileDefaultsRow : DataRow
        {
            internal FileDefaultsRow(DataRowBuilder builder) : base(builder) { }
        }

        public class FileDefaultDataTable : DataTable
        {
            internal FileDefaultDataTable() : base("FileDefault")
            {
                AddColumns(this, "control", "value", "absolute_path", "default_files_directory");
            }

            public FileDefaultRow AddFileDefaultRow(string control, string value, string absolute_path, string default_files_directory, FileDefaultsRow parentFileDefaultsRow)
            {
                FileDefaultRow row = (FileDefaultRow)NewRow();
                // A null argument is stored as DBNull, so the row's Is...Null methods report the
                // cell as null.
                row["control"] = (object)control ?? DBNull.Value;
                row["value"] = (object)value ?? DBNull.Value;
                row["absolute_path"] = (object)absolute_path ?? DBNull.Value;
                row["default_files_directory"] = (object)default_files_directory ?? DBNull.Value;
                // SetParentRow copies the parent's FileDefaults_Id into this row before the row is
                // added to the table.
                row.SetParentRow(parentFileDefaultsRow);
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(FileDefaultRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FileDefaultRow(builder); }
        }

        public class FileDefaultRow : DataRow
        {
            internal FileDefaultRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each getter casts the cell to string, which throws InvalidCastException when the
            /// cell holds DBNull; callers check the matching Is...Null method first.
            /// </summary>
            public string control { get { return (string)this["control"]; } }
            public string value { get { return (string)this["value"]; } }
            public bool IsvalueNull() { return IsNull("value"); }
            public string absolute_path { get { return (string)this["absolute_path"]; } }
            public bool Isabsolute_pathNull() { return IsNull("absolute_path"); }
            public string default_files_directory { get { return (string)this["default_files_directory"]; } }
            public bool Isdefault_files_directoryNull() { return IsNull("default_files_directory"); }
        }

        public class StyleDefaultDataTable : DataTable
        {
            internal StyleDefaultDataTable() : base("StyleDefault")
            {
                AddColumns(this, "control", "value", "absolute_path");
            }

            protected override Type GetRowType() { return typeof(StyleDefaultRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new StyleDefaultRow(builder); }
        }

        public class StyleDefaultRow : DataRow
        {
            internal StyleDefaultRow(DataRowBuilder builder) : base(builder) { }

            public string control { get { return (string)this["control"]; } }
            public string value { get { return (string)this["value"]; } }
            public bool IsvalueNull() { return IsNull("value"); }
            public string absolute_path { get { return (string)this["absolute_path"]; } }
            public bool Isabsolute_pathNull() { return IsNull("absolute_path"); }
        }
    }
}
