namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Element EdReleaseDetail of an XML interface answer.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EdReleaseDetail {
        public string releaseId { get; set; }
        
        public string highlights { get; set; }
        
        public string consensusNotes { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("assessment")]
        public EdAssessment[] assessment { get; set; }
        
        public EdChart chart1 { get; set; }
        
        public EdChart chart2 { get; set; }
        
    }
}
