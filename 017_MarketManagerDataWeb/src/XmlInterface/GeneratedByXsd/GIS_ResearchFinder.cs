namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class GIS_ResearchFinder : BlockListType, IFinder, IFinderWithMetadata {
    
    private GIS_ResearchFinderElement[] elementField;
    private FinderTypedMetaList[] metadataField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public GIS_ResearchFinderElement[] element {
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

    public enum Recommendation
        {
            Unknown = 0,
            Buy     = 1,
            Hold    = 2,
            Sell    = 3,
            // The names the matrix (023) compares with.
            buy = Buy,
            indifferent = Hold,
            sell = Sell
        }

        public static Recommendation GetRecommendation (string value)
        {
            switch (value)
            {
                case "Kaufen":      return Recommendation.Buy;
                case "Halten" :     return Recommendation.Hold;
                case "Verkaufen":   return Recommendation.Sell;
                default:            return Recommendation.Unknown;
            }
        }
    }
}
