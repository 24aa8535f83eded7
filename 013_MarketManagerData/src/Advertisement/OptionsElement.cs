/*
 * Fetches the advertisement's Link.txt into the temp directory and turns it into
 * AdvertisementOptions through AdvertisementOptions.TryCreate. Until a download succeeds, the
 * element starts from AdvertisementOptions.Default. When TryCreate returns false, the previous
 * value stays. Either way, the element is marked complete and OnChanged fires.
 */
using static MarketManager.Core.AppUtils;
using MarketManager.Data.Web;
using System;
using System.IO;
using System.Windows.Forms;

namespace MarketManager.Data.Advertisement
{
    public class OptionsElement : AdvertisementElement<AdvertisementOptions>
    {
        public const String
            linkFileName = "Link.txt";

        public OptionsElement(WebRequestServer webRequestServer)
            : base(webRequestServer)
        {
            @default = AdvertisementOptions.Default;
        }

        /// <summary>
        /// Replaces the base setter so that setting Preview raises OnChanged, but only when the new
        /// reference differs; AdvertisementOptions defines no equality, so two equal-looking
        /// instances still count as a change.
        /// </summary>
        public new AdvertisementOptions Preview
        {
            get
            {
                return base.Preview;
            }
            set
            {
                if (value != preview)
                {
                    preview = value;

                    OnChanged();
                }
            }
        }

        protected override void DownloadSucceeded(DownloadRequestBase<Object> request)
        {
            try
            {
                AdvertisementOptions options;

                // A false result leaves value as it was; only an exception clears it to null
                // below.
                if (AdvertisementOptions.TryCreate(localPath, out options))
                {
                    this.value = options;
                }
            }
            catch (Exception ex)
            {
                value = null;

                Logger.Error(String.Format("Failed to create options from downloaed options file. Exception: {0}",
                    ex));
            }

            // Set even when parsing failed, so AdvertisementServer.Reload can start a new download
            // afterwards.
            downloadCompleted = true;

            OnChanged();
        }

        protected override String GetLocalPath()
        {
            return Path.Combine(Settings
                .GetDirectory(MarketManager.Core.Settings.Directory.Temp),
                    linkFileName);
        }

        /// <summary>
        /// Plain concatenation: the base must end with a separator, for example base
        /// "…/Advertisement/" gives "…/Advertisement/Link.txt".
        /// </summary>
        protected override String GetDownloadUri(String baseUri)
        {
            return baseUri + linkFileName;
        }
    }
}
