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
    /// <summary>
    /// Cache and credential settings for one URL prefix; the values are only held here, not
    /// validated.
    /// </summary>
    public class HttpCacheSettings
    {
        /// <summary>
        /// The request url prefix.
        /// </summary>
        public string UrlPrefix { get; set; }

        /// <summary>
        /// Block key within the DataManager.xml
        /// </summary>
        public string DMXMLBlockKey { get; set; }

        /// <summary>
        /// Determines, whether a preventive loading into the cache should be made
        /// </summary>
        public bool PreventiveCaching { get; set; }

        /// <summary>
        /// Determines, whether the automatic cache reloading due the sliding and reload collection [empty] is enabled.
        /// </summary>
        public bool SlidingReloadEnabled { get; set; }

        /// <summary>
        /// Determines, whether the automatic cache reloading due the absolute reload collection [empty] is enabled.
        /// </summary>
        public bool AbsoluteReloadEnabled { get; set; }

        /// <summary>
        /// If the expiration is modified, the caching anytime forced.
        /// </summary>
        public TimeSpan SlidingReload { get; set; }

        /// <summary>
        /// Absolute cache reloading exactly at this time(only hour, minute and second are used).
        /// </summary>
        public TimeSpan AbsoluteReload { get; set; }

        /// <summary>
        /// If the data are requested and the actual time - last access time > SlidingExpiration, than the requested data are deleted from the cache.
        /// </summary>
        public TimeSpan SlidingExpiration { get; set; }

        /// <summary>
        /// Specifies whether authentication should use the default credentials of the caller.
        /// Specifies whether the default credentials are used when making the outbound call.
        /// </summary>
        public bool UseDefaultCredentials { get; set; }

        /// <summary>
        /// Specifies whether the request should use the pass through credentials of the caller, instead of the credentials of the proxy server itself.
        /// </summary>
        public bool UsePassThroughCredentials { get; set; }

        /// <summary>
        /// Basic authentication information.
        /// </summary>
        public BasicAuthentication Authentication { get; set; }
    }
}
