/*
 * Defines a one-table DataSet named ControlFileInfos. Its table, ControlFileInfo, has six string
 * columns, and its rows are ControlFileInfoRow objects with one read-only property per column.
 * Every column maps to an XML attribute, so each row is read and written as one element with six
 * attributes.
 */
using System;
using System.Data;

namespace MarketManager.Ui.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of ControlFileInfos.xml: for each control type, where its files and styles
    /// live, e.g. &lt;ControlFileInfo control="QuoteList" dir="QuoteLists" fileDir="" fileExt=".mmq"
    /// styleDir="Styles" styleExt=".mqs"/&gt;.
    /// </summary>
    public class ControlFileInfos : DataSet
    {
        private ControlFileInfoDataTable tableControlFileInfo = new ControlFileInfoDataTable();

        public ControlFileInfos()
        {
            DataSetName = "ControlFileInfos";
            Tables.Add(tableControlFileInfo);
        }

        public ControlFileInfoDataTable ControlFileInfo { get { return tableControlFileInfo; } }

        public class ControlFileInfoDataTable : DataTable
        {
            internal ControlFileInfoDataTable() : base("ControlFileInfo")
            {
                foreach (string name in new string[] { "control", "dir", "fileDir", "fileExt", "styleDir", "styleExt" })
                {
                    // MappingType.Attribute makes ReadXml and WriteXml use attributes rather than
                    // child elements for these columns.
                    Columns.Add(name, typeof(string)).ColumnMapping = MappingType.Attribute;
                }
            }

            /// <summary>
            /// Both overrides make the table create ControlFileInfoRow instances, so its rows can
            /// be cast to that type.
            /// </summary>
            protected override Type GetRowType() { return typeof(ControlFileInfoRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ControlFileInfoRow(builder); }
        }

        public class ControlFileInfoRow : DataRow
        {
            internal ControlFileInfoRow(DataRowBuilder builder) : base(builder) { }

            public string control { get { return Get("control"); } }
            public string dir { get { return Get("dir"); } }
            public string fileDir { get { return Get("fileDir"); } }
            public string fileExt { get { return Get("fileExt"); } }
            public string styleDir { get { return Get("styleDir"); } }
            public string styleExt { get { return Get("styleExt"); } }

            /// <summary>
            /// A missing attribute leaves DBNull in the column; this returns null for it instead of
            /// failing the string cast.
            /// </summary>
            private string Get(string column) { return IsNull(column) ? null : (string)this[column]; }
        }
    }
}
