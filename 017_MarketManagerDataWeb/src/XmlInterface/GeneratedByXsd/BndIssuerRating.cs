namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BndIssuerRating :IFinderElement {
        
        private string sourceField;
        
        private string issuernameField;
        
        private string leiField;
        
        private string vwdcodeField;
        
        private string countryIsoField;
        
        private string currencyIsoField;
        
        private string ratingFitchIssuerLongTermField;
        
        private string ratingFitchIssuerLongTermActionField;
        
        private System.Nullable<System.DateTime> ratingFitchIssuerLongTermDateField;
        
        private string ratingFitchIssuerShortTermField;
        
        private string ratingFitchIssuerShortTermActionField;
        
        private System.Nullable<System.DateTime> ratingFitchIssuerShortTermDateField;
        
        private string ratingFitchIssuerIFSField;
        
        private string ratingFitchIssuerIFSActionField;
        
        private System.Nullable<System.DateTime> ratingFitchIssuerIFSDateField;
        
        private string ratingMoodysIssuerBFSField;
        
        private string ratingMoodysIssuerBFSActionField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerBFSDateField;
        
        private string ratingMoodysIssuerLongTermField;
        
        private string ratingMoodysIssuerLongTermActionField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateField;
        
        private string ratingMoodysIssuerShortTermField;
        
        private string ratingMoodysIssuerShortTermActionField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateField;
        
        private string ratingMoodysIssuerLongTermBackedField;
        
        private string ratingMoodysIssuerLongTermActionBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateBackedField;
        
        private string ratingMoodysIssuerShortTermBackedField;
        
        private string ratingMoodysIssuerShortTermActionBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateBackedField;
        
        private string ratingMoodysIssuerLongTermSuField;
        
        private string ratingMoodysIssuerLongTermActionSuField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateSuField;
        
        private string ratingMoodysIssuerShortTermSuField;
        
        private string ratingMoodysIssuerShortTermActionSuField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateSuField;
        
        private string ratingMoodysIssuerLongTermSuBackedField;
        
        private string ratingMoodysIssuerLongTermActionSuBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateSuBackedField;
        
        private string ratingMoodysIssuerShortTermSuBackedField;
        
        private string ratingMoodysIssuerShortTermActionSuBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateSuBackedField;
        
        private string ratingMoodysIssuerLongTermBdrField;
        
        private string ratingMoodysIssuerLongTermActionBdrField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateBdrField;
        
        private string ratingMoodysIssuerShortTermBdrField;
        
        private string ratingMoodysIssuerShortTermActionBdrField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateBdrField;
        
        private string ratingMoodysIssuerLongTermBdrBackedField;
        
        private string ratingMoodysIssuerLongTermActionBdrBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateBdrBackedField;
        
        private string ratingMoodysIssuerShortTermBdrBackedField;
        
        private string ratingMoodysIssuerShortTermActionBdrBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateBdrBackedField;
        
        private string ratingMoodysIssuerLongTermIfsrField;
        
        private string ratingMoodysIssuerLongTermActionIfsrField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateIfsrField;
        
        private string ratingMoodysIssuerShortTermIfsrField;
        
        private string ratingMoodysIssuerShortTermActionIfsrField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateIfsrField;
        
        private string ratingMoodysIssuerLongTermIfsrBackedField;
        
        private string ratingMoodysIssuerLongTermActionIfsrBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateIfsrBackedField;
        
        private string ratingMoodysIssuerShortTermIfsrBackedField;
        
        private string ratingMoodysIssuerShortTermActionIfsrBackedField;
        
        private System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateIfsrBackedField;
        
        private string ratingStandardAndPoorsIssuerLongTermField;
        
        private string ratingStandardAndPoorsIssuerLongTermActionField;
        
        private System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerLongTermDateField;
        
        private string ratingStandardAndPoorsIssuerLongTermRegulatoryIdField;
        
        private string ratingStandardAndPoorsIssuerShortTermField;
        
        private string ratingStandardAndPoorsIssuerShortTermActionField;
        
        private System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerShortTermDateField;
        
        private string ratingStandardAndPoorsIssuerLongTermFSRField;
        
        private string ratingStandardAndPoorsIssuerLongTermActionFSRField;
        
        private System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerLongTermDateFSRField;
        
        private string ratingStandardAndPoorsIssuerShortTermFSRField;
        
        private string ratingStandardAndPoorsIssuerShortTermActionFSRField;
        
        private System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerShortTermDateFSRField;
        
        /// <remarks/>
        public string source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        /// <remarks/>
        public string issuername {
            get {
                return this.issuernameField;
            }
            set {
                this.issuernameField = value;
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
        public string vwdcode {
            get {
                return this.vwdcodeField;
            }
            set {
                this.vwdcodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string countryIso {
            get {
                return this.countryIsoField;
            }
            set {
                this.countryIsoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string currencyIso {
            get {
                return this.currencyIsoField;
            }
            set {
                this.currencyIsoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchIssuerLongTerm {
            get {
                return this.ratingFitchIssuerLongTermField;
            }
            set {
                this.ratingFitchIssuerLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchIssuerLongTermAction {
            get {
                return this.ratingFitchIssuerLongTermActionField;
            }
            set {
                this.ratingFitchIssuerLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingFitchIssuerLongTermDate {
            get {
                return this.ratingFitchIssuerLongTermDateField;
            }
            set {
                this.ratingFitchIssuerLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchIssuerShortTerm {
            get {
                return this.ratingFitchIssuerShortTermField;
            }
            set {
                this.ratingFitchIssuerShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchIssuerShortTermAction {
            get {
                return this.ratingFitchIssuerShortTermActionField;
            }
            set {
                this.ratingFitchIssuerShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingFitchIssuerShortTermDate {
            get {
                return this.ratingFitchIssuerShortTermDateField;
            }
            set {
                this.ratingFitchIssuerShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchIssuerIFS {
            get {
                return this.ratingFitchIssuerIFSField;
            }
            set {
                this.ratingFitchIssuerIFSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingFitchIssuerIFSAction {
            get {
                return this.ratingFitchIssuerIFSActionField;
            }
            set {
                this.ratingFitchIssuerIFSActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingFitchIssuerIFSDate {
            get {
                return this.ratingFitchIssuerIFSDateField;
            }
            set {
                this.ratingFitchIssuerIFSDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerBFS {
            get {
                return this.ratingMoodysIssuerBFSField;
            }
            set {
                this.ratingMoodysIssuerBFSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerBFSAction {
            get {
                return this.ratingMoodysIssuerBFSActionField;
            }
            set {
                this.ratingMoodysIssuerBFSActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerBFSDate {
            get {
                return this.ratingMoodysIssuerBFSDateField;
            }
            set {
                this.ratingMoodysIssuerBFSDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTerm {
            get {
                return this.ratingMoodysIssuerLongTermField;
            }
            set {
                this.ratingMoodysIssuerLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermAction {
            get {
                return this.ratingMoodysIssuerLongTermActionField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDate {
            get {
                return this.ratingMoodysIssuerLongTermDateField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTerm {
            get {
                return this.ratingMoodysIssuerShortTermField;
            }
            set {
                this.ratingMoodysIssuerShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermAction {
            get {
                return this.ratingMoodysIssuerShortTermActionField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDate {
            get {
                return this.ratingMoodysIssuerShortTermDateField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermBacked {
            get {
                return this.ratingMoodysIssuerLongTermBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermActionBacked {
            get {
                return this.ratingMoodysIssuerLongTermActionBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateBacked {
            get {
                return this.ratingMoodysIssuerLongTermDateBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermBacked {
            get {
                return this.ratingMoodysIssuerShortTermBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermActionBacked {
            get {
                return this.ratingMoodysIssuerShortTermActionBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateBacked {
            get {
                return this.ratingMoodysIssuerShortTermDateBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermSu {
            get {
                return this.ratingMoodysIssuerLongTermSuField;
            }
            set {
                this.ratingMoodysIssuerLongTermSuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermActionSu {
            get {
                return this.ratingMoodysIssuerLongTermActionSuField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionSuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateSu {
            get {
                return this.ratingMoodysIssuerLongTermDateSuField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateSuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermSu {
            get {
                return this.ratingMoodysIssuerShortTermSuField;
            }
            set {
                this.ratingMoodysIssuerShortTermSuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermActionSu {
            get {
                return this.ratingMoodysIssuerShortTermActionSuField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionSuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateSu {
            get {
                return this.ratingMoodysIssuerShortTermDateSuField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateSuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermSuBacked {
            get {
                return this.ratingMoodysIssuerLongTermSuBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermSuBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermActionSuBacked {
            get {
                return this.ratingMoodysIssuerLongTermActionSuBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionSuBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateSuBacked {
            get {
                return this.ratingMoodysIssuerLongTermDateSuBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateSuBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermSuBacked {
            get {
                return this.ratingMoodysIssuerShortTermSuBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermSuBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermActionSuBacked {
            get {
                return this.ratingMoodysIssuerShortTermActionSuBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionSuBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateSuBacked {
            get {
                return this.ratingMoodysIssuerShortTermDateSuBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateSuBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermBdr {
            get {
                return this.ratingMoodysIssuerLongTermBdrField;
            }
            set {
                this.ratingMoodysIssuerLongTermBdrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermActionBdr {
            get {
                return this.ratingMoodysIssuerLongTermActionBdrField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionBdrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateBdr {
            get {
                return this.ratingMoodysIssuerLongTermDateBdrField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateBdrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermBdr {
            get {
                return this.ratingMoodysIssuerShortTermBdrField;
            }
            set {
                this.ratingMoodysIssuerShortTermBdrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermActionBdr {
            get {
                return this.ratingMoodysIssuerShortTermActionBdrField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionBdrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateBdr {
            get {
                return this.ratingMoodysIssuerShortTermDateBdrField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateBdrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermBdrBacked {
            get {
                return this.ratingMoodysIssuerLongTermBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermActionBdrBacked {
            get {
                return this.ratingMoodysIssuerLongTermActionBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateBdrBacked {
            get {
                return this.ratingMoodysIssuerLongTermDateBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermBdrBacked {
            get {
                return this.ratingMoodysIssuerShortTermBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermActionBdrBacked {
            get {
                return this.ratingMoodysIssuerShortTermActionBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateBdrBacked {
            get {
                return this.ratingMoodysIssuerShortTermDateBdrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateBdrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermIfsr {
            get {
                return this.ratingMoodysIssuerLongTermIfsrField;
            }
            set {
                this.ratingMoodysIssuerLongTermIfsrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermActionIfsr {
            get {
                return this.ratingMoodysIssuerLongTermActionIfsrField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionIfsrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateIfsr {
            get {
                return this.ratingMoodysIssuerLongTermDateIfsrField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateIfsrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermIfsr {
            get {
                return this.ratingMoodysIssuerShortTermIfsrField;
            }
            set {
                this.ratingMoodysIssuerShortTermIfsrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermActionIfsr {
            get {
                return this.ratingMoodysIssuerShortTermActionIfsrField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionIfsrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateIfsr {
            get {
                return this.ratingMoodysIssuerShortTermDateIfsrField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateIfsrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermIfsrBacked {
            get {
                return this.ratingMoodysIssuerLongTermIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerLongTermActionIfsrBacked {
            get {
                return this.ratingMoodysIssuerLongTermActionIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermActionIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerLongTermDateIfsrBacked {
            get {
                return this.ratingMoodysIssuerLongTermDateIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerLongTermDateIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermIfsrBacked {
            get {
                return this.ratingMoodysIssuerShortTermIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingMoodysIssuerShortTermActionIfsrBacked {
            get {
                return this.ratingMoodysIssuerShortTermActionIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermActionIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingMoodysIssuerShortTermDateIfsrBacked {
            get {
                return this.ratingMoodysIssuerShortTermDateIfsrBackedField;
            }
            set {
                this.ratingMoodysIssuerShortTermDateIfsrBackedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerLongTerm {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerLongTermAction {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermActionField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerLongTermDate {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermDateField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerLongTermRegulatoryId {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermRegulatoryIdField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermRegulatoryIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerShortTerm {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerShortTermAction {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermActionField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermActionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerShortTermDate {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermDateField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerLongTermFSR {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermFSRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerLongTermActionFSR {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermActionFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermActionFSRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerLongTermDateFSR {
            get {
                return this.ratingStandardAndPoorsIssuerLongTermDateFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerLongTermDateFSRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerShortTermFSR {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermFSRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ratingStandardAndPoorsIssuerShortTermActionFSR {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermActionFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermActionFSRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> ratingStandardAndPoorsIssuerShortTermDateFSR {
            get {
                return this.ratingStandardAndPoorsIssuerShortTermDateFSRField;
            }
            set {
                this.ratingStandardAndPoorsIssuerShortTermDateFSRField = value;
            }
        }
        
        /// <summary>
        /// Enables simple access to vwdcode via IFinderElement Interface
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Instrument {
            get {
                if (vwdcode != null)
                {
                    return vwdcode;
                }
                return "";
            }
        }
    }
}
