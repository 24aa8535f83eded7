/*
 * An immutable region with an id and a name translated when it is built, so AppUtils.Translations
 * must be loaded first.
 */
namespace MarketManager.Core {

    public class CurrencyRegion
    {
        public readonly int Id;
        public readonly string Name;

        internal CurrencyRegion(int id, string name)
        {
            Id = id;
            Name = AppUtils.Translations[name];
        }
    }
}
