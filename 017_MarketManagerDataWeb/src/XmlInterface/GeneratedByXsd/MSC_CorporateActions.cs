#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_CorporateActions : BlockType
    {

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private CorporateAction[] corporateActionField;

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

        [System.Xml.Serialization.XmlElementAttribute("corporateAction")]
        public CorporateAction[] corporateAction
        {
            get
            {
                return this.corporateActionField;
            }
            set
            {
                this.corporateActionField = value;
            }
        }
    }

}

#pragma warning restore 1591
