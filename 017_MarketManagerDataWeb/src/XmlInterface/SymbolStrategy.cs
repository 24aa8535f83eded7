namespace MarketManager.Data.Web.XmlInterface {
    
    /// <summary>
    /// How the server resolves the symbols of a request.
    /// </summary>
    public enum SymbolStrategy {
        None,
        vwdcode
    }
}
