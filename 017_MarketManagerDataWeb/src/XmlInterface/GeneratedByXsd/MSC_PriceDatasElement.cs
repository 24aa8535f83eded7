namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_PriceDatasElement {
        
        private QuoteData quotedataField;
        
        private PriceDataType pricedatatypeField;
        
        private object itemField;
        
        /// <remarks/>
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }
        
        /// <remarks/>
        public PriceDataType pricedatatype {
            get {
                return this.pricedatatypeField;
            }
            set {
                this.pricedatatypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("contractpricedata", typeof(ContractPriceData))]
        [System.Xml.Serialization.XmlElementAttribute("fundpricedata", typeof(FundPriceData))]
        [System.Xml.Serialization.XmlElementAttribute("pricedata", typeof(PriceData))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
}
