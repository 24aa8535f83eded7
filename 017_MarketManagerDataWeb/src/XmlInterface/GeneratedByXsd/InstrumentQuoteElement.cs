namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InstrumentQuoteElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string itemnameField;
        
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
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string itemname {
            get {
                return this.itemnameField;
            }
            set {
                this.itemnameField = value;
            }
        }
    }
}
