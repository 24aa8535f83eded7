namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Element EdEvent of an XML interface answer.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EdEvent {
        public string code { get; set; }
        
        public string name { get; set; }
        
        public string country { get; set; }
        
        public string frequency { get; set; }
        
        public string definition { get; set; }
        
        public string description { get; set; }
        
    }
}
