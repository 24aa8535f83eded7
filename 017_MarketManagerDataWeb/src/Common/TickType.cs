namespace MarketManager.Data.Common
{
    /// <summary>
    /// Kind of price a time series or tick request asks for.
    /// </summary>
    public enum TickType
    {
        Trade,
        Bid,
        Ask,
        OfficialBid,
        OfficialAsk,
        UnofficialBid,
        UnofficialAsk,
        Settlement,
        PreviousSettlement,
        PreviousClose,
        ProvEvaluation,
        ProvisionalEvaluation,
        FinalEvaluation,
        InterpoClosing,
        Average,
        AllTrades,
        Yield,
        LastPrice
    }
}
