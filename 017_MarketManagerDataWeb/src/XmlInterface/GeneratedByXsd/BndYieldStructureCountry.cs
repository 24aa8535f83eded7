namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Element BndYieldStructureCountry of an XML interface answer.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BndYieldStructureCountry {
        
        private BndYieldStructureItem[] valueField;
        
        [System.Xml.Serialization.XmlElementAttribute("value")]
        public BndYieldStructureItem[] value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
