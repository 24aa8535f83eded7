#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MER_FinderMetadata : BlockType
    {

        private FinderMetaList marketField;

        private FinderMetaList currencyField;

        private FinderMetaList lmeMetalCodeField;

        public FinderMetaList market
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

        public FinderMetaList currency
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

        public FinderMetaList lmeMetalCode
        {
            get
            {
                return this.lmeMetalCodeField;
            }
            set
            {
                this.lmeMetalCodeField = value;
            }
        }
    }

}

#pragma warning restore 1591
