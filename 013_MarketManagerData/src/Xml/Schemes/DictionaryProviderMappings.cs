/*
 * Holds the mapping file as two tables, with MappingValue nested under Mapping, so a lookup finds
 * the Mapping row by Id and then its MappingValue row by Key. Arguments are evaluated left to
 * right, so the single Nest call adds Mapping before MappingValue.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of the dictionary provider's mappings: per dictionary (Id) its keys and their
    /// texts in German, English, French and Italian, e.g.
    /// &lt;Mapping Id="Compensation"&gt;&lt;MappingValue Key="C" ValueDe="..." ValueEn="..."/&gt;&lt;/Mapping&gt;.
    /// </summary>
    public class DictionaryProviderMappings : SchemeDataSet
    {
        public DictionaryProviderMappings()
            : base("DictionaryProviderMappings")
        {
            Nest(Add(Mapping), Add(MappingValue));
        }

        public SchemeTable<MappingRow> Mapping { get; } = new SchemeTable<MappingRow>("Mapping", "Id");

        public SchemeTable<MappingValueRow> MappingValue { get; } = new SchemeTable<MappingValueRow>("MappingValue", "Key", "ValueDe", "ValueEn", "ValueFr", "ValueIt");

        public class MappingRow : SchemeRow
        {
            internal MappingRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Id and Key return null for a missing attribute themselves, so callers can compare
            /// them without a separate check.
            /// </summary>
            public string Id { get { return Null("Id") ? null : Get<string>("Id"); } }
            /// <summary>
            /// Returns only the keys and texts nested under this Mapping row.
            /// </summary>
            public MappingValueRow[] GetMappingValueRows() { return Children<MappingValueRow>("MappingValue"); }
        }

        public class MappingValueRow : SchemeRow
        {
            internal MappingValueRow(DataRowBuilder builder) : base(builder) { }

            public string Key { get { return Null("Key") ? null : Get<string>("Key"); } }
            /// <summary>
            /// ValueDe has no null test here. ValueEn, ValueFr and ValueIt do, so check those with
            /// their Is...Null methods before reading them.
            /// </summary>
            public string ValueDe { get { return Get<string>("ValueDe"); } }
            public string ValueEn { get { return Get<string>("ValueEn"); } }
            public string ValueFr { get { return Get<string>("ValueFr"); } }
            public string ValueIt { get { return Get<string>("ValueIt"); } }
            public bool IsValueEnNull() { return Null("ValueEn"); }
            public bool IsValueFrNull() { return Null("ValueFr"); }
            public bool IsValueItNull() { return Null("ValueIt"); }
        }
    }
}
