namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Values of QuotedPerEnum in the XML interface.
    /// </summary>
    public enum QuotedPerEnum {
    }
}
