namespace MarketManager.Data.Search.SearchServer
{
    /// <summary>
    /// Implicit numbering puts Unknown at 9, so an unset value reads as STK_Finder (0), not
    /// Unknown.
    /// </summary>
    public enum SearchRequestFinder
    {
        STK_Finder,

        RSC_Finder,

        RSC_AggregatedFinder,

        BND_Finder,

        FND_Finder,

        FUT_Finder,

        OPT_Finder,

        WNT_Finder,

        CER_Finder,

        Unknown,

        BND_IssuerFinder,

        GIS_Finder,

        CDS_Finder,

        OPT_FinderOpra,

        MSC_BasicQuoteSearch,

        GIS_ResearchFinder,

        MER_Finder,

        GARVELIA_ResearchFinder,

        MSC_Chains,

        // The search window's kinds of search (029): the common search, the leverage products (a certificate finder, which
        // the window tells from the certificates) and the aggregated analyses are values of their own.
        CommonSearch, LeverageProductsSearch, AnalysisAggregatedSearch,
        // The window's other kinds are the finders above under the window's names (the search server builds a finder's request).
        EquitiesSearch = STK_Finder, BondsSearch = BND_Finder, FundSearch = FND_Finder, WarrantSearch = WNT_Finder, CertificatSearch = CER_Finder,
        FutureSearch = FUT_Finder, AnalysisSearch = RSC_Finder, AggregatedAnalysisSearch = RSC_AggregatedFinder, IssuerRatingsSearch = BND_IssuerFinder,
        GisFinderSearch = GIS_Finder, RSCFinderSearch = CDS_Finder, GisResearchSearch = GIS_ResearchFinder, GarveliaResearchSearch = GARVELIA_ResearchFinder,
    }

    /// <summary>
    /// RequestWithoutChain is 0 and therefore the default.
    /// </summary>
    public enum QuickSearchChainStatus
    {
        RequestWithoutChain,

        RequestOnlyChain,

        RequestWithChain,
    }
}
