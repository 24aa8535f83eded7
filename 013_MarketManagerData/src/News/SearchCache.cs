/*
 * Keeps a list of news IDs for each search ID, filled and completed by internal callers, and
 * reports changes as events. All dictionary access happens under dictionaryLock. A change goes
 * through OnChanged, which passes it to UiThreadHelper.Instance.BeginInvoke when an instance
 * exists. From there it reaches Changed and, depending on the change type, Recap or Update. Each
 * list is trimmed to the newest MAX_COUNT_NEWS_BY_SEARCH_ID entries, and historic IDs are buffered
 * separately, published as a HistoricRecap and then merged in. A search must be added before
 * inserts or recap calls for it take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using GALSATO.MarketServer.MSASubscriber.News;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data.News
{
    public class SearchCache
    {
        public event EventHandler<SearchCacheChangedEventArgs> Changed;
        /// <summary>
        /// Created once so every UI-thread dispatch reuses the same delegate.
        /// </summary>
        private ChangedInternalDelegate changedInternalDelegate;

        private delegate void ChangedInternalDelegate(SearchCacheChangedEventArgs e);

        internal SearchCache()
        {
            changedInternalDelegate = new ChangedInternalDelegate(OnChangedInternal);
        }

        /// <summary>
        /// Raises Changed for every change type, then Recap or Update for those two types only.
        /// PartialRecap, SimulatedRecap and HistoricRecap reach Changed alone.
        /// </summary>
        private void OnChangedInternal(SearchCacheChangedEventArgs e)
        {
            if (e != null)
            {
                if (Changed != null)
                {
                    this.Changed(this, e);
                }
                if (e.ChangeType == SearchCacheChangeType.Recap)
                {
                    OnRecap(e);
                }
                else if (e.ChangeType == SearchCacheChangeType.Update)
                {
                    OnUpdate(e);
                }
            }
        }

        /// <summary>
        /// Does nothing while Changed has no handler, so Recap and Update fire only if Changed is
        /// also subscribed. Without a UiThreadHelper instance, the handlers run synchronously
        /// inside the caller's dictionaryLock.
        /// </summary>
        private void OnChanged(SearchCacheChangedEventArgs e)
        {
            if (Changed != null)
            {
                if (UiThreadHelper.HasInstance)
                {
                    UiThreadHelper.Instance.BeginInvoke(changedInternalDelegate, e);
                }
                else
                {
                    OnChangedInternal(e);
                }
            }
        }

        public event EventHandler<SearchCacheChangedEventArgs> Recap;

        private void OnRecap(SearchCacheChangedEventArgs e)
        {
            if (Recap != null)
            {
                this.Recap(this, e);
            }
        }

        public event EventHandler<SearchCacheChangedEventArgs> Update;

        private void OnUpdate(SearchCacheChangedEventArgs e)
        {
            if (Update != null)
            {
                this.Update(this, e);
            }
        }

        public class SearchCacheChangedEventArgs : EventArgs
        {
            private int searchId;
            private NewsId[] newsIds;
            private SearchCacheChangeType changeType;
            private string helperId;

            internal SearchCacheChangedEventArgs(int searchId, NewsId[] newsIds, SearchCacheChangeType changeType, string helperId)
            {
                this.searchId = searchId;
                this.newsIds = newsIds;
                this.changeType = changeType;
                this.helperId = helperId;
            }
            internal SearchCacheChangedEventArgs(int searchId, NewsId[] newsIds, SearchCacheChangeType changeType)
                : this(searchId, newsIds, changeType, string.Empty)
            {
            }

            /// <summary>
            /// Wraps one ID in a one-element array; HelperId is empty unless the four-argument
            /// constructor is used.
            /// </summary>
            internal SearchCacheChangedEventArgs(int searchId, NewsId newsId, SearchCacheChangeType changeType)
                : this(searchId, new NewsId[] { newsId }, changeType)
            {
            }

            public int SearchId
            {
                get
                {
                    return searchId;
                }
            }

            public NewsId[] NewsIds
            {
                get
                {
                    return newsIds;
                }
            }

            public SearchCacheChangeType ChangeType
            {
                get
                {
                    return changeType;
                }
            }

            public string HelperId
            {
                get { return helperId; }
            }
        }


        public enum SearchCacheChangeType
        {
            Unknown,
            Recap,
            /// <summary>
            /// Reported for each insert before the search's recap is complete; Update is reported
            /// afterwards.
            /// </summary>
            PartialRecap,
            Update,
            SimulatedRecap,
            HistoricRecap
        }



        private Dictionary<int, SearchCacheItem> dictionary = new Dictionary<int, SearchCacheItem>();
        private object dictionaryLock = new object();

        public NewsId[] this[int searchId]
        {
            get
            {
                // Reads under dictionaryLock and throws KeyNotFoundException for an
                // unknown search id; returns a copy of the list.
                lock (dictionaryLock)
                {
                    return dictionary[searchId].ToArray();
                }
            }
        }

        public bool ContainsKey(int searchId)
        {
            lock (dictionaryLock)
            {
                return dictionary.ContainsKey(searchId);
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock; on a miss the output is null.
        /// </summary>
        public bool TryGetValue(int searchId, out NewsId[] newsIds)
        {
            lock (dictionaryLock)
            {
                SearchCacheItem list;
                if (dictionary.TryGetValue(searchId, out list))
                {
                    newsIds = list.ToArray();
                    return true;
                }
            }
            newsIds = null;
            return false;
        }

        /// <summary>
        /// A repeated add keeps the existing list and only logs.
        /// </summary>
        internal void Add(int searchId)
        {
            lock (dictionaryLock)
            {
                if (!dictionary.ContainsKey(searchId))
                {
                    var item = new SearchCacheItem();
                    dictionary.Add(searchId, item);
                }
                else
                {
                    AppUtils.Logger.Info("MM.Data.SearchCache: Add Vorgang für schon enthaltene Suche '" + searchId + "'.");
                }
            }
        }

        /// <summary>
        /// Inserts at the given position, trims, and reports the single ID as Update once the recap
        /// is complete, otherwise as PartialRecap. Unknown searches are only logged.
        /// </summary>
        internal void Insert(int searchId, int index, NewsId newsId)
        {
            lock (dictionaryLock)
            {
                SearchCacheItem list;
                if (dictionary.TryGetValue(searchId, out list))
                {
                    list.InsertInternal(index, newsId);
                    list.TruncatToMaxCount();
                    OnChanged(new SearchCacheChangedEventArgs(searchId, newsId, list.RecapComplete ? SearchCacheChangeType.Update : SearchCacheChangeType.PartialRecap));
                }
                else
                {
                    AppUtils.Logger.Info("MM.Data.SearchCache: Insert Vorgang für unbekannte Anfrage '" + newsId + "'.");
                }
            }
        }

        /// <summary>
        /// Buffers an ID in the search's historic list unless one with the same StoryId is already
        /// there. Unknown searches are ignored without logging.
        /// </summary>
        internal void InsertHistoric(int searchId, NewsId newsId)
        {
            lock (dictionaryLock)
            {
                SearchCacheItem list;
                if (dictionary.TryGetValue(searchId, out list))
                {
                    if (list.HistoricNewsIds.Any(p => p.StoryId == newsId.StoryId))
                    {
                        return;
                    }
                    list.HistoricNewsIds.Add(newsId);
                }
            }
        }

        /// <summary>
        /// Removing an unknown search does nothing, and no event is raised.
        /// </summary>
        internal void Remove(int searchId)
        {
            lock (dictionaryLock)
            {
                dictionary.Remove(searchId);
            }
        }

        /// <summary>
        /// A search's main list, plus its recap flag and the separate historic buffer.
        /// </summary>
        private class SearchCacheItem : List<NewsId>
        {
            private bool recapComplete = false;
            private List<NewsId> historicNewsIds = new List<NewsId>();


            public SearchCacheItem()
            {
            }

            public bool RecapComplete
            {
                get { return recapComplete; }
            }

            public void SetRecapComplete()
            {
                recapComplete = true;
            }

            /// <summary>
            /// Appends buffered IDs whose StoryId is not yet in the main list, at the end and
            /// without sorting or trimming, then empties the buffer.
            /// </summary>
            public void SetHistoricRecapComplete()
            {
                foreach (NewsId newsId in historicNewsIds)
                {
                    if (!this.Any(p => p.StoryId == newsId.StoryId))
                        this.Add(newsId);
                }

                historicNewsIds.Clear();
            }

            public List<NewsId> HistoricNewsIds
            {
                get { return historicNewsIds; }
            }

            /// <summary>
            /// While the historic buffer holds IDs, an item whose StoryId is already buffered is
            /// not inserted; SetHistoricRecapComplete adds it later. The main list itself is not
            /// checked for duplicates.
            /// </summary>
            public void InsertInternal(int index, NewsId item)
            {
                if (historicNewsIds.Count > 0)
                {
                    if (!historicNewsIds.Any(p => p.StoryId == item.StoryId))
                        Insert(index, item);
                }
                else
                    Insert(index, item);
                // Trims early once the list passes 1500 entries.
                if (this.Count > 1500)
                    TruncatToMaxCount();
            }

            /// <summary>
            /// Only a list over the cap is sorted newest first and has its tail cut: 1003 entries
            /// lose the three oldest, at positions 1000 to 1002. Shorter lists keep their insertion
            /// order.
            /// </summary>
            internal void TruncatToMaxCount()
            {
                if (this.Count > MAX_COUNT_NEWS_BY_SEARCH_ID)
                {
                    this.Sort(CompareNewsIds);

                    int truncateCount = this.Count - MAX_COUNT_NEWS_BY_SEARCH_ID;
                    this.RemoveRange(this.Count - truncateCount, truncateCount);
                }
            }
        }
        /// <summary>
        /// Orders by descending TimeStamp, and equal timestamps by ascending StoryId, so a 10:00
        /// item sorts before a 09:00 one.
        /// </summary>
        static int CompareNewsIds(NewsId lhs, NewsId rhs)
        {
            if (lhs.TimeStamp == rhs.TimeStamp)
                return lhs.StoryId.CompareTo(rhs.StoryId);
            else
                return rhs.TimeStamp.CompareTo(lhs.TimeStamp);
        }

        /// <summary>
        /// Marks the recap complete, trims, and publishes a copy of the whole list as a Recap.
        /// Later inserts are then reported as Update.
        /// </summary>
        internal void SetRecapCompleted(int searchId)
        {
            lock (dictionaryLock)
            {
                SearchCacheItem list;
                if (dictionary.TryGetValue(searchId, out list))
                {
                    list.SetRecapComplete();

                    list.TruncatToMaxCount();
                    OnChanged(new SearchCacheChangedEventArgs(searchId, list.ToArray(), SearchCacheChangeType.Recap));
                }
            }
        }

        /// <summary>
        /// Calls the callback directly, not through UiThreadHelper, with a copy of the list as a
        /// SimulatedRecap. This happens only for a known search whose recap is complete; otherwise
        /// nothing is sent. The callback runs while dictionaryLock is held.
        /// </summary>
        public void SimulateRecap(int searchId, EventHandler<SearchCacheChangedEventArgs> callback)
        {
            lock (dictionaryLock)
            {
                SearchCacheItem list;
                if (dictionary.TryGetValue(searchId, out list))
                {
                    if (!list.RecapComplete)
                        return;

                    list.TruncatToMaxCount();
                    callback(this, new SearchCacheChangedEventArgs(searchId, list.ToArray(), SearchCacheChangeType.SimulatedRecap));
                }
            }
        }

        /// <summary>
        /// registration of SearchCache.Changed is locked against dictionaryLock to capture all changed-events
        /// </summary>
        public void SimulateRecapAndSubscribeChanged(int searchId, EventHandler<SearchCacheChangedEventArgs> callback)
        {
            // The C# lock is reentrant, so SimulateRecap can take dictionaryLock again. The
            // callback is subscribed even when no simulated recap was sent.
            lock (dictionaryLock)
            {
                SimulateRecap(searchId, callback);
                Changed += callback;
            }
        }

        /// <summary>
        /// Replaces the list with a fresh item, which also resets the recap flag and drops buffered
        /// historic IDs; no event is raised.
        /// </summary>
        public void Clear(int searchId)
        {
            lock (dictionaryLock)
            {
                if (!dictionary.ContainsKey(searchId))
                    return;
                dictionary[searchId] = new SearchCacheItem();
            }
        }

        public const int MAX_COUNT_NEWS_BY_SEARCH_ID = 1000;


        #region Historic

        /// <summary>
        /// Order matters: the main list is trimmed, then the buffer is sorted newest first and
        /// published as a HistoricRecap copy. Only after that is it merged into the main list and
        /// cleared, so the event carries just the historic IDs. The merged list is not trimmed
        /// again here.
        /// </summary>
        internal void SetHistoricRecapCompleteStatus(int searchId)
        {
            lock (dictionaryLock)
            {
                if (this.dictionary.TryGetValue(searchId, out SearchCacheItem searchCache))
                {
                    searchCache.TruncatToMaxCount();
                    searchCache.HistoricNewsIds.Sort(CompareNewsIds);
                    OnChanged(new SearchCacheChangedEventArgs(searchId, searchCache.HistoricNewsIds.ToArray(), SearchCacheChangeType.HistoricRecap));
                    searchCache.SetHistoricRecapComplete();

                }
            }
        }

        /// <summary>
        /// Returns -1 for an unknown search, distinct from 0 for an empty buffer.
        /// </summary>
        internal int GetHistoricCountBySearchId(int searchId)
        {
            lock (dictionaryLock)
            {
                if (this.dictionary.TryGetValue(searchId, out SearchCacheItem searchCache))
                {
                    return searchCache.HistoricNewsIds.Count;
                }
            }
            return -1;
        }

        /// <summary>
        /// Sorting the buffer newest first, which persists, puts the oldest ID last. Returns null
        /// for an unknown search or an empty buffer.
        /// </summary>
        internal NewsId GetOldestNewsHistoricBySearchId(int searchId)
        {
            lock (dictionaryLock)
            {
                if (this.dictionary.TryGetValue(searchId, out SearchCacheItem searchCache))
                {
                    searchCache.HistoricNewsIds.Sort(CompareNewsIds);
                    if (searchCache.HistoricNewsIds.Count > 0)
                    {
                        return searchCache.HistoricNewsIds[searchCache.HistoricNewsIds.Count - 1];
                    }
                }
            }

            return null;
        }
        #endregion
    }
}
