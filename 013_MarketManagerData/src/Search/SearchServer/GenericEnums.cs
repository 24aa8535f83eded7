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

        // The search window's kinds of search (029), values of their own: the finders above are sent by name.
        CommonSearch, EquitiesSearch, BondsSearch, FundSearch, WarrantSearch, CertificatSearch, FutureSearch, LeverageProductsSearch, AnalysisSearch,
        AggregatedAnalysisSearch, AnalysisAggregatedSearch, IssuerRatingsSearch, GisFinderSearch, RSCFinderSearch, GisResearchSearch, GarveliaResearchSearch,
        // The capital-market favourites (026) ask for the best sellers of a time span.
        BestbellerControl,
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
