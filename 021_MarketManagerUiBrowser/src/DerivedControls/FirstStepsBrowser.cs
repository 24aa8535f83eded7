
/*
 * Help-style browser for the FIRST_STEPS URL entry. Unlike the display-only default, it shows a
 * toolbar with print and print preview and enables the context menu.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="DZ_FIRST_STEPS_BROWSER_ELEMENT"/> (ID: FIRST_STEPS_BROWSER).</em>
	/// </summary>
    public class FirstStepsBrowser : HelpBrowserBase, IControlType
    {
    #region Constructors

		public FirstStepsBrowser(ISerializableProperties properties) : base(properties, "FIRST_STEPS")
        {
            // Assigned before the visibility flags; the flags then override the display-only
            // defaults set by the base constructors.
            CurrentURL = Url;
            IsContextMenuEnabled = true;
            IsToolbarVisible = true;
            IsPrintVisible = true;
            IsPrintPreviewVisible = true;
            IsHomeVisible = false;
            IsRefreshVisible = false;
            IsUrlVisible = false;
            IsSearchVisible = false;

        }

        public FirstStepsBrowser() : this(new BrowserElement())
        {
        }

    #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.FirstStepsBrowser; }
        }

        #endregion
    }
}
