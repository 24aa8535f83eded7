using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of ReutersFieldMap.xml: local field ids and the Reuters fields they show, e.g.
    /// &lt;Field Id="104001" ReutersId="CHAIN" Type="STRINGLIST" Name="..." Description="..."/&gt;.
    /// </summary>
    public class ReutersFieldMap : SchemeDataSet
    {
        public ReutersFieldMap()
            : base("ReutersFieldMap")
        {
            Add(Field);
        }

        public SchemeTable<FieldRow> Field { get; } = new SchemeTable<FieldRow>("Field", "Id", "ReutersId", "Type", "Name", "Description");

        public class FieldRow : SchemeRow
        {
            internal FieldRow(DataRowBuilder builder) : base(builder) { }

            public string Id { get { return Get<string>("Id"); } }
            public string ReutersId { get { return Get<string>("ReutersId"); } }
            public string Type { get { return Get<string>("Type"); } }
            public string Name { get { return Get<string>("Name"); } }
            public string Description { get { return Null("Description") ? null : Get<string>("Description"); } }
        }
    }
}
