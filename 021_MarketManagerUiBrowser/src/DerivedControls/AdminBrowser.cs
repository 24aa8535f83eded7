
/*
 * Configures a browser control from a stored BrowserElement. It takes the element's URL as the
 * page to show, fills in a translated title for a few known document addresses when the element
 * has none, and sets a fixed toolbar layout with printing and refresh but no URL box or search.
 * All of this setup happens only when the properties are a BrowserElement and MainUi.Instance
 * exists; otherwise the base defaults stay and serializeElement remains null.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

    /// <summary>
    /// <em>The browser for the <see cref="DZ_ADMIN_BROWSER_ELEMENT"/> (ID: ADMIN_BROWSER).</em>
    /// </summary>
    public class AdminBrowser : IEBrowser, IControlType
    {
    #region Variables

        /// <summary>
        /// Holds the element passed to the constructor so TitleFix can write a title back into it;
        /// stays null when the type check or the MainUi check fails.
        /// </summary>
        private BrowserElement serializeElement;

    #endregion

    #region Constructors

        /// <summary>
        /// Unlike the one-argument constructor, this one never calls TitleFix, so an element with
        /// an empty title keeps it empty.
        /// </summary>
        public AdminBrowser(ISerializableProperties properties, string title) : base(properties, title)
        {
            if (properties is BrowserElement)
            {
                if (MainUi.Instance != null)
                {
                    serializeElement = properties as BrowserElement;

                    CurrentURL = serializeElement.URL;

                    IsHomeVisible = false;
                    IsContextMenuEnabled = true;
                    IsToolbarVisible = true;
                    IsPrintVisible = true;
                    IsPrintPreviewVisible = true;
                    IsRefreshVisible = true;
                    IsUrlVisible = false;
                    IsSearchVisible = false;
                }
            }
        }

        public AdminBrowser(ISerializableProperties properties) : base(properties)
        {
            if (properties is BrowserElement)
            {
                if (MainUi.Instance != null)
                {
                    serializeElement = properties as BrowserElement;

                    // TitleFix matches CurrentURL as it stands before the next line assigns the
                    // element's URL, so it sees the value present at that moment.
                    TitleFix();

                    CurrentURL = serializeElement.URL;

                    IsHomeVisible = false;
                    IsContextMenuEnabled = true;
                    IsToolbarVisible = true;
                    IsPrintVisible = true;
                    IsPrintPreviewVisible = true;
                    IsRefreshVisible = true;
                    IsUrlVisible = false;
                    IsSearchVisible = false;
                }
            }
        }


        /// <summary>
        /// Runs the one-argument constructor first, then turns home and the URL box back on; these
        /// assignments take effect even when MainUi.Instance is null and the chained constructor
        /// set nothing.
        /// </summary>
        public AdminBrowser() : this(new BrowserElement())
        {
            IsHomeVisible = true;
            IsContextMenuEnabled = true;
            IsToolbarVisible = true;
            IsPrintVisible = true;
            IsPrintPreviewVisible = true;
            IsRefreshVisible = true;
            IsUrlVisible = true;
        }

    #endregion

    #region Private Methods

        /// <summary>
        /// Only fills a null or empty title. Each known document is listed under two host names,
        /// and any other URL leaves the title untouched.
        /// </summary>
        private void TitleFix()
        {
            if (string.IsNullOrEmpty(serializeElement.Title))
            {
                switch (CurrentURL)
                {
                    case "http://interface.provider.example/flowimpuls/KapitalmarktFavoriten.pdf":
                    case "http://cms.provider.example/flowimpuls/KapitalmarktFavoriten.pdf":
                        serializeElement.Title = Translator.Translation("VR_CAPITAL_MARKET_FAVORITE_INDIVIDUAL_CUSTOMER");
                        break;

                    case "http://interface.provider.example/Publikationen/Aktienanleihen-Matrix/Aktienanleihen_Matrix.pdf":
                    case "http://cms.provider.example/Publikationen/Aktienanleihen-Matrix/Aktienanleihen_Matrix.pdf":
                        serializeElement.Title = Translator.Translation("VR_BROWSER_BOND_MATRIX");
                        break;

                    case "http://interface.provider.example/Publikationen/AKZENTInvestBestseller-Matrix/BestsellerZeichnungsprodukte.pdf":
                    case "http://cms.provider.example/Publikationen/AKZENTInvestBestseller-Matrix/BestsellerZeichnungsprodukte.pdf":
                        serializeElement.Title = Translator.Translation("VR_BROWSER_BESTSELLER_MATRIX");
                        break;
                }
            }
        }

    #endregion

    #region IControlType Members

            ControlType IControlType.ControlType
            {
                get { return ControlType.AdminBrowser; }
            }

    #endregion

    }
}
