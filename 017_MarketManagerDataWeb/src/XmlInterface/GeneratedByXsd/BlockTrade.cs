namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Element BlockTrade of an XML interface answer.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BlockTrade {
        public string vwdcode { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> blockTradeDate { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<double> blockTradePrice { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> blockTradeVolume { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> blockTradeVolumeDay { get; set; }
        
    }
}
