namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// A ranked instrument of a finder group cell: its quote and its value.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BestToolElement : FinderGroupItem {
        public QuoteData quotedata { get; set; }
        
        public decimal value { get; set; }
    }
}
