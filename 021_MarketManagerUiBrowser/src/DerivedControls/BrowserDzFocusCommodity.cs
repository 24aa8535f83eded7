
/*
 * Shows a fixed commodity page in a display-only browser, turning navigation, print, refresh and
 * stop back on after the base constructor has hidden them, and opens at a fixed 1000 by 800 size.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="DZ_BROWSER_FOCUS_COMMODITY_ELEMENT"/> (ID: BROWSER_DZ_FOCUS_COMMODITY).</em>
	/// </summary>
    public class BrowserDzFocusCommodity : DisplayOnlyBrowser, IControlType, IOpenSizeControl
    {
    #region Constructors

		public BrowserDzFocusCommodity(ISerializableProperties properties) : base(properties)
        {
            IsBackwardVisible = true;
            IsForwardVisible = true;
            IsHomeVisible = true;
            IsPrintVisible = true;
            IsPrintPreviewVisible = true;
            IsRefreshVisible = true;
            IsSearchVisible = false;
            IsStopVisible = true;
            IsUrlVisible = false;
            IsToolbarVisible = true;
            IsContextMenuEnabled = true;
            // Reads Url once at construction, so the lookup and any log entry happen once for each
            // created instance.
            CurrentURL = Url;
        }

        public BrowserDzFocusCommodity() : this(new BrowserElement())
        {
        }

    #endregion

    #region helper methods

        /// <summary>
        /// Prefers the URL list entry for BROWSER_DZ_FOCUS_COMMODITY. When that entry is null or
        /// empty, an info line is logged and the built-in address is returned instead, so the
        /// getter never returns an empty string.
        /// </summary>
        public override string Url
        {
            get
            {
                string url = "http://www.commodities.example/dvt2/rohstoffe_im_fokus.htn?gisberater=1";
                string urlFromDll = Core.AppUtils.UrlManager.GetUrl("BROWSER_DZ_FOCUS_COMMODITY");

                if (string.IsNullOrEmpty(urlFromDll))
                {
                    Core.AppUtils.Logger.Info("Base url for BROWSER_DZ_FOCUS_COMMODITY does not exists in URLList.xml.");
                }
                else
                {
                    url = urlFromDll;
                }

                return url;
            }
        }

        #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.BrowserDzFocusCommodity; }
        }

        #endregion

    #region IOpenSizeControl Members

        /// <summary>
        /// The getter always returns a 1000 by 800 rectangle at the origin and the setter discards
        /// any assigned value, so the size cannot be changed through this property.
        /// </summary>
        public System.Drawing.Rectangle OpenBounds
        {
            get { return new System.Drawing.Rectangle(0,0,1000,800); }
            set { }
        }

        #endregion
    }
}
