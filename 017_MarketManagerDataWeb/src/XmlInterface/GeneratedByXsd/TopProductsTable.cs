namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class TopProductsTable : BlockListType {
    
    private string[] columnField;
    
    private TopProductsRow[] rowField;
    
    private MSC_ListDetailElement[] underlyingField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("column")]
    public string[] column {
        get {
            return this.columnField;
        }
        set {
            this.columnField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("row")]
    public TopProductsRow[] row {
        get {
            return this.rowField;
        }
        set {
            this.rowField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("underlying")]
    public MSC_ListDetailElement[] underlying {
        get {
            return this.underlyingField;
        }
        set {
            this.underlyingField = value;
        }
    }
}
}
