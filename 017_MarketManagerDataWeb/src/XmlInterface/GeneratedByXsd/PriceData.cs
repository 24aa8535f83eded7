namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ContractPriceData))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PriceData {
        
        private string priceQualityField;
        
        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> priceField;
        
        private System.Nullable<long> volumePriceField;
        
        private System.Nullable<long> volumeField;
        
        private System.Nullable<long> volumeDayField;
        
        private System.Nullable<decimal> turnoverDayField;
        
        private System.Nullable<long> numberOfTradesField;
        
        private string supplementField;
        
        private System.Nullable<System.DateTime> bidAskDateField;
        
        private System.Nullable<decimal> bidField;
        
        private System.Nullable<decimal> askField;
        
        private System.Nullable<long> bidVolumeField;
        
        private System.Nullable<long> askVolumeField;
        
        private System.Nullable<decimal> changeNetField;
        
        private System.Nullable<decimal> changePercentField;
        
        private System.Nullable<decimal> spreadNetField;
        
        private System.Nullable<decimal> spreadPercentField;
        
        private System.Nullable<decimal> openField;
        
        private System.Nullable<decimal> closeField;
        
        private System.Nullable<decimal> previousCloseField;
        
        private System.Nullable<System.DateTime> previousCloseDateField;
        
        private System.Nullable<long> previousVolumeDayField;
        
        private string previousCloseSupplementField;
        
        private System.Nullable<decimal> highDayField;
        
        private System.Nullable<decimal> lowDayField;
        
        private System.Nullable<decimal> highYearField;
        
        private System.Nullable<decimal> lowYearField;
        
        private System.Nullable<decimal> high1yField;
        
        private System.Nullable<System.DateTime> high1yDateField;
        
        private System.Nullable<decimal> low1yField;
        
        private System.Nullable<System.DateTime> low1yDateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string priceQuality {
            get {
                return this.priceQualityField;
            }
            set {
                this.priceQualityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> volumePrice {
            get {
                return this.volumePriceField;
            }
            set {
                this.volumePriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> volumeDay {
            get {
                return this.volumeDayField;
            }
            set {
                this.volumeDayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> turnoverDay {
            get {
                return this.turnoverDayField;
            }
            set {
                this.turnoverDayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> numberOfTrades {
            get {
                return this.numberOfTradesField;
            }
            set {
                this.numberOfTradesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string supplement {
            get {
                return this.supplementField;
            }
            set {
                this.supplementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> bidAskDate {
            get {
                return this.bidAskDateField;
            }
            set {
                this.bidAskDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bid {
            get {
                return this.bidField;
            }
            set {
                this.bidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ask {
            get {
                return this.askField;
            }
            set {
                this.askField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> bidVolume {
            get {
                return this.bidVolumeField;
            }
            set {
                this.bidVolumeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> askVolume {
            get {
                return this.askVolumeField;
            }
            set {
                this.askVolumeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changeNet {
            get {
                return this.changeNetField;
            }
            set {
                this.changeNetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changePercent {
            get {
                return this.changePercentField;
            }
            set {
                this.changePercentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> spreadNet {
            get {
                return this.spreadNetField;
            }
            set {
                this.spreadNetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> spreadPercent {
            get {
                return this.spreadPercentField;
            }
            set {
                this.spreadPercentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> open {
            get {
                return this.openField;
            }
            set {
                this.openField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> close {
            get {
                return this.closeField;
            }
            set {
                this.closeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> previousClose {
            get {
                return this.previousCloseField;
            }
            set {
                this.previousCloseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> previousCloseDate {
            get {
                return this.previousCloseDateField;
            }
            set {
                this.previousCloseDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> previousVolumeDay {
            get {
                return this.previousVolumeDayField;
            }
            set {
                this.previousVolumeDayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string previousCloseSupplement {
            get {
                return this.previousCloseSupplementField;
            }
            set {
                this.previousCloseSupplementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> highDay {
            get {
                return this.highDayField;
            }
            set {
                this.highDayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> lowDay {
            get {
                return this.lowDayField;
            }
            set {
                this.lowDayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> highYear {
            get {
                return this.highYearField;
            }
            set {
                this.highYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> lowYear {
            get {
                return this.lowYearField;
            }
            set {
                this.lowYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> high1y {
            get {
                return this.high1yField;
            }
            set {
                this.high1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> high1yDate {
            get {
                return this.high1yDateField;
            }
            set {
                this.high1yDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> low1y {
            get {
                return this.low1yField;
            }
            set {
                this.low1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> low1yDate {
            get {
                return this.low1yDateField;
            }
            set {
                this.low1yDateField = value;
            }
        }
    }
}
