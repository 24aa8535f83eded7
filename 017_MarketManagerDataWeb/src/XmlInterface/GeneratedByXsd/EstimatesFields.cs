namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EstimatesFields {

        private string yearField;

        private System.DateTime fiscalYearEndField;

        private string currencyField;

        private EstimatesField bookValueField;

        private EstimatesField cashflowField;

        private EstimatesField dividendField;

        private EstimatesField dividendYieldField;

        private EstimatesField eBITField;

        private EstimatesField eBITDAField;

        private EstimatesField earningPerShareField;

        private EstimatesField earningPerShareGrowthField;

        private EstimatesField earningPerShareStdDevField;

        private EstimatesField earningPerShareAfterGoodwillField;

        private EstimatesField earningPerShareBeforeGoodwillField;

        private EstimatesField goodwillField;

        private EstimatesField netAssetsPerShareField;

        private EstimatesField netDebtField;

        private EstimatesField netProfitField;

        private EstimatesField postEventConsensusField;

        private EstimatesField preTaxProfitField;

        private EstimatesField priceEarningRatioField;

        private EstimatesField salesField;

        private EstimatesField priceTargetField;

        private EstimatesField longTermGrowthField;

        private System.Nullable<decimal> numberOfSharesField;

        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime fiscalYearEnd {
            get {
                return this.fiscalYearEndField;
            }
            set {
                this.fiscalYearEndField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField bookValue {
            get {
                return this.bookValueField;
            }
            set {
                this.bookValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField cashflow {
            get {
                return this.cashflowField;
            }
            set {
                this.cashflowField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField dividend {
            get {
                return this.dividendField;
            }
            set {
                this.dividendField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField dividendYield {
            get {
                return this.dividendYieldField;
            }
            set {
                this.dividendYieldField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField EBIT {
            get {
                return this.eBITField;
            }
            set {
                this.eBITField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField EBITDA {
            get {
                return this.eBITDAField;
            }
            set {
                this.eBITDAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField earningPerShare {
            get {
                return this.earningPerShareField;
            }
            set {
                this.earningPerShareField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField earningPerShareGrowth {
            get {
                return this.earningPerShareGrowthField;
            }
            set {
                this.earningPerShareGrowthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField earningPerShareStdDev {
            get {
                return this.earningPerShareStdDevField;
            }
            set {
                this.earningPerShareStdDevField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField earningPerShareAfterGoodwill {
            get {
                return this.earningPerShareAfterGoodwillField;
            }
            set {
                this.earningPerShareAfterGoodwillField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField earningPerShareBeforeGoodwill {
            get {
                return this.earningPerShareBeforeGoodwillField;
            }
            set {
                this.earningPerShareBeforeGoodwillField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField goodwill {
            get {
                return this.goodwillField;
            }
            set {
                this.goodwillField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField netAssetsPerShare {
            get {
                return this.netAssetsPerShareField;
            }
            set {
                this.netAssetsPerShareField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField netDebt {
            get {
                return this.netDebtField;
            }
            set {
                this.netDebtField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField netProfit {
            get {
                return this.netProfitField;
            }
            set {
                this.netProfitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField postEventConsensus {
            get {
                return this.postEventConsensusField;
            }
            set {
                this.postEventConsensusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField preTaxProfit {
            get {
                return this.preTaxProfitField;
            }
            set {
                this.preTaxProfitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField priceEarningRatio {
            get {
                return this.priceEarningRatioField;
            }
            set {
                this.priceEarningRatioField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField sales {
            get {
                return this.salesField;
            }
            set {
                this.salesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField priceTarget {
            get {
                return this.priceTargetField;
            }
            set {
                this.priceTargetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public EstimatesField longTermGrowth {
            get {
                return this.longTermGrowthField;
            }
            set {
                this.longTermGrowthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> numberOfShares {
            get {
                return this.numberOfSharesField;
            }
            set {
                this.numberOfSharesField = value;
            }
        }
    }
}
