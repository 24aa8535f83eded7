namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MSC_PageSearch : BlockListType {
    
    private PageSummary[] pagesummaryField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("pagesummary")]
    public PageSummary[] pagesummary {
        get {
            return this.pagesummaryField;
        }
        set {
            this.pagesummaryField = value;
        }
    }
}
}
