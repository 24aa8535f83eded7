namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Answer block RSC_Analysis of the XML interface: one research analysis (its date, header,
    /// text and recommendation code), as the search's analysis windows (029) read it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RSC_Analysis : BlockType {

        public System.DateTime date { get; set; }

        public string header { get; set; }

        public string text { get; set; }

        public string recommendation { get; set; }
    }
}
