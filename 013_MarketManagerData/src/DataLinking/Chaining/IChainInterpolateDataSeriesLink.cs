namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// A chain link without a value of its own: its point is interpolated from its neighbours.
    /// </summary>
    public interface IChainInterpolateDataSeriesLink : IChainDataSeriesLink
    {
    }
}
