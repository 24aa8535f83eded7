// Written from its callers: the data class of the Reuters SOAP service's answer (the generated proxy file is lost).
namespace MarketManager.Data.ReutersDataService {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.marketdata.example/")]
    public partial class RQF {
        /// <remarks/>
        public string F { get; set; }

        /// <remarks/>
        public string V { get; set; }
    }
}
