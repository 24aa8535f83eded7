// Written from its callers: the data class of the Reuters SOAP service's answer (the generated proxy file is lost).
namespace MarketManager.Data.ReutersDataService {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.marketdata.example/")]
    public partial class ReutersResponse {
        /// <remarks/>
        public string Request { get; set; }

        /// <remarks/>
        public ReutersError ReutersError { get; set; }

        /// <remarks/>
        public ReutersPage[] Pages { get; set; }

        /// <remarks/>
        public ReutersQuote[] Quotes { get; set; }

        /// <remarks/>
        public ReutersChain[] ChainList { get; set; }

        /// <remarks/>
        public string[] UnknownRics { get; set; }

        /// <remarks/>
        public string[] ErrorRics { get; set; }
    }
}
