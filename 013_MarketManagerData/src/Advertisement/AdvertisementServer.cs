/*
 * Downloads the advertisement image and its options file once the user's login is accepted, and
 * exposes the permission flags. The constructor creates both elements and calls CheckLoginStatus.
 * While login is not accepted, it listens to LoginStatusChanged and checks again on each change.
 * After acceptance, the picture permission decides whether StartDownloads fetches both files or
 * only marks both elements complete without downloading. Reload starts again only after both
 * earlier downloads are complete. Dispose detaches the handler and releases the image element.
 */
using static MarketManager.Core.AppUtils;
using MarketManager.Data.Web;
using System;
using System.Net;

namespace MarketManager.Data.Advertisement
{
    public class AdvertisementServer : IDisposable
    {
        internal const String traceClassId = "AdvertisementServer";

        public const String serverDirectory = "/Advertisement/";

        private DataCore dataCore;
        private Boolean isPermissionedForPicture;
        private Boolean isPermissionedForQuoteList;

        private ImageElement imageElement;
        private OptionsElement optionsElement;

        public AdvertisementServer(DataCore dataCore)
        {
            this.dataCore = dataCore;

            this.Image = new ImageElement(dataCore.WebRequestServer);
            this.Options = new OptionsElement(dataCore.WebRequestServer);

            CheckLoginStatus();
        }

        public Boolean IsPermissionedForPicture
        {
            get
            {
                return isPermissionedForPicture;
            }
        }

        public Boolean IsPermissionedForQuoteList
        {
            get
            {
                return isPermissionedForQuoteList;
            }
        }

        public ImageElement Image
        {
            get
            {
                return imageElement;
            }
            private set
            {
                imageElement = value;
            }
        }

        public OptionsElement Options
        {
            get
            {
                return optionsElement;
            }
            private set
            {
                optionsElement = value;
            }
        }

        private void CheckLoginStatus()
        {
            // Removing the handler before any add keeps at most one subscription, and the accepted
            // path never re-adds it, so later login changes no longer trigger downloads.
            dataCore.LoginStatusChanged -= DataCore_LoginStatusChanged;

            if (dataCore.LoginStatus != null
                && dataCore.LoginStatus.Status == DataCore.Login.LoginStatus.Accepted)
            {
                isPermissionedForPicture = dataCore.AdditionalPermissions
                    .IsPermissioned(DataCore.Permissions.PermissionableFunction.DZ_AdvertisementConsumer);

                // Set whenever login is accepted, with no permission check, unlike the picture
                // flag.
                isPermissionedForQuoteList = true;

                StartDownloads();
            }
            else
            {
                dataCore.LoginStatusChanged += DataCore_LoginStatusChanged;

                return;
            }
        }

        private void StartDownloads()
        {
            if (isPermissionedForPicture)
            {
                String url;
                IWebProxy proxy;

                // Both elements download from this base; it is joined by plain concatenation, so
                // the URL returned here must already end with a slash, and OptionsElement appends
                // "Link.txt" to the combined path.
                UrlManager.GetUrlAndProxy("ads-service.example",
                    out url,
                    out proxy);

                url += "wissen/Advertisement/";

                Image.Download(url, proxy);
                Options.Download(url, proxy);
            }
            else
            {
                Image.DownloadCompleted = true;
                Options.DownloadCompleted = true;
            }
        }

        private void DataCore_LoginStatusChanged(object sender,
            EventArgs e)
        {
            CheckLoginStatus();
        }

        public void Reload()
        {
            // Skips the call while either download is still running, so two downloads of the same
            // file never overlap.
            if (Image.DownloadCompleted && Options.DownloadCompleted)
            {
                StartDownloads();
            }
        }

        public void Dispose()
        {
            dataCore.LoginStatusChanged -= DataCore_LoginStatusChanged;

            if (imageElement != null)
            {
                imageElement.Dispose();
                imageElement = null;
            }

            if (optionsElement != null)
            {
                optionsElement = null;
            }
        }
    }
}
