// Written from its callers: the data class of the Reuters SOAP service's answer (the generated proxy file is lost).
namespace MarketManager.Data.ReutersDataService {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.marketdata.example/")]
    public partial class RCF {
        /// <remarks/>
        public string RIC { get; set; }
    }
}
