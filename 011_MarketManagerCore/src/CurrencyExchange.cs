/*
 * An immutable description of one exchange: its id, a name resolved through the translations when
 * it is built, and the bid, ask and last strings as given.
 */
namespace MarketManager.Core {

    public class CurrencyExchange
    {
        public readonly int Id;
        public readonly string Name;
        public readonly string Bid;
        public readonly string Ask;
        public readonly string Last;

        public const string DefaultName = "DEF";

        internal CurrencyExchange(int id, string name, string bid, string ask, string last)
        {
            Id = id;
            // The stored Name is the translated text, so AppUtils.InitializeAfterConfigUpdate must
            // have loaded the translations before any exchange is built.
            Name = AppUtils.Translations[name];
            Bid = bid;
            Ask = ask;
            Last = last;
        }
    }
}
