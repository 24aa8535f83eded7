#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_DetailedStaticData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string typenameField;
        
        private string fundtypeField;
        
        private string fundtypeBviCoarseField;
        
        private string countryField;
        
        private string tickersymbolField;
        
        private string benchmarknameField;
        
        private string currencyField;
        
        private string strategyField;
        
        private string investmentfocusField;
        
        private string issuerField;
        
        private string issuerAddressField;
        
        private string issuerStreetField;
        
        private string issuerPostalcodeField;
        
        private string issuerCityField;
        
        private string issuerEmailField;
        
        private string issuerUrlField;
        
        private string issuerPhoneField;
        
        private string issuerFaxField;
        
        private string fundmanagerField;
        
        private System.Nullable<System.DateTime> issuedateField;
        
        private System.Nullable<decimal> fundvolumeField;
        
        private string fundVolumeCurrencyField;
        
        private string distributionStrategyField;
        
        private string distributionCountField;
        
        private string distributionFrequencyField;
        
        private System.Nullable<decimal> lastDistributionField;
        
        private string distributionCurrencyField;
        
        private System.Nullable<System.DateTime> lastDistributionDateField;
        
        private System.Nullable<decimal> issuesurchargeField;
        
        private System.Nullable<decimal> managementfeeField;
        
        private System.Nullable<decimal> redemptionfeeField;
        
        private System.Nullable<decimal> accountfeeField;
        
        private System.Nullable<decimal> terField;
        
        private System.Nullable<decimal> ongoingChargeField;
        
        private System.Nullable<System.DateTime> ongoingChargeDateField;
        
        private string srriValueField;
        
        private System.Nullable<System.DateTime> srriValueDateField;
        
        private string diamondRatingField;
        
        private System.Nullable<System.DateTime> diamondRatingDateField;
        
        private System.Nullable<decimal> fundclassVolumeField;
        
        private string fundclassVolumeCurrencyField;
        
        private System.Nullable<System.DateTime> fundclassVolumeDateField;
        
        private string efcfClassificationField;
        
        private System.Nullable<decimal> minimumInvestmentField;
        
        private string minimumInvestmentDescriptionField;
        
        private string marketAdmissionField;
        
        private System.Nullable<System.DateTime> portfolioDateField;
        
        private System.Nullable<decimal> durationField;
        
        private System.Nullable<decimal> modifiedDurationField;
        
        private string feriRatingField;
        
        private string morningstarRatingField;
        
        private IdentifierData benchmarkField;
        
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
        public string benchmarkname {
            get {
                return this.benchmarknameField;
            }
            set {
                this.benchmarknameField = value;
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
        public string investmentfocus {
            get {
                return this.investmentfocusField;
            }
            set {
                this.investmentfocusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuer {
            get {
                return this.issuerField;
            }
            set {
                this.issuerField = value;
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
        public string fundmanager {
            get {
                return this.fundmanagerField;
            }
            set {
                this.fundmanagerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> issuedate {
            get {
                return this.issuedateField;
            }
            set {
                this.issuedateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> fundvolume {
            get {
                return this.fundvolumeField;
            }
            set {
                this.fundvolumeField = value;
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
        public System.Nullable<decimal> issuesurcharge {
            get {
                return this.issuesurchargeField;
            }
            set {
                this.issuesurchargeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> managementfee {
            get {
                return this.managementfeeField;
            }
            set {
                this.managementfeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> redemptionfee {
            get {
                return this.redemptionfeeField;
            }
            set {
                this.redemptionfeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> accountfee {
            get {
                return this.accountfeeField;
            }
            set {
                this.accountfeeField = value;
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
        public string minimumInvestmentDescription {
            get {
                return this.minimumInvestmentDescriptionField;
            }
            set {
                this.minimumInvestmentDescriptionField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public IdentifierData benchmark {
            get {
                return this.benchmarkField;
            }
            set {
                this.benchmarkField = value;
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FND_Allocations : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private System.Nullable<System.DateTime> referencedateField;
        
        private System.Nullable<Source> sourceField;
        
        private AllocationType[] allocationField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> referencedate {
            get {
                return this.referencedateField;
            }
            set {
                this.referencedateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<Source> source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("allocation")]
        public AllocationType[] allocation {
            get {
                return this.allocationField;
            }
            set {
                this.allocationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EDG_Data : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private EDGRatingData ratingField;
        
        private DDVRiskData riskdataField;
        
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
        
        public EDGRatingData rating {
            get {
                return this.ratingField;
            }
            set {
                this.ratingField = value;
            }
        }
        
        public DDVRiskData riskdata {
            get {
                return this.riskdataField;
            }
            set {
                this.riskdataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ED_MetaData : BlockType {
        
        private FinderMetaList countryField;
        
        private FinderMetaList eventCodeField;
        
        private FinderMetaList frequencyField;
        
        private EdEvent[] eventField;
        
        public FinderMetaList country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public FinderMetaList eventCode {
            get {
                return this.eventCodeField;
            }
            set {
                this.eventCodeField = value;
            }
        }
        
        public FinderMetaList frequency {
            get {
                return this.frequencyField;
            }
            set {
                this.frequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("event")]
        public EdEvent[] @event {
            get {
                return this.eventField;
            }
            set {
                this.eventField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ED_Detail : BlockType {
        
        private EdReleaseDetail[] detailField;
        
        [System.Xml.Serialization.XmlElementAttribute("detail")]
        public EdReleaseDetail[] detail {
            get {
                return this.detailField;
            }
            set {
                this.detailField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DirectoryList : BlockType {
        
        private string[] symbolField;
        
        [System.Xml.Serialization.XmlElementAttribute("symbol")]
        public string[] symbol {
            get {
                return this.symbolField;
            }
            set {
                this.symbolField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CER_StaticDataExtension : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private string typeField;
        
        private Attribute[] attributesField;
        
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("attribute", IsNullable=false)]
        public Attribute[] attributes {
            get {
                return this.attributesField;
            }
            set {
                this.attributesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CER_StaticData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string typenameField;
        
        private string countryField;
        
        private string tickersymbolField;
        
        private System.Nullable<System.DateTime> maturityField;
        
        private System.Nullable<decimal> subscriptionratioField;
        
        private string subscriptionratioTextField;
        
        private string underlyingIsinField;
        
        private string underlyingNameField;
        
        private string underlyingTypeField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> maturity {
            get {
                return this.maturityField;
            }
            set {
                this.maturityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> subscriptionratio {
            get {
                return this.subscriptionratioField;
            }
            set {
                this.subscriptionratioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string subscriptionratioText {
            get {
                return this.subscriptionratioTextField;
            }
            set {
                this.subscriptionratioTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingIsin {
            get {
                return this.underlyingIsinField;
            }
            set {
                this.underlyingIsinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingName {
            get {
                return this.underlyingNameField;
            }
            set {
                this.underlyingNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingType {
            get {
                return this.underlyingTypeField;
            }
            set {
                this.underlyingTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CER_FinderMetadata : BlockType {
        
        private FinderMetaList certificateTypeField;
        
        private FinderMetaList certificateTypeFENDAZOField;
        
        private FinderMetaList issuernameField;
        
        private FinderMetaList marketsField;
        
        private FinderMetaList typeKeyField;
        
        private FinderMetaList typeField;
        
        private FinderMetaList subtypeKeyField;
        
        private FinderMetaList subtypeField;
        
        private FinderMetaList leverageTypeField;
        
        public FinderMetaList certificateType {
            get {
                return this.certificateTypeField;
            }
            set {
                this.certificateTypeField = value;
            }
        }
        
        public FinderMetaList certificateTypeFENDAZO {
            get {
                return this.certificateTypeFENDAZOField;
            }
            set {
                this.certificateTypeFENDAZOField = value;
            }
        }
        
        public FinderMetaList issuername {
            get {
                return this.issuernameField;
            }
            set {
                this.issuernameField = value;
            }
        }
        
        public FinderMetaList markets {
            get {
                return this.marketsField;
            }
            set {
                this.marketsField = value;
            }
        }
        
        public FinderMetaList typeKey {
            get {
                return this.typeKeyField;
            }
            set {
                this.typeKeyField = value;
            }
        }
        
        public FinderMetaList type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public FinderMetaList subtypeKey {
            get {
                return this.subtypeKeyField;
            }
            set {
                this.subtypeKeyField = value;
            }
        }
        
        public FinderMetaList subtype {
            get {
                return this.subtypeField;
            }
            set {
                this.subtypeField = value;
            }
        }
        
        public FinderMetaList leverageType {
            get {
                return this.leverageTypeField;
            }
            set {
                this.leverageTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CER_BestTool : BlockType {
        
        private CER_BestToolRow[] rowField;
        
        [System.Xml.Serialization.XmlElementAttribute("row")]
        public CER_BestToolRow[] row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CER_AnalogInstruments : BlockType {
        
        private IdentifierData[] elementField;
        
        [System.Xml.Serialization.XmlElementAttribute("element")]
        public IdentifierData[] element {
            get {
                return this.elementField;
            }
            set {
                this.elementField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CDS_FinderMetadata : BlockType {
        
        private FinderMetaList issuernameField;
        
        private FinderMetaList maturityField;
        
        private FinderMetaList debtRankingField;
        
        private FinderMetaList issuerTypeField;
        
        private FinderMetaList restructuringRuleField;
        
        private FinderMetaList currencyField;
        
        private FinderMetaList sourceField;
        
        private FinderMetaList sectorField;
        
        private FinderMetaList ratingField;
        
        private FinderMetaList standardField;
        
        public FinderMetaList issuername {
            get {
                return this.issuernameField;
            }
            set {
                this.issuernameField = value;
            }
        }
        
        public FinderMetaList maturity {
            get {
                return this.maturityField;
            }
            set {
                this.maturityField = value;
            }
        }
        
        public FinderMetaList debtRanking {
            get {
                return this.debtRankingField;
            }
            set {
                this.debtRankingField = value;
            }
        }
        
        public FinderMetaList issuerType {
            get {
                return this.issuerTypeField;
            }
            set {
                this.issuerTypeField = value;
            }
        }
        
        public FinderMetaList restructuringRule {
            get {
                return this.restructuringRuleField;
            }
            set {
                this.restructuringRuleField = value;
            }
        }
        
        public FinderMetaList currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public FinderMetaList source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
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
        
        public FinderMetaList rating {
            get {
                return this.ratingField;
            }
            set {
                this.ratingField = value;
            }
        }
        
        public FinderMetaList standard {
            get {
                return this.standardField;
            }
            set {
                this.standardField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BND_YieldStructure : BlockType {
        
        private BndYieldStructureCountry[] countryField;
        
        [System.Xml.Serialization.XmlElementAttribute("country")]
        public BndYieldStructureCountry[] country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BND_StaticData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string typenameField;
        
        private string bondtypeField;
        
        private string bondRankField;
        
        private string countryField;
        
        private string tickersymbolField;
        
        private System.Nullable<decimal> interestField;
        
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
        public string bondtype {
            get {
                return this.bondtypeField;
            }
            set {
                this.bondtypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string bondRank {
            get {
                return this.bondRankField;
            }
            set {
                this.bondRankField = value;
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
        public System.Nullable<decimal> interest {
            get {
                return this.interestField;
            }
            set {
                this.interestField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BND_PriceData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private PriceData pricedataField;
        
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
        
        public PriceData pricedata {
            get {
                return this.pricedataField;
            }
            set {
                this.pricedataField = value;
            }
        }
    }
}

#pragma warning restore 1591
