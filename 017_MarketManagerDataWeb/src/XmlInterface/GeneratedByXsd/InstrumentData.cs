namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Master data of an instrument in a finder or data block.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InstrumentData {
        
        private string iidField;
        
        private string isinField;
        
        private string wknField;
        
        private string nameField;
        
        private string typeField;
        
        public string iid {
            get {
                return this.iidField;
            }
            set {
                this.iidField = value;
            }
        }
        
        public string isin {
            get {
                return this.isinField;
            }
            set {
                this.isinField = value;
            }
        }
        
        public string wkn {
            get {
                return this.wknField;
            }
            set {
                this.wknField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
}
