namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Values of Sort in the XML interface.
    /// </summary>
    public enum Sort {
    }
}
