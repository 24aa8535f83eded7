namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class FinderGroupTable : BlockListType {
    
    private string[] columnField;
    
    private FinderGroupTableRow[] rowField;

    private string dataModelField;
    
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
    public FinderGroupTableRow[] row {
        get {
            return this.rowField;
        }
        set {
            this.rowField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string datamodel
    {
        get
        {
            return this.dataModelField;
        }
        set
        {
            this.dataModelField = value;
        }
    }
}
}
