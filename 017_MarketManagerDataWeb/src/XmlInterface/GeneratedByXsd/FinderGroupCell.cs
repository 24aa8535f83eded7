namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// One cell of a finder group row: its column key and its values.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FinderGroupCell {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public FinderGroupItem[] item { get; set; }
    }
}
