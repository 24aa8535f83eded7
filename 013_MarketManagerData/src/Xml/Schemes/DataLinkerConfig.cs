/*
 * Holds DataLinkerConfig.xml as four tables built on SchemeDataSet. Each Fields row owns SecTypes
 * rows, each SecTypes row owns SecType rows, and each Fields row also owns DateTimeFields rows.
 * The constructor registers every table with Add and links parent to child with Nest, adding each
 * child in the same call; the rows then walk these links through Children. Property initializers
 * run before any constructor body, so the tables already exist when Add receives them.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of DataLinkerConfig.xml: per group of security types the fields a data linker
    /// reads, e.g. &lt;Fields NameField="..." TickField="..." VolumeField="..."&gt;&lt;SecTypes&gt;&lt;SecType&gt;1&lt;/SecType&gt;&lt;/SecTypes&gt;
    /// &lt;DateTimeFields TimeField="..." DateField="..."/&gt;&lt;/Fields&gt;.
    /// </summary>
    public class DataLinkerConfig : SchemeDataSet
    {
        public DataLinkerConfig()
            : base("DataLinkerConfig")
        {
            // Fields is added on its own because it is the only table here that is not a child of
            // another.
            Add(Fields);
            Nest(Fields, Add(SecTypes));
            Nest(SecTypes, Add(SecType));
            Nest(Fields, Add(DateTimeFields));
        }

        public SchemeTable<FieldsRow> Fields { get; } = new SchemeTable<FieldsRow>("Fields", "NameField", "TickField", "TradeIdentifierField", "VolumeField");

        public SchemeTable<SecTypesRow> SecTypes { get; } = new SchemeTable<SecTypesRow>("SecTypes");

        /// <summary>
        /// SimpleContent puts the integer in the element's text, so a SecType element carries its
        /// number as content instead of as an attribute.
        /// </summary>
        public SchemeTable<SecTypeRow> SecType { get; } = new SchemeTable<SecTypeRow>("SecType").Column("SecType_Column", typeof(int), MappingType.SimpleContent);

        public SchemeTable<DateTimeFieldsRow> DateTimeFields { get; } = new SchemeTable<DateTimeFieldsRow>("DateTimeFields", "TimeStampField", "TimeField", "DateField");

        public class FieldsRow : SchemeRow
        {
            internal FieldsRow(DataRowBuilder builder) : base(builder) { }

            public string NameField { get { return Get<string>("NameField"); } }
            public string TickField { get { return Get<string>("TickField"); } }
            public string TradeIdentifierField { get { return Get<string>("TradeIdentifierField"); } }
            public string VolumeField { get { return Get<string>("VolumeField"); } }
            public bool IsTradeIdentifierFieldNull() { return Null("TradeIdentifierField"); }
            public bool IsVolumeFieldNull() { return Null("VolumeField"); }
            /// <summary>
            /// Both navigators follow the nesting set up in the constructor; a Fields row can have
            /// several SecTypes and DateTimeFields children.
            /// </summary>
            public SecTypesRow[] GetSecTypesRows() { return Children<SecTypesRow>("SecTypes"); }
            public DateTimeFieldsRow[] GetDateTimeFieldsRows() { return Children<DateTimeFieldsRow>("DateTimeFields"); }
        }

        public class SecTypesRow : SchemeRow
        {
            internal SecTypesRow(DataRowBuilder builder) : base(builder) { }

            public SecTypeRow[] GetSecTypeRows() { return Children<SecTypeRow>("SecType"); }
        }

        public class SecTypeRow : SchemeRow
        {
            internal SecTypeRow(DataRowBuilder builder) : base(builder) { }

            public int SecType_Column { get { return Get<int>("SecType_Column"); } }
        }

        public class DateTimeFieldsRow : SchemeRow
        {
            internal DateTimeFieldsRow(DataRowBuilder builder) : base(builder) { }

            public string TimeStampField { get { return Get<string>("TimeStampField"); } }
            public string TimeField { get { return Get<string>("TimeField"); } }
            public string DateField { get { return Get<string>("DateField"); } }
            /// <summary>
            /// Each of the three date and time columns is optional; test it with its Is...Null
            /// method before reading it.
            /// </summary>
            public bool IsTimeStampFieldNull() { return Null("TimeStampField"); }
            public bool IsTimeFieldNull() { return Null("TimeField"); }
            public bool IsDateFieldNull() { return Null("DateField"); }
        }
    }
}
