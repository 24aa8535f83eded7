#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_RatingData : BlockType
    {

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private string ratingFitchSTField;

        private System.Nullable<System.DateTime> ratingFitchSTDateField;

        private string ratingFitchSTActionField;

        private string ratingFitchLTField;

        private System.Nullable<System.DateTime> ratingFitchLTDateField;

        private string ratingFitchLTActionField;

        private string ratingFitchIssuerSTField;

        private System.Nullable<System.DateTime> ratingFitchIssuerSTDateField;

        private string ratingFitchIssuerSTActionField;

        private string ratingFitchIssuerLTField;

        private System.Nullable<System.DateTime> ratingFitchIssuerLTDateField;

        private string ratingFitchIssuerLTActionField;

        private string ratingMoodysSTField;

        private System.Nullable<System.DateTime> ratingMoodysSTDateField;

        private string ratingMoodysSTActionField;

        private string ratingMoodysLTField;

        private System.Nullable<System.DateTime> ratingMoodysLTDateField;

        private string ratingMoodysLTActionField;

        private string ratingSnPSTField;

        private System.Nullable<System.DateTime> ratingSnPSTDateField;

        private string ratingSnPSTActionField;

        private string ratingSnPLTField;

        private System.Nullable<System.DateTime> ratingSnPLTDateField;

        private string ratingSnPLTActionField;

        private string ratingSnPLTRegulatoryIdField;

        private string ratingSnPLTQualifierField;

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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchST
        {
            get
            {
                return this.ratingFitchSTField;
            }
            set
            {
                this.ratingFitchSTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingFitchSTDate
        {
            get
            {
                return this.ratingFitchSTDateField;
            }
            set
            {
                this.ratingFitchSTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchSTAction
        {
            get
            {
                return this.ratingFitchSTActionField;
            }
            set
            {
                this.ratingFitchSTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchLT
        {
            get
            {
                return this.ratingFitchLTField;
            }
            set
            {
                this.ratingFitchLTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingFitchLTDate
        {
            get
            {
                return this.ratingFitchLTDateField;
            }
            set
            {
                this.ratingFitchLTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchLTAction
        {
            get
            {
                return this.ratingFitchLTActionField;
            }
            set
            {
                this.ratingFitchLTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchIssuerST
        {
            get
            {
                return this.ratingFitchIssuerSTField;
            }
            set
            {
                this.ratingFitchIssuerSTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingFitchIssuerSTDate
        {
            get
            {
                return this.ratingFitchIssuerSTDateField;
            }
            set
            {
                this.ratingFitchIssuerSTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchIssuerSTAction
        {
            get
            {
                return this.ratingFitchIssuerSTActionField;
            }
            set
            {
                this.ratingFitchIssuerSTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchIssuerLT
        {
            get
            {
                return this.ratingFitchIssuerLTField;
            }
            set
            {
                this.ratingFitchIssuerLTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingFitchIssuerLTDate
        {
            get
            {
                return this.ratingFitchIssuerLTDateField;
            }
            set
            {
                this.ratingFitchIssuerLTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingFitchIssuerLTAction
        {
            get
            {
                return this.ratingFitchIssuerLTActionField;
            }
            set
            {
                this.ratingFitchIssuerLTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysST
        {
            get
            {
                return this.ratingMoodysSTField;
            }
            set
            {
                this.ratingMoodysSTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingMoodysSTDate
        {
            get
            {
                return this.ratingMoodysSTDateField;
            }
            set
            {
                this.ratingMoodysSTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysSTAction
        {
            get
            {
                return this.ratingMoodysSTActionField;
            }
            set
            {
                this.ratingMoodysSTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysLT
        {
            get
            {
                return this.ratingMoodysLTField;
            }
            set
            {
                this.ratingMoodysLTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingMoodysLTDate
        {
            get
            {
                return this.ratingMoodysLTDateField;
            }
            set
            {
                this.ratingMoodysLTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingMoodysLTAction
        {
            get
            {
                return this.ratingMoodysLTActionField;
            }
            set
            {
                this.ratingMoodysLTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPST
        {
            get
            {
                return this.ratingSnPSTField;
            }
            set
            {
                this.ratingSnPSTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingSnPSTDate
        {
            get
            {
                return this.ratingSnPSTDateField;
            }
            set
            {
                this.ratingSnPSTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPSTAction
        {
            get
            {
                return this.ratingSnPSTActionField;
            }
            set
            {
                this.ratingSnPSTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLT
        {
            get
            {
                return this.ratingSnPLTField;
            }
            set
            {
                this.ratingSnPLTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date", IsNullable = true)]
        public System.Nullable<System.DateTime> ratingSnPLTDate
        {
            get
            {
                return this.ratingSnPLTDateField;
            }
            set
            {
                this.ratingSnPLTDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLTAction
        {
            get
            {
                return this.ratingSnPLTActionField;
            }
            set
            {
                this.ratingSnPLTActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLTRegulatoryId
        {
            get
            {
                return this.ratingSnPLTRegulatoryIdField;
            }
            set
            {
                this.ratingSnPLTRegulatoryIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string ratingSnPLTQualifier
        {
            get
            {
                return this.ratingSnPLTQualifierField;
            }
            set
            {
                this.ratingSnPLTQualifierField = value;
            }
        }
    }

}

#pragma warning restore 1591
