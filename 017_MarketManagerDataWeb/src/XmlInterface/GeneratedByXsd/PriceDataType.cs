namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Values of PriceDataType in the XML interface.
    /// </summary>
    public enum PriceDataType {
    }
}
