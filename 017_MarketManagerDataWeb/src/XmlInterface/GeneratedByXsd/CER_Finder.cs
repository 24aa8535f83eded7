namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class CER_Finder : BlockListType, IFinder, IFinderWithMetadata {
    
    private CERFinderElement[] elementField;
        private FinderTypedMetaList[] metadataField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public CERFinderElement[] element {
        get {
            return this.elementField;
        }
        set {
            this.elementField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("metadata")]
    public FinderTypedMetaList[] metadata
    {
        get
        {
            return this.metadataField;
        }
        set
        {
            this.metadataField = value;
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
        public FinderTypedMetaList[] Metadata
        {
           get {return metadata;}
        }
    }
    
}
