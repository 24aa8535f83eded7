namespace MarketManager.Data.Web.XmlInterface {
    
    /// <summary>
    /// Kind of a top instruments request.
    /// </summary>
    public enum TopInstrumentsType {
        Unknown
    }
}
