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
        Spread,
        Lme,
        Quote,
        Special,
        CFD,
        AbsoluteCFD,
        DifferentialCFD,
        // Named by 023's and 035's requests; values of their own, so that Stock and Index keep
        // their names in text (SecType translation keys).
        Equity,
        Indx
    }
}
