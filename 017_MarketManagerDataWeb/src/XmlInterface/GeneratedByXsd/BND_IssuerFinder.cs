namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class BND_IssuerFinder : BlockListType, IFinder {
    
    private BndIssuerElement[] elementField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public BndIssuerElement[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }

    // ___________ IFinder members
    //
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IFinderElement[] Elements
        {
            get
            {
                 IFinderElement[] returnArray = null;
                if (this.element == null) {
                    returnArray = new IFinderElement[]{};
                }
                else {
                returnArray = new IFinderElement[this.element.Length];
                for (int i = 0; i < this.element.Length; i++)
                {
                    returnArray[i] = this.element[i];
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
