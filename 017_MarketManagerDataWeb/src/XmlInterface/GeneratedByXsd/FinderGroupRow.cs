namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// One row of a finder group table: its key (an ISIN) and its cells.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FinderGroupRow {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("column")]
        public FinderGroupCell[] column { get; set; }
    }
}
