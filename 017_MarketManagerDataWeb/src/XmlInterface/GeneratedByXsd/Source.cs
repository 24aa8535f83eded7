namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Values of Source in the XML interface.
    /// </summary>
    public enum Source {
    }
}
