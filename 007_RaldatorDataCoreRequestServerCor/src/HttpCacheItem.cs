/*
 * Extends the cache bookkeeping with the cached HTTP result and a HttpCacheReloadCallbackDelegate
 * callback, both null until set.
 */
namespace Raldator.DataCore.RequestServer.Core
{
    public class HttpCacheItem : BaseCacheInformation
    {
        public HttpClientResult Result 
        { 
            get; 
            set; 
        }

        public HttpCacheReloadCallbackDelegate ReloadCallback 
        { 
            get; 
            set; 
        }
    }
}
