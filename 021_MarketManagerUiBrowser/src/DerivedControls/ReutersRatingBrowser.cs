/*
 * Browser that opens a rating page, inserting the signed-in user's id and a configured password
 * into the URL list template. If either value is missing, or the template is missing, the control
 * keeps its current address. It saves only its container layout, built fresh on each read, and its
 * initial size comes from application settings, with 1000 by 650 as the default.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Ui.Browser.Properties;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win;
using MarketManager.Ui.Look;
using MarketManager.Ui.Browser.Appearance;

namespace MarketManager.Ui.Browser.DerivedControls
{
    public class ReutersRatingBrowser : IEBrowserInternal, ISerializableControl, IOpenSizeControl
    {
    #region Constants

        private const string UrlListId = "REUTERS_RATING_BROWSER";
        private const string SettingsPasswordKey = "REUTERS_RATING_BROWSER_PASSWORD";
        /// <summary>
        /// Tokens in the URL list template that are replaced by the user id and the password.
        /// </summary>
        private const string UrlUserPlaceholder = "<user>";
        private const string UrlPasswordPlaceholder = "<pwd>";

    #endregion

    #region Constructor
        /// <summary>
        /// Hides navigation, the URL box, search, stop and the context menu, leaves the other items
        /// at their base defaults, and then loads the URL with the credentials inserted.
        /// </summary>
        public ReutersRatingBrowser()
            : base()
        {
            IsUrlVisible = false;
            IsHomeVisible = false;
            IsSearchVisible = false;
            IsStopVisible = false;
            IsForwardVisible = false;
            IsBackwardVisible = false;
            IsContextMenuEnabled = false;

            this.CurrentURL = GetUrlWithCredentials();
        }

        /// <summary>
        /// The properties are ignored; a restored instance is built exactly like a new one.
        /// </summary>
        public ReutersRatingBrowser(ISerializableProperties properties)
            : this()
        {            
        }
    #endregion

    #region Private methods

        private bool TryGetLoginData(out string userId, out string password)
        {
            userId = "";
            password = "";

            // Reads MainUi.Instance without a null check, so MainUi must exist whenever this
            // control is created.
            userId = MainUi.Instance.DataCore.GalsatoMasterData.CitrixUser;
            password = AppUtils.ApplicationSettings.GetString(SettingsPasswordKey, string.Empty);

            // Succeeds only when both the user id and the password are non-empty.
            if (!string.IsNullOrEmpty(userId) &&
                !string.IsNullOrEmpty(password)
               )
            {
                return true;
            }
            else
                return false;
        }

        private string GetUrlWithCredentials()
        {
            string userId,
                   password;
            string url = string.Empty;
            if (TryGetLoginData(out userId, out password))
            {
                url = Core.AppUtils.UrlManager.GetUrl(UrlListId);
                if (string.IsNullOrEmpty(url))
                {
                    Core.AppUtils.Logger.Info("Base url for ReutersRatingBrowser does not exists in URLList.xml. Took standard url: " + CurrentURL);
                    url = CurrentURL;
                }
                else
                {
                    // Replace swaps every occurrence: a template containing user=<user>&pw=<pwd>,
                    // with user id abc and password xyz, becomes user=abc&pw=xyz.
                    url = url.Replace(UrlUserPlaceholder, userId);
                    url = url.Replace(UrlPasswordPlaceholder, password);
                }
            }
            else
            {
                Core.AppUtils.Logger.Info("Credentials for ReutersRatingBrowser was not found.");
                // Without credentials the current address is kept, so no partly filled login URL
                // is built.
                url = CurrentURL;
            }
            return url;
        }
        #endregion

    #region IControlType Members

        public override ControlType ControlType
        {
            get { return ControlType.ReutersRatingBrowser; }
        }

        #endregion

    #region ISerializableControl Members

        public BrowserElement SerializableProperties
        {
            get
            {
                // Built fresh on every read, holding only the container layout from MainUi, or
                // default values when MainUi is absent.
                BrowserElement element = new BrowserElement();

                if (MainUi.Instance != null)
                {
                    element.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                }

                return element;
            }
        }

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return SerializableProperties; }
        }

    #endregion

    #region IOpenSizeControl Members

        public System.Drawing.Rectangle OpenBounds
        {
            get
            {
                int width = AppUtils.ApplicationSettings.GetInt("REUTERS_RATING_BROWSER_INITIAL_WIDTH", 1000);
                int height = AppUtils.ApplicationSettings.GetInt("REUTERS_RATING_BROWSER_INITIAL_HEIGHT", 650);

                return new System.Drawing.Rectangle( System.Drawing.Point.Empty, new System.Drawing.Size( width, height ));
            }

            set
            {
                // Only the width and height are applied; the rectangle's position is ignored.
                this.Size = new System.Drawing.Size(value.Width, value.Height);
            }
        }

    #endregion
    }
}
