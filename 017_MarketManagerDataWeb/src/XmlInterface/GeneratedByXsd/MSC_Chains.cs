#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_Chains : BlockType, IFinder
    {

        private string queryField;

        private string offsetField;

        private string countField;

        private string totalField;

        private MSCChain[] chainField;

        public string query
        {
            get
            {
                return this.queryField;
            }
            set
            {
                this.queryField = value;
            }
        }

        public string offset
        {
            get
            {
                return this.offsetField;
            }
            set
            {
                this.offsetField = value;
            }
        }

        public string count
        {
            get
            {
                return this.countField;
            }
            set
            {
                this.countField = value;
            }
        }

        public string total
        {
            get
            {
                return this.totalField;
            }
            set
            {
                this.totalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("chain")]
        public MSCChain[] chain
        {
            get
            {
                return this.chainField;
            }
            set
            {
                this.chainField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IFinderElement[] Elements
        {
            get
            {
                IFinderElement[] elements = null;
                if (chain == null)
                {
                    elements = new IFinderElement[0];
                }
                else
                {
                    elements = new IFinderElement[chain.Length];
                    for (int i = 0; i < chain.Length; i++)
                    {
                        elements[i] = chain[i];
                    }
                }
                return elements;
            }
        }

        public int Total
        {
            get
            {
                int total = 0;
                if (int.TryParse(this.total, out total))
                {
                    return total;
                }
                else
                {
                    return -1;
                }
            }
        }
    }

}

#pragma warning restore 1591
