namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_Quotes : BlockListType {
    
    private InstrumentData instrumentdataField;
    
    private QuoteData[] quotedataField;
    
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
    [System.Xml.Serialization.XmlElementAttribute("quotedata")]
    public QuoteData[] quotedata {
        get {
            return this.quotedataField;
        }
        set {
            this.quotedataField = value;
        }
    }
}
}
