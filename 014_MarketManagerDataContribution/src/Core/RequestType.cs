/*
 * Kinds of request: quote, page or chain, with Unknown at 99.
 */
namespace MarketManager.Data.Contribution.Core
{
    public enum RequestType
    {
        Quote, Page, Chain, Unknown = 99
    }
}
