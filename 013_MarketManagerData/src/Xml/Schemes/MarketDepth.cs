/*
 * Describes the XML layout of order-book field sets as tables with typed row classes. The
 * constructor registers each table with Add and ties a child to its parent with Nest, and in every
 * Nest call the parent has already been added. Each FieldSet owns four side tables (Bid,
 * BidVolume, Ask, AskVolume), and each side owns a list of field rows that carry a string id. The
 * row getters walk these links with Children<T>, passing the child table's name. Exchange rows
 * stand apart and point to a FieldSet only through the value of fieldSetId.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of MarketDepth.xml: order-book field sets and the exchanges that use them,
    /// e.g. &lt;FieldSet id="1"&gt;&lt;Bid&gt;&lt;BidField id="..."/&gt;&lt;/Bid&gt;...&lt;/FieldSet&gt;&lt;Exchange name="ETR" fieldSetId="1"/&gt;.
    /// </summary>
    public class MarketDepth : SchemeDataSet
    {
        public MarketDepth()
            : base("MarketDepth")
        {
            // FieldSet is added first because each side table is nested under it below, so the
            // parent is already registered when its children are linked.
            Add(FieldSet);
            // Exchange is added at top level and never nested, so no parent link exists; finding
            // an exchange's FieldSet means comparing fieldSetId with FieldSet id by value.
            Add(Exchange);
            // Add's result is passed to Nest as the child, so one call both registers the table
            // and ties it to its parent; Bid is nested before BidField so BidField's parent is
            // already in place.
            Nest(FieldSet, Add(Bid));
            Nest(Bid, Add(BidField));
            Nest(FieldSet, Add(BidVolume));
            Nest(BidVolume, Add(BidVolumeField));
            Nest(FieldSet, Add(Ask));
            Nest(Ask, Add(AskField));
            Nest(FieldSet, Add(AskVolume));
            Nest(AskVolume, Add(AskVolumeField));
        }

        /// <summary>
        /// Has its own table class so that idColumn can be exposed; the side and field tables use
        /// SchemeTable directly.
        /// </summary>
        public FieldSetDataTable FieldSet { get; } = new FieldSetDataTable();

        public ExchangeDataTable Exchange { get; } = new ExchangeDataTable();

        public SchemeTable<BidRow> Bid { get; } = new SchemeTable<BidRow>("Bid");

        /// <summary>
        /// The table name given here is the string the row getters pass to Children, so renaming a
        /// table means changing the matching Get...Rows call too.
        /// </summary>
        public SchemeTable<BidFieldRow> BidField { get; } = new SchemeTable<BidFieldRow>("BidField", "id");

        public SchemeTable<BidVolumeRow> BidVolume { get; } = new SchemeTable<BidVolumeRow>("BidVolume");

        public SchemeTable<BidVolumeFieldRow> BidVolumeField { get; } = new SchemeTable<BidVolumeFieldRow>("BidVolumeField", "id");

        public SchemeTable<AskRow> Ask { get; } = new SchemeTable<AskRow>("Ask");

        public SchemeTable<AskFieldRow> AskField { get; } = new SchemeTable<AskFieldRow>("AskField", "id");

        public SchemeTable<AskVolumeRow> AskVolume { get; } = new SchemeTable<AskVolumeRow>("AskVolume");

        public SchemeTable<AskVolumeFieldRow> AskVolumeField { get; } = new SchemeTable<AskVolumeFieldRow>("AskVolumeField", "id");

        public class FieldSetDataTable : SchemeTable<FieldSetRow>
        {
            internal FieldSetDataTable() : base("FieldSet", "id") { }

            public DataColumn idColumn { get { return Columns["id"]; } }
        }

        public class ExchangeDataTable : SchemeTable<ExchangeRow>
        {
            /// <summary>
            /// Both name and fieldSetId are string columns, but ExchangeRow has a getter for name
            /// alone, so fieldSetId is read through fieldSetIdColumn or by column name.
            /// </summary>
            internal ExchangeDataTable() : base("Exchange", "name", "fieldSetId") { }

            public DataColumn fieldSetIdColumn { get { return Columns["fieldSetId"]; } }
        }

        public class FieldSetRow : SchemeRow
        {
            internal FieldSetRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// With &lt;FieldSet id="1"&gt;&lt;Bid&gt;&lt;BidField id="A"/&gt;&lt;BidField
            /// id="B"/&gt;&lt;/Bid&gt;&lt;/FieldSet&gt;, GetBidRows gives one BidRow, and its
            /// GetBidFieldRows gives two rows with ids "A" and "B".
            /// </summary>
            public BidRow[] GetBidRows() { return Children<BidRow>("Bid"); }
            public BidVolumeRow[] GetBidVolumeRows() { return Children<BidVolumeRow>("BidVolume"); }
            public AskRow[] GetAskRows() { return Children<AskRow>("Ask"); }
            public AskVolumeRow[] GetAskVolumeRows() { return Children<AskVolumeRow>("AskVolume"); }
        }

        public class ExchangeRow : SchemeRow
        {
            internal ExchangeRow(DataRowBuilder builder) : base(builder) { }

            public string name { get { return Get<string>("name"); } }
        }

        public class BidRow : SchemeRow
        {
            internal BidRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// The field rows come back as an array; callers read the id of each one to learn which
            /// fields make up this side of the book.
            /// </summary>
            public BidFieldRow[] GetBidFieldRows() { return Children<BidFieldRow>("BidField"); }
        }

        public class BidFieldRow : SchemeRow
        {
            internal BidFieldRow(DataRowBuilder builder) : base(builder) { }

            public string id { get { return Get<string>("id"); } }
        }

        public class BidVolumeRow : SchemeRow
        {
            internal BidVolumeRow(DataRowBuilder builder) : base(builder) { }

            public BidVolumeFieldRow[] GetBidVolumeFieldRows() { return Children<BidVolumeFieldRow>("BidVolumeField"); }
        }

        public class BidVolumeFieldRow : SchemeRow
        {
            internal BidVolumeFieldRow(DataRowBuilder builder) : base(builder) { }

            public string id { get { return Get<string>("id"); } }
        }

        public class AskRow : SchemeRow
        {
            internal AskRow(DataRowBuilder builder) : base(builder) { }

            public AskFieldRow[] GetAskFieldRows() { return Children<AskFieldRow>("AskField"); }
        }

        public class AskFieldRow : SchemeRow
        {
            internal AskFieldRow(DataRowBuilder builder) : base(builder) { }

            public string id { get { return Get<string>("id"); } }
        }

        public class AskVolumeRow : SchemeRow
        {
            internal AskVolumeRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Mirrors GetBidVolumeFieldRows on the ask side; the four side classes differ only in
            /// the child table name they pass.
            /// </summary>
            public AskVolumeFieldRow[] GetAskVolumeFieldRows() { return Children<AskVolumeFieldRow>("AskVolumeField"); }
        }

        public class AskVolumeFieldRow : SchemeRow
        {
            internal AskVolumeFieldRow(DataRowBuilder builder) : base(builder) { }

            public string id { get { return Get<string>("id"); } }
        }
    }
}
