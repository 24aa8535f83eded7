namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RSCWebSim {
        
        private string categoryField;
        
        private string raccfondField;
        
        private string racctecnField;
        
        /// <remarks/>
        public string category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string raccfond {
            get {
                return this.raccfondField;
            }
            set {
                this.raccfondField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string racctecn {
            get {
                return this.racctecnField;
            }
            set {
                this.racctecnField = value;
            }
        }
    }
}
