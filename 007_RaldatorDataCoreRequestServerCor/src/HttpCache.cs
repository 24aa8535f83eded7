/*
 * Keeps HTTP results in memory, keyed by URL, and runs a background timer that drops entries that
 * have not been read for too long and asks for fresh data through a per-entry callback. AddToCache
 * stores or refreshes an entry and works out its reload times. GetCacheItem reads an entry and,
 * for valid ones, pushes back its sliding expiration. A System.Timers.Timer tick every 10 seconds
 * walks all entries and applies sliding expiration, a daily absolute reload and a sliding reload.
 * The dictionary and the item fields are shared between callers and the timer thread, and all of
 * that access goes through lockObject.
 */
using System;
using System.Collections.Generic;
using Raldator.DataCore.Core.Logging;

namespace Raldator.DataCore.RequestServer.Core
{
public class HttpCache : IDisposable
{
    /// <summary>
    /// Holds one entry per URL; the same HttpCacheItem object is reused when a URL is stored again.
    /// </summary>
    private readonly Dictionary<string, HttpCacheItem> _cacheItems;
    private readonly System.Timers.Timer _preventiveCachingTimer;
    private readonly string _name;
    private bool disposed = false;
    /// <summary>
    /// Guards _cacheItems and the item fields against concurrent use by callers and the timer's
    /// thread-pool thread.
    /// </summary>
    private readonly object lockObject = new object();

    public HttpCache(string name)
    {
        _name = name;
        _cacheItems = new Dictionary<string, HttpCacheItem>();
        _preventiveCachingTimer = new System.Timers.Timer();
        // Tick interval.
        _preventiveCachingTimer.Interval = 10000; //= 10 Sekunden
        _preventiveCachingTimer.Elapsed += preventiveCachingTimer_Elapsed;
        _preventiveCachingTimer.Enabled = true;
    }

    private void preventiveCachingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        // The timer is off while a pass runs and comes back on in finally, so a slow pass or a
        // throwing callback never overlaps with the next tick or leaves the timer stopped.
        _preventiveCachingTimer.Enabled = false;

        try
        {
        lock (lockObject)
        {
            // Iterates over a snapshot because RemoveFromCache below changes the dictionary during
            // the loop; Monitor locks are reentrant, so that nested lock succeeds on this thread.
            List<HttpCacheItem> cacheCopy = new List<HttpCacheItem>(_cacheItems.Values);

            foreach (HttpCacheItem item in cacheCopy)
            {
                DateTime nextSlidingReload = item.CacheAddTime.Add(item.SlidingReload);
                DateTime absoluteReload = item.AbsoluteReload;
                DateTime slidingExpiration = item.LastAccessTime.Add(item.SlidingExpiration);
                DateTime now = DateTime.Now;

                // Sliding Expiration: Entferne Cache-Eintrag wenn er zu lange nicht abgerufen wurde
                if (item.SlidingExpiration != TimeSpan.Zero && now >= slidingExpiration)
                {
                    Logger.Log.Debug($"HttpCache  sliding expiration reached for {_name} url: {item.Url}");

                    item.IsValid = false;
                    RemoveFromCache(item.Url);
                }

                // Die Eintrag muss explizit zum Vorladen freigegeben werden
                if (item.PreventiveCaching)
                {
                    if (item.AbsoluteReloadEnabled)
                    {
                        // Fires on the first tick at or after the target time, and the target
                        // then moves on to its next daily occurrence.
                        if (now >= absoluteReload)
                        {
                            Logger.Log.Debug("HttpCache absolute reload time for: " + item.Url + " reached");

                            // Steps forward whole days until the target is in the future; e.g. a
                            // 03:00 target on day 1 checked at 05:00 on day 3 becomes 03:00 on day
                            // 4.
                            while (item.AbsoluteReload <= now)
                            {
                                item.AbsoluteReload = item.AbsoluteReload.AddDays(1);
                            }

                            if(item.ReloadCallback != null)
                            {
                                Logger.Log.Debug("HttpCache Execute preventive caching for: " + item.Url);

                                item.IsValid = false;
                                // The callback runs on the timer thread while lockObject is held,
                                // so AddToCache, RemoveFromCache and GetCacheItem calls from other
                                // threads wait until it returns.
                                item.ReloadCallback(item.Url);
                            }
                        }
                    }

                    if (item.SlidingReloadEnabled)
                    {
                        // Nothing here moves CacheAddTime forward, so this stays true on each
                        // later tick until AddToCache stores the entry again.
                        if (now >= nextSlidingReload)
                        {
                            Logger.Log.Debug("HttpCache sliding reload time for: " + item.Url + " reached");

                            if(item.ReloadCallback != null)
                            {
                                Logger.Log.Debug("HttpCache execute preventive caching for: " + item.Url);

                                item.IsValid = false;
                                item.ReloadCallback(item.Url);
                            }
                        }
                    }
                }
            }
        }

        }
        finally
        {
            _preventiveCachingTimer.Enabled = true;
        }
    }

