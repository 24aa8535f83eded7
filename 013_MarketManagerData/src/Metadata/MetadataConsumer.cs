/*
 * Kinds of metadata consumer. The numbers count from RTS_STOCK = 0 up to DataListColumn = 21, then
 * continue at ResearchTS. The final block gives extra names to existing values, so an aliased
 * value's ToString may return any of its names, while Enum.Parse accepts every alias.
 */
namespace MarketManager.Data.Metadata
{
    public enum MetadataConsumer
    {
        RTS_STOCK,
        RTS_COMMON,
        RTS_BOND,
        RTS_FUT,
        RTS_WARRANT,
        RTS_CERT,
        RTS_ANALYSIS,
        RTS_OPTION,
        RTS_FOND,
        RTS_UNKNOWN,
        RTS_LEVERAGE_PRODUCTS,
        RTS_ECONODAY,
        RTS_ISSUER_RATINGS,
        RTS_GIS_FINDER,
        RTS_CDS_FINDER,
        RTS_GIS_RESEARCH,
        RTS_MER_FINDER,
        RTS_GARVELIA_RESEARCH,
        WarrantCertificate,
        DataCore,
        DataCoreFossileCarriers,
        DataListColumn,
        // The common search's sub control names its kind so (029 RtsCommonSearch); the numbers after it stay.
        WebserverMarketstars = RTS_COMMON,
        /// <summary>
        /// This value must be explicit: otherwise it would follow WebserverMarketstars (1) and
        /// become 2, RTS_BOND's value. As written it is 23, and CFD through MUTUAL_FUNDS are 24 to
        /// 28.
        /// </summary>
        ResearchTS = DataListColumn + 2,
        CFD,
        CURRENCY,
        ETF,
        INDEX,
        MUTUAL_FUNDS,
        // Names under which the search (029) and the server's result types name the kinds above.
        Unknown = RTS_UNKNOWN, DataRequestTypeUndefined = RTS_UNKNOWN,
        CommonSearch = RTS_COMMON, EUWAX = RTS_COMMON,
        Equity = RTS_STOCK, EquitySearch = RTS_STOCK, STK = RTS_STOCK, STOCK = RTS_STOCK,
        Bond = RTS_BOND, BOND = RTS_BOND,
        Future = RTS_FUT, FUT = RTS_FUT, FUTURE = RTS_FUT,
        Option = RTS_OPTION, OPTION = RTS_OPTION, IDX = RTS_OPTION,
        Warrant = RTS_WARRANT, Warrants = RTS_WARRANT, WARR = RTS_WARRANT, WARRANT = RTS_WARRANT,
        Certificate = RTS_CERT, Certificates = RTS_CERT, CERT = RTS_CERT,
        LeverageProduct = RTS_LEVERAGE_PRODUCTS, LeverageProducts = RTS_LEVERAGE_PRODUCTS, VAR = RTS_LEVERAGE_PRODUCTS,
        Analysis = RTS_ANALYSIS, ANALYSIS = RTS_ANALYSIS,
        Fund = RTS_FOND, Funds = RTS_FOND, FUND = RTS_FOND,
        IssuerRating = RTS_ISSUER_RATINGS, IssuerRatings = RTS_ISSUER_RATINGS, IREN = RTS_ISSUER_RATINGS,
        GisFinder = RTS_GIS_FINDER, RTS_GISFINDER = RTS_GIS_FINDER, RTS_OFFERTEN_SUCHE = RTS_GIS_FINDER,
        CDS = RTS_CDS_FINDER, RTS_CDS = RTS_CDS_FINDER, RTS_CDS_SEARCH = RTS_CDS_FINDER,
        GisResearch = RTS_GIS_RESEARCH, DZ_RESEARCH = RTS_GIS_RESEARCH, DZRESEARCH_SEARCH = RTS_GIS_RESEARCH,
        /// <summary>
        /// A member appended after this line without a value would become 18, colliding with
        /// WarrantCertificate.
        /// </summary>
        GarveliaResearch = RTS_GARVELIA_RESEARCH, GarveliaResearchSearch = RTS_GARVELIA_RESEARCH, GARVELIA_RESEARCH = RTS_GARVELIA_RESEARCH
    }
}
