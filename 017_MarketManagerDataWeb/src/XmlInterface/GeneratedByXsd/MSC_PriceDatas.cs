namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_PriceDatas : BlockListType {
    
    private InstrumentData instrumentdataField;
    
    private MSC_PriceDatasElement[] elementField;
    
    /// <remarks/>
    public InstrumentData instrumentdata {
        get {
            return this.instrumentdataField;
        }
        set {
            this.instrumentdataField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public MSC_PriceDatasElement[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }
}
}
