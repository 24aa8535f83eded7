namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Element MSCChain of an XML interface answer.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MSCChain : IFinderElement {
        public string chainInstrument { get; set; }
        
        public string chainName { get; set; }
        
        public string chainFlag { get; set; }
        
        public string chainChangeDate { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("element")]
        public MSCChainElement[] element { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Instrument {
            get { return this.chainInstrument; }
        }
    }
}
