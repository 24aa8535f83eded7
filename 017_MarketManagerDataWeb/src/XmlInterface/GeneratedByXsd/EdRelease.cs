using System.Xml.Serialization;
namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EdRelease {
        private string eventCodeField;
        private string releasedForField;
        private System.Nullable<System.DateTime> modifyDateField;
        private System.Nullable<System.DateTime> releasedOnField;
        private System.Nullable<System.DateTime> previousDateField;
        private string articleUrlField;
        private string[] attributeField;
        private EdAssessment[] assessmentField;
        private string uidField;
        /// <remarks/>
        public string eventCode {
            get {
                return this.eventCodeField;
            }
            set {
                this.eventCodeField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string releasedFor {
            get {
                return this.releasedForField;
            }
            set {
                this.releasedForField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> modifyDate {
            get {
                return this.modifyDateField;
            }
            set {
                this.modifyDateField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> releasedOn {
            get {
                return this.releasedOnField;
            }
            set {
                this.releasedOnField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> previousDate {
            get {
                return this.previousDateField;
            }
            set {
                this.previousDateField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string articleUrl {
            get {
                return this.articleUrlField;
            }
            set {
                this.articleUrlField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("attribute")]
        public string[] attribute {
            get {
                return this.attributeField;
            }
            set {
                this.attributeField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("assessment")]
        public EdAssessment[] assessment {
            get {
                return this.assessmentField;
            }
            set {
                this.assessmentField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }
    }
}
