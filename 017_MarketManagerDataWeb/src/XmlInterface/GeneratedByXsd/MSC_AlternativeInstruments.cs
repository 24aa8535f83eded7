namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_AlternativeInstruments : BlockListType {

    private AlternativeInstrument[] elementField;
    
        /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public AlternativeInstrument[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }
}
}
