using System;
using System.Net;
using MarketManager.Core;
using MarketManager.Data.Web;

namespace MarketManager.Data.Advertisement
{
    /// <summary>
    /// Downloadable advertisement element. Which value is shown follows a fallback order: preview
    /// first, then the downloaded value, then the default.
    /// </summary>
    public abstract class AdvertisementElement<T>
    {
        /// <summary>
        /// An event that indicates that something has changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Indicates whether the download request for the last supplied url has been processed, either
        /// successful or unsuccesful.
        /// </summary>
        protected bool downloadCompleted;

        /// <summary>
        /// A web request server instance for downloading the element.
        /// </summary>
        protected WebRequestServer webRequestServer;

        /// <summary>
        /// The element that will be used if there is no value or preview object.
        /// </summary>
        protected T @default;

        /// <summary>
        /// The downloaded element value. 
        /// </summary>
        protected T value;

        /// <summary>
        /// A preview value.
        /// </summary>
        protected T preview;

        /// <summary>
        /// Set once in the constructor through the abstract GetLocalPath, so overrides must not
        /// depend on state set in a derived constructor.
        /// </summary>
        protected string localPath = String.Empty;

        #region Events and Handlers
        protected void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        #endregion  // Events and handlers

        /// <summary>
        /// Gets the default element.
        /// </summary>
        public T Default
        {
            get
            {
                return this.@default;
            }
            protected set
            {
                this.@default = value;
            }
        }


        /// <summary>
        /// Gets the downloaded value of the advertisment element.
        /// </summary>
        public T Value
        {
            get
            {
                return this.value;
            }
            protected set
            {
                this.value = value;
            }
        }


        /// <summary>
        /// Gets or sets a preview value.
        /// </summary> 
        public T Preview
        {
            get
            {
                return this.preview;
            }
            protected set
            {
                this.preview = value;
            }
        }

        /// <summary>
        /// Falls back to the default while nothing has been downloaded or the download failed.
        /// </summary>
        public T ValueOrDefault
        {
            get
            {
                if (value == null)
                    return @default;

                return value;
            }
        }

        /// <summary>
        /// A preview takes priority over the downloaded value, which takes priority over the
        /// default.
        /// </summary>
        public T PreviewOrValue
        {
            get
            {
                if (preview == null)
                    return ValueOrDefault;

                return preview;
            }
        }

        public bool DownloadCompleted
        {
            get
            {
                return downloadCompleted;
            }
            protected internal set
            {
                downloadCompleted = value;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="AdvertisementElement{T}" /> class.
        /// </summary>
        /// <param name="webRequestServer">An instance of the web request server for asynchronous downloading.</param>
        public AdvertisementElement(WebRequestServer webRequestServer)
        {
            this.webRequestServer = webRequestServer;
            // This calls a virtual method from the base constructor, so the derived override runs
            // before the derived constructor body.
            localPath = GetLocalPath();
        }

        /// <summary>
        /// Downloads the specified url.
        /// </summary>
        /// <param name="url">The base URL.</param>
        /// <param name="proxy">A proxy object.</param>
        internal void Download(string url, IWebProxy proxy)
        {
            // reset possibly set value
            this.Value = default(T);
            // Clearing the value and the completed flag first means readers see the default until
            // the new request finishes.
            downloadCompleted = false;
            DownloadRequest request = new DownloadRequest(GetDownloadUri(url), localPath, proxy, null, DownloadSucceeded, DownloadFailed);

            // delegate download to web request server
            webRequestServer.BeginRequest(request);
        }

        /// <summary>
        /// On failure the request counts as completed, the value stays null and no Changed event is
        /// raised.
        /// </summary>
        private void DownloadFailed(DownloadRequestBase<object> request,
                                              Exception ex)
        {
            downloadCompleted = true;
            AppUtils.Logger.Error(String.Format("Failed to download image file + {0}.", ex));
        }

        protected abstract string GetLocalPath();
        protected abstract string GetDownloadUri(string baseUri);
        protected abstract void DownloadSucceeded(DownloadRequestBase<object> downloadRequest);
    }
}
