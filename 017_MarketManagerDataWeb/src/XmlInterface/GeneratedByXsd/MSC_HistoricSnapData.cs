#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_HistoricSnapData : BlockType
    {

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private PriceDataType pricedatatypeField;

        private object itemField;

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

        public PriceDataType pricedatatype
        {
            get
            {
                return this.pricedatatypeField;
            }
            set
            {
                this.pricedatatypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("contract-exchange", typeof(MSC_HistoricSnapDataContract))]
        [System.Xml.Serialization.XmlElementAttribute("fund-otc", typeof(MSC_HistoricSnapDataFund))]
        [System.Xml.Serialization.XmlElementAttribute("standard", typeof(MSC_HistoricSnapDataStandard))]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }
    }

}

#pragma warning restore 1591
