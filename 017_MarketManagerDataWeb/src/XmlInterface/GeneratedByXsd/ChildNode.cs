namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// A node of the option matrix metadata tree: its group (e.g. optionCategory, exerciseType), value and children.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ChildNode {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string group { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("child")]
        public ChildNode[] child { get; set; }
    }
}
