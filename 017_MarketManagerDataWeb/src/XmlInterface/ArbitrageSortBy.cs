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
        CurrencyIso,
        // The quick search's arbitrage list (029) sorts by the instruments' names
        InstrumentName
    }
}
