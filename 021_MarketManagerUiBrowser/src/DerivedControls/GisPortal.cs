/*
 * Opens the portal in a display-only browser with navigation, print, refresh and scroll bars
 * enabled. Reading Url builds the address and, as a side effect, the matching logout address; in
 * terminal mode it also adds the user's id and a daily MD5 token to the query. Dispose navigates
 * to the stored logout address before the control is torn down.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace MarketManager.Ui.Browser.DerivedControls
{

	/// <summary>
	/// <em>The browser for the <see cref="GIS_PORTAL_ELEMENT"/> (ID: GIS_PORTAL).</em>
	/// </summary>
    public class GisPortal : DisplayOnlyBrowser, IControlType, IOpenSizeControl
    {
        /// <summary>
        /// Set only by the Url getter; it stays empty until Url has been read, and in that case
        /// Dispose skips the logout step.
        /// </summary>
        private string logoutUrl = "";
    #region Constructors

        public GisPortal(ISerializableProperties properties) : base(properties)
        {
            IsBackwardVisible = true;
            IsForwardVisible = true;
            IsHomeVisible = false;
            IsPrintVisible = true;
            IsPrintPreviewVisible = true;
            IsRefreshVisible = true;
            IsSearchVisible = false;
            IsStopVisible = true;
            IsUrlVisible = false;
            IsToolbarVisible = true;
            IsContextMenuEnabled = true;
            this.BrowserControl.ScrollBarsEnabled = true;
            CurrentURL = Url;
		}

        public GisPortal() : this (new BrowserElement())
		{
		}

    #endregion

    #region helper methods

        public override string Url
        {
            get
            {
                string url = "http://portal.customer.example/joomla";
                string urlFromDll = Core.AppUtils.UrlManager.GetUrl("GIS_PORTAL");

                if ( string.IsNullOrEmpty( urlFromDll ) )
                {
                    Core.AppUtils.Logger.Info( "Base url for GIS_PORTAL does not exists in URLList.xml." );
                }
                else
                {
                    url = urlFromDll;
                }



                // Only terminal mode adds the sign-on parameters; otherwise the base address is
                // used as it is.
                if ( Core.AppUtils.Settings.TerminalMode )
                {
                    string genoid = MainUi.Instance.DataCore.GalsatoMasterData.CitrixUser;
                    // The local date is part of the hashed text, so the token changes at local
                    // midnight.
                    string date = DateTime.Now.ToString("yyyy-MM-dd");

                    // GenoID = CitrixUser
                    // Date = yyyy-MM-dd

                    string base64Encoded = genoid + ":" + date + ":" + "<SSO_SECRET_KEY>";

                    var hash = System.Security.Cryptography.MD5.Create();
                    // MD5 yields 16 bytes, which the loop below turns into 32 lowercase hex
                    // characters, two per byte through the x2 format.
                    byte[] hashed = hash.ComputeHash(System.Text.Encoding.Default.GetBytes(base64Encoded));

                    var sb = new StringBuilder();
                    for (int i = 0; i < hashed.Length; i++)
                    {
                        sb.Append(hashed[i].ToString("x2"));
                    }

                    url = url + "?genoid=" + genoid + "&sso=" + sb.ToString();
                    // The logout address extends the one that already carries query parameters, so
                    // it appends &logout=1 rather than ?logout=1.
                    logoutUrl = url + "&logout=1";
                }
                else
                {
                    logoutUrl = url + "?logout=1";
                }
                return url;
            }
        }
        #endregion

        #region Destructor
        protected override void Dispose(bool disposing)
        {
            // Navigates to the logout address before base disposal so the portal session ends;
            // this happens for both values of disposing.
            if ( !string.IsNullOrEmpty(logoutUrl))
                this.CurrentURL = logoutUrl;

            base.Dispose(disposing);
        }
        #endregion

    #region IControlType Members

        ControlType IControlType.ControlType
        {
            get { return ControlType.GisPortal; }
        }

        #endregion

    #region IOpenSizeControl Members

        public System.Drawing.Rectangle OpenBounds
        {
            get { return new System.Drawing.Rectangle(0,0,840,600); }
            set { }
        }

        #endregion
    }
}
