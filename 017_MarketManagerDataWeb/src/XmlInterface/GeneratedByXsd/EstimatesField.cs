namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EstimatesField {

        private System.Nullable<decimal> valueField;

        private string numberOfAnalystsField;

        private string upRevisionsField;

        private string downRevisionsField;

        private string unchangedRevisionsField;

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public System.Nullable<decimal> value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string numberOfAnalysts {
            get {
                return this.numberOfAnalystsField;
            }
            set {
                this.numberOfAnalystsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string upRevisions {
            get {
                return this.upRevisionsField;
            }
            set {
                this.upRevisionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string downRevisions {
            get {
                return this.downRevisionsField;
            }
            set {
                this.downRevisionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string unchangedRevisions {
            get {
                return this.unchangedRevisionsField;
            }
            set {
                this.unchangedRevisionsField = value;
            }
        }
    }
}
