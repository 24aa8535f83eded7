namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// One term of a country's yield curve in an XML interface answer: the yield as the element's
    /// text, its term, date and whether it was interpolated as attributes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BndYieldStructureItem {
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private bool interpolatedField;
        
        private string termField;
        
        private decimal valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool interpolated {
            get {
                return this.interpolatedField;
            }
            set {
                this.interpolatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string term {
            get {
                return this.termField;
            }
            set {
                this.termField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public decimal Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
