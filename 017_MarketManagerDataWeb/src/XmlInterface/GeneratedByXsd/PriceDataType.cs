namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Which kind of price data an element holds (standard, fund or contract prices).
    /// </summary>
    public enum PriceDataType {
        STANDARD,
        FUND,
        CONTRACT
    }
}
