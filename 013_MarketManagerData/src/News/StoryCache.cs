/*
 * Holds News objects by story id and raises Changed whenever a story is stored. Stories arrive
 * through the internal indexer setter or through AddNews. Each of these writes under
 * dictionaryLock and then raises Changed. When a search id is given, the event also carries the
 * story body highlighted by the news server for that search. GetNews answers from the cache at
 * once through the caller's callback. Otherwise it subscribes a one-shot handler to Changed and
 * asks the news server for the story, and isSync tells the caller which of the two happened.
 */
using System.Collections.Generic;

namespace MarketManager.Data.News
{
    public class StoryCache
    {
        /// <summary>
        /// HighlightedBody stays null unless the two-argument constructor was used, which happens
        /// only when a search id was supplied.
        /// </summary>
        public class StoryCacheChangedEventArgs : System.EventArgs
        {
            private News news;
            private string highlightedBody;

            internal StoryCacheChangedEventArgs(News news)
            {
                this.news = news;
            }

            internal StoryCacheChangedEventArgs(News news, string highlightedBody)
            {
                this.news = news;
                this.highlightedBody = highlightedBody;
            }

            public News News
            {
                get { return news; }
            }

            public string HighlightedBody
            {
                get { return highlightedBody; }
            }
        }

        private NewsServerBase newsServer;

        private Dictionary<string, News> dictionary = new Dictionary<string, News>();
        /// <summary>
        /// Taken for every dictionary write and for GetNews' whole check-then-subscribe step, so a
        /// store cannot fall between those two actions.
        /// </summary>
        private object dictionaryLock = new object();

        private delegate void ChangedInternalDelegate(StoryCacheChangedEventArgs e);
        /// <summary>
        /// Built once in the constructor so that BeginInvoke receives a typed delegate, with e as
        /// its single argument.
        /// </summary>
        private ChangedInternalDelegate changedInternalDelegate;

        internal StoryCache(NewsServerBase newsServer)
        {
            if (newsServer == null)
                throw new System.ArgumentNullException("newsServer");

            this.newsServer = newsServer;
            this.changedInternalDelegate = new ChangedInternalDelegate(OnChangedInternal);
        }

        public event System.EventHandler<StoryCacheChangedEventArgs> Changed;

        private void OnChangedInternal(StoryCacheChangedEventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        /// <summary>
        /// With no subscribers nothing happens. If a UiThreadHelper instance exists, the event is
        /// queued with BeginInvoke, and Changed is checked again when it runs in OnChangedInternal.
        /// Otherwise handlers run at once on the caller's thread.
        /// </summary>
        private void OnChanged(StoryCacheChangedEventArgs e)
        {
            if (Changed != null)
            {
                if (UiThreadHelper.HasInstance)
                    UiThreadHelper.Instance.BeginInvoke(changedInternalDelegate, e);
                else
                    this.OnChangedInternal(e);
            }
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for an unknown id. The setter replaces any
        /// existing entry for the same id.
        /// </summary>
        public News this[string storyId]
        {
            get
            {
                return dictionary[storyId];
            }
            internal set
            {
                lock (dictionaryLock)
                    dictionary[storyId] = value;
                // Raised after the lock is released, so handlers never run while dictionaryLock is
                // held.
                OnChanged(new StoryCacheChangedEventArgs(value));
            }
        }

        public void AddNews(string storyId, News news, int? searchId)
        {
            lock (dictionaryLock)
                dictionary[storyId] = news;

            StoryCacheChangedEventArgs args = null;
            if (searchId.HasValue)
            {
                // Highlighting is fetched outside the lock, after the story is already visible in
                // the cache.
                string highlightedStoryBody = newsServer.GetHighlightedStoryText(searchId, news);
                args = new StoryCacheChangedEventArgs(news, highlightedStoryBody);
            }
            else
                args = new StoryCacheChangedEventArgs(news);

            OnChanged(args);
        }
        
        public bool ContainsKey(string storyId)
        {
            return dictionary.ContainsKey(storyId);
        }

        public bool TryGetValue(string stroyId, out News news)
        {
            return dictionary.TryGetValue(stroyId, out news);
        }

        /// <summary>
        /// Delivers a cached story straight to the callback in the same form as a Changed event. It
        /// returns false, without touching the callback, when the id is not cached.
        /// </summary>
        private bool SimulateChanged(string storyId, int? searchId, System.EventHandler<StoryCacheChangedEventArgs> callback)
        {
            News news;
            if (dictionary.TryGetValue(storyId, out news))
            {
                if (searchId.HasValue)
                {
                    string highlightedStoryBody = newsServer.GetHighlightedStoryText(searchId, news);
                    callback(this, new StoryCacheChangedEventArgs(news, highlightedStoryBody));
                }
                else
                    callback(this, new StoryCacheChangedEventArgs(news));

                return true;
            }

            return false;
        }

        public void GetNews(string storyId, System.EventHandler<StoryCacheChangedEventArgs> callback, out bool isSync)
        {
            this.GetNews(storyId, null, callback, out isSync);
        }

        /// <summary>
        /// If isSync is true, the callback has already run before this returns. If false, it runs
        /// later, only when Changed reports this story id. Two uncached calls for the same id each
        /// subscribe a handler and each send a request.
        /// </summary>
        public void GetNews(string storyId, int? searchId, System.EventHandler<StoryCacheChangedEventArgs> callback, out bool isSync)
        {
            lock (dictionaryLock)
            {
                // Running this under the lock matters. A store that arrives between the lookup and
                // the subscription blocks on its write until the handler is attached. It then
                // raises Changed, which the new handler hears.
                isSync = SimulateChanged(storyId, searchId, callback);
                if (!isSync)
                {
                    // The callback hears only this story: its handler passes over other stories
                    // and unsubscribes itself when this one arrives.
                    System.EventHandler<StoryCacheChangedEventArgs> handler = null;
                    handler = delegate(object sender, StoryCacheChangedEventArgs e)
                    {
                        if (e.News.StoryId != storyId)
                            return;
                        this.Changed -= handler;
                        callback(sender, e);
                    };
                    this.Changed += handler;
                }
            }
            // Requested outside the lock: the news server stores an arriving story under its own
            // lock, which then takes this one, so holding this one here could deadlock.
            if (!isSync)
                newsServer.Request(storyId, searchId);
        }
    }
}
