/*
 * Display-only browser for the HELP entry of the URL list. It appends a language folder chosen
 * from the configured help languages and opens at a fixed 800 by 600 size. The language list is
 * read once and shared by all HelpBrowser instances.
 */
using System;

namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="DZ_HELP_BROWSER_ELEMENT"/> (ID: HELP_BROWSER).</em>
	/// </summary>
    public class HelpBrowser : DisplayOnlyBrowser, IControlType, IOpenSizeControl
    {
        #region Variables

        /// <summary>
        /// Static cache filled on the first access to SupportedLanguages and never reloaded
        /// afterwards.
        /// </summary>
        private static System.Collections.Generic.List<string> supportedLanguages = null;

        #endregion

        #region Properties

        public System.Collections.Generic.List<string> SupportedLanguages
        {
            get
            {
                if (supportedLanguages == null)
                {
                    try
                    {
                        // The setting is split on semicolons: DE;EN gives two entries, and an
                        // empty setting gives one empty entry. The default value is EN alone.
                        supportedLanguages = new System.Collections.Generic.List<string>(Core.AppUtils.ApplicationSettings.GetString("HELP_LANGUAGES", "EN").Split(';'));
                    }
                    catch (Exception exc)
                    {
                        // Fehler beim Lesen der unterstützten Sprachen
                        Core.AppUtils.Logger.Info("HelpBrowser: Fehler beim Lesen der unterstützten Sprachen: " + exc.Message);
                        // If reading fails, English alone is used so the help can still open.
                        supportedLanguages = new System.Collections.Generic.List<string>();
                        supportedLanguages.Add("EN"); // wenigstens die Help in Englisch anzeigen
                    }
                }
                return supportedLanguages;
            }
        }
        #endregion

        #region Constructors

        public HelpBrowser(ISerializableProperties properties) : base(properties)
        {
            CurrentURL = Url;
		}

        public HelpBrowser() : this(new BrowserElement())
        {
        }

        #endregion

        #region helper methods

        public override string Url
        {
            get
            {
                string url = "http://www.provider.example";
                // The literal above is overwritten at once, so a missing entry makes the getter
                // log and then return the lookup's null or empty value.
                url = Core.AppUtils.UrlManager.GetUrl("HELP");

                if ((url == null) || (url.Length == 0))
                {
                    Core.AppUtils.Logger.Info( "Base url for HELP does not exists in URLList.xml." );
                }
                else
                {
                    string supportedCulture = string.Empty;
                    // Upper-casing the culture means list entries must be upper case too, because
                    // Contains compares exactly: de becomes DE and matches only a DE entry.
                    string language = Core.AppUtils.Settings.CultureString.ToUpper();
                    if (SupportedLanguages.Contains(language))
                    {
                        supportedCulture = language;
                    }
                    else
                    {
                        if (SupportedLanguages.Count > 0)
                        {
                            // A culture that is not listed falls back to the first configured
                            // language: with culture FR and list DE;EN the address ends in /DE/.
                            supportedCulture = SupportedLanguages[0];
                        }
                    }

                    if (!string.IsNullOrEmpty(supportedCulture))
                    {
                        // Adds a slash only when the base address lacks one, so the language
                        // folder is always separated from the base.
                        if (!url.EndsWith("/")) url += "/";
                        url = url + supportedCulture + "/";
                    }
                    else
                    {
                        // Reached only when the chosen entry is empty, for example with an empty
                        // HELP_LANGUAGES setting.
                        Core.AppUtils.Logger.Info("No supported language found for Help. Returning Base-URL only.");
                    }
                }

                return url;
            }
        }

        #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.HelpBrowser; }
        }

        #endregion

    #region IOpenSizeControl Members

        public System.Drawing.Rectangle OpenBounds
        {
            get { return new System.Drawing.Rectangle(0,0,800,600); }
            set { }
        }

        #endregion
    }
}
