/*
 * Holds SecTypeHeadings.xml as one table of SecTypeHeading rows, with SecType and HeadingName read
 * from attributes. The table itself is enumerable. Because GetRowType and NewRowFromBuilder
 * produce SecTypeHeadingRow, each item a foreach yields can be cast to that row type to read its
 * two read-only properties.
 */
using System;
using System.Data;

namespace MarketManager.Core.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of SecTypeHeadings.xml: which standard heading a quote list shows for a
    /// security type, e.g. &lt;SecTypeHeading SecType="1" HeadingName="Aktien"/&gt;.
    /// </summary>
    public class SecTypeHeadings : DataSet
    {
        private SecTypeHeadingDataTable tableSecTypeHeading = new SecTypeHeadingDataTable();

        public SecTypeHeadings()
        {
            DataSetName = "SecTypeHeadings";
            Tables.Add(tableSecTypeHeading);
        }

        public SecTypeHeadingDataTable SecTypeHeading { get { return tableSecTypeHeading; } }

        public class SecTypeHeadingDataTable : DataTable, System.Collections.IEnumerable
        {
            internal SecTypeHeadingDataTable() : base("SecTypeHeading")
            {
                // ReadXml converts the SecType attribute text to int because of this column type;
                // HeadingName stays text.
                Columns.Add("SecType", typeof(int)).ColumnMapping = MappingType.Attribute;
                Columns.Add("HeadingName", typeof(string)).ColumnMapping = MappingType.Attribute;
            }

            public System.Collections.IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
            protected override Type GetRowType() { return typeof(SecTypeHeadingRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SecTypeHeadingRow(builder); }
        }

        public class SecTypeHeadingRow : DataRow
        {
            internal SecTypeHeadingRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Both getters cast the raw cell, so reading a row that lacks either attribute throws
            /// InvalidCastException.
            /// </summary>
            public int SecType { get { return (int)this["SecType"]; } }
            public string HeadingName { get { return (string)this["HeadingName"]; } }
        }
    }
}
