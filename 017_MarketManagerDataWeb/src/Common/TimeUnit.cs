namespace MarketManager.Data.Common
{
    /// <summary>
    /// Unit of a Period (aggregation size of a time series).
    /// </summary>
    public enum TimeUnit
    {
        Tick,
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Year,
        Min = Minute,
        Period
    }
}
