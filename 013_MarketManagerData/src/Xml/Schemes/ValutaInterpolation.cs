/*
 * Describes currency interpolation settings as top-level tables plus five request tables, each
 * with a nested table of tenor rows. Valuta lists tenor keys and ValutaInstrument pairs a ValutaId
 * with an Instrument. Deposit, interest-rate and volatility requests own ValutaId/Instrument
 * children, while forward and non-deliverable forward requests own ValutaId/Forward children.
 * Every tenor table, ValutaInstrument included, uses SchemeValutaRow, which has no typed getters.
 * The constructor adds each request and its tenor table in one Nest call, parent first by
 * left-to-right argument order.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of ValutaInterpolation.xml: tenors (Valuta) and one instrument per tenor
    /// (ValutaInstrument); deposit, interest-rate, forward, non-deliverable forward and volatility
    /// requests, each with its tenors as child rows (ValutaId with Instrument or Forward);
    /// forward exchanges and fixing markets.
    /// </summary>
    public class ValutaInterpolation : SchemeDataSet
    {
        public ValutaInterpolation()
            : base("ValutaInterpolation")
        {
            // Valuta and ValutaInstrument are added at top level and not nested, so no parent link
            // joins them; a ValutaInstrument row relates to a Valuta only by comparing values.
            Add(Valuta);
            Add(ValutaInstrument);
            // The tenor table is created inline and not kept in any property, so no member of this
            // class refers to it afterwards and its name "DepositRate" is what sets it apart.
            Nest(Add(DepositRateRequest), Add(new SchemeTable<SchemeValutaRow>("DepositRate", "ValutaId", "Instrument")));
            Nest(Add(InterestRateRequest), Add(new SchemeTable<SchemeValutaRow>("InterestRate", "ValutaId", "Instrument")));
            Nest(Add(VolatilityRequestInstruments), Add(new SchemeTable<SchemeValutaRow>("VolatilityInstrument", "ValutaId", "Instrument")));
            // Forward tenors carry a Forward column instead of Instrument, so code reading a
            // SchemeValutaRow must choose the column name by the table the row came from.
            Nest(Add(ForwardRequest), Add(new SchemeTable<SchemeValutaRow>("ForwardValuta", "ValutaId", "Forward")));
            Nest(Add(NDForwardRequest), Add(new SchemeTable<SchemeValutaRow>("NDForwardValuta", "ValutaId", "Forward")));
            // ForwardExchange and FixingMarkt have no parent and no children here.
            Add(ForwardExchange);
            Add(FixingMarkt);
        }

        public ValutaDataTable Valuta { get; } = new ValutaDataTable();

        public ValutaInstrumentDataTable ValutaInstrument { get; } = new ValutaInstrumentDataTable();

        /// <summary>
        /// All three request columns are strings; DepositRateRequestRow adds IsFixingReferIdNull
        /// for requests without a FixingReferId.
        /// </summary>
        public SchemeTable<DepositRateRequestRow> DepositRateRequest { get; } = new SchemeTable<DepositRateRequestRow>("DepositRateRequest", "CurrencyISO", "ExchangeId", "FixingReferId");

        public SchemeTable<InterestRateRequestRow> InterestRateRequest { get; } = new SchemeTable<InterestRateRequestRow>("InterestRateRequest", "CurrencyISO", "ExchangeId", "FixingReferId");

        public SchemeTable<VolatilityRequestInstrumentsRow> VolatilityRequestInstruments { get; } = new SchemeTable<VolatilityRequestInstrumentsRow>("VolatilityRequestInstruments", "Underlying", "ExchangeId");

        /// <summary>
        /// Factor and Direct are added as double and bool columns, so their values come back as a
        /// number and a flag instead of text.
        /// </summary>
        public SchemeTable<ForwardRequestRow> ForwardRequest { get; } = new SchemeTable<ForwardRequestRow>("ForwardRequest", "CurrencyISO", "BaseCurrencyISO", "ExchangeId").Column("Factor", typeof(double)).Column("Direct", typeof(bool));

        public SchemeTable<NDForwardRequestRow> NDForwardRequest { get; } = new SchemeTable<NDForwardRequestRow>("NDForwardRequest", "CurrencyISO", "BaseCurrencyISO", "ExchangeId").Column("Factor", typeof(double)).Column("Direct", typeof(bool));

        /// <summary>
        /// All six columns are strings, including Bid, Ask, Last and PrevDayClose, which
        /// ForwardExchangeRow returns as text.
        /// </summary>
        public SchemeTable<ForwardExchangeRow> ForwardExchange { get; } = new SchemeTable<ForwardExchangeRow>("ForwardExchange", "id", "ExchangeName", "Bid", "Ask", "Last", "PrevDayClose");

        public SchemeTable<FixingMarktRow> FixingMarkt { get; } = new SchemeTable<FixingMarktRow>("FixingMarkt", "id", "MarktName");

        public class ValutaDataTable : SchemeTable<ValutaRow>
        {
            internal ValutaDataTable() : base("Valuta", "Key") { }

            /// <summary>
            /// KeyColumn and ValutaInstrument's ValutaIdColumn expose the two columns by which rows
            /// of these tables can be compared.
            /// </summary>
            public DataColumn KeyColumn { get { return Columns["Key"]; } }
        }

        public class ValutaInstrumentDataTable : SchemeTable<SchemeValutaRow>
        {
            /// <summary>
            /// Reuses SchemeValutaRow, so ValutaInstrument rows have the same shape as the
            /// Instrument tenor rows of the requests and no typed getters.
            /// </summary>
            internal ValutaInstrumentDataTable() : base("ValutaInstrument", "ValutaId", "Instrument") { }

            public DataColumn ValutaIdColumn { get { return Columns["ValutaId"]; } }
        }

        public class ValutaRow : SchemeRow
        {
            internal ValutaRow(DataRowBuilder builder) : base(builder) { }

            public string Key { get { return Get<string>("Key"); } }
        }

        /// <summary>A tenor of a request, read by column name (ValutaId, Instrument, Forward).</summary>
        public class SchemeValutaRow : SchemeRow
        {
            internal SchemeValutaRow(DataRowBuilder builder) : base(builder) { }
        }

        public class DepositRateRequestRow : SchemeRow
        {
            internal DepositRateRequestRow(DataRowBuilder builder) : base(builder) { }

            public string CurrencyISO { get { return Get<string>("CurrencyISO"); } }
            public string ExchangeId { get { return Get<string>("ExchangeId"); } }
            public string FixingReferId { get { return Get<string>("FixingReferId"); } }
            /// <summary>
            /// Tells whether this request has no FixingReferId, so a caller can check before
            /// reading FixingReferId.
            /// </summary>
            public bool IsFixingReferIdNull() { return Null("FixingReferId"); }
        }

        public class InterestRateRequestRow : SchemeRow
        {
            internal InterestRateRequestRow(DataRowBuilder builder) : base(builder) { }

            public string CurrencyISO { get { return Get<string>("CurrencyISO"); } }
            public string ExchangeId { get { return Get<string>("ExchangeId"); } }
            public string FixingReferId { get { return Get<string>("FixingReferId"); } }
            public bool IsFixingReferIdNull() { return Null("FixingReferId"); }
        }

        public class VolatilityRequestInstrumentsRow : SchemeRow
        {
            internal VolatilityRequestInstrumentsRow(DataRowBuilder builder) : base(builder) { }

            public string Underlying { get { return Get<string>("Underlying"); } }
            public string ExchangeId { get { return Get<string>("ExchangeId"); } }
        }

        public class ForwardRequestRow : SchemeRow
        {
            internal ForwardRequestRow(DataRowBuilder builder) : base(builder) { }

            public string CurrencyISO { get { return Get<string>("CurrencyISO"); } }
            public string BaseCurrencyISO { get { return Get<string>("BaseCurrencyISO"); } }
            public string ExchangeId { get { return Get<string>("ExchangeId"); } }
            public double Factor { get { return Get<double>("Factor"); } }
            /// <summary>
            /// Read through Get&lt;bool&gt;; ForwardRequestRow has no null check for Factor or
            /// Direct.
            /// </summary>
            public bool Direct { get { return Get<bool>("Direct"); } }
        }

        public class NDForwardRequestRow : SchemeRow
        {
            internal NDForwardRequestRow(DataRowBuilder builder) : base(builder) { }

            public string CurrencyISO { get { return Get<string>("CurrencyISO"); } }
            public string BaseCurrencyISO { get { return Get<string>("BaseCurrencyISO"); } }
            public string ExchangeId { get { return Get<string>("ExchangeId"); } }
            public double Factor { get { return Get<double>("Factor"); } }
            public bool Direct { get { return Get<bool>("Direct"); } }
            /// <summary>
            /// Tells whether Factor holds no value for this request, so a caller can check before
            /// reading Factor through Get&lt;double&gt;.
            /// </summary>
            public bool IsFactorNull() { return Null("Factor"); }
        }

        public class ForwardExchangeRow : SchemeRow
        {
            internal ForwardExchangeRow(DataRowBuilder builder) : base(builder) { }

            public string id { get { return Get<string>("id"); } }
            public string ExchangeName { get { return Get<string>("ExchangeName"); } }
            public string Bid { get { return Get<string>("Bid"); } }
            public string Ask { get { return Get<string>("Ask"); } }
            public string Last { get { return Get<string>("Last"); } }
            public string PrevDayClose { get { return Get<string>("PrevDayClose"); } }
        }

        public class FixingMarktRow : SchemeRow
        {
            internal FixingMarktRow(DataRowBuilder builder) : base(builder) { }

            public string id { get { return Get<string>("id"); } }
            /// <summary>
            /// FixingMarkt rows give an id and a market name, both as strings, and nothing is
            /// nested under them.
            /// </summary>
            public string MarktName { get { return Get<string>("MarktName"); } }
        }
    }
}
