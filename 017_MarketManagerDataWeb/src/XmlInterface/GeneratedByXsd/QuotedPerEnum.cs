namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// How a quote is quoted: per unit or in percent.
    /// </summary>
    public enum QuotedPerEnum {
        UNIT,
        PERCENT
    }
}
