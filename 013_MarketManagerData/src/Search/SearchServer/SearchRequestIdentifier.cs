/*
 * Pairs a request key with the callback that receives its results, in one of two shapes: a
 * finder-tagged result callback or an ED result callback. Each constructor fills only its own
 * delegate, so the other delegate property returns null, and the ED form keeps Finder at Unknown.
 * The UniqueId subclass adds an extra identifier to the finder form.
 */
namespace MarketManager.Data.Search.SearchServer
{
    public class SearchRequestIdentifier
    {
        public delegate void SearchReceiveDelegate(SearchRequestResult[] result, SearchRequestFinder finder);
        public delegate void SearchReceiveDelegateED(SearchRequestResultED[] result);
        SearchReceiveDelegate searchReceiveDelegate;
        SearchReceiveDelegateED searchReceiveDelegateED;
        string key = "";
        SearchRequestFinder finder = SearchRequestFinder.Unknown;

        public SearchRequestIdentifier(string key, SearchRequestFinder finder, SearchReceiveDelegate receiveDelegate)
        {
            this.key = key;
            this.finder = finder;
            this.searchReceiveDelegate = receiveDelegate;
        }

        /// <summary>
        /// Leaves finder at its Unknown default and DelegateSearchReceive null.
        /// </summary>
        public SearchRequestIdentifier(string key, SearchReceiveDelegateED receiveDelegate)
        {
            this.key = key;
            this.searchReceiveDelegateED = receiveDelegate;
        }

        public string Key
        {
            get { return this.key; }
        }

        public SearchRequestFinder Finder
        {
            get { return this.finder; }
        }

        public SearchReceiveDelegate DelegateSearchReceive
        {
            get { return this.searchReceiveDelegate; }
        }

        public SearchReceiveDelegateED DelegateSearchReceiveED
        {
            get { return this.searchReceiveDelegateED; }
        }
    }

    public class SearchRequestIdentifierUniqueId : SearchRequestIdentifier
    {
        /// <summary>
        /// Keeps whatever the constructor received, null included; there is no setter.
        /// </summary>
        string uniqueId = null;

        public SearchRequestIdentifierUniqueId(string key, SearchRequestFinder finder, SearchReceiveDelegate receiveDelegate, string uniqueId)
            : base(key, finder, receiveDelegate)
        {
            this.uniqueId = uniqueId;
        }

        public string UniqueId
        {
            get { return this.uniqueId; }
        }
    }
}
