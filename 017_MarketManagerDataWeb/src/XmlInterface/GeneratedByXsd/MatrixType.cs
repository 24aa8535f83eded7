namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WNT_Matrix))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OPT_Matrix))]
public partial class MatrixType : BlockListType {
    
    private InstrumentData instrumentdataField;
    
    private QuoteData quotedataField;
    
    private MatrixElement[] elementField;
    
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
    public QuoteData quotedata {
        get {
            return this.quotedataField;
        }
        set {
            this.quotedataField = value;
        }
    }
    
        /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public MatrixElement[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }
}
}
