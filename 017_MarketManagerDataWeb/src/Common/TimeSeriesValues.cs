namespace MarketManager.Data.Common
{
    /// <summary>
    /// Value layout of a time series; DetermineBySecType is resolved from the security type.
    /// </summary>
    public enum TimeSeriesValues
    {
        Unknown,
        Default,
        DetermineBySecType,
        All,
        Tick,
        OHLC,
        OHLCV,
        Fund,
        SaveHistoricData
    }
}
