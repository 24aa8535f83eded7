namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// An instrument found for a requested symbol, with its quotations; without instrumentdata the symbol is unknown.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InstrumentWithQuotes {
        public string symbol { get; set; }
        
        public InstrumentData instrumentdata { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("quotedata")]
        public QuoteData[] quotedata { get; set; }
    }
}
