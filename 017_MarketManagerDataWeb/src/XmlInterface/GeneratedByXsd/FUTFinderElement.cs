namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FUTFinderElement : IFinderElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;

        private string underlyingIsinField;
        
        private string underlyingNameField;

        private System.Nullable<System.DateTime> expirationDateField;

        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> priceField;
        
        private string volumeTradeField;
        
        private System.Nullable<decimal> changeNetField;            
        
        private System.Nullable<decimal> changePercentField;            
        
        private string volumeField;
        
        private System.Nullable<decimal> bidField;
        
        private System.Nullable<decimal> askField;
        
        private System.Nullable<decimal> spreadField;
        
        private System.Nullable<decimal> spreadPercentField;
        
        private System.Nullable<decimal> previousCloseField;
        
        private System.Nullable<System.DateTime> previousCloseDateField;

        private System.Nullable<decimal> previousSettlementField;

        private System.Nullable<decimal> tickSizeField;
        
        private System.Nullable<decimal> tickValueField;
        
        private string tickCurrencyField;
        
        private System.Nullable<decimal> contractValueField;
        
        private System.Nullable<decimal> contractValueCalculatedField;
        
        private string contractCurrencyField;
        
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingIsin {
            get {
                return this.underlyingIsinField;
            }
            set {
                this.underlyingIsinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingName {
            get {
                return this.underlyingNameField;
            }
            set {
                this.underlyingNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> expirationDate {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string volumeTrade {
            get {
                return this.volumeTradeField;
            }
            set {
                this.volumeTradeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changeNet {
            get {
                return this.changeNetField;
            }
            set {
                this.changeNetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changePercent {
            get {
                return this.changePercentField;
            }
            set {
                this.changePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bid {
            get {
                return this.bidField;
            }
            set {
                this.bidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ask {
            get {
                return this.askField;
            }
            set {
                this.askField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> spread {
            get {
                return this.spreadField;
            }
            set {
                this.spreadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> spreadPercent {
            get {
                return this.spreadPercentField;
            }
            set {
                this.spreadPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> previousClose {
            get {
                return this.previousCloseField;
            }
            set {
                this.previousCloseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> previousCloseDate {
            get {
                return this.previousCloseDateField;
            }
            set {
                this.previousCloseDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> previousSettlement {
            get {
                return this.previousSettlementField;
            }
            set {
                this.previousSettlementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> tickSize {
            get {
                return this.tickSizeField;
            }
            set {
                this.tickSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> tickValue {
            get {
                return this.tickValueField;
            }
            set {
                this.tickValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tickCurrency {
            get {
                return this.tickCurrencyField;
            }
            set {
                this.tickCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> contractValue {
            get {
                return this.contractValueField;
            }
            set {
                this.contractValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> contractValueCalculated {
            get {
                return this.contractValueCalculatedField;
            }
            set {
                this.contractValueCalculatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string contractCurrency {
            get {
                return this.contractCurrencyField;
            }
            set {
                this.contractCurrencyField = value;
            }
        }

        public string Instrument
        {
            get
            {
                if(quotedata!=null)
                {
                    return quotedata.vwdcode;
                }
                else
                    return "";
            }
        }
    }
}
