namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_QuotePriceSearch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_InstrumentPriceSearch))]
public abstract partial class InstrumentPriceSearchResult : BlockListType {
    
    private SearchTypeCount[] typecountField;
    
    private MSC_InstrumentPriceSearchElement[] elementField;
    
        /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("typecount")]
    public SearchTypeCount[] typecount {
        get {
            return this.typecountField;
        }
        set {
            this.typecountField = value;
        }
    }
    
        /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public MSC_InstrumentPriceSearchElement[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }
}
}
