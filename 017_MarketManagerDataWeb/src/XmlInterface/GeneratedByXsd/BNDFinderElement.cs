namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BNDFinderElement : IFinderElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> priceField;
        
        private System.Nullable<decimal> changeNetField;
        
        private System.Nullable<decimal> changePercentField;
        
        private string totalVolumeField;
        
        private System.Nullable<decimal> bidField;
        
        private System.Nullable<decimal> askField;
        
        private string bondTypeField;
        
        private string bondRankField;
        
        private string issuernameField;
        
        private string leiField;
        
        private string issuerCategoryField;
        
        private string sectorField;
        
        private System.Nullable<System.DateTime> issueDateField;
        
        private System.Nullable<System.DateTime> expirationDateField;

        private System.Nullable<decimal> couponField;
        
        private string couponTypeField;
        
        private string countryField;
        
        private string currencyField;
        
        private string issueCurrencyField;

        private string ratingMoodysField;

        private System.Nullable<decimal> yieldRelativePerYearField;
        
        private System.Nullable<decimal> basePointValueField;

        private System.Nullable<decimal> durationField;
        
        private System.Nullable<decimal> modifiedDurationField;
        
        private System.Nullable<decimal> convexityField;
        
        private System.Nullable<decimal> brokenPeriodInterestField;
        
        private System.Nullable<decimal> interestRateElasticityField;
        
        private System.Nullable<decimal> volatility3mField;
        
        private System.Nullable<decimal> volatility6mField;
        
        private System.Nullable<decimal> volatility1yField;
        
        private System.Nullable<decimal> volatility3yField;
        
        private System.Nullable<decimal> performance1wField;
        
        private System.Nullable<decimal> performance1mField;
        
        private System.Nullable<decimal> performance3mField;
        
        private System.Nullable<decimal> performance6mField;
        
        private System.Nullable<decimal> performance1yField;
        
        private System.Nullable<decimal> performance3yField;
        
        private System.Nullable<decimal> performance5yField;
        
        private System.Nullable<decimal> performance10yField;
        
        private System.Nullable<decimal> performanceCurrentYearField;
        
        private System.Nullable<decimal> averageVolume1wField;
        
        private System.Nullable<decimal> turnoverDayField;

        private string ratingFitchShortTermField;
        
        private System.Nullable<System.DateTime> ratingFitchShortTermDateField;
        
        private string ratingFitchShortTermActionField;
        
        private string ratingFitchLongTermField;
        
        private System.Nullable<System.DateTime> ratingFitchLongTermDateField;
        
        private string ratingFitchLongTermActionField;
        
        private string ratingMoodysLongTermField;
        
        private System.Nullable<System.DateTime> ratingMoodysLongTermDateField;
        
        private string ratingMoodysLongTermActionField;

        private string ratingMoodysLongTermSourceField;

        private string ratingMoodysShortTermField;
        
        private System.Nullable<System.DateTime> ratingMoodysShortTermDateField;
        
        private string ratingMoodysShortTermActionField;

        private string ratingMoodysShortTermSourceField;

        private string ratingSnPLocalShortTermField;
        
        private System.Nullable<System.DateTime> ratingSnPLocalShortTermDateField;
        
        private string ratingSnPLocalLongTermField;
        
        private System.Nullable<System.DateTime> ratingSnPLocalLongTermDateField;
        
        private string ratingSnPShortTermField;
        
        private System.Nullable<System.DateTime> ratingSnPShortTermDateField;
        
        private string ratingSnPShortTermActionField;
        
        private string ratingSnPLongTermField;
        
        private System.Nullable<System.DateTime> ratingSnPLongTermDateField;
        
        private string ratingSnPLongTermActionField;
        
        private string ratingSnPLongTermRegulatoryIdField;
        
        private string ratingSnPLongTermQualifierField;

        private System.Nullable<decimal> smallestTransferableUnitField;

        private System.Nullable<bool> isSpecialDismissalField;

        /// <remarks/>
        public InstrumentData instrumentdata
        {
            get
            {
                return this.instrumentdataField;
            }
            set
            {
                this.instrumentdataField = value;
            }
        }
        
        /// <remarks/>
        public QuoteData quotedata
        {
            get
            {
                return this.quotedataField;
            }
            set
            {
                this.quotedataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> price
        {
            get
            {
                return this.priceField;
            }
            set
            {
                this.priceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> changeNet
        {
            get
            {
                return this.changeNetField;
            }
            set
            {
                this.changeNetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> changePercent
        {
            get
            {
                return this.changePercentField;
            }
            set
            {
                this.changePercentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string totalVolume
        {
            get
            {
                return this.totalVolumeField;
            }
            set
            {
                this.totalVolumeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> bid
        {
            get
            {
                return this.bidField;
            }
            set
            {
                this.bidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> ask
        {
            get
            {
                return this.askField;
            }
            set
            {
                this.askField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string bondType
        {
            get
            {
                return this.bondTypeField;
            }
            set
            {
                this.bondTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string bondRank
        {
            get
            {
                return this.bondRankField;
            }
            set
            {
                this.bondRankField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string issuername
        {
            get
            {
                return this.issuernameField;
            }
            set
            {
                this.issuernameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string lei
        {
            get
            {
                return this.leiField;
            }
            set
            {
                this.leiField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string issuerCategory
        {
            get
            {
                return this.issuerCategoryField;
            }
            set
            {
                this.issuerCategoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string sector
        {
            get
            {
                return this.sectorField;
            }
            set
            {
                this.sectorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> issueDate
        {
            get
            {
                return this.issueDateField;
            }
            set
            {
                this.issueDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> expirationDate
        {
            get
            {
                return this.expirationDateField;
            }
            set
            {
                this.expirationDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> coupon
        {
            get
            {
                return this.couponField;
            }
            set
            {
                this.couponField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string couponType
        {
            get
            {
                return this.couponTypeField;
            }
            set
            {
                this.couponTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string currency
        {
            get
            {
                return this.currencyField;
            }
            set
            {
                this.currencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string issueCurrency
        {
            get
            {
                return this.issueCurrencyField;
            }
            set
            {
                this.issueCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodys
        {
            get
            {
                return this.ratingMoodysField;
            }
            set
            {
                this.ratingMoodysField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> yieldRelativePerYear
        {
            get
            {
                return this.yieldRelativePerYearField;
            }
            set
            {
                this.yieldRelativePerYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> basePointValue
        {
            get
            {
                return this.basePointValueField;
            }
            set
            {
                this.basePointValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> duration
        {
            get
            {
                return this.durationField;
            }
            set
            {
                this.durationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> modifiedDuration
        {
            get
            {
                return this.modifiedDurationField;
            }
            set
            {
                this.modifiedDurationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> convexity
        {
            get
            {
                return this.convexityField;
            }
            set
            {
                this.convexityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> brokenPeriodInterest
        {
            get
            {
                return this.brokenPeriodInterestField;
            }
            set
            {
                this.brokenPeriodInterestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> interestRateElasticity
        {
            get
            {
                return this.interestRateElasticityField;
            }
            set
            {
                this.interestRateElasticityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> volatility3m
        {
            get
            {
                return this.volatility3mField;
            }
            set
            {
                this.volatility3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> volatility6m
        {
            get
            {
                return this.volatility6mField;
            }
            set
            {
                this.volatility6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> volatility1y
        {
            get
            {
                return this.volatility1yField;
            }
            set
            {
                this.volatility1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> volatility3y
        {
            get
            {
                return this.volatility3yField;
            }
            set
            {
                this.volatility3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance1w
        {
            get
            {
                return this.performance1wField;
            }
            set
            {
                this.performance1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance1m
        {
            get
            {
                return this.performance1mField;
            }
            set
            {
                this.performance1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance3m
        {
            get
            {
                return this.performance3mField;
            }
            set
            {
                this.performance3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance6m
        {
            get
            {
                return this.performance6mField;
            }
            set
            {
                this.performance6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance1y
        {
            get
            {
                return this.performance1yField;
            }
            set
            {
                this.performance1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance3y
        {
            get
            {
                return this.performance3yField;
            }
            set
            {
                this.performance3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance5y
        {
            get
            {
                return this.performance5yField;
            }
            set
            {
                this.performance5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performance10y
        {
            get
            {
                return this.performance10yField;
            }
            set
            {
                this.performance10yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> performanceCurrentYear
        {
            get
            {
                return this.performanceCurrentYearField;
            }
            set
            {
                this.performanceCurrentYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> averageVolume1w
        {
            get
            {
                return this.averageVolume1wField;
            }
            set
            {
                this.averageVolume1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> turnoverDay
        {
            get
            {
                return this.turnoverDayField;
            }
            set
            {
                this.turnoverDayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchShortTerm
        {
            get
            {
                return this.ratingFitchShortTermField;
            }
            set
            {
                this.ratingFitchShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingFitchShortTermDate
        {
            get
            {
                return this.ratingFitchShortTermDateField;
            }
            set
            {
                this.ratingFitchShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchShortTermAction
        {
            get
            {
                return this.ratingFitchShortTermActionField;
            }
            set
            {
                this.ratingFitchShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchLongTerm
        {
            get
            {
                return this.ratingFitchLongTermField;
            }
            set
            {
                this.ratingFitchLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingFitchLongTermDate
        {
            get
            {
                return this.ratingFitchLongTermDateField;
            }
            set
            {
                this.ratingFitchLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchLongTermAction
        {
            get
            {
                return this.ratingFitchLongTermActionField;
            }
            set
            {
                this.ratingFitchLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysLongTerm
        {
            get
            {
                return this.ratingMoodysLongTermField;
            }
            set
            {
                this.ratingMoodysLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingMoodysLongTermDate
        {
            get
            {
                return this.ratingMoodysLongTermDateField;
            }
            set
            {
                this.ratingMoodysLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysLongTermAction
        {
            get
            {
                return this.ratingMoodysLongTermActionField;
            }
            set
            {
                this.ratingMoodysLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysLongTermSource
        {
            get
            {
                return this.ratingMoodysLongTermSourceField;
            }
            set
            {
                this.ratingMoodysLongTermSourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysShortTerm
        {
            get
            {
                return this.ratingMoodysShortTermField;
            }
            set
            {
                this.ratingMoodysShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingMoodysShortTermDate
        {
            get
            {
                return this.ratingMoodysShortTermDateField;
            }
            set
            {
                this.ratingMoodysShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysShortTermAction
        {
            get
            {
                return this.ratingMoodysShortTermActionField;
            }
            set
            {
                this.ratingMoodysShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysShortTermSource
        {
            get
            {
                return this.ratingMoodysShortTermSourceField;
            }
            set
            {
                this.ratingMoodysShortTermSourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLocalShortTerm
        {
            get
            {
                return this.ratingSnPLocalShortTermField;
            }
            set
            {
                this.ratingSnPLocalShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingSnPLocalShortTermDate
        {
            get
            {
                return this.ratingSnPLocalShortTermDateField;
            }
            set
            {
                this.ratingSnPLocalShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLocalLongTerm
        {
            get
            {
                return this.ratingSnPLocalLongTermField;
            }
            set
            {
                this.ratingSnPLocalLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingSnPLocalLongTermDate
        {
            get
            {
                return this.ratingSnPLocalLongTermDateField;
            }
            set
            {
                this.ratingSnPLocalLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPShortTerm
        {
            get
            {
                return this.ratingSnPShortTermField;
            }
            set
            {
                this.ratingSnPShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingSnPShortTermDate
        {
            get
            {
                return this.ratingSnPShortTermDateField;
            }
            set
            {
                this.ratingSnPShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPShortTermAction
        {
            get
            {
                return this.ratingSnPShortTermActionField;
            }
            set
            {
                this.ratingSnPShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLongTerm
        {
            get
            {
                return this.ratingSnPLongTermField;
            }
            set
            {
                this.ratingSnPLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingSnPLongTermDate
        {
            get
            {
                return this.ratingSnPLongTermDateField;
            }
            set
            {
                this.ratingSnPLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLongTermAction
        {
            get
            {
                return this.ratingSnPLongTermActionField;
            }
            set
            {
                this.ratingSnPLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLongTermRegulatoryId
        {
            get
            {
                return this.ratingSnPLongTermRegulatoryIdField;
            }
            set
            {
                this.ratingSnPLongTermRegulatoryIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLongTermQualifier
        {
            get
            {
                return this.ratingSnPLongTermQualifierField;
            }
            set
            {
                this.ratingSnPLongTermQualifierField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> smallestTransferableUnit
        {
            get
            {
                return this.smallestTransferableUnitField;
            }
            set
            {
                this.smallestTransferableUnitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<bool> isSpecialDismissal
        {
            get
            {
                return this.isSpecialDismissalField;
            }
            set
            {
                this.isSpecialDismissalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Instrument { get
            {
                if (quotedata != null)
                {
                    return this.quotedata.vwdcode;
                }
                else return "";
            }
        }
    }
}
