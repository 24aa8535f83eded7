namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FundPriceData {
        
        private string priceQualityField;
        
        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> repurchasingpriceField;
        
        private System.Nullable<System.DateTime> previousDateField;
        
        private System.Nullable<decimal> previousRepurchasingpriceField;
        
        private System.Nullable<decimal> issuepriceField;
        
        private System.Nullable<decimal> changeNetField;
        
        private System.Nullable<decimal> changePercentField;
        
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
        public System.Nullable<decimal> repurchasingprice {
            get {
                return this.repurchasingpriceField;
            }
            set {
                this.repurchasingpriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> previousDate {
            get {
                return this.previousDateField;
            }
            set {
                this.previousDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> previousRepurchasingprice {
            get {
                return this.previousRepurchasingpriceField;
            }
            set {
                this.previousRepurchasingpriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> issueprice {
            get {
                return this.issuepriceField;
            }
            set {
                this.issuepriceField = value;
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
