/*
 * How processing reacts to failures, from stopping on any error to ignoring field errors.
 */
namespace MarketManager.Data.Contribution.Core
{
    public enum FailReactionType
    {
        StopOnAnyError,
        IgnoreSingleFieldErrors,
        IgnoreInstrumentFieldErrors,
        NotApplicable = 99
    }
}
