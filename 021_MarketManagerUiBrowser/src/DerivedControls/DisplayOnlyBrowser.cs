
/*
 * Base for read-only browser panels. The constructor hides every toolbar button and the context
 * menu; subclasses supply their address through Url and turn back on whatever they need. It keeps
 * the BrowserElement it was built from, so SerializableProperties can refresh the container layout
 * from MainUi before saving, and ControlDisplayed can push that layout back when the control is
 * shown.
 */
namespace MarketManager.Ui.Browser.DerivedControls
{

    public abstract class DisplayOnlyBrowser : IEBrowserInternal, ISerializableControl, IBookmarkControl, IDisplayedNotificationControl
    {
        #region Properties

        /// <summary>
        /// Each subclass decides its own address; several read it in their constructor after this
        /// base constructor has finished.
        /// </summary>
        public abstract string Url { get; }

        #endregion

        #region Variables
        private BrowserElement serializeElement;

        #endregion

        /// <summary>
        /// <em>Intitializes a new instance.</em>
        /// </summary>
        /// <param name="serializableProperties">The properties to initialize the new instance with.</param>
        public DisplayOnlyBrowser(ISerializableProperties serializableProperties) : base(serializableProperties)
        {
            if (MainUi.Instance != null)
            {
                // The as cast yields null for any other properties type, and the field also stays
                // null when MainUi.Instance is null.
                serializeElement = serializableProperties as BrowserElement;
                IsBackwardVisible = false;
                IsForwardVisible = false;
                IsHomeVisible = false;
                IsPrintVisible = false;
                IsRefreshVisible = false;
                IsSearchVisible = false;
                IsStopVisible = false;
                IsUrlVisible = false;
                IsToolbarVisible = false;
                IsContextMenuEnabled = false;
            }
        }

        /// <summary>
        /// <em>Intitializes a new instance.</em>
        /// </summary>
        public DisplayOnlyBrowser() : this(new BrowserElement())
        {
        }
        #region ISerializableProperties
        public BrowserElement SerializableProperties
        {
            get
            {
                // Requires serializeElement to be set whenever MainUi.Instance exists, because the
                // current container properties are written into it before it is returned.
                if (MainUi.Instance != null)
                {
                    serializeElement.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                }

                return serializeElement;
            }
        }

        #endregion

        #region ISerializableControl Members

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return SerializableProperties; }
        }

        #endregion

        #region IBookmarkControl Members

        public void ControlDisplayed()
        {
            // Restores the layout that SerializableProperties saved; does nothing when there is no
            // element or no MainUi.
            if (serializeElement != null)
            {
                if (MainUi.Instance != null)
                {
                    MainUi.Instance.SetContainerProperties(this, serializeElement.ControlProperties.ContainerProperties);
                }
            }
        }

        #endregion

    }
}
