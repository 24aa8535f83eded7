/*
 * Why a request was removed: an explicit delete or no activity.
 */
namespace MarketManager.Data.Contribution.Core
{
    public enum RequestDeletionReasonType
    {

        Deleted,
        NoActivity,
    }
}
