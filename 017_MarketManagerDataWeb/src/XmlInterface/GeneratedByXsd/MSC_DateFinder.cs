namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_DateFinder : BlockListType {
    
    private InstrumentDateItem[] itemField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("item")]
    public InstrumentDateItem[] item {
        get {
            return this.itemField;
        }
        set {
            this.itemField = value;
        }
    }
}
}
