namespace Galsato.Middleware.DataModel.Alert {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class LanguageEntry {
        
        private string languageField;
        
        private string nameToShowField;
        
        private int sortField;
        
        private bool sortFieldSpecified;
        
        public string language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        public string nameToShow {
            get {
                return this.nameToShowField;
            }
            set {
                this.nameToShowField = value;
            }
        }
        
        public int sort {
            get {
                return this.sortField;
            }
            set {
                this.sortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sortSpecified {
            get {
                return this.sortFieldSpecified;
            }
            set {
                this.sortFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class FieldEntry {
        
        private string fieldValueField;
        
        private string valueToShowField;
        
        private int sortField;
        
        private bool sortFieldSpecified;
        
        public string fieldValue {
            get {
                return this.fieldValueField;
            }
            set {
                this.fieldValueField = value;
            }
        }
        
        public string valueToShow {
            get {
                return this.valueToShowField;
            }
            set {
                this.valueToShowField = value;
            }
        }
        
        public int sort {
            get {
                return this.sortField;
            }
            set {
                this.sortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sortSpecified {
            get {
                return this.sortFieldSpecified;
            }
            set {
                this.sortFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class FieldValueKey {
        
        private string marketField;
        
        private string instrumentField;
        
        private string fieldField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string market {
            get {
                return this.marketField;
            }
            set {
                this.marketField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string instrument {
            get {
                return this.instrumentField;
            }
            set {
                this.instrumentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class FieldValueEntry {
        
        private FieldValueKey fieldValueKeyField;
        
        private FieldEntry[] valuesField;
        
        private int operatorListIndexField;
        
        private bool operatorListIndexFieldSpecified;
        
        public FieldValueKey fieldValueKey {
            get {
                return this.fieldValueKeyField;
            }
            set {
                this.fieldValueKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("fields", IsNullable=false)]
        public FieldEntry[] values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
            }
        }
        
        public int operatorListIndex {
            get {
                return this.operatorListIndexField;
            }
            set {
                this.operatorListIndexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool operatorListIndexSpecified {
            get {
                return this.operatorListIndexFieldSpecified;
            }
            set {
                this.operatorListIndexFieldSpecified = value;
            }
        }
    }
}
