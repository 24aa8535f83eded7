/*
 * Holds the proxy for a middleware request; it is null when none is configured.
 */
using MarketManager.Core;
using System.Net;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.Middleware
{
    public class MiddlewareRequestConfiguration
    {
        public IWebProxy Proxy = null;
    }
}
