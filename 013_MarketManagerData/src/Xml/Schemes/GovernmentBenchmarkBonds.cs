/*
 * Holds GovernmentBenchmarkBonds.xml as a chain of four nested tables, each a child of the one
 * before it. Finding a symbol means walking that chain: the GovernmentBenchmarkBond row for a
 * country, then its Exchanges rows, their Exchange rows and finally the Period row with the wanted
 * name. Each child is added inside its Nest call, after an earlier statement has added its parent,
 * and the order of the constructor's calls keeps it that way.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of GovernmentBenchmarkBonds.xml: per country the benchmark bond of each
    /// period on each exchange, e.g. &lt;GovernmentBenchmarkBond Country="DE"&gt;&lt;Exchanges default="ETR"&gt;
    /// &lt;Exchange Name="ETR"&gt;&lt;Period Name="10Y" Symbol="..."/&gt;&lt;/Exchange&gt;&lt;/Exchanges&gt;&lt;/GovernmentBenchmarkBond&gt;.
    /// </summary>
    public class GovernmentBenchmarkBonds : SchemeDataSet
    {
        public GovernmentBenchmarkBonds()
            : base("GovernmentBenchmarkBonds")
        {
            Add(GovernmentBenchmarkBond);
            Nest(GovernmentBenchmarkBond, Add(Exchanges));
            Nest(Exchanges, Add(Exchange));
            Nest(Exchange, Add(Period));
        }

        public SchemeTable<GovernmentBenchmarkBondRow> GovernmentBenchmarkBond { get; } = new SchemeTable<GovernmentBenchmarkBondRow>("GovernmentBenchmarkBond", "Country");

        /// <summary>
        /// The Exchanges table has a single column named default, read through
        /// ExchangesRow._default.
        /// </summary>
        public SchemeTable<ExchangesRow> Exchanges { get; } = new SchemeTable<ExchangesRow>("Exchanges", "default");

        public SchemeTable<ExchangeRow> Exchange { get; } = new SchemeTable<ExchangeRow>("Exchange", "Name");

        public SchemeTable<PeriodRow> Period { get; } = new SchemeTable<PeriodRow>("Period", "Name", "Symbol");

        public class GovernmentBenchmarkBondRow : SchemeRow
        {
            internal GovernmentBenchmarkBondRow(DataRowBuilder builder) : base(builder) { }

            public string Country { get { return Get<string>("Country"); } }
            public ExchangesRow[] GetExchangesRows() { return Children<ExchangesRow>("Exchanges"); }
        }

        public class ExchangesRow : SchemeRow
        {
            internal ExchangesRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Reads the default attribute of an Exchanges element, such as ETR in the example
            /// above, which can be compared with ExchangeRow.Name.
            /// </summary>
            public string _default { get { return Get<string>("default"); } }
            public ExchangeRow[] GetExchangeRows() { return Children<ExchangeRow>("Exchange"); }
        }

        public class ExchangeRow : SchemeRow
        {
            internal ExchangeRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            public PeriodRow[] GetPeriodRows() { return Children<PeriodRow>("Period"); }
        }

        public class PeriodRow : SchemeRow
        {
            internal PeriodRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            /// <summary>
            /// Symbol is the value at the end of the walk; Name selects the period, such as 10Y.
            /// </summary>
            public string Symbol { get { return Get<string>("Symbol"); } }
        }
    }
}
