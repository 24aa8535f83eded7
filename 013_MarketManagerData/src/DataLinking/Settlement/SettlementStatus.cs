
namespace MarketManager.Data.DataLinking.Settlement
{
    /// <summary>
    /// Unknown is first, so it is the value of an unset SettlementStatus.
    /// </summary>
    public enum SettlementStatus
    {
        Unknown,

        Calculating,

        WrongDateTime,

        MissingData,

        // The names the settlement window (023) shows errors by.
        ErrorWrongDateTime = WrongDateTime,

        ErrorMissingPriceTick = MissingData
    }
}
