/*
 * One call that initializes search metadata; no arguments, no result.
 */
namespace MarketManager.Ui.Controls
{
    public interface ISearchMetaDataLoadHelper
    {
        void InitializeMetaData();
    }
}
