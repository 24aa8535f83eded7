/*
 * Caches quotation entries under their upper-cased code and keeps a reverse map from FtreffCode
 * back to that code. AddToCache inserts or updates an entry and works out its reload and
 * expiration times, GetCacheItem refreshes the last access time on valid hits, and the remove
 * methods drop an entry from both maps. A timer scans all entries every ten seconds: it removes
 * entries whose sliding expiration has passed and, for entries with preventive caching, calls the
 * reload callback when an absolute or sliding reload is due, removing the entry if that call
 * returns false. The public members and the timer handler share one lock, so a reload callback
 * runs while that lock is held; because Monitor locks are reentrant, a callback that calls
 * AddToCache on the same thread does not block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Raldator.DataCore.RequestServer.Core
{
    using System.Timers;
    using Raldator.DataCore.Core.Logging;

    /// <summary>
    /// Thread-safe cache of QuotationInformation entries keyed by GalsatoCode, with a second index
    /// from FtreffCode to GalsatoCode. A ten-second timer drops idle entries and runs absolute or
    /// sliding reloads.
    /// </summary>
    public class QuotationStoreCache : IDisposable
    {
        private readonly Dictionary<string, QuotationInformation> _galsatoCodeCacheItems;
	    /// <summary>
	    /// Maps FtreffCode to GalsatoCode. Every add and remove updates this map together with
	    /// _galsatoCodeCacheItems so the two stay in step.
	    /// </summary>
	    private readonly Dictionary<string, string> _id2vwdCodeCacheItems;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so the scan runs in
        /// parallel with callers and relies on lockObject.
        /// </summary>
        private readonly Timer _preventiveCachingTimer;
        private readonly string _name;
        /// <summary>
        /// Guards both dictionaries and the entries' schedule fields for every public method and
        /// the timer scan.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Makes Dispose idempotent, so a second call, or the finalizer after Dispose, does
        /// nothing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// The timer is enabled here, so the first scan can run ten seconds after construction
        /// without any further call.
        /// </summary>
        public QuotationStoreCache(string name)
        {
            _name = name;
            _galsatoCodeCacheItems = new Dictionary<string, QuotationInformation>();
			_id2vwdCodeCacheItems = new Dictionary<string, string>();

            // initialisiere PreventivCachingTimer
            _preventiveCachingTimer = new Timer();
            // Ten seconds.
            _preventiveCachingTimer.Interval = 10 * 1000;
            _preventiveCachingTimer.Elapsed += this._preventiveCachingTimer_Elapsed;
            _preventiveCachingTimer.Enabled = true;
        }

        /// <summary>
        /// The timer stays off while the scan runs, and the finally turns it back on even when a
        /// reload callback throws.
        /// </summary>
        void _preventiveCachingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // disable Timer while execution
            _preventiveCachingTimer.Enabled = false;

            try
            {
            lock (this.lockObject)
            {
                // Iterates over a copy of the values, because RemoveFromCache changes the
                // dictionary during the loop and would break a live enumeration.
                var quotationInformations = new List<QuotationInformation>(_galsatoCodeCacheItems.Values);
                foreach (var actCacheItem in quotationInformations)
                {
                    // Example: CacheAddTime 12:00:00 and SlidingReload five minutes give 12:05:00,
                    // and the reload runs on the first tick at or after that.
                    DateTime slidingReloadTimeEx = actCacheItem.CacheAddTime.Add(actCacheItem.SlidingReload);
                    DateTime absoluteReloadTimeEx = actCacheItem.AbsoluteReload;

                    DateTime slidingExpirationEx = actCacheItem.LastAccessTime.Add(actCacheItem.SlidingExpiration);
                    DateTime actNow = DateTime.Now;

                    // A zero SlidingExpiration turns expiry off. Example: last access at 10:00
                    // with a thirty-minute expiration removes the entry on the first tick at or
                    // after 10:30. Each GetCacheItem hit on a valid entry pushes this time
                    // forward.
                    if ((actCacheItem.SlidingExpiration != TimeSpan.Zero) && (actNow >= slidingExpirationEx))
                    {
                        Logger.Log.Debug("QuotationStoreCache sliding expiration reached for " + _name + " url: " + actCacheItem.Url);

                        actCacheItem.IsValid = false;
                        this.RemoveFromCache(actCacheItem.GalsatoCode);
                    }

                    if (!actCacheItem.PreventiveCaching)
                    {
                        continue;
                    }

                    // The reload fires on the first tick at or after AbsoluteReload, and the
                    // reload time then moves on to its next daily occurrence.
                    if (actCacheItem.AbsoluteReloadEnabled && (actNow >= absoluteReloadTimeEx))
                    {
                        Logger.Log.Debug("QuotationStoreCache absolute reload time for: " + actCacheItem.Url + " reached");

                        // Advances by whole days until the time lies in the future, so a missed
                        // reload fires once rather than once per missed day. Example:
                        // AbsoluteReload Monday 06:00 and now Wednesday 07:00 moves it through
                        // Tuesday and Wednesday to Thursday 06:00. This runs before the callback,
                        // so the schedule moves even if the callback fails.
                        while (actCacheItem.AbsoluteReload <= actNow)
                        {
                            actCacheItem.AbsoluteReload = actCacheItem.AbsoluteReload.AddDays(1);
                        }

                        if (actCacheItem.ReloadCallback != null)
                        {
                            Logger.Log.Debug("QuotationStoreCache Execute preventive caching for: " + actCacheItem.Url);

                            actCacheItem.IsValid = false;
                            // The entry stays invalid unless the callback re-adds it through
                            // AddToCache, which sets IsValid back to true. A false result removes
                            // the entry from both maps.
                            var result = actCacheItem.ReloadCallback(actCacheItem.GalsatoCode);
                            if (!result)
                            {
                                Logger.Log.Debug("Remove item " + actCacheItem.GalsatoCode + " from cache. Reload was not successfull.");
                                this.RemoveFromCache(actCacheItem.GalsatoCode);
                            }
                        }
                    }

                    // The sliding reload time moves only when AddToCache resets CacheAddTime, so
                    // this check fires on each later tick until the entry is added again.
                    if (actCacheItem.SlidingReloadEnabled && (actNow >= slidingReloadTimeEx))
                    {
                        Logger.Log.Debug("QuotationStoreCache sliding reload time for: " + actCacheItem.Url + " reached");

                        if (actCacheItem.ReloadCallback != null)
                        {
                            Logger.Log.Debug("QuotationStoreCache execute preventive caching for: " + actCacheItem.Url);

                            actCacheItem.IsValid = false;
                            var result = actCacheItem.ReloadCallback(actCacheItem.GalsatoCode);
                            if (!result)
                            {
                                Logger.Log.Debug("Remove item " + actCacheItem.GalsatoCode + " from cache. Reload was not successfull.");
                                this.RemoveFromCache(actCacheItem.GalsatoCode);
                            }
                        }
                    }
                } // foreach
            } // lock

            }
            finally
            {
                // renable timer for next execution
                _preventiveCachingTimer.Enabled = true;
            }
        }

        /// <summary>
        /// An item already cached under the upper-cased code is kept as the same object. Only its
        /// six Ftreff fields are copied from newCacheItem, and its FirstAddTime and LastAccessTime
        /// are kept. In both cases the schedule fields are then rebuilt from the arguments.
        /// </summary>
        public void AddToCache(string url, QuotationInformation newCacheItem, TimeSpan absolutReloadTime, TimeSpan slidingReload, TimeSpan slidingExpiration, bool usePreventiveCaching, ReloadCallbackDelegate reloadCallback)
        {
            lock (this.lockObject)
            {
                var isItemAlreadyInCache = false;
                QuotationInformation cacheItem;

                // The key is stored upper case, matching Get and Remove, which upper-case their
                // argument.
                string cacheKey = newCacheItem.GalsatoCode.ToUpper();

                // check if new CacheItem is already in cache
                isItemAlreadyInCache = _galsatoCodeCacheItems.TryGetValue(cacheKey, out cacheItem);

                if (!isItemAlreadyInCache)
                {
                    // use new cache item to add it to cache
                    cacheItem = newCacheItem;
                    // LastAccessTime is set only for a new entry, so an update does not restart
                    // sliding expiration.
                    cacheItem.LastAccessTime = DateTime.Now;
                    cacheItem.FirstAddTime = DateTime.Now;
                    Logger.Log.Debug("QuotationStoreCache add data to cache for: " + cacheKey);
                }
                else
                {
                    // update data on cache item
                    Logger.Log.Debug("QuotationStoreCache update data for: " + cacheKey);
                    cacheItem.FtreffCode = newCacheItem.FtreffCode;
                    cacheItem.FtreffArbitrageId = newCacheItem.FtreffArbitrageId;
                    cacheItem.FTreffInstrumentCategoryId = newCacheItem.FTreffInstrumentCategoryId;
                    cacheItem.FTreffInstrumentGroupId = newCacheItem.FTreffInstrumentGroupId;
                    cacheItem.FtreffInstrumentTypeId = newCacheItem.FtreffInstrumentTypeId;
                    cacheItem.FtreffSecType = newCacheItem.FtreffSecType;
                }

                // update isValid flag
                cacheItem.IsValid = true;

                // Reset on every add and update, which restarts the sliding reload interval.
                cacheItem.CacheAddTime = DateTime.Now;
                cacheItem.Url = url;

                #region create expiration / reload settings

                cacheItem.PreventiveCaching = usePreventiveCaching;

                DateTime actNow = DateTime.Now;
                if (absolutReloadTime != TimeSpan.Zero)
                {
                    // store absolutReload time 
                    cacheItem.AbsoluteReloadEnabled = true;
                    // Midnight today plus the time of day. Example: at 14:30 a value of 06:00
                    // gives today 06:00, which is already past, so it moves to tomorrow 06:00. A
                    // value of 18:00 stays today at 18:00.
                    cacheItem.AbsoluteReload = new DateTime(actNow.Year, actNow.Month, actNow.Day, 0, 0, 0);
                    cacheItem.AbsoluteReload = cacheItem.AbsoluteReload.Add(absolutReloadTime);
                    if (cacheItem.AbsoluteReload < actNow)
                    {
                        cacheItem.AbsoluteReload = cacheItem.AbsoluteReload.AddDays(1);
                    }

                    Logger.Log.Debug("QuotationStoreCache absolute reload time: " + cacheItem.AbsoluteReload);
                }
                else
                {
                    // cache item should never be updated based on absolute time
                    cacheItem.AbsoluteReload = actNow.AddYears(100);
                    Logger.Log.Debug("QuotationStoreCache no absolute reload time(TimeSpan.Zero)");
                }

                cacheItem.SlidingReload = slidingReload;
                cacheItem.SlidingExpiration = slidingExpiration;

                if (slidingReload != TimeSpan.Zero)
                {
                    cacheItem.SlidingReloadEnabled = true;
                    DateTime targetTime = cacheItem.CacheAddTime.Add(cacheItem.SlidingReload);
                    Logger.Log.Debug("QuotationStoreCache next sliding reload at: " + targetTime);
                }
                else
                {
                    Logger.Log.Debug("QuotationStoreCache sliding reload disabled(TimeSpan.Zero)");
                }

                if (slidingExpiration != TimeSpan.Zero)
                {
                    DateTime targetTime = cacheItem.LastAccessTime.Add(cacheItem.SlidingExpiration);
                    Logger.Log.Debug("QuotationStoreCache sliding expiration at: " + targetTime);
                }
                else
                {
                    Logger.Log.Debug("QuotationStoreCache sliding expiration disabled(TimeSpan.Zero)");
                }

                cacheItem.ReloadCallback = reloadCallback;

                #endregion

                #region store cacheItem

                // The reverse map stores GalsatoCode as given, not upper-cased, and its FtreffCode
                // key is case-sensitive.
                _galsatoCodeCacheItems[cacheKey] = cacheItem;
				_id2vwdCodeCacheItems[cacheItem.FtreffCode] = cacheItem.GalsatoCode;

                #endregion
            }
        }

        /// <summary>
        /// The entry is looked up first so that its FtreffCode can be removed from the reverse map
        /// before the main entry goes.
        /// </summary>
        public void RemoveFromCache(string galsatoCode)
        {
            lock (this.lockObject)
            {
                QuotationInformation cacheItem = null;

                // check if item is already in cache
                if (_galsatoCodeCacheItems.TryGetValue(galsatoCode.ToUpper(), out cacheItem))
                {
                    _id2vwdCodeCacheItems.Remove(cacheItem.FtreffCode);
                }
				
                // Removing a key that is not present does nothing. A null galsatoCode throws at
                // ToUpper.
                _galsatoCodeCacheItems.Remove(galsatoCode.ToUpper());
            }
        }

        /// <summary>
        /// Removes the entry from both maps exactly as RemoveFromCache does, and also logs a
        /// warning for every call, even when the code was not cached.
        /// </summary>
        public void RemoveFromPreventiveCaching(string galsatoCode)
        {
            lock (this.lockObject)
            {
                QuotationInformation cacheItem = null;

                // check if item is already in cache
                if (_galsatoCodeCacheItems.TryGetValue(galsatoCode.ToUpper(), out cacheItem))
                {
                    _id2vwdCodeCacheItems.Remove(cacheItem.FtreffCode);
                }

                _galsatoCodeCacheItems.Remove(galsatoCode.ToUpper());

                Logger.Log.Warn("QuotationStoreCache cache item with key: " + galsatoCode + " was explicitly removed.");
            }
        }

        /// <summary>
        /// Returns null when the code is absent. An invalid entry is still returned, but its
        /// LastAccessTime is not refreshed, so it does not delay sliding expiration. A null code
        /// throws at ToUpper.
        /// </summary>
        public QuotationInformation GetCacheItem(string galsatoCode)
        {
            QuotationInformation cacheItem = null;

            lock (this.lockObject)
            {
                var cacheKey = galsatoCode.ToUpper();
                if (_galsatoCodeCacheItems.TryGetValue(cacheKey, out cacheItem))
                {
                    if (cacheItem.IsValid)
                    {
                        cacheItem.LastAccessTime = DateTime.Now;
                        Logger.Log.Debug("QuotationStoreCache cache hit for: " + cacheKey);
                    }
                }
            }

            return cacheItem;
        }

		/// <summary>
		/// Returns null, not the empty string, when the id is not mapped, because TryGetValue
		/// overwrites the out value with the default. A null id throws from the dictionary.
		/// </summary>
		public string GetvwdCodeFromFtreffId(string id)
		{
			string galsatoCode = "";
			lock (this.lockObject)
			{
				_id2vwdCodeCacheItems.TryGetValue(id, out galsatoCode);
			}

			return galsatoCode;
		}

        /// <summary>
        /// Returns the non-empty codes that are not cached, in input order. A null sequence throws.
        /// </summary>
        public List<string> GetvwdCodesNotInCache(IEnumerable<string> galsatoCodes)
        {
            var ret = new List<string>();

            lock (this.lockObject)
            {
                // Skips null and empty codes and keeps any duplicates in the input. ContainsKey
                // compares the upper-cased code, as keys are stored upper case.
                ret.AddRange(galsatoCodes.Where(x => !string.IsNullOrEmpty(x) && !_galsatoCodeCacheItems.ContainsKey(x.ToUpper())));
            }

            return ret;
        }

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The timer is stopped and released whether this is called from Dispose or from the
        /// finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
            }

            if (_preventiveCachingTimer != null)
            {
                _preventiveCachingTimer.Stop();
                _preventiveCachingTimer.Enabled = false;
                // Detaching the handler keeps an Elapsed event raised after this point from
                // starting another scan.
                _preventiveCachingTimer.Elapsed -= this._preventiveCachingTimer_Elapsed;
                _preventiveCachingTimer.Dispose();
            }

            disposed = true;
        }


        // Use C# destructor syntax for finalization code.
        ~QuotationStoreCache()
        {
            // Simply call Dispose(false).
            Dispose(false);
        }


        #endregion
    }
}
