
namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the hints and tricks pages (URL key: HINTS_AND_TRICKS).</em>
	/// </summary>
    public class HintsAndTricksBrowser : HelpBrowserBase, IControlType
    {
    #region Constructors

		public HintsAndTricksBrowser(ISerializableProperties properties) : base(properties, "HINTS_AND_TRICKS")
        {
            CurrentURL = Url;
		}

        public HintsAndTricksBrowser() : this(new BrowserElement())
        {
        }

    #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.HintsAndTricksBrowser; }
        }

        #endregion
    }
}
