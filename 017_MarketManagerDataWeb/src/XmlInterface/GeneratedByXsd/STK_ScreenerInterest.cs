namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class STK_ScreenerInterest : BlockType {
        
        private InstrumentData instrumentdataField;
        
        private string interestField;
        
        private string imageNameField;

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
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string interest {
            get {
                return this.interestField;
            }
            set {
                this.interestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string imageName {
            get {
                return this.imageNameField;
            }
            set {
                this.imageNameField = value;
            }
        }
    }
}
