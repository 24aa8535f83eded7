namespace MarketManager.Data.Common
{
    /// <summary>
    /// Security type of an instrument, as the data layers (002, 013, 017) pass it with a request.
    /// </summary>
    public enum SecType
    {
        Unknown,
        None,
        UNDEFINED,
        Invalid,
        Stock,
        Bond,
        Fund,
        Option,
        Future,
        Warrant,
        Certificate,
        Index,
        IND,
        Indicator,
        Currency,
        CUR,
        Commodity,
        Spread
    }
}
