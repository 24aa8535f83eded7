namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CDSFinderElement : IFinderElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string issuernameField;
        
        private string maturityField;
        
        private string debtRankingField;
        
        private string issuerTypeField;
        
        private string restructuringRuleField;
        
        private string currencyField;
        
        private string sourceField;
        
        private string standardField;
        
        private string sectorField;
        
        private string ratingField;
        
        private System.Nullable<decimal> volatilityField;
        
        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> priceField;
        
        private string volumeTradeField;
        
        private System.Nullable<decimal> changeNetField;
        
        private System.Nullable<decimal> changePercentField;

        public string Instrument
        {
            get
            {
                if (quotedata != null)
                {
                    return quotedata.vwdcode;
                }
                else return "";
            }
        }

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
        public string issuername {
            get {
                return this.issuernameField;
            }
            set {
                this.issuernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string maturity {
            get {
                return this.maturityField;
            }
            set {
                this.maturityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string debtRanking {
            get {
                return this.debtRankingField;
            }
            set {
                this.debtRankingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerType {
            get {
                return this.issuerTypeField;
            }
            set {
                this.issuerTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string restructuringRule {
            get {
                return this.restructuringRuleField;
            }
            set {
                this.restructuringRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string standard {
            get {
                return this.standardField;
            }
            set {
                this.standardField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sector {
            get {
                return this.sectorField;
            }
            set {
                this.sectorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string rating {
            get {
                return this.ratingField;
            }
            set {
                this.ratingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility {
            get {
                return this.volatilityField;
            }
            set {
                this.volatilityField = value;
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
    }
}
