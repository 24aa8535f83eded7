/*
 * Result of a search's most recent run; Unknown is 0 and is the default.
 */
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.Result
{
    public enum LastRunStatus
    {
        Unknown,
        RunWithNoMatch,
        RunWithMatch,
        ErrorOccured,
        Running
    }
}
