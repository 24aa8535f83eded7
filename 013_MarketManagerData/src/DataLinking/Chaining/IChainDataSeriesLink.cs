namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// A link of a chain data series: one point of the chained series, described by the class
    /// that implements it (time stamp or category value, instrument, editable value).
    /// </summary>
    public interface IChainDataSeriesLink
    {
    }
}
