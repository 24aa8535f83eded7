#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_ProfessionalTrades : BlockType
    {

        private BlockTrade[] blockTradeField;

        private string[] optionClassField;

        private string[] futureClassField;

        [System.Xml.Serialization.XmlElementAttribute("blockTrade")]
        public BlockTrade[] blockTrade
        {
            get
            {
                return this.blockTradeField;
            }
            set
            {
                this.blockTradeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("optionClass")]
        public string[] optionClass
        {
            get
            {
                return this.optionClassField;
            }
            set
            {
                this.optionClassField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("futureClass")]
        public string[] futureClass
        {
            get
            {
                return this.futureClassField;
            }
            set
            {
                this.futureClassField = value;
            }
        }
    }

}

#pragma warning restore 1591
