namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_List_Constituents : BlockListType {
    
    private string nameField;
    
    private InstrumentQuoteElement[] elementField;
    
        /// <remarks/>
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
        /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public InstrumentQuoteElement[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }
}
}
