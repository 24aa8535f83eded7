namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using MarketManager.Data.Common;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BidAskTradeTimeseriesElement : TimeseriesElement {
        
        private System.Nullable<decimal> priceField;
        
        private System.Nullable<long> volumeField;
        
        private string supplementField;
        
        private string tradeIdentifierField;
        
        private TickType typeField;
        
        private System.Nullable<decimal> bidPriceField;
        
        private System.Nullable<long> bidVolumeField;
        
        private System.Nullable<decimal> askPriceField;
        
        private System.Nullable<long> askVolumeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string supplement {
            get {
                return this.supplementField;
            }
            set {
                this.supplementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tradeIdentifier {
            get {
                return this.tradeIdentifierField;
            }
            set {
                this.tradeIdentifierField = value;
            }
        }
        
        public TickType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bidPrice {
            get {
                return this.bidPriceField;
            }
            set {
                this.bidPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> bidVolume {
            get {
                return this.bidVolumeField;
            }
            set {
                this.bidVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> askPrice {
            get {
                return this.askPriceField;
            }
            set {
                this.askPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> askVolume {
            get {
                return this.askVolumeField;
            }
            set {
                this.askVolumeField = value;
            }
        }
    }
}
