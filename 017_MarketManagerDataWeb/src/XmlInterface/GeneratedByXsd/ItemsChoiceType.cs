namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Values of ItemsChoiceType in the XML interface.
    /// </summary>
    public enum ItemsChoiceType {
    }
}
