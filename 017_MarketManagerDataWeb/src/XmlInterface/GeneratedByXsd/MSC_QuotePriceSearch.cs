namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_QuotePriceSearch : InstrumentPriceSearchResult {
    
    private IdentifierData[] underlyingField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("underlying")]
    public IdentifierData[] underlying {
        get {
            return this.underlyingField;
        }
        set {
            this.underlyingField = value;
        }
    }
}
}
