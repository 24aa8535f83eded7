/*
 * Looks up a translated string by key through a read-only indexer.
 */
namespace MarketManager.Core
{
    public interface ITranslations
    {
        string this[string key]
        {
            get;
        }
    }
}
