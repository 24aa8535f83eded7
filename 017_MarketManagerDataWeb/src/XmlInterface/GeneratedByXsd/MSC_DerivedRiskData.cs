#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_DerivedRiskData : BlockType
    {

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private string benchmarkField;

        private MSC_DerivedRiskDataElement[] dataField;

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

        public string benchmark
        {
            get
            {
                return this.benchmarkField;
            }
            set
            {
                this.benchmarkField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("data")]
        public MSC_DerivedRiskDataElement[] data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
    }

}

#pragma warning restore 1591
