/*
 * Describes security types as a SecTypeInfo table with a nested Field table, added and linked in
 * one Nest call whose arguments register the parent first. A SecTypeInfo row gives its integer id,
 * letter code and name, and lists its field ids through GetFieldRows.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of SecTypeInfos.xml: per security type its id, letter code, name and fields,
    /// e.g. &lt;SecTypeInfo id="STK" alpha="S" name="Stock"&gt;&lt;Field id="..."/&gt;&lt;/SecTypeInfo&gt;.
    /// </summary>
    public class SecTypeInfos : SchemeDataSet
    {
        public SecTypeInfos()
            : base("SecTypeInfos")
        {
            Nest(Add(SecTypeInfo), Add(Field));
        }

        /// <summary>
        /// alpha and name become string columns, while id is added through Column as an int, so
        /// SecTypeInfoRow.id returns a number.
        /// </summary>
        public SchemeTable<SecTypeInfoRow> SecTypeInfo { get; } = new SchemeTable<SecTypeInfoRow>("SecTypeInfo", "alpha", "name").Column("id", typeof(int));

        public SchemeTable<FieldRow> Field { get; } = new SchemeTable<FieldRow>("Field", "id");

        public class SecTypeInfoRow : SchemeRow
        {
            internal SecTypeInfoRow(DataRowBuilder builder) : base(builder) { }

            public int id { get { return Get<int>("id"); } }
            public string alpha { get { return Get<string>("alpha"); } }
            public string name { get { return Get<string>("name"); } }
            /// <summary>
            /// Returns the Field rows nested in this type, each giving one field id as a string.
            /// </summary>
            public FieldRow[] GetFieldRows() { return Children<FieldRow>("Field"); }
        }

        public class FieldRow : SchemeRow
        {
            internal FieldRow(DataRowBuilder builder) : base(builder) { }

            public string id { get { return Get<string>("id"); } }
        }
    }
}
