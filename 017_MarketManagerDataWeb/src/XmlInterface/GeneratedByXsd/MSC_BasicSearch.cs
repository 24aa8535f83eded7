namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_BasicSearch : BlockListType {
    
    private SearchTypeCount[] typecountField;
    
    private MSC_BasicSearchElement[] elementField;
    
    private IdentifierData[] underlyingField;
    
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
    public MSC_BasicSearchElement[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }
    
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
