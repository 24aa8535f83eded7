using System;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class WNT_StaticData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string typenameField;
        
        private string countryField;
        
        private string tickersymbolField;
        
        private System.Nullable<System.DateTime> maturityField;
        
        private System.Nullable<decimal> subscriptionratioField;
        
        private string subscriptionratioTextField;
        
        private System.Nullable<decimal> strikeField;
        
        private string currencyStrikeField;
        
        private string warranttypeField;
        
        private string exercisetypeField;
        
        private System.Nullable<System.DateTime> issuedateField;
        
        private System.Nullable<decimal> issuepriceField;
        
        private string issuerField;
        
        private System.Nullable<System.DateTime> firstTradingDateField;
        
        private System.Nullable<System.DateTime> lastTradingDateField;
        
        private string underlyingIsinField;
        
        private string underlyingNameField;
        
        private string underlyingTypeField;
        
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
        public string typename {
            get {
                return this.typenameField;
            }
            set {
                this.typenameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tickersymbol {
            get {
                return this.tickersymbolField;
            }
            set {
                this.tickersymbolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> maturity {
            get {
                return this.maturityField;
            }
            set {
                this.maturityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> subscriptionratio {
            get {
                return this.subscriptionratioField;
            }
            set {
                this.subscriptionratioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string subscriptionratioText {
            get {
                return this.subscriptionratioTextField;
            }
            set {
                this.subscriptionratioTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> strike {
            get {
                return this.strikeField;
            }
            set {
                this.strikeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string currencyStrike {
            get {
                return this.currencyStrikeField;
            }
            set {
                this.currencyStrikeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string warranttype {
            get {
                return this.warranttypeField;
            }
            set {
                this.warranttypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string exercisetype {
            get {
                return this.exercisetypeField;
            }
            set {
                this.exercisetypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> issuedate {
            get {
                return this.issuedateField;
            }
            set {
                this.issuedateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> issueprice {
            get {
                return this.issuepriceField;
            }
            set {
                this.issuepriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuer {
            get {
                return this.issuerField;
            }
            set {
                this.issuerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> firstTradingDate {
            get {
                return this.firstTradingDateField;
            }
            set {
                this.firstTradingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> lastTradingDate {
            get {
                return this.lastTradingDateField;
            }
            set {
                this.lastTradingDateField = value;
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
        public string underlyingType {
            get {
                return this.underlyingTypeField;
            }
            set {
                this.underlyingTypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class WNT_PriceData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private PriceData pricedataField;
        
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
        
        public PriceData pricedata {
            get {
                return this.pricedataField;
            }
            set {
                this.pricedataField = value;
            }
        }
    }
}
