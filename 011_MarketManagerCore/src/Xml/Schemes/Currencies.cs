/*
 * Holds the currency XML in a DataSet. The constructor creates the five tables, registers them and
 * links Iso to Currency through a hidden Iso_Id column. Each nested table class declares its
 * columns as XML attributes through AddAttributes. Each also overrides GetRowType and
 * NewRowFromBuilder, so new and loaded rows are the matching typed row class, whose properties
 * cast the raw column values. The tables must be added to Tables before the relation is created,
 * because Relations.Add needs columns that belong to this DataSet's tables.
 */
using System;
using System.Data;

namespace MarketManager.Core.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of Currencies.xml. Region and Exchange rows are referred to by Id; each Iso
    /// element holds its Currency elements (one per exchange); Factor rows relate two currencies.
    /// Every value is an attribute, e.g. &lt;Iso Name="USD" RegionId="2" CountryId="US"&gt;.
    /// </summary>
    public class Currencies : DataSet
    {
        /// <summary>
        /// Each table is created once per instance, and the same object is returned by its property
        /// below.
        /// </summary>
        private RegionDataTable tableRegion = new RegionDataTable();
        private ExchangeDataTable tableExchange = new ExchangeDataTable();
        private IsoDataTable tableIso = new IsoDataTable();
        private CurrencyDataTable tableCurrency = new CurrencyDataTable();
        private FactorDataTable tableFactor = new FactorDataTable();

        public Currencies()
        {
            DataSetName = "Currencies";
            Tables.AddRange(new DataTable[] { tableRegion, tableExchange, tableIso, tableCurrency, tableFactor });
            DataRelation relation = Relations.Add("Iso_Currency", tableIso.Columns["Iso_Id"], tableCurrency.Columns["Iso_Id"]);
            // Nested makes XML writing put each Currency element inside the Iso element it belongs
            // to. On reading, each Currency row gets its Iso_Id from the enclosing Iso row.
            relation.Nested = true;
        }

        public RegionDataTable Region { get { return tableRegion; } }

        public ExchangeDataTable Exchange { get { return tableExchange; } }

        public IsoDataTable Iso { get { return tableIso; } }

        public CurrencyDataTable Currency { get { return tableCurrency; } }

        public FactorDataTable Factor { get { return tableFactor; } }

        /// <summary>
        /// Arguments come in name/type pairs, e.g. ("Id", typeof(int), "Name", typeof(string)) adds
        /// two attribute columns. An odd count fails at nameAndType[i + 1], and a pair in the wrong
        /// order fails its cast.
        /// </summary>
        private static void AddAttributes(DataTable table, params object[] nameAndType)
        {
            for (int i = 0; i < nameAndType.Length; i += 2)
            {
                table.Columns.Add((string)nameAndType[i], (Type)nameAndType[i + 1]).ColumnMapping = MappingType.Attribute;
            }
        }

        /// <summary>
        /// The name is fixed as Iso_Id because the relation in the constructor looks up that name
        /// on both tables. Hidden mapping keeps the key out of the written XML.
        /// </summary>
        private static DataColumn AddHiddenKey(DataTable table)
        {
            DataColumn column = table.Columns.Add("Iso_Id", typeof(int));
            column.ColumnMapping = MappingType.Hidden;
            return column;
        }

        public class RegionDataTable : DataTable
        {
            internal RegionDataTable() : base("Region") { AddAttributes(this, "Id", typeof(int), "Name", typeof(string)); }
            /// <summary>
            /// This override and NewRowFromBuilder make the table create RegionRow objects, which
            /// lets callers cast its rows to RegionRow.
            /// </summary>
            protected override Type GetRowType() { return typeof(RegionRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RegionRow(builder); }
        }

        public class RegionRow : DataRow
        {
            internal RegionRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// These getters cast directly, so a row whose attribute was missing (DBNull) throws
            /// InvalidCastException.
            /// </summary>
            public int Id { get { return (int)this["Id"]; } }
            public string Name { get { return (string)this["Name"]; } }
        }

        public class ExchangeDataTable : DataTable
        {
            internal ExchangeDataTable() : base("Exchange")
            {
                AddAttributes(this, "Id", typeof(int), "Name", typeof(string), "Bid", typeof(string), "Ask", typeof(string), "Last", typeof(string));
            }
            protected override Type GetRowType() { return typeof(ExchangeRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ExchangeRow(builder); }
        }

        public class ExchangeRow : DataRow
        {
            internal ExchangeRow(DataRowBuilder builder) : base(builder) { }
            public int Id { get { return (int)this["Id"]; } }
            public string Name { get { return (string)this["Name"]; } }
            public string Bid { get { return (string)this["Bid"]; } }
            public string Ask { get { return (string)this["Ask"]; } }
            public string Last { get { return (string)this["Last"]; } }
        }

        public class IsoDataTable : DataTable
        {
            internal IsoDataTable() : base("Iso")
            {
                AddAttributes(this, "Name", typeof(string), "RegionId", typeof(int), "CountryId", typeof(string));
                DataColumn key = AddHiddenKey(this);
                // AutoIncrement numbers Iso rows 0, 1, 2 and so on with the default seed and step.
                // The primary key rejects duplicate values.
                key.AutoIncrement = true;
                PrimaryKey = new DataColumn[] { key };
            }
            protected override Type GetRowType() { return typeof(IsoRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new IsoRow(builder); }
        }

        public class IsoRow : DataRow
        {
            internal IsoRow(DataRowBuilder builder) : base(builder) { }
            public string Name { get { return (string)this["Name"]; } }
            public int RegionId { get { return (int)this["RegionId"]; } }
            /// <summary>
            /// CountryId may be absent, so DBNull becomes null here instead of a failed cast.
            /// </summary>
            public string CountryId { get { return IsNull("CountryId") ? null : (string)this["CountryId"]; } }

            public CurrencyRow[] GetCurrencyRows()
            {
                // The cast depends on the Currency table creating CurrencyRow rows. An Iso row
                // with no currencies gives an empty array.
                return (CurrencyRow[])GetChildRows("Iso_Currency");
            }
        }

        public class CurrencyDataTable : DataTable
        {
            internal CurrencyDataTable() : base("Currency")
            {
                AddAttributes(this, "ExchangeId", typeof(int), "Base", typeof(string), "Direct", typeof(bool), "Instrument", typeof(string));
                // The key here is neither unique nor auto-incremented, because it copies the
                // parent Iso row's key through the relation.
                AddHiddenKey(this);
            }
            protected override Type GetRowType() { return typeof(CurrencyRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CurrencyRow(builder); }
        }

        public class CurrencyRow : DataRow
        {
            internal CurrencyRow(DataRowBuilder builder) : base(builder) { }
            public int ExchangeId { get { return (int)this["ExchangeId"]; } }
            public string Base { get { return (string)this["Base"]; } }
            /// <summary>
            /// A Currency element without a Direct attribute makes this cast throw.
            /// </summary>
            public bool Direct { get { return (bool)this["Direct"]; } }
            /// <summary>
            /// An absent Instrument returns null rather than failing.
            /// </summary>
            public string Instrument { get { return IsNull("Instrument") ? null : (string)this["Instrument"]; } }
        }

        public class FactorDataTable : DataTable
        {
            /// <summary>
            /// Value is typed double, so attribute text is parsed as a number when the XML is read.
            /// </summary>
            internal FactorDataTable() : base("Factor") { AddAttributes(this, "Name", typeof(string), "Base", typeof(string), "Value", typeof(double)); }
            protected override Type GetRowType() { return typeof(FactorRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FactorRow(builder); }
        }

        public class FactorRow : DataRow
        {
            internal FactorRow(DataRowBuilder builder) : base(builder) { }
            public string Name { get { return (string)this["Name"]; } }
            public string Base { get { return (string)this["Base"]; } }
            public double Value { get { return (double)this["Value"]; } }
        }
    }
}
