/*
 * Reasons a field is unavailable; Unknown is the default.
 */
namespace MarketManager.Data.Fields
{
    public enum UnavailabilityReason
    {
        Unknown,

        NotPermissioned,

        NotDefined,

        NotFound,

        RequestError,
    }
}
