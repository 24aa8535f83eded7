namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Values of Source in the XML interface; only the default is known here.
    /// </summary>
    public enum Source {
        Unknown
    }
}
