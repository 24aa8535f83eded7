namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Answer block STK_GalsatoItCompanyRawdata: raw company data of an instrument.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class STK_GalsatoItCompanyRawdata : InstrumentBasedRawdata {
        public string orgPdfRequest { get; set; }
        
        public string pdfRequest { get; set; }
        
        public string sector { get; set; }
        
        public string market { get; set; }
        
    }
}
