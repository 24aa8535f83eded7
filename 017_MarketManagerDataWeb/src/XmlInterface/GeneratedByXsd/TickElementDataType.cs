namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Values of TickElementDataType in the XML interface.
    /// </summary>
    public enum TickElementDataType {
        TICK, CLOSE, OHLC, OHLCV, FUND
    }
}
