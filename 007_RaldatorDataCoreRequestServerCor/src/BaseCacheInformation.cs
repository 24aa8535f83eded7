/*
 * Holds the bookkeeping for one cached entry: its URL, a validity flag, access and add timestamps,
 * and expiration and reload settings. Every member is a plain settable property with no logic, so
 * code outside this class decides when an item expires or reloads and reads and writes these
 * values. HttpCacheItem extends it with the cached HTTP result and a reload callback.
 */
using Raldator.DataCore.Core.Logging;
using Raldator.DataCore.Core.Utils;
using Raldator.DataCore.Core.Utils.Caching;
using Raldator.DataCore.RequestData.ProtoBuf.V2;
using Raldator.DataCore.RequestData.RequestMessages;
using Raldator.DataCore.Tools.Extensions;
using Raldator.DataCore.Tools.Xml;
using System;

namespace Raldator.DataCore.RequestServer.Core
{
    public class BaseCacheInformation
    {
        private bool m_isValid;
        private string m_url;
        private DateTime m_lastAccessTime;
        private DateTime m_firstAddTime;
        private DateTime m_cacheAddTime;
        private TimeSpan m_slidingExpiration;
        private TimeSpan m_slidingReload;
        /// <summary>
        /// Stored as a DateTime, while HttpCacheSettings.AbsoluteReload is a TimeSpan, so copying a
        /// setting into an item needs a conversion between the two types.
        /// </summary>
        private DateTime m_absoluteReload;

        public bool IsValid 
        {
            get { return m_isValid; }
            set { m_isValid = value; }
        }

        public string Url 
        {
            get { return m_url; }
            set { m_url = value; }
        }

        public DateTime LastAccessTime 
        {
            get { return m_lastAccessTime; }
            set { m_lastAccessTime = value; }
        }

        public DateTime FirstAddTime 
        {
            get { return m_firstAddTime; }
            set { m_firstAddTime = value; }
        }

        public DateTime CacheAddTime 
        {
            get { return m_cacheAddTime; }
            set { m_cacheAddTime = value; }
        }

        public TimeSpan SlidingExpiration 
        {
            get { return m_slidingExpiration; }
            set { m_slidingExpiration = value; }
        }

        public TimeSpan SlidingReload 
        {
            get { return m_slidingReload; }
            set { m_slidingReload = value; }
        }

        public DateTime AbsoluteReload
        {
            get { return m_absoluteReload; }
            set { m_absoluteReload = value; }
        }


        /// <summary>
        /// These three are auto-properties without the explicit backing fields used above, and all
        /// default to false.
        /// </summary>
        public bool SlidingReloadEnabled { get; set; }

        public bool AbsoluteReloadEnabled { get; set; }

        public bool PreventiveCaching { get; set; }
    }
}
