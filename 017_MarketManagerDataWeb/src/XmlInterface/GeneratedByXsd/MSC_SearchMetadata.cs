#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_SearchMetadata : BlockType
    {

        private SearchMetadataCountry[] countryField;

        private SearchMetadataCurrency[] currencyField;

        private SearchMetadataType[] typeField;

        private SearchMetadataMarket[] marketField;

        [System.Xml.Serialization.XmlElementAttribute("country")]
        public SearchMetadataCountry[] country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("currency")]
        public SearchMetadataCurrency[] currency
        {
            get
            {
                return this.currencyField;
            }
            set
            {
                this.currencyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("type")]
        public SearchMetadataType[] type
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

        [System.Xml.Serialization.XmlElementAttribute("market")]
        public SearchMetadataMarket[] market
        {
            get
            {
                return this.marketField;
            }
            set
            {
                this.marketField = value;
            }
        }
    }

}

#pragma warning restore 1591
