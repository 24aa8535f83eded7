/*
 * Classifies where a contribution failure arose; None and NotApplicable sit at 98 and 99, apart
 * from codes 0 to 3.
 */
namespace MarketManager.Data.Contribution.Core
{
    public enum FailType
    {
        SingleValueProcessingError,
        InstrumentProcessingError,
        QuoteRequestCreationError,
        QuoteRequestContributeOnSessionError,
        None = 98,
        NotApplicable = 99
    }
}
