#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Metadata for finder operations by: warrant type, issuer and market
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WNT_FinderMetadata : BlockType {
        
        private FinderMetaList warrantTypeField;
        
        private FinderMetaList issuernameField;
        
        private FinderMetaList marketsField;
        
        /// <remarks/>
        public FinderMetaList warrantType {
            get {
                return this.warrantTypeField;
            }
            set {
                this.warrantTypeField = value;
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
        public FinderMetaList markets {
            get {
                return this.marketsField;
            }
            set {
                this.marketsField = value;
            }
        }
    }
    
    /// <summary>
    /// Information about derived data
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WNT_DerivedData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private System.Nullable<decimal> fairpriceField;
        
        private System.Nullable<decimal> breakevenField;
        
        private System.Nullable<decimal> deltaField;
        
        private System.Nullable<decimal> leverageField;
        
        private System.Nullable<decimal> contangoField;
        
        private System.Nullable<decimal> contangoPerYearField;
        
        private System.Nullable<decimal> intrinsicValueField;
        
        private System.Nullable<decimal> extrinsicValueField;
        
        private System.Nullable<decimal> parityField;
        
        private System.Nullable<decimal> omegaField;
        
        private System.Nullable<decimal> impliedVolatilityField;
        
        private System.Nullable<decimal> gammaField;
        
        private System.Nullable<decimal> vegaField;
        
        private System.Nullable<decimal> rhoField;
        
        private System.Nullable<decimal> moneynessField;
        
        private System.Nullable<decimal> moneynessRelativeField;
        
        private System.Nullable<decimal> thetaField;
        
        private System.Nullable<decimal> thetaRelativeField;
        
        private System.Nullable<decimal> theta1wField;
        
        private System.Nullable<decimal> theta1wRelativeField;
        
        private System.Nullable<decimal> theta1mField;
        
        private System.Nullable<decimal> theta1mRelativeField;
        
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
        public System.Nullable<decimal> fairprice {
            get {
                return this.fairpriceField;
            }
            set {
                this.fairpriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> breakeven {
            get {
                return this.breakevenField;
            }
            set {
                this.breakevenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> delta {
            get {
                return this.deltaField;
            }
            set {
                this.deltaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> leverage {
            get {
                return this.leverageField;
            }
            set {
                this.leverageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> contango {
            get {
                return this.contangoField;
            }
            set {
                this.contangoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> contangoPerYear {
            get {
                return this.contangoPerYearField;
            }
            set {
                this.contangoPerYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> intrinsicValue {
            get {
                return this.intrinsicValueField;
            }
            set {
                this.intrinsicValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> extrinsicValue {
            get {
                return this.extrinsicValueField;
            }
            set {
                this.extrinsicValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> parity {
            get {
                return this.parityField;
            }
            set {
                this.parityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> omega {
            get {
                return this.omegaField;
            }
            set {
                this.omegaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> impliedVolatility {
            get {
                return this.impliedVolatilityField;
            }
            set {
                this.impliedVolatilityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gamma {
            get {
                return this.gammaField;
            }
            set {
                this.gammaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> vega {
            get {
                return this.vegaField;
            }
            set {
                this.vegaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> rho {
            get {
                return this.rhoField;
            }
            set {
                this.rhoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> moneyness {
            get {
                return this.moneynessField;
            }
            set {
                this.moneynessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> moneynessRelative {
            get {
                return this.moneynessRelativeField;
            }
            set {
                this.moneynessRelativeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> theta {
            get {
                return this.thetaField;
            }
            set {
                this.thetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> thetaRelative {
            get {
                return this.thetaRelativeField;
            }
            set {
                this.thetaRelativeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> theta1w {
            get {
                return this.theta1wField;
            }
            set {
                this.theta1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> theta1wRelative {
            get {
                return this.theta1wRelativeField;
            }
            set {
                this.theta1wRelativeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> theta1m {
            get {
                return this.theta1mField;
            }
            set {
                this.theta1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> theta1mRelative {
            get {
                return this.theta1mRelativeField;
            }
            set {
                this.theta1mRelativeField = value;
            }
        }
    }
    
    /// <summary>
    /// This is a useful type for cases where result set is returned in string format
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StringResult : BlockType {
        
        private string resultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
    }
    
    /// <summary>
    /// Information about static data
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_StaticData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string typenameField;
        
        private string sectorField;
        
        private string countryField;
        
        private string tickersymbolField;
        
        private System.Nullable<decimal> dividendField;
        
        private System.Nullable<decimal> dividendLastYearField;
        
        private string dividendCurrencyField;
        
        private string dividendInQuoteCurrencyField;
        
        private string dividendLastYearInQuoteCurrencyField;
        
        private System.Nullable<System.DateTime> dividendExDayField;
        
        private IdentifierData benchmarkField;
        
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
        public string typename {
            get {
                return this.typenameField;
            }
            set {
                this.typenameField = value;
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
        public string tickersymbol {
            get {
                return this.tickersymbolField;
            }
            set {
                this.tickersymbolField = value;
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
        public System.Nullable<decimal> dividendLastYear {
            get {
                return this.dividendLastYearField;
            }
            set {
                this.dividendLastYearField = value;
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
        public string dividendInQuoteCurrency {
            get {
                return this.dividendInQuoteCurrencyField;
            }
            set {
                this.dividendInQuoteCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dividendLastYearInQuoteCurrency {
            get {
                return this.dividendLastYearInQuoteCurrencyField;
            }
            set {
                this.dividendLastYearInQuoteCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> dividendExDay {
            get {
                return this.dividendExDayField;
            }
            set {
                this.dividendExDayField = value;
            }
        }
        
        /// <remarks/>
        public IdentifierData benchmark {
            get {
                return this.benchmarkField;
            }
            set {
                this.benchmarkField = value;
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
    }
    
    /// <summary>
    /// Screener information about items with maximum changes (upside and downside)
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_ScreenerUpDown : BlockType {
        
        private System.DateTime referencedateField;
        
        private string regionField;
        
        private ScreenerUpDownElement[] upelementField;
        
        private ScreenerUpDownElement[] downelementField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime referencedate {
            get {
                return this.referencedateField;
            }
            set {
                this.referencedateField = value;
            }
        }
        
        /// <remarks/>
        public string region {
            get {
                return this.regionField;
            }
            set {
                this.regionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("upelement")]
        public ScreenerUpDownElement[] upelement {
            get {
                return this.upelementField;
            }
            set {
                this.upelementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("downelement")]
        public ScreenerUpDownElement[] downelement {
            get {
                return this.downelementField;
            }
            set {
                this.downelementField = value;
            }
        }
    }
    
    /// <summary>
    /// Screener metadata definition
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_ScreenerMetadata : BlockType {
        
        private ScreenerMetadataImage[] imagesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("image", IsNullable=false)]
        public ScreenerMetadataImage[] images {
            get {
                return this.imagesField;
            }
            set {
                this.imagesField = value;
            }
        }
    }
    
    /// <summary>
    /// Information about screener data fields
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_ScreenerData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private ScreenerBaseFields basefieldsField;
        
        private ScreenerAnalysisFields analysisfieldsField;
        
        private ScreenerRiskFields riskfieldsField;
        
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
        public ScreenerBaseFields basefields {
            get {
                return this.basefieldsField;
            }
            set {
                this.basefieldsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ScreenerAnalysisFields analysisfields {
            get {
                return this.analysisfieldsField;
            }
            set {
                this.analysisfieldsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ScreenerRiskFields riskfields {
            get {
                return this.riskfieldsField;
            }
            set {
                this.riskfieldsField = value;
            }
        }
    }
    
    /// <summary>
    /// Screener annotations and disclaimer
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_ScreenerAnnotations : BlockType {
        
        private string annotationsField;
        
        private string disclaimerField;
        
        /// <remarks/>
        public string annotations {
            get {
                return this.annotationsField;
            }
            set {
                this.annotationsField = value;
            }
        }
        
        /// <remarks/>
        public string disclaimer {
            get {
                return this.disclaimerField;
            }
            set {
                this.disclaimerField = value;
            }
        }
    }
    
    /// <summary>
    /// Screener alternatives for country and sector
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_ScreenerAlternatives : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private InstrumentQuoteElement[] countryField;
        
        private InstrumentQuoteElement[] groupField;
        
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
        [System.Xml.Serialization.XmlArrayItemAttribute("element", IsNullable=false)]
        public InstrumentQuoteElement[] country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("element", IsNullable=false)]
        public InstrumentQuoteElement[] group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
    }
    
    /// <summary>
    /// Information about price data
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_PriceData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private PriceData pricedataField;
        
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
        public PriceData pricedata {
            get {
                return this.pricedataField;
            }
            set {
                this.pricedataField = value;
            }
        }
    }
    
    /// <summary>
    /// Information about historical market estimates of price and performance
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_HistoricEstimates : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private System.Nullable<decimal> earningPerShare1mField;
        
        private System.Nullable<decimal> earningPerShare3mField;
        
        private System.Nullable<decimal> earningPerShareGrowth1mField;
        
        private System.Nullable<decimal> earningPerShareGrowth3mField;
        
        private System.Nullable<decimal> cashflow1mField;
        
        private System.Nullable<decimal> cashflow3mField;
        
        private System.Nullable<decimal> priceEarningRatio1mField;
        
        private System.Nullable<decimal> priceEarningRatio3mField;
        
        private System.Nullable<decimal> preTaxProfit1mField;
        
        private System.Nullable<decimal> preTaxProfit3mField;
        
        private System.Nullable<decimal> recommendation1wField;
        
        private System.Nullable<decimal> recommendation2wField;
        
        private System.Nullable<decimal> recommendation3wField;
        
        private System.Nullable<decimal> recommendation1mField;
        
        private System.Nullable<decimal> recommendation2mField;
        
        private System.Nullable<decimal> recommendation3mField;
        
        private System.Nullable<decimal> recommendation4mField;
        
        private string numBuy1wField;
        
        private string numOverweight1wField;
        
        private string numHold1wField;
        
        private string numUnderweight1wField;
        
        private string numSell1wField;
        
        private string numTotal1wField;
        
        private string numBuy1mField;
        
        private string numOverweight1mField;
        
        private string numHold1mField;
        
        private string numUnderweight1mField;
        
        private string numSell1mField;
        
        private string numTotal1mField;
        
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
        public System.Nullable<decimal> earningPerShare1m {
            get {
                return this.earningPerShare1mField;
            }
            set {
                this.earningPerShare1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> earningPerShare3m {
            get {
                return this.earningPerShare3mField;
            }
            set {
                this.earningPerShare3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> earningPerShareGrowth1m {
            get {
                return this.earningPerShareGrowth1mField;
            }
            set {
                this.earningPerShareGrowth1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> earningPerShareGrowth3m {
            get {
                return this.earningPerShareGrowth3mField;
            }
            set {
                this.earningPerShareGrowth3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> cashflow1m {
            get {
                return this.cashflow1mField;
            }
            set {
                this.cashflow1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> cashflow3m {
            get {
                return this.cashflow3mField;
            }
            set {
                this.cashflow3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceEarningRatio1m {
            get {
                return this.priceEarningRatio1mField;
            }
            set {
                this.priceEarningRatio1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceEarningRatio3m {
            get {
                return this.priceEarningRatio3mField;
            }
            set {
                this.priceEarningRatio3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> preTaxProfit1m {
            get {
                return this.preTaxProfit1mField;
            }
            set {
                this.preTaxProfit1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> preTaxProfit3m {
            get {
                return this.preTaxProfit3mField;
            }
            set {
                this.preTaxProfit3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation1w {
            get {
                return this.recommendation1wField;
            }
            set {
                this.recommendation1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation2w {
            get {
                return this.recommendation2wField;
            }
            set {
                this.recommendation2wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation3w {
            get {
                return this.recommendation3wField;
            }
            set {
                this.recommendation3wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation1m {
            get {
                return this.recommendation1mField;
            }
            set {
                this.recommendation1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation2m {
            get {
                return this.recommendation2mField;
            }
            set {
                this.recommendation2mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation3m {
            get {
                return this.recommendation3mField;
            }
            set {
                this.recommendation3mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> recommendation4m {
            get {
                return this.recommendation4mField;
            }
            set {
                this.recommendation4mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numBuy1w {
            get {
                return this.numBuy1wField;
            }
            set {
                this.numBuy1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numOverweight1w {
            get {
                return this.numOverweight1wField;
            }
            set {
                this.numOverweight1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numHold1w {
            get {
                return this.numHold1wField;
            }
            set {
                this.numHold1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numUnderweight1w {
            get {
                return this.numUnderweight1wField;
            }
            set {
                this.numUnderweight1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numSell1w {
            get {
                return this.numSell1wField;
            }
            set {
                this.numSell1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numTotal1w {
            get {
                return this.numTotal1wField;
            }
            set {
                this.numTotal1wField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numBuy1m {
            get {
                return this.numBuy1mField;
            }
            set {
                this.numBuy1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numOverweight1m {
            get {
                return this.numOverweight1mField;
            }
            set {
                this.numOverweight1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numHold1m {
            get {
                return this.numHold1mField;
            }
            set {
                this.numHold1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numUnderweight1m {
            get {
                return this.numUnderweight1mField;
            }
            set {
                this.numUnderweight1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numSell1m {
            get {
                return this.numSell1mField;
            }
            set {
                this.numSell1mField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string numTotal1m {
            get {
                return this.numTotal1mField;
            }
            set {
                this.numTotal1mField = value;
            }
        }
    }
    
    /// <summary>
    /// Metadata for finder operations by: region, country, sector, index and market
    /// 
    ///-------------------------------------------------------------------------
    /// Modifications
    ///
    /// - 06-01-2015 - New block created
    ///-------------------------------------------------------------------------
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class STK_FinderMetadata : BlockType {
        
        private FinderMetaList countryField;
        
        private FinderMetaList regionField;
        
        private FinderMetaList sectorField;
        
        private FinderMetaList indexField;
        
        private FinderMetaList marketsField;
        
        private FinderMetaList gicsSectorKeyField;
        
        private FinderMetaList gicsIndustryGroupKeyField;
        
        private FinderMetaList gicsIndustryKeyField;
        
        private FinderMetaList gicsSubIndustryKeyField;
        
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
        public FinderMetaList region {
            get {
                return this.regionField;
            }
            set {
                this.regionField = value;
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
        public FinderMetaList index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList markets {
            get {
                return this.marketsField;
            }
            set {
                this.marketsField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList gicsSectorKey {
            get {
                return this.gicsSectorKeyField;
            }
            set {
                this.gicsSectorKeyField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList gicsIndustryGroupKey {
            get {
                return this.gicsIndustryGroupKeyField;
            }
            set {
                this.gicsIndustryGroupKeyField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList gicsIndustryKey {
            get {
                return this.gicsIndustryKeyField;
            }
            set {
                this.gicsIndustryKeyField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList gicsSubIndustryKey {
            get {
                return this.gicsSubIndustryKeyField;
            }
            set {
                this.gicsSubIndustryKeyField = value;
            }
        }
    }
}

#pragma warning restore 1591
