using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using MarketManager.Core.Util.MscDataCore;
using MarketManager.Core.Web;

namespace MarketManager.Core
{
    /// <summary>
    /// The urls of the services by id and the web proxies to reach them. Base urls come from
    /// Properties/BaseUrls.xml (keys PRIMARY and SECONDARY), the service urls from
    /// Properties/Urls.xml; a relative service url is resolved against the primary base url.
    /// Proxies come from the user's WebProxies.xml, then from the global WebProxies_Global.xml.
    /// </summary>
    public class UrlManager
    {
        private Dictionary<string, string> baseUrls = new Dictionary<string, string>();
        private Dictionary<string, string> urls = new Dictionary<string, string>();
        private WebProxyDictEx userWebProxies;
        private WebProxyDictEx globalWebProxies;

        private static string DefaultPropertiesFile(string fileName)
        {
            return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.DefaultProperties, false), fileName);
        }

        /// <summary>
        /// Reads the base urls and the proxies.
        /// </summary>
        public void ReadBaseUrls()
        {
            baseUrls.Clear();

            if (!SettingsBase.ReadFile(DefaultPropertiesFile("BaseUrls.xml"), baseUrls))
            {
                AppUtils.messages.Add("UrlManager: BaseUrls.xml");
            }

            userWebProxies = new WebProxyDictEx(false);
            globalWebProxies = new WebProxyDictEx(true);
        }

        /// <summary>
        /// Reads the service urls (after the configuration update, which may bring a new file).
        /// </summary>
        public void ReadUrls()
        {
            Dictionary<string, string> entries = new Dictionary<string, string>();

            if (!SettingsBase.ReadFile(DefaultPropertiesFile("Urls.xml"), entries))
            {
                AppUtils.messages.Add("UrlManager: Urls.xml");
            }

            string baseUrl = GetBaseUrl(false);
            urls.Clear();

            foreach (KeyValuePair<string, string> entry in entries)
            {
                Uri uri;

                if (!Uri.TryCreate(entry.Value, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(baseUrl))
                {
                    uri = new Uri(new Uri(baseUrl), entry.Value);
                }

                urls[entry.Key] = uri != null ? uri.AbsoluteUri : entry.Value;
            }
        }

        /// <summary>
        /// The primary base url, or with secondary the secondary one; null when there is none.
        /// </summary>
        public string GetBaseUrl(bool secondary)
        {
            string url;
            return baseUrls.TryGetValue(secondary ? "SECONDARY" : "PRIMARY", out url) ? url : null;
        }

        /// <summary>
        /// A url that the server hands out, moved to the host (scheme, host and port) of the
        /// primary base url; unchanged without a base url or when it is not absolute.
        /// </summary>
        public string TranslateUrlHost(string url)
        {
            Uri uri;
            string baseUrl = GetBaseUrl(false);

            if (string.IsNullOrEmpty(baseUrl) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return url;
            }

            Uri host = new Uri(baseUrl);
            return new UriBuilder(uri) { Scheme = host.Scheme, Host = host.Host, Port = host.Port }.Uri.AbsoluteUri;
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public string GetUrl(string urlId)
        {
            string url;
            return urls.TryGetValue(urlId, out url) ? url : null;
        }

        /// <summary>
        /// The proxy mapped to urlId, else the default proxy; the user's definitions come before
        /// the global ones. Null means no proxy.
        /// </summary>
        public IWebProxy GetProxy(string urlId)
        {
            foreach (WebProxyDict webProxies in new WebProxyDict[] { userWebProxies, globalWebProxies })
            {
                if (webProxies != null && webProxies.ContainsUrlId(urlId))
                {
                    return webProxies[urlId];
                }
            }

            foreach (WebProxyDict webProxies in new WebProxyDict[] { userWebProxies, globalWebProxies })
            {
                if (webProxies != null && webProxies.ContainsProxyId(WebProxyDict.DefaultId))
                {
                    return webProxies.DefaultProxy;
                }
            }

            return null;
        }

        private static bool MscDataCoreIsEnabled
        {
            get { bool enabled; return MscDataCoreHelper.GetIsEnabled(out enabled) && enabled; }
        }

        /// <summary>
        /// The user's default proxy: the MscDataCore's when that is enabled, else the DEFAULT
        /// entry of the user's WebProxies.xml. Setting it writes there and reads the proxies anew.
        /// </summary>
        public WebProxyDefinition UserDefaultWebProxy
        {
            get
            {
                WebProxyDefinition definition;

                if (MscDataCoreIsEnabled && MscDataCoreHelper.GetProxy(out definition))
                {
                    return definition;
                }

                return userWebProxies.GetProxyDefinitionByProxyId(WebProxyDict.DefaultId);
            }
            set
            {
                if (MscDataCoreIsEnabled)
                {
                    MscDataCoreHelper.SetProxy(value);
                }
                else
                {
                    userWebProxies.SetProxyDefinition(value, WebProxyDict.DefaultId);
                }
            }
        }

        /// <summary>
        /// Outside MscDataCore mode the proxy can always be edited.
        /// </summary>
        public bool CanEditUserDefaultWebProxy(bool canEditMscDataCoreSettings)
        {
            return MscDataCoreIsEnabled ? canEditMscDataCoreSettings : true;
        }

        public void GetUrlAndProxy(string urlId, out string url, out IWebProxy webProxy)
        {
            url = GetUrl(urlId);
            webProxy = GetProxy(urlId);
        }
    }
}