    public void AddToCache(
        string url,
        HttpClientResult httpResult,
        TimeSpan absolutReloadTime,
        TimeSpan slidingReload,
        TimeSpan slidingExpiration,
        bool usePreventiveCaching,
        HttpCacheReloadCallbackDelegate reloadCallback)
    {
        lock (lockObject)
        {
            HttpCacheItem cacheItem = null;

            // An existing entry keeps its LastAccessTime and FirstAddTime, so sliding expiration
            // still counts from the last read, not from this update.
            if (!_cacheItems.TryGetValue(url, out cacheItem))
            {
                Logger.Log.Debug("HttpCache add data to http cache for: " + url);

                cacheItem = new HttpCacheItem();
                cacheItem.LastAccessTime = DateTime.Now;
                cacheItem.FirstAddTime = DateTime.Now;
            }
            else
            {
                Logger.Log.Debug("HttpCache update http cache data cache for: " + url);
            }

            cacheItem.IsValid = true;
            cacheItem.CacheAddTime = DateTime.Now;
            cacheItem.Url = url;
            cacheItem.Result = httpResult;
            cacheItem.Url = url;
            cacheItem.PreventiveCaching = usePreventiveCaching;

            DateTime now = DateTime.Now;

            if (absolutReloadTime != TimeSpan.Zero)
            {
                cacheItem.AbsoluteReloadEnabled = true;
                // Builds today's midnight plus the time of day; e.g. at 14:00 with 06:00 the
                // result is today 06:00, which is past, so it moves to tomorrow 06:00.
                cacheItem.AbsoluteReload = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                cacheItem.AbsoluteReload = cacheItem.AbsoluteReload.Add(absolutReloadTime);

                if (cacheItem.AbsoluteReload < now)
                {
                    cacheItem.AbsoluteReload = cacheItem.AbsoluteReload.AddDays(1);
                }

                Logger.Log.Debug($"HttpCache absolute reload time: {cacheItem.AbsoluteReload}");
            }
            else
            {
                // A zero time leaves AbsoluteReloadEnabled as it was, but a target 100 years out
                // means the tick's now >= AbsoluteReload test does not fire.
                cacheItem.AbsoluteReload = now.AddYears(100);
                Logger.Log.Debug("HttpCache no absolute reload time" + $"(TimeSpan.Zero)");
            }

            cacheItem.SlidingReload = slidingReload;
            cacheItem.SlidingExpiration = slidingExpiration;

            // A zero slidingReload leaves SlidingReloadEnabled unchanged.
            if (slidingReload != TimeSpan.Zero)
            {
                cacheItem.SlidingReloadEnabled = true;
                DateTime next = cacheItem.CacheAddTime.Add(cacheItem.SlidingReload);
                Logger.Log.Debug($"HttpCache next sliding reload at: {next}");
            }
            else
            {
                Logger.Log.Debug($"HttpCache sliding reload disabled" +
                    $"(TimeSpan.Zero)");
            }

            if (slidingExpiration != TimeSpan.Zero)
            {
                DateTime next = cacheItem.LastAccessTime.Add(cacheItem.SlidingExpiration);
                Logger.Log.Debug($"HttpCache sliding expiration at: {next}");
            }
            else
            {
                Logger.Log.Debug($"HttpCache sliding expiration disabled" +
                    $"(TimeSpan.Zero)");
            }

            cacheItem.ReloadCallback = reloadCallback;

            // Inserts a new entry or writes the same object back for an existing URL.
            _cacheItems[url] = cacheItem;
        }
    }

    public void RemoveFromCache(string url)
    {
        lock(lockObject)
        {
            _cacheItems.Remove(url);
        }
    }

    public void RemoveFromPreventiveCaching(string url)
    {
        lock (lockObject)
        {
            // Same removal as RemoveFromCache, plus a warning log entry.
            _cacheItems.Remove(url);

            Logger.Log.Warn("HttpCache item with key: " + url + " was explicitly removed.");
        }
    }

    public HttpCacheItem GetCacheItem(string url)
    {
        HttpCacheItem item = null;

        lock (lockObject)
        {
            // Returns the entry even when IsValid is false, or null when the URL is absent.
            if (_cacheItems.TryGetValue(url, out item))
            {
                // Only valid hits refresh LastAccessTime, so an entry left invalid after a reload
                // callback can still reach sliding expiration.
                if(item.IsValid)
                {
                    item.LastAccessTime = DateTime.Now;
                    Logger.Log.Debug("HttpCache hit for: " + url);
                }
            }
        }

        return item;
    }

    #region Implement IDisposable

    /// <summary>
    /// Releases unmanaged resources and performs other cleanup operations before the <see cref="HttpCache"/> is reclaimed by garbage collection.
    /// </summary>
    ~HttpCache()
    {
        Dispose(false);
    }

    /// <summary>
    /// Releases all resources used by the <see cref="HttpCache"/> object.
    /// </summary>
    /// <remarks>Call <see cref="Dispose()"/> when you are finished using the <see cref="HttpCache"/>. The
    /// <see cref="Dispose()"/> method leaves the <see cref="HttpCache"/> in an unusable state. After calling
    /// <see cref="Dispose()"/>, you must release all references to the <see cref="HttpCache"/> so the garbage
    /// collector can reclaim the memory that the <see cref="HttpCache"/> was occupying.</remarks>
    public void Dispose()
    {
        Dispose(true);
        // Suppress finalization so that Dispose is not called twice on the object
        // (it's already be done).
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Makes repeated Dispose calls, or the finalizer after Dispose, do nothing.
        if (disposed) { return; }

        if (disposing)
        {
        }

        if (_preventiveCachingTimer != null)
        {
            _preventiveCachingTimer.Stop();
            _preventiveCachingTimer.Enabled = false;
            // Unsubscribing stops further ticks from reaching this instance before the timer is
            // released.
            _preventiveCachingTimer.Elapsed -= preventiveCachingTimer_Elapsed;
            _preventiveCachingTimer.Dispose();
        }

        disposed = true;
    }

    #endregion
}
}
