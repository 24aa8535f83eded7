
/*
 * Display-only browser that hides its status bar and opens at a fixed 1000 by 600 size; it never
 * sets CurrentURL itself.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="DZ_BROWSER_TOPICS_ELEMENT"/> (ID: BROWSER_DZ_TOPICS).</em>
	/// </summary>
    public class BrowserDzTopics : DisplayOnlyBrowser, IControlType, IOpenSizeControl
    {
    #region Constructors

		public BrowserDzTopics(ISerializableProperties properties) : base(properties)
        {
			STATUS_BAR.Visible = false;
		}

        public BrowserDzTopics() : this(new BrowserElement())
        {
        }

    #endregion

    #region helper methods

        /// <summary>
        /// Always empty, so anything that relies on Url gets no address from this class.
        /// </summary>
        public override string Url
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.BrowserDzTopics; }
        }

        #endregion

    #region IOpenSizeControl Members

        /// <summary>
        /// Fixed size at the origin; assignments are ignored.
        /// </summary>
        public System.Drawing.Rectangle OpenBounds
        {
            get { return new System.Drawing.Rectangle(0, 0, 1000, 600); }
            set { }
        }

        #endregion
    }
}
