namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// The fields of one instrument in a feed snapshot, each typed by its element, with the price
    /// quality of the instrument.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RawPriceData {
        
        private object[] itemsField;
        
        private string priceQualityField;
        
        [System.Xml.Serialization.XmlElementAttribute("boolean", typeof(BooleanField))]
        [System.Xml.Serialization.XmlElementAttribute("date", typeof(DateField))]
        [System.Xml.Serialization.XmlElementAttribute("decimal", typeof(DecimalField))]
        [System.Xml.Serialization.XmlElementAttribute("number", typeof(NumberField))]
        [System.Xml.Serialization.XmlElementAttribute("string", typeof(StringField))]
        [System.Xml.Serialization.XmlElementAttribute("time", typeof(TimeField))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string priceQuality {
            get {
                return this.priceQualityField;
            }
            set {
                this.priceQualityField = value;
            }
        }
    }
}
