namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Answer block MSC_TickData of the XML interface.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MSC_TickData : BlockType {
        public InstrumentData instrumentdata { get; set; }
        
        public QuoteData quotedata { get; set; }
        
        public TickElementDataType type { get; set; }
        
        public string aggregation { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> nextRequestEnd { get; set; }
        
        public Timeseries items { get; set; }
        
    }
}
