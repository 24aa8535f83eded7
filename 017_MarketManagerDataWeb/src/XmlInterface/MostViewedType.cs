namespace MarketManager.Data.Web.XmlInterface {
    
    /// <summary>
    /// Which most-viewed list is asked for.
    /// </summary>
    public enum MostViewedType {
        B2B,
        B2C
    }
}
