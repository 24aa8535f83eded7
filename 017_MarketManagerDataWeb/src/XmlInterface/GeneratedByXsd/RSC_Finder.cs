namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RSC_Finder : BlockListType, IFinder {
    
    private RSCFinderElement[] elementField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("element")]
    public RSCFinderElement[] element {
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

        public enum Recommendation
        {
            Unknown = 0,
            StrongSell = 1,
            Sell = 2,
            Hold = 3,
            Buy = 4,
            StrongBuy = 5
        }

        public static Recommendation GetRecommendation(string value)
        {
            switch (value )
            {
                case "STRONG_BUY": return Recommendation.StrongBuy;
                case "BUY":        return Recommendation.Buy;
                case "HOLD":       return Recommendation.Hold;
                case "SELL":       return Recommendation.Sell;
                case "STRONG_SELL":return Recommendation.StrongSell;
                default:           return Recommendation.Unknown;
            }
        } 


    }
    
}
