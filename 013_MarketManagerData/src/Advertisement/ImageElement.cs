/*
 * Keeps an advertisement image that is downloaded to a fixed file in the images directory, plus a
 * default and a preview image. The base Download requests the URI from GetDownloadUri into that
 * file. DownloadSucceeded then loads the file into Value, marks the download completed and raises
 * Changed, even if loading the image failed.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using MarketManager.Core;
using static MarketManager.Core.Settings;
using MarketManager.Data.Web;

namespace MarketManager.Data.Advertisement
{
    /// <summary>
    /// The image element stores an image and supports for downloading.
    /// </summary>
    public class ImageElement : AdvertisementElement<Image>, IDisposable
    {
        /// <summary>
        /// The public setter raises Changed on every assignment, even when the same image is set
        /// again.
        /// </summary>
        public new Image Default
        {
            get
            {
                return this.@default;
            }
            set
            {
                this.@default = value;
                OnChanged();
            }
        }

        public new Image Preview
        {
            get
            {
                return base.Preview;
            }
            set
            {
                // Only a different reference raises Changed.
                if (value != this.preview)
                {
                    this.preview = value;
                    OnChanged();
                }
            }
        }

        public bool HasImage
        {
            get
            {
                return this.value != null;
            }
        }

        public const string fileName = "AdvertisementImage";

        public string LocalPath
        {
            get
            {
                return this.localPath;

            }
            internal set
            {
                this.localPath = value;
            }
        }

        public ImageElement(WebRequestServer webRequestServer) : base(webRequestServer)
        {
        }

        public Image GetValueOrDefault()
        {
            if (HasImage == false)
                return Default;

            return Value;
        }

        protected override void DownloadSucceeded(DownloadRequestBase<object> request)
        {
            try
            {
                // save image
                this.Value = Image.FromFile(LocalPath);

            }
            catch (Exception ex)
            {
                // A file that cannot be read as an image leaves Value null, so HasImage is false
                // and GetValueOrDefault returns Default.
                this.Value = null;
                AppUtils.Logger.Error(String.Format("Failed to create image from downloaded image file. Exception: {0}", ex));
            }

            downloadCompleted = true;
            OnChanged();
        }

        protected override string GetLocalPath()
        {
            return Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Images), fileName);
        }

        protected override string GetDownloadUri(string baseUri)
        {
            // This is plain concatenation: a base of "ads/" yields "ads/AdvertisementImage", so
            // the base needs its own trailing separator.
            return baseUri + fileName;
        }

        public void Dispose()
        {
            // Only Value is disposed and cleared; Default and Preview are left untouched.
            if (Value != null)
            {
                Value.Dispose();
                Value = null;
            }
        }
    }
}
