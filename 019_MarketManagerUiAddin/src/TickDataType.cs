namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// The kind of ticks a block of intraday columns holds: trades, best bids or best asks.
    /// </summary>
    public enum TickDataType
    {
        Trade,
        BestBid,
        BestAsk
    }
}
