
/*
 * Help-style browser for the CUSTOMER_SERVICE URL entry, shown without a language folder and with
 * toolbar, print and print preview enabled.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="DZ_SERVICETEAM_GALSATO_ELEMENT"/> (ID: SERVICETEAM_GALSATO).</em>
	/// </summary>
    public class ServiceTeamGalsatoBrowser : HelpBrowserBase, IControlType
    {
    #region Constructors

		/// <summary>
		/// Passing false skips the culture path, so the URL list entry is used unchanged.
		/// </summary>
		public ServiceTeamGalsatoBrowser(ISerializableProperties properties) : base(properties, "CUSTOMER_SERVICE", false)
        {
            IsToolbarVisible = true;
            IsPrintVisible = true;
            IsPrintPreviewVisible = true;
            CurrentURL = Url;
		}

        public ServiceTeamGalsatoBrowser() : this(new BrowserElement())
        {
            
        }

    #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.ServiceTeamGalsatoBrowser; }
        }

        #endregion
    }
}
