/*
 * Outcome codes for a quote contribution, with Unknown pinned at 99.
 */
namespace MarketManager.Data.Contribution.Core
{

    public enum ContributionQuoteResultType
    {
        Success, RequestNotAvailable, Error, NotContributedDueThrottleExceded, Unknown = 99
    }

}
