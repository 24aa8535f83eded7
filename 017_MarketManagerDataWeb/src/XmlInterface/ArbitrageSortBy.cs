namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Sort keys for arbitrage results.
    /// </summary>
    public enum ArbitrageSortBy
    {
        GalsatoCode,
        MarketGalsato,
        MarketName,
        CurrencyIso
    }
}
