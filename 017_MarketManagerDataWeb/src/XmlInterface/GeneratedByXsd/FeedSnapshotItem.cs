namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Element FeedSnapshotItem of an XML interface answer: one instrument of a feed snapshot, its
    /// fields in a rawprice element.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FeedSnapshotItem {
        
        private object itemField;
        
        private string vwdcodeField;
        
        private PriceDataType pricedatatypeField;
        
        [System.Xml.Serialization.XmlElementAttribute("rawprice", typeof(RawPriceData))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vwdcode {
            get {
                return this.vwdcodeField;
            }
            set {
                this.vwdcodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PriceDataType pricedatatype {
            get {
                return this.pricedatatypeField;
            }
            set {
                this.pricedatatypeField = value;
            }
        }
    }
}
