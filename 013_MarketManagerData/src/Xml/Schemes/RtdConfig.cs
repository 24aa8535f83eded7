using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of RtdConfig.xml: the registry keys naming Excel's RTD add-in and the RTD
    /// formula per Excel language (Lcid), e.g. &lt;RegKey&gt;...&lt;/RegKey&gt;&lt;FormulaMapping Lcid="1031" Formula="RTD"/&gt;.
    /// </summary>
    public class RtdConfig : SchemeDataSet
    {
        public RtdConfig()
            : base("RtdConfig")
        {
            Add(RegKey);
            Add(FormulaMapping);
        }

        public SchemeTable<RegKeyRow> RegKey { get; } = new SchemeTable<RegKeyRow>("RegKey").Column("RegKey_Column", typeof(string), MappingType.SimpleContent);

        public SchemeTable<FormulaMappingRow> FormulaMapping { get; } = new SchemeTable<FormulaMappingRow>("FormulaMapping", "Formula").Column("Lcid", typeof(int));

        public class RegKeyRow : SchemeRow
        {
            internal RegKeyRow(DataRowBuilder builder) : base(builder) { }

            public string RegKey_Column { get { return Get<string>("RegKey_Column"); } }
        }

        public class FormulaMappingRow : SchemeRow
        {
            internal FormulaMappingRow(DataRowBuilder builder) : base(builder) { }

            public int Lcid { get { return Get<int>("Lcid"); } }
            public string Formula { get { return Get<string>("Formula"); } }
        }
    }
}
