/*
 * Describes five lists of source field ids, one for each kind of value: last price, future last
 * price and three kinds of yield. Each list is a pair of tables: a wrapper with no columns and a
 * child table whose rows name a price or yield field, a date field and a time field, plus an
 * integer Quality. The constructor adds and links each pair in one Nest call, and a wrapper row
 * reaches its field rows through Children<T> by table name. The three yield row classes expose
 * null checks for their ids; the last-price row classes do not.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of LastPriceFieldIds.xml: per provider, the source fields in priority order,
    /// e.g. &lt;LastPriceFieldIds&gt;&lt;LastPriceFields LastPriceId="..." LastPriceDateId="..."
    /// LastPriceTimeId="..." Quality="0"/&gt;&lt;/LastPriceFieldIds&gt;.
    /// </summary>
    public class PriorityFieldIds : SchemeDataSet
    {
        public PriorityFieldIds()
            : base("PriorityFieldIds")
        {
            // C# evaluates arguments left to right, so Add(LastPriceFieldIds) runs before
            // Add(LastPriceFields) and the parent is registered before the child is nested under
            // it.
            Nest(Add(LastPriceFieldIds), Add(LastPriceFields));
            Nest(Add(FutureLastPriceFieldIds), Add(FutureLastPriceFields));
            Nest(Add(DefYieldFieldIds), Add(DefYieldFields));
            Nest(Add(AnyYieldFieldIds), Add(AnyYieldFields));
            Nest(Add(ISMAYieldFieldIds), Add(ISMAYieldFields));
        }

        /// <summary>
        /// The wrapper has no columns; its rows group the LastPriceFields rows nested inside them.
        /// </summary>
        public SchemeTable<LastPriceFieldIdsRow> LastPriceFieldIds { get; } = new SchemeTable<LastPriceFieldIdsRow>("LastPriceFieldIds");

        /// <summary>
        /// The names passed to the constructor are read back with Get&lt;string&gt;, while Quality
        /// is added separately with Column because it is an int.
        /// </summary>
        public SchemeTable<LastPriceFieldsRow> LastPriceFields { get; } = new SchemeTable<LastPriceFieldsRow>("LastPriceFields", "LastPriceId", "LastPriceDateId", "LastPriceTimeId").Column("Quality", typeof(int));

        public class LastPriceFieldIdsRow : SchemeRow
        {
            internal LastPriceFieldIdsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Returns the field rows under this wrapper; a wrapper holding two LastPriceFields
            /// elements gives an array of two rows.
            /// </summary>
            public LastPriceFieldsRow[] GetLastPriceFieldsRows() { return Children<LastPriceFieldsRow>("LastPriceFields"); }
        }

        public class LastPriceFieldsRow : SchemeRow
        {
            internal LastPriceFieldsRow(DataRowBuilder builder) : base(builder) { }

            public string LastPriceId { get { return Get<string>("LastPriceId"); } }

            public string LastPriceDateId { get { return Get<string>("LastPriceDateId"); } }

            public string LastPriceTimeId { get { return Get<string>("LastPriceTimeId"); } }

            /// <summary>
            /// Quality is typed int, so an attribute Quality="0" comes back as the number 0, not
            /// the string "0".
            /// </summary>
            public int Quality { get { return Get<int>("Quality"); } }
        }

        public SchemeTable<FutureLastPriceFieldIdsRow> FutureLastPriceFieldIds { get; } = new SchemeTable<FutureLastPriceFieldIdsRow>("FutureLastPriceFieldIds");

        /// <summary>
        /// Uses the same column names as LastPriceFields, so code that reads one can read the other
        /// with the same names.
        /// </summary>
        public SchemeTable<FutureLastPriceFieldsRow> FutureLastPriceFields { get; } = new SchemeTable<FutureLastPriceFieldsRow>("FutureLastPriceFields", "LastPriceId", "LastPriceDateId", "LastPriceTimeId").Column("Quality", typeof(int));

        public class FutureLastPriceFieldIdsRow : SchemeRow
        {
            internal FutureLastPriceFieldIdsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Same pattern as GetLastPriceFieldsRows, with "FutureLastPriceFields" as the child
            /// table name.
            /// </summary>
            public FutureLastPriceFieldsRow[] GetFutureLastPriceFieldsRows() { return Children<FutureLastPriceFieldsRow>("FutureLastPriceFields"); }
        }

        public class FutureLastPriceFieldsRow : SchemeRow
        {
            internal FutureLastPriceFieldsRow(DataRowBuilder builder) : base(builder) { }

            public string LastPriceId { get { return Get<string>("LastPriceId"); } }

            public string LastPriceDateId { get { return Get<string>("LastPriceDateId"); } }

            public string LastPriceTimeId { get { return Get<string>("LastPriceTimeId"); } }

            public int Quality { get { return Get<int>("Quality"); } }
        }

        public SchemeTable<DefYieldFieldIdsRow> DefYieldFieldIds { get; } = new SchemeTable<DefYieldFieldIdsRow>("DefYieldFieldIds");

        /// <summary>
        /// Yield tables use YieldPriceId, YieldDateId and YieldTimeId instead of the LastPrice
        /// names, so code written for the price tables cannot read them with the same column names.
        /// </summary>
        public SchemeTable<DefYieldFieldsRow> DefYieldFields { get; } = new SchemeTable<DefYieldFieldsRow>("DefYieldFields", "YieldPriceId", "YieldDateId", "YieldTimeId").Column("Quality", typeof(int));

        public class DefYieldFieldIdsRow : SchemeRow
        {
            internal DefYieldFieldIdsRow(DataRowBuilder builder) : base(builder) { }

            public DefYieldFieldsRow[] GetDefYieldFieldsRows() { return Children<DefYieldFieldsRow>("DefYieldFields"); }
        }

        public class DefYieldFieldsRow : SchemeRow
        {
            internal DefYieldFieldsRow(DataRowBuilder builder) : base(builder) { }

            public string YieldPriceId { get { return Get<string>("YieldPriceId"); } }

            public string YieldDateId { get { return Get<string>("YieldDateId"); } }

            public string YieldTimeId { get { return Get<string>("YieldTimeId"); } }

            public int Quality { get { return Get<int>("Quality"); } }

            /// <summary>
            /// A yield row can lack any of its three ids; these checks let a caller test each id
            /// before reading it through Get.
            /// </summary>
            public bool IsYieldPriceIdNull() { return Null("YieldPriceId"); }

            public bool IsYieldDateIdNull() { return Null("YieldDateId"); }

            public bool IsYieldTimeIdNull() { return Null("YieldTimeId"); }
        }

        public SchemeTable<AnyYieldFieldIdsRow> AnyYieldFieldIds { get; } = new SchemeTable<AnyYieldFieldIdsRow>("AnyYieldFieldIds");

        /// <summary>
        /// Same columns as DefYieldFields; only the table name differs, and that name is what
        /// Children must be given.
        /// </summary>
        public SchemeTable<AnyYieldFieldsRow> AnyYieldFields { get; } = new SchemeTable<AnyYieldFieldsRow>("AnyYieldFields", "YieldPriceId", "YieldDateId", "YieldTimeId").Column("Quality", typeof(int));

        public class AnyYieldFieldIdsRow : SchemeRow
        {
            internal AnyYieldFieldIdsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Returns the AnyYieldFields rows under this wrapper, in the same form as the DefYield
            /// getter.
            /// </summary>
            public AnyYieldFieldsRow[] GetAnyYieldFieldsRows() { return Children<AnyYieldFieldsRow>("AnyYieldFields"); }
        }

        public class AnyYieldFieldsRow : SchemeRow
        {
            internal AnyYieldFieldsRow(DataRowBuilder builder) : base(builder) { }

            public string YieldPriceId { get { return Get<string>("YieldPriceId"); } }

            public string YieldDateId { get { return Get<string>("YieldDateId"); } }

            public string YieldTimeId { get { return Get<string>("YieldTimeId"); } }

            /// <summary>
            /// Read as int through Get&lt;int&gt;, like the Quality of every other field table
            /// here.
            /// </summary>
            public int Quality { get { return Get<int>("Quality"); } }

            public bool IsYieldPriceIdNull() { return Null("YieldPriceId"); }

            public bool IsYieldDateIdNull() { return Null("YieldDateId"); }

            public bool IsYieldTimeIdNull() { return Null("YieldTimeId"); }
        }

        public SchemeTable<ISMAYieldFieldIdsRow> ISMAYieldFieldIds { get; } = new SchemeTable<ISMAYieldFieldIdsRow>("ISMAYieldFieldIds");

        /// <summary>
        /// Third yield table with the same three ids and Quality, kept apart from DefYieldFields
        /// and AnyYieldFields by its table name.
        /// </summary>
        public SchemeTable<ISMAYieldFieldsRow> ISMAYieldFields { get; } = new SchemeTable<ISMAYieldFieldsRow>("ISMAYieldFields", "YieldPriceId", "YieldDateId", "YieldTimeId").Column("Quality", typeof(int));

        public class ISMAYieldFieldIdsRow : SchemeRow
        {
            internal ISMAYieldFieldIdsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Children is called with "ISMAYieldFields", which must match the table name above.
            /// </summary>
            public ISMAYieldFieldsRow[] GetISMAYieldFieldsRows() { return Children<ISMAYieldFieldsRow>("ISMAYieldFields"); }
        }

        public class ISMAYieldFieldsRow : SchemeRow
        {
            internal ISMAYieldFieldsRow(DataRowBuilder builder) : base(builder) { }

            public string YieldPriceId { get { return Get<string>("YieldPriceId"); } }

            public string YieldDateId { get { return Get<string>("YieldDateId"); } }

            public string YieldTimeId { get { return Get<string>("YieldTimeId"); } }

            public int Quality { get { return Get<int>("Quality"); } }

            /// <summary>
            /// Same null checks as the other yield rows, for a row that omits one of its ids.
            /// </summary>
            public bool IsYieldPriceIdNull() { return Null("YieldPriceId"); }

            public bool IsYieldDateIdNull() { return Null("YieldDateId"); }

            public bool IsYieldTimeIdNull() { return Null("YieldTimeId"); }
        }

    }
}
