#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_HistoricData : BlockType
    {

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private TickElementDataType typeField;

        private string aggregationField;

        private Timeseries itemsField;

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

        public TickElementDataType type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public string aggregation
        {
            get
            {
                return this.aggregationField;
            }
            set
            {
                this.aggregationField = value;
            }
        }

        public Timeseries items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }

}

#pragma warning restore 1591
