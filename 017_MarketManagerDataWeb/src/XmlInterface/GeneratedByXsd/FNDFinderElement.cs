namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FNDFinderElement : IFinderElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private PriceDataType pricedatatypeField;
        
        private string nameField;
        
        private string issuernameField;
        
        private string fundtypeField;
        
        private string fundsubtypeField;

        private string investmentFocusField;

        private System.Nullable<bool> etfField;
        
        private string countryField;
        
        private string regionField;
        
        private string fundtypeBviCoarseField;
        
        private string distributionStrategyField;
        
        private System.Nullable<decimal> fundVolumeField;
        
        private System.Nullable<System.DateTime> issueDateField;
        
        private string ratingFeriField;

        private string ratingMorningstarField;
        
        private string riskclassAttraxField;
        
        private System.Nullable<decimal> issueSurchargeField;
        
        private System.Nullable<decimal> managementFeeField;
        
        private System.Nullable<decimal> accountFeeField;
        
        private System.Nullable<decimal> terField;
        
        private System.Nullable<decimal> ongoingChargeField;
        
        private System.Nullable<System.DateTime> ongoingChargeDateField;
        
        private System.Nullable<decimal> changeNetField;
        
        private System.Nullable<decimal> changePercentField;
        
        private System.Nullable<decimal> bviperformanceCurrentYearField;
        
        private System.Nullable<decimal> bviperformance1dField;
        
        private System.Nullable<decimal> bviperformance1wField;
        
        private System.Nullable<decimal> bviperformance1mField;
        
        private System.Nullable<decimal> bviperformance3mField;
        
        private System.Nullable<decimal> bviperformance6mField;
        
        private System.Nullable<decimal> bviperformance1yField;
        
        private System.Nullable<decimal> bviperformance3yField;
        
        private System.Nullable<decimal> bviperformance5yField;
        
        private System.Nullable<decimal> bviperformance10yField;
        
        private System.Nullable<decimal> benchmarkOutperformance1yField;
        
        private System.Nullable<decimal> benchmarkOutperformance3yField;
        
        private System.Nullable<decimal> volatility1wField;
        
        private System.Nullable<decimal> volatility1mField;
        
        private System.Nullable<decimal> volatility3mField;
        
        private System.Nullable<decimal> volatility6mField;
        
        private System.Nullable<decimal> volatility1yField;
        
        private System.Nullable<decimal> volatility3yField;
        
        private System.Nullable<decimal> volatility5yField;
        
        private System.Nullable<decimal> volatility10yField;
        
        private System.Nullable<decimal> sharpeRatio1wField;
        
        private System.Nullable<decimal> sharpeRatio1mField;
        
        private System.Nullable<decimal> sharpeRatio3mField;
        
        private System.Nullable<decimal> sharpeRatio6mField;
        
        private System.Nullable<decimal> sharpeRatio1yField;
        
        private System.Nullable<decimal> sharpeRatio3yField;
        
        private System.Nullable<decimal> sharpeRatio5yField;
        
        private System.Nullable<decimal> sharpeRatio10yField;
        
        private System.Nullable<decimal> maximumLoss3yField;
        
        private System.Nullable<System.DateTime> referenceDateField;
        
        private System.Nullable<decimal> referencePriceField;
        
        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> priceField;
        
        private System.Nullable<decimal> issuePriceField;
        
        private System.Nullable<decimal> repurchasingPriceField;
        
        private string marketAdmissionField;
        
        private System.Nullable<decimal> alpha1wField;
        
        private System.Nullable<decimal> alpha1mField;
        
        private System.Nullable<decimal> alpha3mField;
        
        private System.Nullable<decimal> alpha6mField;
        
        private System.Nullable<decimal> alpha1yField;
        
        private System.Nullable<decimal> alpha3yField;
        
        private System.Nullable<decimal> alpha5yField;
        
        private System.Nullable<decimal> alpha10yField;
        
        private string srriValueField;
        
        private System.Nullable<System.DateTime> srriValueDateField;
        
        private string diamondRatingField;
        
        private System.Nullable<System.DateTime> diamondRatingDateField;
        
        private string fidaRatingField;

        private string fwwRiskclassField;

        private string wmInvestmentAssetPoolClassField;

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
        
        public PriceDataType pricedatatype {
            get {
                return this.pricedatatypeField;
            }
            set {
                this.pricedatatypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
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
        public string fundtype {
            get {
                return this.fundtypeField;
            }
            set {
                this.fundtypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fundsubtype {
            get {
                return this.fundsubtypeField;
            }
            set {
                this.fundsubtypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string investmentFocus {
            get {
                return this.investmentFocusField;
            }
            set {
                this.investmentFocusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<bool> etf {
            get {
                return this.etfField;
            }
            set {
                this.etfField = value;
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
        public string region {
            get {
                return this.regionField;
            }
            set {
                this.regionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fundtypeBviCoarse {
            get {
                return this.fundtypeBviCoarseField;
            }
            set {
                this.fundtypeBviCoarseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string distributionStrategy {
            get {
                return this.distributionStrategyField;
            }
            set {
                this.distributionStrategyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> fundVolume {
            get {
                return this.fundVolumeField;
            }
            set {
                this.fundVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> issueDate {
            get {
                return this.issueDateField;
            }
            set {
                this.issueDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFeri {
            get {
                return this.ratingFeriField;
            }
            set {
                this.ratingFeriField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string ratingMorningstar {
            get {
                return this.ratingMorningstarField;
            }
            set {
                this.ratingMorningstarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string riskclassAttrax {
            get {
                return this.riskclassAttraxField;
            }
            set {
                this.riskclassAttraxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> issueSurcharge {
            get {
                return this.issueSurchargeField;
            }
            set {
                this.issueSurchargeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> managementFee {
            get {
                return this.managementFeeField;
            }
            set {
                this.managementFeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> accountFee {
            get {
                return this.accountFeeField;
            }
            set {
                this.accountFeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ter {
            get {
                return this.terField;
            }
            set {
                this.terField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ongoingCharge {
            get {
                return this.ongoingChargeField;
            }
            set {
                this.ongoingChargeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ongoingChargeDate {
            get {
                return this.ongoingChargeDateField;
            }
            set {
                this.ongoingChargeDateField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformanceCurrentYear {
            get {
                return this.bviperformanceCurrentYearField;
            }
            set {
                this.bviperformanceCurrentYearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance1d {
            get {
                return this.bviperformance1dField;
            }
            set {
                this.bviperformance1dField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance1w {
            get {
                return this.bviperformance1wField;
            }
            set {
                this.bviperformance1wField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance1m {
            get {
                return this.bviperformance1mField;
            }
            set {
                this.bviperformance1mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance3m {
            get {
                return this.bviperformance3mField;
            }
            set {
                this.bviperformance3mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance6m {
            get {
                return this.bviperformance6mField;
            }
            set {
                this.bviperformance6mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance1y {
            get {
                return this.bviperformance1yField;
            }
            set {
                this.bviperformance1yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance3y {
            get {
                return this.bviperformance3yField;
            }
            set {
                this.bviperformance3yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance5y {
            get {
                return this.bviperformance5yField;
            }
            set {
                this.bviperformance5yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance10y {
            get {
                return this.bviperformance10yField;
            }
            set {
                this.bviperformance10yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformance1y {
            get {
                return this.benchmarkOutperformance1yField;
            }
            set {
                this.benchmarkOutperformance1yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformance3y {
            get {
                return this.benchmarkOutperformance3yField;
            }
            set {
                this.benchmarkOutperformance3yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility1w {
            get {
                return this.volatility1wField;
            }
            set {
                this.volatility1wField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility1m {
            get {
                return this.volatility1mField;
            }
            set {
                this.volatility1mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility3m {
            get {
                return this.volatility3mField;
            }
            set {
                this.volatility3mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility6m {
            get {
                return this.volatility6mField;
            }
            set {
                this.volatility6mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility1y {
            get {
                return this.volatility1yField;
            }
            set {
                this.volatility1yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility3y {
            get {
                return this.volatility3yField;
            }
            set {
                this.volatility3yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility5y {
            get {
                return this.volatility5yField;
            }
            set {
                this.volatility5yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility10y {
            get {
                return this.volatility10yField;
            }
            set {
                this.volatility10yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio1w {
            get {
                return this.sharpeRatio1wField;
            }
            set {
                this.sharpeRatio1wField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio1m {
            get {
                return this.sharpeRatio1mField;
            }
            set {
                this.sharpeRatio1mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio3m {
            get {
                return this.sharpeRatio3mField;
            }
            set {
                this.sharpeRatio3mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio6m {
            get {
                return this.sharpeRatio6mField;
            }
            set {
                this.sharpeRatio6mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio1y {
            get {
                return this.sharpeRatio1yField;
            }
            set {
                this.sharpeRatio1yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio3y {
            get {
                return this.sharpeRatio3yField;
            }
            set {
                this.sharpeRatio3yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio5y {
            get {
                return this.sharpeRatio5yField;
            }
            set {
                this.sharpeRatio5yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharpeRatio10y {
            get {
                return this.sharpeRatio10yField;
            }
            set {
                this.sharpeRatio10yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> maximumLoss3y {
            get {
                return this.maximumLoss3yField;
            }
            set {
                this.maximumLoss3yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> referenceDate {
            get {
                return this.referenceDateField;
            }
            set {
                this.referenceDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> referencePrice {
            get {
                return this.referencePriceField;
            }
            set {
                this.referencePriceField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> issuePrice {
            get {
                return this.issuePriceField;
            }
            set {
                this.issuePriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> repurchasingPrice {
            get {
                return this.repurchasingPriceField;
            }
            set {
                this.repurchasingPriceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string marketAdmission {
            get {
                return this.marketAdmissionField;
            }
            set {
                this.marketAdmissionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha1w {
            get {
                return this.alpha1wField;
            }
            set {
                this.alpha1wField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha1m {
            get {
                return this.alpha1mField;
            }
            set {
                this.alpha1mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha3m {
            get {
                return this.alpha3mField;
            }
            set {
                this.alpha3mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha6m {
            get {
                return this.alpha6mField;
            }
            set {
                this.alpha6mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha1y {
            get {
                return this.alpha1yField;
            }
            set {
                this.alpha1yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha3y {
            get {
                return this.alpha3yField;
            }
            set {
                this.alpha3yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha5y {
            get {
                return this.alpha5yField;
            }
            set {
                this.alpha5yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha10y {
            get {
                return this.alpha10yField;
            }
            set {
                this.alpha10yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string srriValue {
            get {
                return this.srriValueField;
            }
            set {
                this.srriValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> srriValueDate {
            get {
                return this.srriValueDateField;
            }
            set {
                this.srriValueDateField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string diamondRating {
            get {
                return this.diamondRatingField;
            }
            set {
                this.diamondRatingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> diamondRatingDate {
            get {
                return this.diamondRatingDateField;
            }
            set {
                this.diamondRatingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fidaRating {
            get {
                return this.fidaRatingField;
            }
            set {
                this.fidaRatingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string fwwRiskclass {
            get {
                return this.fwwRiskclassField;
            }
            set {
                this.fwwRiskclassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string wmInvestmentAssetPoolClass {
            get {
                return this.wmInvestmentAssetPoolClassField;
            }
            set {
                this.wmInvestmentAssetPoolClassField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Instrument
        {
            get
            {
                if (quotedata != null)
                {
                    return quotedata.vwdcode;
                }
                else
                    return "";
            }
        }
    }
}
