namespace MarketManager.Data.Metadata
{
    /// <summary>
    /// Implicit values start at 0 in declaration order; add new consumers at the end to keep
    /// existing numbers.
    /// </summary>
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
        RTS_GARVELIA_RESEARCH
    }
}
