namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_RatioData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private System.Nullable<decimal> high1yField;
        
        private System.Nullable<decimal> low1yField;
        
        private System.Nullable<decimal> bviperformancecurrentyearField;
        
        private System.Nullable<decimal> bviperformance1mField;
        
        private System.Nullable<decimal> bviperformance6mField;
        
        private System.Nullable<decimal> bviperformance1yField;
        
        private System.Nullable<decimal> bviperformance3yField;
        
        private System.Nullable<decimal> bviperformance5yField;
        
        private System.Nullable<decimal> volatilitycurrentyearField;
        
        private System.Nullable<decimal> volatility1mField;
        
        private System.Nullable<decimal> volatility6mField;
        
        private System.Nullable<decimal> volatility1yField;
        
        private System.Nullable<decimal> volatility3yField;
        
        private System.Nullable<decimal> volatility5yField;
        
        private System.Nullable<decimal> sharperatio1yField;
        
        private System.Nullable<decimal> sharperatio3yField;
        
        private System.Nullable<decimal> sharperatio5yField;
        
        private System.Nullable<decimal> treynor1yField;
        
        private System.Nullable<decimal> treynor3yField;
        
        private System.Nullable<decimal> treynor5yField;
        
        private System.Nullable<decimal> informationRatio1yField;
        
        private System.Nullable<decimal> informationRatio3yField;
        
        private System.Nullable<decimal> informationRatio5yField;
        
        private System.Nullable<decimal> sterlingRatio1yField;
        
        private System.Nullable<decimal> sterlingRatio3yField;
        
        private System.Nullable<decimal> sterlingRatio5yField;
        
        private System.Nullable<decimal> trackingError1yField;
        
        private System.Nullable<decimal> trackingError3yField;
        
        private System.Nullable<decimal> trackingError5yField;
        
        private System.Nullable<decimal> alpha1yField;
        
        private System.Nullable<decimal> alpha3yField;
        
        private System.Nullable<decimal> alpha5yField;
        
        private System.Nullable<decimal> maximumloss3yField;
        
        private string maximumlossmonths3yField;
        
        private System.Nullable<decimal> stockprofitField;
        
        private System.Nullable<decimal> estateprofitField;
        
        private System.Nullable<decimal> interimprofitField;
        
        private System.Nullable<decimal> feribenchmarkperformance1yField;
        
        private System.Nullable<decimal> feribenchmarkperformance3yField;
        
        private System.Nullable<decimal> feriprobofoutperf3yField;
        
        private System.Nullable<decimal> ferialpha3yField;
        
        private System.Nullable<decimal> feribeta3yField;
        
        private System.Nullable<decimal> benchmarkOutperformance1mField;
        
        private System.Nullable<decimal> benchmarkOutperformance6mField;
        
        private System.Nullable<decimal> benchmarkOutperformance1yField;
        
        private System.Nullable<decimal> benchmarkOutperformance3yField;
        
        private System.Nullable<decimal> benchmarkOutperformance5yField;
        
        private System.Nullable<decimal> benchmarkOutperformanceCurrentYearField;
        
        private System.Nullable<decimal> probabilityOfOutperformance3yField;
        
        private System.Nullable<decimal> beta3yField;
        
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
        public System.Nullable<decimal> bviperformancecurrentyear {
            get {
                return this.bviperformancecurrentyearField;
            }
            set {
                this.bviperformancecurrentyearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance1m {
            get {
                return this.bviperformance1mField;
            }
            set {
                this.bviperformance1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance6m {
            get {
                return this.bviperformance6mField;
            }
            set {
                this.bviperformance6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance1y {
            get {
                return this.bviperformance1yField;
            }
            set {
                this.bviperformance1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance3y {
            get {
                return this.bviperformance3yField;
            }
            set {
                this.bviperformance3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bviperformance5y {
            get {
                return this.bviperformance5yField;
            }
            set {
                this.bviperformance5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatilitycurrentyear {
            get {
                return this.volatilitycurrentyearField;
            }
            set {
                this.volatilitycurrentyearField = value;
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
        public System.Nullable<decimal> sharperatio1y {
            get {
                return this.sharperatio1yField;
            }
            set {
                this.sharperatio1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharperatio3y {
            get {
                return this.sharperatio3yField;
            }
            set {
                this.sharperatio3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sharperatio5y {
            get {
                return this.sharperatio5yField;
            }
            set {
                this.sharperatio5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> treynor1y {
            get {
                return this.treynor1yField;
            }
            set {
                this.treynor1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> treynor3y {
            get {
                return this.treynor3yField;
            }
            set {
                this.treynor3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> treynor5y {
            get {
                return this.treynor5yField;
            }
            set {
                this.treynor5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> informationRatio1y {
            get {
                return this.informationRatio1yField;
            }
            set {
                this.informationRatio1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> informationRatio3y {
            get {
                return this.informationRatio3yField;
            }
            set {
                this.informationRatio3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> informationRatio5y {
            get {
                return this.informationRatio5yField;
            }
            set {
                this.informationRatio5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sterlingRatio1y {
            get {
                return this.sterlingRatio1yField;
            }
            set {
                this.sterlingRatio1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sterlingRatio3y {
            get {
                return this.sterlingRatio3yField;
            }
            set {
                this.sterlingRatio3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> sterlingRatio5y {
            get {
                return this.sterlingRatio5yField;
            }
            set {
                this.sterlingRatio5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> trackingError1y {
            get {
                return this.trackingError1yField;
            }
            set {
                this.trackingError1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> trackingError3y {
            get {
                return this.trackingError3yField;
            }
            set {
                this.trackingError3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> trackingError5y {
            get {
                return this.trackingError5yField;
            }
            set {
                this.trackingError5yField = value;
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
        public System.Nullable<decimal> alpha3y {
            get {
                return this.alpha3yField;
            }
            set {
                this.alpha3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> alpha5y {
            get {
                return this.alpha5yField;
            }
            set {
                this.alpha5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> maximumloss3y {
            get {
                return this.maximumloss3yField;
            }
            set {
                this.maximumloss3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string maximumlossmonths3y {
            get {
                return this.maximumlossmonths3yField;
            }
            set {
                this.maximumlossmonths3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> stockprofit {
            get {
                return this.stockprofitField;
            }
            set {
                this.stockprofitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> estateprofit {
            get {
                return this.estateprofitField;
            }
            set {
                this.estateprofitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interimprofit {
            get {
                return this.interimprofitField;
            }
            set {
                this.interimprofitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> feribenchmarkperformance1y {
            get {
                return this.feribenchmarkperformance1yField;
            }
            set {
                this.feribenchmarkperformance1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> feribenchmarkperformance3y {
            get {
                return this.feribenchmarkperformance3yField;
            }
            set {
                this.feribenchmarkperformance3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> feriprobofoutperf3y {
            get {
                return this.feriprobofoutperf3yField;
            }
            set {
                this.feriprobofoutperf3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ferialpha3y {
            get {
                return this.ferialpha3yField;
            }
            set {
                this.ferialpha3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> feribeta3y {
            get {
                return this.feribeta3yField;
            }
            set {
                this.feribeta3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformance1m {
            get {
                return this.benchmarkOutperformance1mField;
            }
            set {
                this.benchmarkOutperformance1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformance6m {
            get {
                return this.benchmarkOutperformance6mField;
            }
            set {
                this.benchmarkOutperformance6mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformance1y {
            get {
                return this.benchmarkOutperformance1yField;
            }
            set {
                this.benchmarkOutperformance1yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformance3y {
            get {
                return this.benchmarkOutperformance3yField;
            }
            set {
                this.benchmarkOutperformance3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformance5y {
            get {
                return this.benchmarkOutperformance5yField;
            }
            set {
                this.benchmarkOutperformance5yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> benchmarkOutperformanceCurrentYear {
            get {
                return this.benchmarkOutperformanceCurrentYearField;
            }
            set {
                this.benchmarkOutperformanceCurrentYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> probabilityOfOutperformance3y {
            get {
                return this.probabilityOfOutperformance3yField;
            }
            set {
                this.probabilityOfOutperformance3yField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> beta3y {
            get {
                return this.beta3yField;
            }
            set {
                this.beta3yField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_PriceData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private PriceDataType pricedatatypeField;
        
        private object itemField;
        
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
        public PriceDataType pricedatatype {
            get {
                return this.pricedatatypeField;
            }
            set {
                this.pricedatatypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fundpricedata", typeof(FundPriceData))]
        [System.Xml.Serialization.XmlElementAttribute("pricedata", typeof(PriceData))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_Performance : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private string[] benchmarknameField;
        
        private System.Nullable<System.DateTime> referenceDateField;
        
        private ValueForPeriod[] fundField;
        
        private ValueForPeriod[] benchmarkField;
        
        private ValueForPeriod[] fundToSectorField;
        
        private ValueForPeriod[] sectorBestField;
        
        private ValueForPeriod[] sectorWorstField;
        
        private ValueForPeriod[] negativeMonthsField;
        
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
        [System.Xml.Serialization.XmlElementAttribute("benchmarkname", IsNullable=true)]
        public string[] benchmarkname {
            get {
                return this.benchmarknameField;
            }
            set {
                this.benchmarknameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> referenceDate {
            get {
                return this.referenceDateField;
            }
            set {
                this.referenceDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("value")]
        public ValueForPeriod[] fund {
            get {
                return this.fundField;
            }
            set {
                this.fundField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("value")]
        public ValueForPeriod[] benchmark {
            get {
                return this.benchmarkField;
            }
            set {
                this.benchmarkField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("value")]
        public ValueForPeriod[] fundToSector {
            get {
                return this.fundToSectorField;
            }
            set {
                this.fundToSectorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("value")]
        public ValueForPeriod[] sectorBest {
            get {
                return this.sectorBestField;
            }
            set {
                this.sectorBestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("value")]
        public ValueForPeriod[] sectorWorst {
            get {
                return this.sectorWorstField;
            }
            set {
                this.sectorWorstField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("value")]
        public ValueForPeriod[] negativeMonths {
            get {
                return this.negativeMonthsField;
            }
            set {
                this.negativeMonthsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_FinderMetadata : BlockType {
        
        private FinderMetaList fundtypeField;
        
        private FinderMetaList fundsubtypeField;
        
        private FinderMetaList investmentFocusField;
        
        private FinderMetaList sectorField;
        
        private FinderMetaList issuernameField;
        
        private FinderMetaList currencyField;
        
        private FinderMetaList countryField;
        
        private FinderMetaList distributionStrategyField;
        
        private FinderMetaList ratingFeriField;
        
        private FinderMetaList ratingMorningstarField;
        
        private FinderMetaList marketAdmissionField;
        
        private FinderMetaList diamondRatingField;
        
        private FinderMetaList srriValueField;
        
        private FinderMetaList fidaRatingField;
        
        /// <remarks/>
        public FinderMetaList fundtype {
            get {
                return this.fundtypeField;
            }
            set {
                this.fundtypeField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList fundsubtype {
            get {
                return this.fundsubtypeField;
            }
            set {
                this.fundsubtypeField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList investmentFocus {
            get {
                return this.investmentFocusField;
            }
            set {
                this.investmentFocusField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList sector {
            get {
                return this.sectorField;
            }
            set {
                this.sectorField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList issuername {
            get {
                return this.issuernameField;
            }
            set {
                this.issuernameField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList distributionStrategy {
            get {
                return this.distributionStrategyField;
            }
            set {
                this.distributionStrategyField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFeri {
            get {
                return this.ratingFeriField;
            }
            set {
                this.ratingFeriField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMorningstar {
            get {
                return this.ratingMorningstarField;
            }
            set {
                this.ratingMorningstarField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList marketAdmission {
            get {
                return this.marketAdmissionField;
            }
            set {
                this.marketAdmissionField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList diamondRating {
            get {
                return this.diamondRatingField;
            }
            set {
                this.diamondRatingField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList srriValue {
            get {
                return this.srriValueField;
            }
            set {
                this.srriValueField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList fidaRating {
            get {
                return this.fidaRatingField;
            }
            set {
                this.fidaRatingField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_FeriPerformances : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private DateValueItem[] fundField;
        
        private DateValueItem[] benchmarkField;
        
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
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public DateValueItem[] fund {
            get {
                return this.fundField;
            }
            set {
                this.fundField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public DateValueItem[] benchmark {
            get {
                return this.benchmarkField;
            }
            set {
                this.benchmarkField = value;
            }
        }
    }
}
