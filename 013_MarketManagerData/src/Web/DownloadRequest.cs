/*
 * Download request whose progress, success and failure callbacks run on the UI thread when a
 * UiThreadHelper exists, and on the calling thread otherwise. The non-generic form fixes the user
 * data type to object and passes null user data. Both generic constructors pass an empty string as
 * the second base argument and move localFileName after the callbacks.
 */
using System;
using System.Net;

namespace MarketManager.Data.Web
{
    public class DownloadRequest : DownloadRequest<object>
    {
        public DownloadRequest(string url, string localFileName, IWebProxy proxy, DownloadProgressCallbackDelegate progressCallback, DownloadSucceededCallbackDelegate succeededCallback, DownloadFailedCallbackDelegate failedCallback)
            : base(url, localFileName, proxy, progressCallback, succeededCallback, failedCallback, null)
        {
        }
    }

    public class DownloadRequest<T> : DownloadRequestBase<T>
    {
        /// <summary>
        /// Without credentials, null is passed as the last base argument.
        /// </summary>
        public DownloadRequest(string url, string localFileName, IWebProxy proxy, DownloadProgressCallbackDelegate progressCallback,
                               DownloadSucceededCallbackDelegate succeededCallback, DownloadFailedCallbackDelegate failedCallback, T userData)
            : base(url, "", proxy, progressCallback, succeededCallback, failedCallback, localFileName, userData, null)
        {
        }

        public DownloadRequest(string url, string localFileName, IWebProxy proxy, DownloadProgressCallbackDelegate progressCallback,
                               DownloadSucceededCallbackDelegate succeededCallback, DownloadFailedCallbackDelegate failedCallback, T userData, ICredentials credentials)
            : base(url, "", proxy, progressCallback, succeededCallback, failedCallback, localFileName, userData, credentials)
        {
        }

        protected override void CallExternalProgressCallback(long length, long received)
        {
            // BeginInvoke queues the callback and returns at once, so the progress values are
            // handled later on the UI thread; without a helper the callback runs inline.
            if (UiThreadHelper.HasInstance)
                UiThreadHelper.Instance.BeginInvoke(progressCallback, new object[] { this, length, received });
            else
                progressCallback(this, length, received);
        }

        protected override void CallExternalSucceededCallback()
        {
            if (UiThreadHelper.HasInstance)
                UiThreadHelper.Instance.BeginInvoke(succeededCallback, new object[] { this });
            else
                succeededCallback(this);
        }

        protected override void CallExternalFailedCallback(Exception ex)
        {
            if (UiThreadHelper.HasInstance)
                UiThreadHelper.Instance.BeginInvoke(failedCallback, new object[] { this, ex });
            else
                failedCallback(this, ex);
        }
    }
}
