/*
 * Common search fields, numbered from names = 1 to lei = 8; 0 has no name.
 */
namespace MarketManager.Data.Search.SearchServer
{
    public enum CommonPossibleSearchFields
    {
        names = 1,
        tickers,
        isin,
        wkn,
        vwdsymbol,
        vwdcode,
        valor,
        lei,
    }
}
