
/*
 * Help-style browser for the FAQ entry of the URL list, with a language folder appended to its
 * address.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="DZ_FAQ_BROWSER_ELEMENT"/> (ID: FAQ_BROWSER).</em>
	/// </summary>
    public class FaqBrowser : HelpBrowserBase, IControlType
    {
    #region Constructors

		public FaqBrowser(ISerializableProperties properties) : base(properties, "FAQ")
        {
            // HelpBrowserBase has already set this address; reading Url again repeats the lookup
            // with the same settings.
            CurrentURL = Url;
		}

        public FaqBrowser() : this(new BrowserElement())
        {
        }

    #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.FaqBrowser; }
        }

        #endregion
    }
}
