/*
 * Loads the market server's field list into one table named Field, whose columns are XML
 * attributes, and gives each row back as a FieldRow that reads its values through SchemeRow's
 * typed getters.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of GalsatoFieldMap.xml: the market server's fields, e.g.
    /// &lt;Field ID="80" Name="LAST" Name_Short="Last" Type="PRICE" DDE="LAST" Description="..." Visible="true"/&gt;.
    /// </summary>
    public class galsatoFieldmap : SchemeDataSet
    {
        public galsatoFieldmap()
            : base("galsatoFieldmap")
        {
            Add(Field);
        }

        /// <summary>
        /// The six string attributes come from the constructor's list, and Visible is added after
        /// them as a bool attribute, so its text in the file is converted to bool when read.
        /// </summary>
        public SchemeTable<FieldRow> Field { get; } = new SchemeTable<FieldRow>("Field", "ID", "Name", "Name_Short", "Type", "DDE", "Description").Column("Visible", typeof(bool));

        public class FieldRow : SchemeRow
        {
            internal FieldRow(DataRowBuilder builder) : base(builder) { }

            public string ID { get { return Get<string>("ID"); } }
            public string Name { get { return Get<string>("Name"); } }
            public string Name_Short { get { return Null("Name_Short") ? null : Get<string>("Name_Short"); } }
            public string Type { get { return Get<string>("Type"); } }
            public string DDE { get { return Null("DDE") ? null : Get<string>("DDE"); } }
            public string Description { get { return Null("Description") ? null : Get<string>("Description"); } }
            /// <summary>
            /// Visible reads false when the column is missing or DBNull, so a field without the
            /// attribute counts as hidden.
            /// </summary>
            public bool Visible { get { return !Null("Visible") && Get<bool>("Visible"); } }
        }
    }
}
