/*
 * Holds application-wide state in static fields: settings, translations, the URL manager, the
 * logger, currencies, trade identifiers and a shared message list. Initialize must run first. It
 * clears the messages, builds Settings from the given paths, starts the log (which reads its paths
 * from those settings) and reads the base URLs. InitializeAfterConfigUpdate later loads
 * translations and the full URLs, and both calls report success as "no message was recorded during
 * the call". Logger, ApplicationSettings and TradeIdentifiers are created lazily on first access.
 * Currencies is created lazily too, but only once initialization has set the flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using MarketManager.Core.Web;

namespace MarketManager.Core
{
    public class AppUtils
    {
        /// <summary>
        /// Internal so other classes of the assembly can append to it. Initialize and
        /// InitializeAfterConfigUpdate clear it at the start and treat any entry left at the end as
        /// failure.
        /// </summary>
        internal static List<string> messages = new List<string>();

        private static string initializePath;
        private static Translations translations;
        private static Settings settings;
        private static ApplicationSettings applicationSettings = null;
        private static UrlManager urlManager;
        private static ILogger logger;
        private static Currencies currencies = null;
        private static TradeIdentifiers tradeIdentifiers = null;
        private static bool isInitialized = false;

        /// <summary>
        /// Created on first access, so it exists even before Initialize. Its calls do nothing until
        /// Logger.InitializeLog has created the NLog logger.
        /// </summary>
        public static ILogger Logger
        {
            get
            {
                if (logger == null)
                {
                    logger = new Logger();
                }

                return logger;
            }
        }

        public static bool IsInitialized
        {
            get { return isInitialized; }
        }

        /// <summary>
        /// An instance property over a static list. ToArray returns a copy, so callers cannot
        /// change the shared list through it.
        /// </summary>
        public string[] Messages
        {
            get { return messages.ToArray(); }
        }

        public static Translations Translations
        {
            get { return translations; }
        }

        public static Settings Settings
        {
            get { return settings; }
        }

        public static ApplicationSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new ApplicationSettings();
                }

                return applicationSettings;
            }
        }

        public static UrlManager UrlManager
        {
            get { return urlManager; }
        }

        /// <summary>
        /// Stays null while isInitialized is false, because the Currencies constructor reads a
        /// directory from AppUtils.Settings. The first access after Initialize loads the currency
        /// file, and that access can throw CorruptedConfigFileException.
        /// </summary>
        public static Currencies Currencies
        {
            get
            {
                if (currencies == null && isInitialized)
                {
                    currencies = new Currencies();
                }

                return currencies;
            }
        }

        public static TradeIdentifiers TradeIdentifiers
        {
            get
            {
                if (tradeIdentifiers == null)
                {
                    tradeIdentifiers = new TradeIdentifiers();
                }

                return tradeIdentifiers;
            }
        }

        /// <summary>
        /// Order matters here: Settings must exist before Logger.InitializeLog, which reads the
        /// user and log directories from them. Translations stays null until
        /// InitializeAfterConfigUpdate runs.
        /// </summary>
        public static bool Initialize(string applicationPath, string userPath)
        {
            initializePath = applicationPath;
            messages.Clear();

            // Settings.
            settings = new Settings(applicationPath, userPath);

            // Initialize the log.
            Logger.InitializeLog();

            // Read the application
            urlManager = new UrlManager();
            urlManager.ReadBaseUrls();

            // Set even when messages were recorded, so the return value, not IsInitialized, tells
            // whether initialization succeeded.
            isInitialized = true;
            return messages.Count == 0;
        }

        /// <summary>
        /// Same as the two-argument overload, with a null user path.
        /// </summary>
        public static bool Initialize(string applicationPath)
        {
            return Initialize(applicationPath, null);
        }

        /// <summary>
        /// Needs Initialize first, because it uses the urlManager created there. It reads the full
        /// URLs only after the base URLs have been read.
        /// </summary>
        public static bool InitializeAfterConfigUpdate()
        {
            messages.Clear();

            // Translations.
            translations = new Translations();

            // Read the application
            urlManager.ReadUrls();

            return messages.Count == 0;
        }

        // returns true if the given url was read successfully by the given webProxy
        private static bool TestWebProxy(IWebProxy webProxy, string url, string userAgent)
        {
            // A null proxy counts as success with no request made. Otherwise the whole response
            // body is read through the proxy, and any exception (malformed URL, proxy or HTTP
            // failure) is logged and yields false.
            try
            {
                if (webProxy != null)
                {
                    Uri urlTest = new Uri(url);

                    Logger.Info("AppUtils: Test Uri:  " + urlTest.AbsoluteUri);

                    Uri webProxyUrl = webProxy.GetProxy(urlTest);

                    Logger.Info("AppUtils: Proxy host:" + webProxyUrl.Host);
                    Logger.Info("AppUtils: Proxy port:" + webProxyUrl.Port);

                    WebRequest webRequest = WebRequest.Create(url);
                    webRequest.Proxy = webProxy;

                    if (!string.IsNullOrEmpty(userAgent))
                    {
                        // A user agent can only be set on HTTP requests; requests for other
                        // schemes go out without one.
                        if (webRequest is HttpWebRequest)
                        {
                            ((HttpWebRequest)webRequest).UserAgent = userAgent;
                        }
                    }

                    using (WebResponse response = webRequest.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            reader.ReadToEnd();
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Info("AppUtils: Testen eines WebProxys fehlgeschlagen: " + e.ToString());
            }

            return false;
        }

        //  returns true if the given url was read successfully by the given webProxy
        public static bool TestWebProxy(WebProxyDefinition webProxyDefinition, string url, string userAgentKey)
        {
            string userAgent = null;

            // An unknown userAgentKey leaves userAgent null. Settings must already exist here, so
            // Initialize has to have run.
            settings.UserAgents.TryGetValue(userAgentKey, out userAgent);

            return WebProxyDict.TestWebProxy(webProxyDefinition, url, userAgent);
        }
    }
}
