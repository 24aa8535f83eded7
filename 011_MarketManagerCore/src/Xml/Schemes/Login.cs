/*
 * Holds the contents of Login.xml in a DataSet whose single table, LOGIN, has four columns with
 * the default element mapping, so each value is read from and written as a child element of a
 * LOGIN element. Rows come either from ReadXml or from AddLOGINRow. Because NewRowFromBuilder
 * builds a LOGINRow, the casts in the indexer and in AddLOGINRow hold.
 */
using System;
using System.Data;

namespace MarketManager.Core.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of Login.xml: one LOGIN row with UserName, Password, ShowNextTime and
    /// Translated (true when Password is stored XOR-translated).
    /// </summary>
    public class Login : DataSet
    {
        private LOGINDataTable tableLOGIN;

        public Login()
        {
            // The DataSet name becomes the root element on WriteXml. The table name LOGIN must
            // match the element name in the file, because XmlSerializationHelper.LoadXmlFile reads
            // with IgnoreSchema by default, and that mode discards data that fits no existing
            // table.
            DataSetName = "Login";
            tableLOGIN = new LOGINDataTable();
            Tables.Add(tableLOGIN);
        }

        public LOGINDataTable LOGIN
        {
            get { return tableLOGIN; }
        }

        public class LOGINDataTable : DataTable
        {
            internal LOGINDataTable() : base("LOGIN")
            {
                Columns.Add("UserName", typeof(string));
                Columns.Add("Password", typeof(string));
                Columns.Add("ShowNextTime", typeof(bool));
                Columns.Add("Translated", typeof(bool));
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public LOGINRow this[int index]
            {
                get { return (LOGINRow)Rows[index]; }
            }

            public LOGINRow AddLOGINRow(string userName, string password, bool showNextTime, bool translated)
            {
                LOGINRow row = (LOGINRow)NewRow();
                // ItemArray is assigned in column order, so the four arguments must stay in the
                // order in which the constructor adds the columns.
                row.ItemArray = new object[] { userName, password, showNextTime, translated };
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType()
            {
                return typeof(LOGINRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LOGINRow(builder);
            }
        }

        public class LOGINRow : DataRow
        {
            internal LOGINRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string UserName
            {
                get { return IsNull("UserName") ? null : (string)this["UserName"]; }
                set { this["UserName"] = value; }
            }

            public string Password
            {
                get { return IsNull("Password") ? null : (string)this["Password"]; }
                set { this["Password"] = value; }
            }

            public bool ShowNextTime
            {
                // A missing ShowNextTime reads as false instead of failing.
                get { return !IsNull("ShowNextTime") && (bool)this["ShowNextTime"]; }
                set { this["ShowNextTime"] = value; }
            }

            public bool Translated
            {
                // Unlike the other getters, this one casts the cell directly, so a null cell
                // throws InvalidCastException; call IsTranslatedNull first.
                get { return (bool)this["Translated"]; }
                set { this["Translated"] = value; }
            }

            public bool IsTranslatedNull()
            {
                return IsNull("Translated");
            }
        }
    }
}
