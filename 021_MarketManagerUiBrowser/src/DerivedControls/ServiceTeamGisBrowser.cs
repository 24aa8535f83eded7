
/*
 * Help-style browser for the SERVICETEAM_GIS URL entry, with a language folder appended and a
 * toolbar offering print and print preview.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="ELEMENT_SERVICETEAM_GIS"/> (ID: SERVICETEAM_GIS).</em>
	/// </summary>
	public class ServiceTeamGisBrowser : HelpBrowserBase, IControlType
	{
        #region Constructors

		public ServiceTeamGisBrowser(ISerializableProperties properties) : base(properties, "SERVICETEAM_GIS")
        {
            IsToolbarVisible = true;
            IsPrintVisible = true;
            IsPrintPreviewVisible = true;
            // Repeats the lookup already done in the base constructor, this time after the toolbar
            // flags are set.
            CurrentURL = Url;
        }

        public ServiceTeamGisBrowser() : this(new BrowserElement())
        {
            
        }

        #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.ServiceTeamGisBrowser; }
        }

    #endregion
    }
}
