namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BND_IssuerFinderMetaData : BlockType {
        
        private FinderMetaList sourceField;
        
        private FinderMetaList countryIsoField;
        
        private FinderMetaList currencyIsoField;
        
        private FinderMetaList ratingFitchIssuerLongTermField;
        
        private FinderMetaList ratingFitchIssuerShortTermField;
        
        private FinderMetaList ratingFitchIssuerIFSField;
        
        private FinderMetaList ratingMoodysIssuerBFSField;
        
        private FinderMetaList ratingMoodysIssuerLongTermField;
        
        private FinderMetaList ratingMoodysIssuerShortTermField;
        
        private FinderMetaList ratingMoodysIssuerLongTermBackedField;
        
        private FinderMetaList ratingMoodysIssuerShortTermBackedField;
        
        private FinderMetaList ratingMoodysIssuerLongTermSuField;
        
        private FinderMetaList ratingMoodysIssuerShortTermSuField;
        
        private FinderMetaList ratingMoodysIssuerLongTermSuBackedField;
        
        private FinderMetaList ratingMoodysIssuerShortTermSuBackedField;
        
        private FinderMetaList ratingMoodysIssuerLongTermBdrField;
        
        private FinderMetaList ratingMoodysIssuerShortTermBdrField;
        
        private FinderMetaList ratingMoodysIssuerLongTermBdrBackedField;
        
        private FinderMetaList ratingMoodysIssuerShortTermBdrBackedField;
        
        private FinderMetaList ratingMoodysIssuerLongTermIfsrField;
        
        private FinderMetaList ratingMoodysIssuerShortTermIfsrField;
        
        private FinderMetaList ratingMoodysIssuerLongTermIfsrBackedField;
        
        private FinderMetaList ratingMoodysIssuerShortTermIfsrBackedField;
        
        private FinderMetaList ratingStandardAndPoorsIssuerLongTermField;
        
        private FinderMetaList ratingStandardAndPoorsIssuerLongTermRegulatoryIdField;
        
        private FinderMetaList ratingStandardAndPoorsIssuerShortTermField;
        
        private FinderMetaList ratingStandardAndPoorsIssuerLongTermFSRField;
        
        private FinderMetaList ratingStandardAndPoorsIssuerShortTermFSRField;
        /// <remarks/>
        public FinderMetaList source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList countryIso {
            get {
                return this.countryIsoField;
            }
            set {
                this.countryIsoField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList currencyIso {
            get {
                return this.currencyIsoField;
            }
            set {
                this.currencyIsoField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFitchIssuerLongTerm {
            get {
                return this.ratingFitchIssuerLongTermField;
            }
            set {
                this.ratingFitchIssuerLongTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFitchIssuerShortTerm {
            get {
                return this.ratingFitchIssuerShortTermField;
            }
            set {
                this.ratingFitchIssuerShortTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFitchIssuerIFS {
            get {
                return this.ratingFitchIssuerIFSField;
            }
            set {
                this.ratingFitchIssuerIFSField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerBFS {
            get {
                return this.ratingMoodysIssuerBFSField;
            }
            set {
                this.ratingMoodysIssuerBFSField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTerm {
            get {
                return this.ratingMoodysIssuerLongTermField;
            }
            set {
                this.ratingMoodysIssuerLongTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTerm {
            get {
                return this.ratingMoodysIssuerShortTermField;
            }
            set {
                this.ratingMoodysIssuerShortTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTermBacked {
            get {
                return this.ratingMoodysIssuerLongTermBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTermBacked {
            get {
                return this.ratingMoodysIssuerShortTermBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTermSu {
            get {
                return this.ratingMoodysIssuerLongTermSuField;
            }
            set {
                this.ratingMoodysIssuerLongTermSuField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTermSu {
            get {
                return this.ratingMoodysIssuerShortTermSuField;
            }
            set {
                this.ratingMoodysIssuerShortTermSuField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTermSuBacked {
            get {
                return this.ratingMoodysIssuerLongTermSuBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermSuBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTermSuBacked {
            get {
                return this.ratingMoodysIssuerShortTermSuBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermSuBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTermBdr {
            get {
                return this.ratingMoodysIssuerLongTermBdrField;
            }
            set {
                this.ratingMoodysIssuerLongTermBdrField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTermBdr {
            get {
                return this.ratingMoodysIssuerShortTermBdrField;
            }
            set {
                this.ratingMoodysIssuerShortTermBdrField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTermBdrBacked {
            get {
                return this.ratingMoodysIssuerLongTermBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTermBdrBacked {
            get {
                return this.ratingMoodysIssuerShortTermBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTermIfsr {
            get {
                return this.ratingMoodysIssuerLongTermIfsrField;
            }
            set {
                this.ratingMoodysIssuerLongTermIfsrField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTermIfsr {
            get {
                return this.ratingMoodysIssuerShortTermIfsrField;
            }
            set {
                this.ratingMoodysIssuerShortTermIfsrField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerLongTermIfsrBacked {
            get {
                return this.ratingMoodysIssuerLongTermIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysIssuerShortTermIfsrBacked {
            get {
                return this.ratingMoodysIssuerShortTermIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingStandardAndPoorsIssuerLongTerm {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingStandardAndPoorsIssuerLongTermRegulatoryId {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermRegulatoryIdField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermRegulatoryIdField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingStandardAndPoorsIssuerShortTerm {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingStandardAndPoorsIssuerLongTermFSR {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermFSRField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingStandardAndPoorsIssuerShortTermFSR {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermFSRField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BND_FinderMetadata : BlockType {
        
        private FinderMetaList countryField;
        
        private FinderMetaList couponTypeField;
        
        private FinderMetaList bondTypeField;
        
        private FinderMetaList bondRankField;
        
        private FinderMetaList issuernameField;
        
        private FinderMetaList ratingMoodysField;
        
        private FinderMetaList currencyField;
        
        private FinderMetaList issuerCategoryField;
        
        private FinderMetaList sectorField;
        
        private FinderMetaList marketsField;
        
        private FinderMetaList ratingFitchLongTermField;
        
        private FinderMetaList ratingFitchLongTermActionField;
        
        private FinderMetaList ratingFitchShortTermField;
        
        private FinderMetaList ratingFitchShortTermActionField;
        
        private FinderMetaList ratingMoodysLongTermField;
        
        private FinderMetaList ratingMoodysLongTermActionField;
        
        private FinderMetaList ratingMoodysShortTermField;
        
        private FinderMetaList ratingMoodysShortTermActionField;
        
        private FinderMetaList ratingSnPLocalShortTermField;
        
        private FinderMetaList ratingSnPLocalLongTermField;
        
        private FinderMetaList ratingSnPLongTermField;
        
        private FinderMetaList ratingSnPLongTermActionField;
        
        private FinderMetaList ratingSnPShortTermField;
        
        private FinderMetaList ratingSnPShortTermActionField;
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
        public FinderMetaList couponType {
            get {
                return this.couponTypeField;
            }
            set {
                this.couponTypeField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList bondType {
            get {
                return this.bondTypeField;
            }
            set {
                this.bondTypeField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList bondRank {
            get {
                return this.bondRankField;
            }
            set {
                this.bondRankField = value;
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
        public FinderMetaList ratingMoodys {
            get {
                return this.ratingMoodysField;
            }
            set {
                this.ratingMoodysField = value;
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
        public FinderMetaList issuerCategory {
            get {
                return this.issuerCategoryField;
            }
            set {
                this.issuerCategoryField = value;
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
        public FinderMetaList markets {
            get {
                return this.marketsField;
            }
            set {
                this.marketsField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFitchLongTerm {
            get {
                return this.ratingFitchLongTermField;
            }
            set {
                this.ratingFitchLongTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFitchLongTermAction {
            get {
                return this.ratingFitchLongTermActionField;
            }
            set {
                this.ratingFitchLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFitchShortTerm {
            get {
                return this.ratingFitchShortTermField;
            }
            set {
                this.ratingFitchShortTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingFitchShortTermAction {
            get {
                return this.ratingFitchShortTermActionField;
            }
            set {
                this.ratingFitchShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysLongTerm {
            get {
                return this.ratingMoodysLongTermField;
            }
            set {
                this.ratingMoodysLongTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysLongTermAction {
            get {
                return this.ratingMoodysLongTermActionField;
            }
            set {
                this.ratingMoodysLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysShortTerm {
            get {
                return this.ratingMoodysShortTermField;
            }
            set {
                this.ratingMoodysShortTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingMoodysShortTermAction {
            get {
                return this.ratingMoodysShortTermActionField;
            }
            set {
                this.ratingMoodysShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingSnPLocalShortTerm {
            get {
                return this.ratingSnPLocalShortTermField;
            }
            set {
                this.ratingSnPLocalShortTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingSnPLocalLongTerm {
            get {
                return this.ratingSnPLocalLongTermField;
            }
            set {
                this.ratingSnPLocalLongTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingSnPLongTerm {
            get {
                return this.ratingSnPLongTermField;
            }
            set {
                this.ratingSnPLongTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingSnPLongTermAction {
            get {
                return this.ratingSnPLongTermActionField;
            }
            set {
                this.ratingSnPLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingSnPShortTerm {
            get {
                return this.ratingSnPShortTermField;
            }
            set {
                this.ratingSnPShortTermField = value;
            }
        }
        
        /// <remarks/>
        public FinderMetaList ratingSnPShortTermAction {
            get {
                return this.ratingSnPShortTermActionField;
            }
            set {
                this.ratingSnPShortTermActionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BND_DetailedStaticData : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private IdentifierData benchmarkField;
        
        private string wmNameField;
        
        private string bondTypeField;
        
        private string bondRankField;
        
        private string countryField;
        
        private string issuernameField;
        
        private System.Nullable<System.DateTime> issueDateField;
        
        private System.Nullable<decimal> issuePriceField;
        
        private System.Nullable<decimal> issueVolumeField;
        
        private string issueCurrencyField;
        
        private string interestTypeField;
        
        private string interestTypeNameField;
        
        private System.Nullable<decimal> interestField;
        
        private string interestRunDeviationField;
        
        private string interestCalculationMethodField;
        
        private System.Nullable<decimal> redemptionPriceField;
        
        private System.Nullable<System.DateTime> expirationDateField;
        
        private string couponFrequencyField;
        
        private string couponDateDaysField;
        
        private string couponDateDayField;
        
        private string couponDateMonthField;
        
        private System.Nullable<System.DateTime> firstCouponDateField;
        
        private System.Nullable<System.DateTime> lastCouponDateField;
        
        private string ratingFitchShortTermField;
        
        private System.Nullable<System.DateTime> ratingFitchShortTermDateField;
        
        private string ratingFitchLongTermField;
        
        private System.Nullable<System.DateTime> ratingFitchLongTermDateField;
        
        private string ratingMoodysField;
        
        private System.Nullable<System.DateTime> ratingMoodysDateField;
        
        private string ratingMoodysActionField;
        
        private string ratingMoodysShortField;
        
        private System.Nullable<System.DateTime> ratingMoodysShortDateField;
        
        private string ratingMoodysShortActionField;
        
        private string ratingSnPShortTermField;
        
        private System.Nullable<System.DateTime> ratingSnPShortTermDateField;
        
        private string ratingSnPLongTermField;
        
        private System.Nullable<System.DateTime> ratingSnPLongTermDateField;
        
        private string ratingSnPLocalShortTermField;
        
        private System.Nullable<System.DateTime> ratingSnPLocalShortTermDateField;
        
        private string ratingSnPLocalLongTermField;
        
        private System.Nullable<System.DateTime> ratingSnPLocalLongTermDateField;
        
        private string ratingSnPLongTermRegulatoryIdField;
        
        private string ratingSnPLongTermQualifierField;
        
        private System.Nullable<System.DateTime> couponDateField;
        
        private System.Nullable<decimal> smallestTransferableUnitField;
        
        private System.Nullable<decimal> minAmountOfTransferableUnitField;
        
        private System.Nullable<decimal> conversionFactorField;
        
        private System.Nullable<decimal> minimumInterestField;
        
        private System.Nullable<decimal> maximumInterestField;
        
        private System.Nullable<decimal> interestRateIBORField;
        
        private System.Nullable<decimal> interestDependencyLevelField;
        
        private string wknReferenceInterestField;
        
        private IdentifierData referenceInterestField;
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
        public string wmName {
            get {
                return this.wmNameField;
            }
            set {
                this.wmNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string bondType {
            get {
                return this.bondTypeField;
            }
            set {
                this.bondTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string bondRank {
            get {
                return this.bondRankField;
            }
            set {
                this.bondRankField = value;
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
        public string issuername {
            get {
                return this.issuernameField;
            }
            set {
                this.issuernameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> issueDate {
            get {
                return this.issueDateField;
            }
            set {
                this.issueDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> issuePrice {
            get {
                return this.issuePriceField;
            }
            set {
                this.issuePriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> issueVolume {
            get {
                return this.issueVolumeField;
            }
            set {
                this.issueVolumeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issueCurrency {
            get {
                return this.issueCurrencyField;
            }
            set {
                this.issueCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string interestType {
            get {
                return this.interestTypeField;
            }
            set {
                this.interestTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string interestTypeName {
            get {
                return this.interestTypeNameField;
            }
            set {
                this.interestTypeNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interest {
            get {
                return this.interestField;
            }
            set {
                this.interestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string interestRunDeviation {
            get {
                return this.interestRunDeviationField;
            }
            set {
                this.interestRunDeviationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string interestCalculationMethod {
            get {
                return this.interestCalculationMethodField;
            }
            set {
                this.interestCalculationMethodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> redemptionPrice {
            get {
                return this.redemptionPriceField;
            }
            set {
                this.redemptionPriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> expirationDate {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string couponFrequency {
            get {
                return this.couponFrequencyField;
            }
            set {
                this.couponFrequencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string couponDateDays {
            get {
                return this.couponDateDaysField;
            }
            set {
                this.couponDateDaysField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string couponDateDay {
            get {
                return this.couponDateDayField;
            }
            set {
                this.couponDateDayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string couponDateMonth {
            get {
                return this.couponDateMonthField;
            }
            set {
                this.couponDateMonthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> firstCouponDate {
            get {
                return this.firstCouponDateField;
            }
            set {
                this.firstCouponDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> lastCouponDate {
            get {
                return this.lastCouponDateField;
            }
            set {
                this.lastCouponDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchShortTerm {
            get {
                return this.ratingFitchShortTermField;
            }
            set {
                this.ratingFitchShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingFitchShortTermDate {
            get {
                return this.ratingFitchShortTermDateField;
            }
            set {
                this.ratingFitchShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchLongTerm {
            get {
                return this.ratingFitchLongTermField;
            }
            set {
                this.ratingFitchLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingFitchLongTermDate {
            get {
                return this.ratingFitchLongTermDateField;
            }
            set {
                this.ratingFitchLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodys {
            get {
                return this.ratingMoodysField;
            }
            set {
                this.ratingMoodysField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysDate {
            get {
                return this.ratingMoodysDateField;
            }
            set {
                this.ratingMoodysDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysAction {
            get {
                return this.ratingMoodysActionField;
            }
            set {
                this.ratingMoodysActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysShort {
            get {
                return this.ratingMoodysShortField;
            }
            set {
                this.ratingMoodysShortField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysShortDate {
            get {
                return this.ratingMoodysShortDateField;
            }
            set {
                this.ratingMoodysShortDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysShortAction {
            get {
                return this.ratingMoodysShortActionField;
            }
            set {
                this.ratingMoodysShortActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingSnPShortTerm {
            get {
                return this.ratingSnPShortTermField;
            }
            set {
                this.ratingSnPShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingSnPShortTermDate {
            get {
                return this.ratingSnPShortTermDateField;
            }
            set {
                this.ratingSnPShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingSnPLongTerm {
            get {
                return this.ratingSnPLongTermField;
            }
            set {
                this.ratingSnPLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingSnPLongTermDate {
            get {
                return this.ratingSnPLongTermDateField;
            }
            set {
                this.ratingSnPLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingSnPLocalShortTerm {
            get {
                return this.ratingSnPLocalShortTermField;
            }
            set {
                this.ratingSnPLocalShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingSnPLocalShortTermDate {
            get {
                return this.ratingSnPLocalShortTermDateField;
            }
            set {
                this.ratingSnPLocalShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingSnPLocalLongTerm {
            get {
                return this.ratingSnPLocalLongTermField;
            }
            set {
                this.ratingSnPLocalLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingSnPLocalLongTermDate {
            get {
                return this.ratingSnPLocalLongTermDateField;
            }
            set {
                this.ratingSnPLocalLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingSnPLongTermRegulatoryId {
            get {
                return this.ratingSnPLongTermRegulatoryIdField;
            }
            set {
                this.ratingSnPLongTermRegulatoryIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingSnPLongTermQualifier {
            get {
                return this.ratingSnPLongTermQualifierField;
            }
            set {
                this.ratingSnPLongTermQualifierField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> couponDate {
            get {
                return this.couponDateField;
            }
            set {
                this.couponDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> smallestTransferableUnit {
            get {
                return this.smallestTransferableUnitField;
            }
            set {
                this.smallestTransferableUnitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> minAmountOfTransferableUnit {
            get {
                return this.minAmountOfTransferableUnitField;
            }
            set {
                this.minAmountOfTransferableUnitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> conversionFactor {
            get {
                return this.conversionFactorField;
            }
            set {
                this.conversionFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> minimumInterest {
            get {
                return this.minimumInterestField;
            }
            set {
                this.minimumInterestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> maximumInterest {
            get {
                return this.maximumInterestField;
            }
            set {
                this.maximumInterestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interestRateIBOR {
            get {
                return this.interestRateIBORField;
            }
            set {
                this.interestRateIBORField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interestDependencyLevel {
            get {
                return this.interestDependencyLevelField;
            }
            set {
                this.interestDependencyLevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string wknReferenceInterest {
            get {
                return this.wknReferenceInterestField;
            }
            set {
                this.wknReferenceInterestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public IdentifierData referenceInterest {
            get {
                return this.referenceInterestField;
            }
            set {
                this.referenceInterestField = value;
            }
        }
    }
}
