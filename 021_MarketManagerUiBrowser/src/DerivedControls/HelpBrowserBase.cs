/*
 * Shared base for help-style browsers. The URL list key passed as urlFunction selects the base
 * address, and when useCulturePath is true a language folder taken from HELP_LANGUAGES is
 * appended. The two-argument constructor turns the folder on; subclasses that pass false get the
 * plain base address. The language list is a static cache shared by every subclass.
 */
using System;

namespace MarketManager.Ui.Browser.DerivedControls
{
    public class HelpBrowserBase : DisplayOnlyBrowser
    {
        #region Properties

        public string UrlFunction { get; set; }
        #region helper methods
        private bool useCulturePath = false;
        /// <summary>
        /// Chains with useCulturePath set to true, so callers must use the three-argument form to
        /// get the bare address.
        /// </summary>
        public HelpBrowserBase(ISerializableProperties properties, string urlFunction) : this (properties, urlFunction, true)
        {
        }
        public HelpBrowserBase(ISerializableProperties properties, string urlFunction, bool useCulturePath) : base(properties)
        {
            // Both fields are set before Url is read two lines below, because the getter depends
            // on them.
            this.useCulturePath = useCulturePath;
            UrlFunction = urlFunction;
            CurrentURL = Url;
		}



        /// <summary>
        /// Static in this class, so the FAQ, first-steps and service-team browsers all share one
        /// list, loaded on first use.
        /// </summary>
        private static System.Collections.Generic.List<string> supportedLanguages = null;

        public System.Collections.Generic.List<string> SupportedLanguages
        {
            get
            {
                if (supportedLanguages == null)
                {
                    try
                    {
                        supportedLanguages = new System.Collections.Generic.List<string>(Core.AppUtils.ApplicationSettings.GetString("HELP_LANGUAGES", "EN").Split(';'));
                    }
                    catch (Exception exc)
                    {
                        // Fehler beim Lesen der unterstützten Sprachen
                        Core.AppUtils.Logger.Info("HelpBrowser: Fehler beim Lesen der unterstützten Sprachen: " + exc.Message);
                        supportedLanguages = new System.Collections.Generic.List<string>();
                        supportedLanguages.Add("EN"); // wenigstens die Help in Englisch anzeigen
                    }
                }
                return supportedLanguages;
            }
        }

        public override string Url
        {
            get
            {
                string url = "http://www.provider.example";
                // A null or empty lookup result is logged and then returned as it is, because the
                // literal above is replaced before the check.
                url = Core.AppUtils.UrlManager.GetUrl(UrlFunction);

                if ((url == null) || (url.Length == 0))
                {
                    Core.AppUtils.Logger.Info("Base url for " + UrlFunction + " does not exists in URLList.xml.");
                }
                else
                {
                    // With the culture folder on, the current culture is appended if it is listed,
                    // otherwise the first listed language. For example, base X, culture EN and
                    // list DE;EN give X/EN/.
                    if (useCulturePath)
                    {
                        string supportedCulture = string.Empty;
                        string language = Core.AppUtils.Settings.CultureString.ToUpper();
                        if (SupportedLanguages.Contains(language))
                        {
                            supportedCulture = language;
                        }
                        else
                        {
                            if (SupportedLanguages.Count > 0)
                            {
                                supportedCulture = SupportedLanguages[0];
                            }
                        }

                        if (!string.IsNullOrEmpty(supportedCulture))
                        {
                            if (!url.EndsWith("/")) url += "/";
                            url = url + supportedCulture + "/";
                        }
                        else
                        {
                            Core.AppUtils.Logger.Info("No supported language found for Help. Returning Base-URL only.");
                        }
                    }
                }

                return url;
            }
        }

        #endregion
        #endregion
    }
}
