/*
 * Holds a bank folder tree as an ADO.NET DataSet with one typed table whose columns are all
 * strings. The constructor names the set and adds the table. The table's overrides make the
 * DataTable create BANKORDNER_GLOBALRow instances, so rows can be cast to that type. The row type
 * exposes each column as a property that returns null for DBNull.
 */
using System;
using System.Data;

namespace Galsato.Middleware.Common.DataModel.Navigator
{
    /// <summary>
    /// The bank folder (Bankordner) tree of a bank and user, as a data set: its table
    /// BANKORDNER_GLOBAL holds one row an entry (ID, PARENT_ID, NAME, TYPE, MMF_TYPE, CLASS_NAME,
    /// DATA, USER_ID).
    /// </summary>
    public class BANKORDNER_GLOBAL : System.Data.DataSet
    {
        /// <summary>
        /// Created when the field is initialized, and added to Tables in the constructor.
        /// </summary>
        private BANKORDNER_GLOBALDataTable tableBANKORDNER_GLOBAL = new BANKORDNER_GLOBALDataTable();

        public BANKORDNER_GLOBAL()
        {
            DataSetName = "BANKORDNER_GLOBAL";
            Tables.Add(tableBANKORDNER_GLOBAL);
        }

        public class BANKORDNER_GLOBALDataTable : DataTable
        {
            internal BANKORDNER_GLOBALDataTable() : base("BANKORDNER_GLOBAL")
            {
                // Every column is stored as text, including the ones that hold ids.
                foreach (string name in new string[] { "ID", "PARENT_ID", "NAME", "TYPE", "MMF_TYPE", "CLASS_NAME", "DATA", "USER_ID" })
                {
                    Columns.Add(name, typeof(string));
                }
            }

            /// <summary>
            /// Together with NewRowFromBuilder, makes NewRow and rows loaded into the table be of
            /// the typed row class.
            /// </summary>
            protected override Type GetRowType() { return typeof(BANKORDNER_GLOBALRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new BANKORDNER_GLOBALRow(builder); }
        }

        public class BANKORDNER_GLOBALRow : DataRow
        {
            internal BANKORDNER_GLOBALRow(DataRowBuilder builder) : base(builder) { }

            public string ID { get { return Get("ID"); } set { this["ID"] = value; } }
            public string PARENT_ID { get { return Get("PARENT_ID"); } set { this["PARENT_ID"] = value; } }
            public string NAME { get { return Get("NAME"); } set { this["NAME"] = value; } }
            public string TYPE { get { return Get("TYPE"); } set { this["TYPE"] = value; } }
            public string MMF_TYPE { get { return Get("MMF_TYPE"); } set { this["MMF_TYPE"] = value; } }
            public string CLASS_NAME { get { return Get("CLASS_NAME"); } set { this["CLASS_NAME"] = value; } }
            public string DATA { get { return Get("DATA"); } set { this["DATA"] = value; } }
            public string USER_ID { get { return Get("USER_ID"); } set { this["USER_ID"] = value; } }

            /// <summary>
            /// Converts DBNull to null. Without the IsNull check, casting a DBNull value to string
            /// would throw InvalidCastException.
            /// </summary>
            private string Get(string column) { return IsNull(column) ? null : (string)this[column]; }
        }
    }
}
