/*
 * Lifecycle states of a search: Unknown (0, the default), Ready and Running, followed by Aborded,
 * CompletedSuccessfully and ErrorOccured.
 */
using MarketManager.Data;
using MarketManager.Ui.Search.Result;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Data.Metadata;
using MarketManager.Data.Common;
using MarketManager.Ui.Search.Controls.ParameterControls;


namespace MarketManager.Ui.Search.Wrapper
{
    public enum SearchState
    {
        Unknown,
        Ready,
        Running,
        Aborded,
        CompletedSuccessfully,
        ErrorOccured

    };
}
