using System.Diagnostics;
using System.Xml.Serialization;
using System;


#pragma warning disable 1591
namespace   MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_GalsatoItCompanyRawdata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ConvensysRawdata))]
    public partial class InstrumentBasedRawdata : BlockType {
        private InstrumentData instrumentdataField;
        
        private string rawdataField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string rawdata {
            get {
                return this.rawdataField;
            }
            set {
                this.rawdataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class STK_ConvensysRawdata : InstrumentBasedRawdata {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IND_ListByQuote : BlockType {
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private IdentifierDataWithPrio[] indexField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("index")]
        public IdentifierDataWithPrio[] index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IMG_PriceResult))]
    public partial class IMG_Result : BlockType {
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private PriceData pricedataField;
        
        private string requestField;
        
        private System.DateTime adjustedFromField;
        
        private bool adjustedFromFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public PriceData pricedata {
            get {
                return this.pricedataField;
            }
            set {
                this.pricedataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime adjustedFrom {
            get {
                return this.adjustedFromField;
            }
            set {
                this.adjustedFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool adjustedFromSpecified {
            get {
                return this.adjustedFromFieldSpecified;
            }
            set {
                this.adjustedFromFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IMG_PriceResult : IMG_Result {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IMG_RatioUniverse : BlockType {
        private CountsListElement[] countsField;
        
        private string requestField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("element", IsNullable=false)]
        public CountsListElement[] counts {
            get {
                return this.countsField;
            }
            set {
                this.countsField = value;
            }
        }
        
        public string request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GIS_BELRELORCertificates : BlockType {
        private BELRELORCertificateCell[] cellField;
        
        [System.Xml.Serialization.XmlElementAttribute("cell")]
        public BELRELORCertificateCell[] cell {
            get {
                return this.cellField;
            }
            set {
                this.cellField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GIS_ResearchFinderMetadata : BlockType {
        private FinderMetaList typeField;
        
        private FinderMetaList documentTypeField;
        
        private FinderMetaList sectorField;
        
        private FinderMetaList issuerField;
        
        private FinderMetaList countryField;
        
        private FinderMetaList recommendationField;
        
        public FinderMetaList type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public FinderMetaList documentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }
        
        public FinderMetaList sector {
            get {
                return this.sectorField;
            }
            set {
                this.sectorField = value;
            }
        }
        
        public FinderMetaList issuer {
            get {
                return this.issuerField;
            }
            set {
                this.issuerField = value;
            }
        }
        
        public FinderMetaList country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public FinderMetaList recommendation {
            get {
                return this.recommendationField;
            }
            set {
                this.recommendationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GIS_FinderMetadata : BlockType {
        private FinderMetaList typeField;
        
        private FinderMetaList offertenkategorieField;
        
        private FinderMetaList risikoklasseField;
        
        private FinderMetaList bonibriefField;
        
        private FinderMetaList bonifikationstypField;
        
        private FinderMetaList bonifikationField;
        
        private FinderMetaList underlyingField;
        
        public FinderMetaList type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public FinderMetaList offertenkategorie {
            get {
                return this.offertenkategorieField;
            }
            set {
                this.offertenkategorieField = value;
            }
        }
        
        public FinderMetaList risikoklasse {
            get {
                return this.risikoklasseField;
            }
            set {
                this.risikoklasseField = value;
            }
        }
        
        public FinderMetaList bonibrief {
            get {
                return this.bonibriefField;
            }
            set {
                this.bonibriefField = value;
            }
        }
        
        public FinderMetaList bonifikationstyp {
            get {
                return this.bonifikationstypField;
            }
            set {
                this.bonifikationstypField = value;
            }
        }
        
        public FinderMetaList bonifikation {
            get {
                return this.bonifikationField;
            }
            set {
                this.bonifikationField = value;
            }
        }
        
        public FinderMetaList underlying {
            get {
                return this.underlyingField;
            }
            set {
                this.underlyingField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FUT_FinderMetadata : BlockType {
        private FinderMetaList underlyingVwdcodeField;
        
        public FinderMetaList underlyingVwdcode {
            get {
                return this.underlyingVwdcodeField;
            }
            set {
                this.underlyingVwdcodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_StaticData : BlockType {
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string typenameField;
        
        private string fundtypeField;
        
        private string fundtypeBviCoarseField;
        
        private string countryField;
        
        private string tickersymbolField;
        
        private string benchmarkNameField;
        
        private string currencyField;
        
        private string strategyField;
        
        private string investmentFocusField;
        
        private string issuerNameField;
        
        private string issuerAddressField;
        
        private string issuerStreetField;
        
        private string issuerPostalcodeField;
        
        private string issuerCityField;
        
        private string issuerEmailField;
        
        private string issuerUrlField;
        
        private string issuerPhoneField;
        
        private string issuerFaxField;
        
        private string fundManagerField;
        
        private System.Nullable<System.DateTime> issueDateField;
        
        private System.Nullable<decimal> fundVolumeField;
        
        private string fundVolumeCurrencyField;
        
        private string distributionStrategyField;
        
        private string distributionCountField;
        
        private string distributionFrequencyField;
        
        private System.Nullable<decimal> lastDistributionField;
        
        private string distributionCurrencyField;
        
        private System.Nullable<System.DateTime> lastDistributionDateField;
        
        private System.Nullable<decimal> issueSurchargeField;
        
        private System.Nullable<decimal> managementFeeField;
        
        private System.Nullable<decimal> redemptionFeeField;
        
        private System.Nullable<decimal> accountFeeField;
        
        private System.Nullable<decimal> terField;
        
        private System.Nullable<decimal> ongoingChargeField;
        
        private System.Nullable<System.DateTime> ongoingChargeDateField;
        
        private System.Nullable<decimal> srriValueField;
        
        private System.Nullable<System.DateTime> srriValueDateField;
        
        private string diamondRatingField;
        
        private System.Nullable<System.DateTime> diamondRatingDateField;
        
        private System.Nullable<decimal> fundclassVolumeField;
        
        private string fundclassVolumeCurrencyField;
        
        private System.Nullable<System.DateTime> fundclassVolumeDateField;
        
        private string efcfClassificationField;
        
        private System.Nullable<decimal> minimumInvestmentField;
        
        private string marketAdmissionField;
        
        private System.Nullable<System.DateTime> portfolioDateField;
        
        private System.Nullable<decimal> durationField;
        
        private System.Nullable<decimal> modifiedDurationField;
        
        private string feriRatingField;
        
        private string morningstarRatingField;
        
        private System.Nullable<System.DateTime> morningstarRatingDateField;
        
        private IdentifierData benchmarkField;
        
        private System.Nullable<System.DateTime> fundVolumeDateField;
        
        private string fidaRatingField;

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
        public string fundtype {
            get {
                return this.fundtypeField;
            }
            set {
                this.fundtypeField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string benchmarkName {
            get {
                return this.benchmarkNameField;
            }
            set {
                this.benchmarkNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string strategy {
            get {
                return this.strategyField;
            }
            set {
                this.strategyField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerName {
            get {
                return this.issuerNameField;
            }
            set {
                this.issuerNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerAddress {
            get {
                return this.issuerAddressField;
            }
            set {
                this.issuerAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerStreet {
            get {
                return this.issuerStreetField;
            }
            set {
                this.issuerStreetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerPostalcode {
            get {
                return this.issuerPostalcodeField;
            }
            set {
                this.issuerPostalcodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerCity {
            get {
                return this.issuerCityField;
            }
            set {
                this.issuerCityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerEmail {
            get {
                return this.issuerEmailField;
            }
            set {
                this.issuerEmailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerUrl {
            get {
                return this.issuerUrlField;
            }
            set {
                this.issuerUrlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerPhone {
            get {
                return this.issuerPhoneField;
            }
            set {
                this.issuerPhoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuerFax {
            get {
                return this.issuerFaxField;
            }
            set {
                this.issuerFaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fundManager {
            get {
                return this.fundManagerField;
            }
            set {
                this.fundManagerField = value;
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
        public System.Nullable<decimal> fundVolume {
            get {
                return this.fundVolumeField;
            }
            set {
                this.fundVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fundVolumeCurrency {
            get {
                return this.fundVolumeCurrencyField;
            }
            set {
                this.fundVolumeCurrencyField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string distributionCount {
            get {
                return this.distributionCountField;
            }
            set {
                this.distributionCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string distributionFrequency {
            get {
                return this.distributionFrequencyField;
            }
            set {
                this.distributionFrequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> lastDistribution {
            get {
                return this.lastDistributionField;
            }
            set {
                this.lastDistributionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string distributionCurrency {
            get {
                return this.distributionCurrencyField;
            }
            set {
                this.distributionCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> lastDistributionDate {
            get {
                return this.lastDistributionDateField;
            }
            set {
                this.lastDistributionDateField = value;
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
        public System.Nullable<decimal> redemptionFee {
            get {
                return this.redemptionFeeField;
            }
            set {
                this.redemptionFeeField = value;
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
        public System.Nullable<decimal> srriValue {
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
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
        public System.Nullable<decimal> fundclassVolume {
            get {
                return this.fundclassVolumeField;
            }
            set {
                this.fundclassVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fundclassVolumeCurrency {
            get {
                return this.fundclassVolumeCurrencyField;
            }
            set {
                this.fundclassVolumeCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> fundclassVolumeDate {
            get {
                return this.fundclassVolumeDateField;
            }
            set {
                this.fundclassVolumeDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string efcfClassification {
            get {
                return this.efcfClassificationField;
            }
            set {
                this.efcfClassificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> minimumInvestment {
            get {
                return this.minimumInvestmentField;
            }
            set {
                this.minimumInvestmentField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> portfolioDate {
            get {
                return this.portfolioDateField;
            }
            set {
                this.portfolioDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> modifiedDuration {
            get {
                return this.modifiedDurationField;
            }
            set {
                this.modifiedDurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string feriRating {
            get {
                return this.feriRatingField;
            }
            set {
                this.feriRatingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string morningstarRating {
            get {
                return this.morningstarRatingField;
            }
            set {
                this.morningstarRatingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> morningstarRatingDate {
            get {
                return this.morningstarRatingDateField;
            }
            set {
                this.morningstarRatingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public IdentifierData benchmark {
            get {
                return this.benchmarkField;
            }
            set {
                this.benchmarkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> fundVolumeDate {
            get {
                return this.fundVolumeDateField;
            }
            set {
                this.fundVolumeDateField = value;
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
    }
}
#pragma warning restore 1591
