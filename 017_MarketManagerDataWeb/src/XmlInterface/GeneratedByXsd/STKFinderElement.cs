namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STKFinderElement : IFinderElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> priceField;
        
        private string volumeTradeField;
        
        private System.Nullable<decimal> changeNetField;
        
        private System.Nullable<decimal> changePercentField;
        
        private string volumeField;
        
        private System.Nullable<decimal> bidField;
        
        private System.Nullable<decimal> askField;
        
        private System.Nullable<decimal> marketCapitalizationField;
        
        private System.Nullable<decimal> marketCapitalizationUSDField;
        
        private System.Nullable<decimal> marketCapitalizationEURField;
        
        private string leiField;
        
        private string sectorField;
        
        private string regionField;
        
        private string countryField;
        
        private System.Nullable<decimal> performance1wField;
        
        private System.Nullable<decimal> performance1mField;
        
        private System.Nullable<decimal> performance3mField;
        
        private System.Nullable<decimal> performance6mField;
        
        private System.Nullable<decimal> performance1yField;
        
        private System.Nullable<decimal> performance3yField;
        
        private System.Nullable<decimal> performance5yField;
        
        private System.Nullable<decimal> performance10yField;
        
        private System.Nullable<decimal> performanceCurrentYearField;
        
        private string benchmarkNameField;
        
        private System.Nullable<decimal> performanceToBenchmarkCurrentYearField;
        
        private System.Nullable<decimal> performanceToBenchmark1dField;
        
        private System.Nullable<decimal> performanceToBenchmark1wField;
        
        private System.Nullable<decimal> performanceToBenchmark1mField;
        
        private System.Nullable<decimal> performanceToBenchmark3mField;
        
        private System.Nullable<decimal> performanceToBenchmark6mField;
        
        private System.Nullable<decimal> performanceToBenchmark1yField;
        
        private System.Nullable<decimal> performanceToBenchmark3yField;
        
        private System.Nullable<decimal> performanceToBenchmark5yField;
        
        private System.Nullable<decimal> performanceToBenchmark10yField;
        
        private System.Nullable<decimal> changePercentHigh1yField;
        
        private System.Nullable<decimal> changePercentLow1yField;
        
        private System.Nullable<decimal> changePercentHighAlltimeField;
        
        private System.Nullable<decimal> averageVolume1wField;
        
        private System.Nullable<decimal> averageVolume1mField;
        
        private System.Nullable<decimal> averageVolume3mField;
        
        private System.Nullable<decimal> averageVolume6mField;
        
        private System.Nullable<decimal> averageVolume1yField;
        
        private System.Nullable<decimal> averageVolume3yField;
        
        private System.Nullable<decimal> averageVolume5yField;
        
        private System.Nullable<decimal> averageVolume10yField;
        
        private System.Nullable<decimal> turnoverDayField;
        
        private System.Nullable<decimal> volatilityCurrentYearField;
        
        private System.Nullable<decimal> volatility1wField;
        
        private System.Nullable<decimal> volatility1mField;
        
        private System.Nullable<decimal> volatility3mField;
        
        private System.Nullable<decimal> volatility6mField;
        
        private System.Nullable<decimal> volatility1yField;
        
        private System.Nullable<decimal> volatility3yField;
        
        private System.Nullable<decimal> volatility5yField;
        
        private System.Nullable<decimal> volatility10yField;
        
        private System.Nullable<decimal> beta1mField;
        
        private System.Nullable<decimal> beta1yField;
        
        private System.Nullable<decimal> alpha1mField;
        
        private System.Nullable<decimal> alpha1yField;
        
        private System.Nullable<decimal> correlationCurrentYearField;
        
        private System.Nullable<decimal> correlation1wField;
        
        private System.Nullable<decimal> correlation1mField;
        
        private System.Nullable<decimal> correlation3mField;
        
        private System.Nullable<decimal> correlation6mField;
        
        private System.Nullable<decimal> correlation1yField;
        
        private System.Nullable<decimal> correlation3yField;
        
        private System.Nullable<decimal> correlation5yField;
        
        private System.Nullable<decimal> correlation10yField;
        
        private string fiscalyearField;
        
        private System.Nullable<decimal> priceEarningRatio1yField;
        
        private System.Nullable<decimal> priceSalesRatio1yField;
        
        private System.Nullable<decimal> priceCashflowRatio1yField;
        
        private System.Nullable<decimal> priceBookvalueRatio1yField;
        
        private System.Nullable<decimal> dividendYield1yField;
        
        private System.Nullable<decimal> sales1yField;
        
        private System.Nullable<decimal> profit1yField;
        
        private System.Nullable<decimal> ebit1yField;
        
        private System.Nullable<decimal> ebitda1yField;
        
        private System.Nullable<decimal> priceEarningRatio2yField;
        
        private System.Nullable<decimal> priceSalesRatio2yField;
        
        private System.Nullable<decimal> priceCashflowRatio2yField;
        
        private System.Nullable<decimal> priceBookvalueRatio2yField;
        
        private System.Nullable<decimal> dividendYield2yField;
        
        private System.Nullable<decimal> sales2yField;
        
        private System.Nullable<decimal> profit2yField;
        
        private System.Nullable<decimal> ebit2yField;
        
        private System.Nullable<decimal> ebitda2yField;
        
        private System.Nullable<decimal> recommendationField;
        
        private string screenerInterestField;
        
        private System.Nullable<decimal> dividendField;
        
        private string dividendCurrencyField;
        
        private System.Nullable<decimal> dividendYieldField;
        
        private System.Nullable<decimal> dividend1yField;
        
        private System.Nullable<decimal> dividend2yField;
        
        private string gicsSectorField;
        
        private string gicsIndustryGroupField;
        
        private string gicsIndustryField;
        
        private string gicsSubIndustryField;
        
        private string gicsSectorKeyField;
        
        private string gicsIndustryGroupKeyField;
        
        private string gicsIndustryKeyField;
        
        private string gicsSubIndustryKeyField;
        
        /// <remarks/>
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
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
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string volumeTrade {
            get {
                return this.volumeTradeField;
            }
            set {
                this.volumeTradeField = value;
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
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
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
        public System.Nullable<decimal> marketCapitalization {
            get {
                return this.marketCapitalizationField;
            }
            set {
                this.marketCapitalizationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> marketCapitalizationUSD {
            get {
                return this.marketCapitalizationUSDField;
            }
            set {
                this.marketCapitalizationUSDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> marketCapitalizationEUR {
            get {
                return this.marketCapitalizationEURField;
            }
            set {
                this.marketCapitalizationEURField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lei {
            get {
                return this.leiField;
            }
            set {
                this.leiField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sector {
            get {
                return this.sectorField;
            }
            set {
                this.sectorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string region {
            get {
                return this.regionField;
            }
            set {
                this.regionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance1w {
            get {
                return this.performance1wField;
            }
            set {
                this.performance1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance1m {
            get {
                return this.performance1mField;
            }
            set {
                this.performance1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance3m {
            get {
                return this.performance3mField;
            }
            set {
                this.performance3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance6m {
            get {
                return this.performance6mField;
            }
            set {
                this.performance6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance1y {
            get {
                return this.performance1yField;
            }
            set {
                this.performance1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance3y {
            get {
                return this.performance3yField;
            }
            set {
                this.performance3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance5y {
            get {
                return this.performance5yField;
            }
            set {
                this.performance5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance10y {
            get {
                return this.performance10yField;
            }
            set {
                this.performance10yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceCurrentYear {
            get {
                return this.performanceCurrentYearField;
            }
            set {
                this.performanceCurrentYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string benchmarkName {
            get {
                return this.benchmarkNameField;
            }
            set {
                this.benchmarkNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmarkCurrentYear {
            get {
                return this.performanceToBenchmarkCurrentYearField;
            }
            set {
                this.performanceToBenchmarkCurrentYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark1d {
            get {
                return this.performanceToBenchmark1dField;
            }
            set {
                this.performanceToBenchmark1dField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark1w {
            get {
                return this.performanceToBenchmark1wField;
            }
            set {
                this.performanceToBenchmark1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark1m {
            get {
                return this.performanceToBenchmark1mField;
            }
            set {
                this.performanceToBenchmark1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark3m {
            get {
                return this.performanceToBenchmark3mField;
            }
            set {
                this.performanceToBenchmark3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark6m {
            get {
                return this.performanceToBenchmark6mField;
            }
            set {
                this.performanceToBenchmark6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark1y {
            get {
                return this.performanceToBenchmark1yField;
            }
            set {
                this.performanceToBenchmark1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark3y {
            get {
                return this.performanceToBenchmark3yField;
            }
            set {
                this.performanceToBenchmark3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark5y {
            get {
                return this.performanceToBenchmark5yField;
            }
            set {
                this.performanceToBenchmark5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceToBenchmark10y {
            get {
                return this.performanceToBenchmark10yField;
            }
            set {
                this.performanceToBenchmark10yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changePercentHigh1y {
            get {
                return this.changePercentHigh1yField;
            }
            set {
                this.changePercentHigh1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changePercentLow1y {
            get {
                return this.changePercentLow1yField;
            }
            set {
                this.changePercentLow1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changePercentHighAlltime {
            get {
                return this.changePercentHighAlltimeField;
            }
            set {
                this.changePercentHighAlltimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume1w {
            get {
                return this.averageVolume1wField;
            }
            set {
                this.averageVolume1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume1m {
            get {
                return this.averageVolume1mField;
            }
            set {
                this.averageVolume1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume3m {
            get {
                return this.averageVolume3mField;
            }
            set {
                this.averageVolume3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume6m {
            get {
                return this.averageVolume6mField;
            }
            set {
                this.averageVolume6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume1y {
            get {
                return this.averageVolume1yField;
            }
            set {
                this.averageVolume1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume3y {
            get {
                return this.averageVolume3yField;
            }
            set {
                this.averageVolume3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume5y {
            get {
                return this.averageVolume5yField;
            }
            set {
                this.averageVolume5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume10y {
            get {
                return this.averageVolume10yField;
            }
            set {
                this.averageVolume10yField = value;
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
        public System.Nullable<decimal> volatilityCurrentYear {
            get {
                return this.volatilityCurrentYearField;
            }
            set {
                this.volatilityCurrentYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility1w {
            get {
                return this.volatility1wField;
            }
            set {
                this.volatility1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility1m {
            get {
                return this.volatility1mField;
            }
            set {
                this.volatility1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility3m {
            get {
                return this.volatility3mField;
            }
            set {
                this.volatility3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility6m {
            get {
                return this.volatility6mField;
            }
            set {
                this.volatility6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility1y {
            get {
                return this.volatility1yField;
            }
            set {
                this.volatility1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility3y {
            get {
                return this.volatility3yField;
            }
            set {
                this.volatility3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility5y {
            get {
                return this.volatility5yField;
            }
            set {
                this.volatility5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility10y {
            get {
                return this.volatility10yField;
            }
            set {
                this.volatility10yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> beta1m {
            get {
                return this.beta1mField;
            }
            set {
                this.beta1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> beta1y {
            get {
                return this.beta1yField;
            }
            set {
                this.beta1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha1m {
            get {
                return this.alpha1mField;
            }
            set {
                this.alpha1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha1y {
            get {
                return this.alpha1yField;
            }
            set {
                this.alpha1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlationCurrentYear {
            get {
                return this.correlationCurrentYearField;
            }
            set {
                this.correlationCurrentYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation1w {
            get {
                return this.correlation1wField;
            }
            set {
                this.correlation1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation1m {
            get {
                return this.correlation1mField;
            }
            set {
                this.correlation1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation3m {
            get {
                return this.correlation3mField;
            }
            set {
                this.correlation3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation6m {
            get {
                return this.correlation6mField;
            }
            set {
                this.correlation6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation1y {
            get {
                return this.correlation1yField;
            }
            set {
                this.correlation1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation3y {
            get {
                return this.correlation3yField;
            }
            set {
                this.correlation3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation5y {
            get {
                return this.correlation5yField;
            }
            set {
                this.correlation5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> correlation10y {
            get {
                return this.correlation10yField;
            }
            set {
                this.correlation10yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string fiscalyear {
            get {
                return this.fiscalyearField;
            }
            set {
                this.fiscalyearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceEarningRatio1y {
            get {
                return this.priceEarningRatio1yField;
            }
            set {
                this.priceEarningRatio1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceSalesRatio1y {
            get {
                return this.priceSalesRatio1yField;
            }
            set {
                this.priceSalesRatio1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceCashflowRatio1y {
            get {
                return this.priceCashflowRatio1yField;
            }
            set {
                this.priceCashflowRatio1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceBookvalueRatio1y {
            get {
                return this.priceBookvalueRatio1yField;
            }
            set {
                this.priceBookvalueRatio1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividendYield1y {
            get {
                return this.dividendYield1yField;
            }
            set {
                this.dividendYield1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sales1y {
            get {
                return this.sales1yField;
            }
            set {
                this.sales1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> profit1y {
            get {
                return this.profit1yField;
            }
            set {
                this.profit1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ebit1y {
            get {
                return this.ebit1yField;
            }
            set {
                this.ebit1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ebitda1y {
            get {
                return this.ebitda1yField;
            }
            set {
                this.ebitda1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceEarningRatio2y {
            get {
                return this.priceEarningRatio2yField;
            }
            set {
                this.priceEarningRatio2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceSalesRatio2y {
            get {
                return this.priceSalesRatio2yField;
            }
            set {
                this.priceSalesRatio2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceCashflowRatio2y {
            get {
                return this.priceCashflowRatio2yField;
            }
            set {
                this.priceCashflowRatio2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceBookvalueRatio2y {
            get {
                return this.priceBookvalueRatio2yField;
            }
            set {
                this.priceBookvalueRatio2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividendYield2y {
            get {
                return this.dividendYield2yField;
            }
            set {
                this.dividendYield2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sales2y {
            get {
                return this.sales2yField;
            }
            set {
                this.sales2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> profit2y {
            get {
                return this.profit2yField;
            }
            set {
                this.profit2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ebit2y {
            get {
                return this.ebit2yField;
            }
            set {
                this.ebit2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ebitda2y {
            get {
                return this.ebitda2yField;
            }
            set {
                this.ebitda2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation {
            get {
                return this.recommendationField;
            }
            set {
                this.recommendationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string screenerInterest {
            get {
                return this.screenerInterestField;
            }
            set {
                this.screenerInterestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividend {
            get {
                return this.dividendField;
            }
            set {
                this.dividendField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dividendCurrency {
            get {
                return this.dividendCurrencyField;
            }
            set {
                this.dividendCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividendYield {
            get {
                return this.dividendYieldField;
            }
            set {
                this.dividendYieldField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividend1y {
            get {
                return this.dividend1yField;
            }
            set {
                this.dividend1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividend2y {
            get {
                return this.dividend2yField;
            }
            set {
                this.dividend2yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsSector {
            get {
                return this.gicsSectorField;
            }
            set {
                this.gicsSectorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsIndustryGroup {
            get {
                return this.gicsIndustryGroupField;
            }
            set {
                this.gicsIndustryGroupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsIndustry {
            get {
                return this.gicsIndustryField;
            }
            set {
                this.gicsIndustryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsSubIndustry {
            get {
                return this.gicsSubIndustryField;
            }
            set {
                this.gicsSubIndustryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsSectorKey {
            get {
                return this.gicsSectorKeyField;
            }
            set {
                this.gicsSectorKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsIndustryGroupKey {
            get {
                return this.gicsIndustryGroupKeyField;
            }
            set {
                this.gicsIndustryGroupKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsIndustryKey {
            get {
                return this.gicsIndustryKeyField;
            }
            set {
                this.gicsIndustryKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string gicsSubIndustryKey {
            get {
                return this.gicsSubIndustryKeyField;
            }
            set {
                this.gicsSubIndustryKeyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public string Instrument
        {
            get
            {
                if (this.quotedata != null)
                    return this.quotedata.vwdcode;
                else
                    return "";
            }
        }
    }
}
