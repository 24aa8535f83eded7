namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MSC_CompanyDateFinder : BlockListType, IFinder
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public InstrumentDateItem[] item
        {
            get;
            set;
        }
        // ___________ IFinder members
        //
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IFinderElement[] Elements
        {
            get
            {
                IFinderElement[] returnArray = null;
                if (this.item == null)
                {
                    returnArray = new IFinderElement[] { };
                }
                else
                {
                    returnArray = new IFinderElement[this.item.Length];
                    for (int i = 0; i < this.item.Length; i++)
                    {
                        returnArray[i] = this.item[i];
                    }
                }
                return returnArray;
            }
        }

        public int Total
        {
            get
            {
                int total;
                if (int.TryParse(base.total, out total))
                    return total;
                else
                    return -1;
            }
        }
    }
}
