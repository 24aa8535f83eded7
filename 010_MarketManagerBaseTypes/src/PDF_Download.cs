/*
 * Starts a file download through the application's shared web request server and reports progress
 * and outcome as events. GetData stores the names, builds the resource path, wraps three private
 * methods as callbacks and submits a DownloadRequest. The server then calls progressCallBack,
 * succeededCallback or failedCallBack. LengthReceived fires once per GetData, and BufferReceived
 * on every progress report. Success or failure raises OnGetDataComplete or OnGetDataFailed with
 * the local file name; a second GetData on the same object overwrites the stored names.
 */
namespace MarketManager.BaseTypes
{
    using MarketManager.Core;
    using MarketManager.Data.Web;
    using MarketManager.Ui;
    using System;
    using System.Diagnostics;
    using System.IO;

    public class  PDF_Download
    {
        /// <summary>
        /// Both completion events receive the local target path passed to GetData, not the remote
        /// file name.
        /// </summary>
        public event OnGetDataCompleteDelegate OnGetDataComplete;
        public delegate void OnGetDataCompleteDelegate(string pdfFileName);
        public event OnGetDataFailedDelegate OnGetDataFailed;
        public delegate void OnGetDataFailedDelegate(string pdfFileName);

        public event LengthReceivedDelegate LengthReceived;
        public delegate void LengthReceivedDelegate(long length);

        public event BufferReceivedDelegate BufferReceived;
        public delegate void BufferReceivedDelegate(long lengthBuffer, long lengthAll);

        private object userObject = null;

        private string baseUrl = "";
        private string pdfFileName = "";
        private string localFileName = "";

        /// <summary>
        /// Cleared by GetData and set on the first progress report, so LengthReceived fires once
        /// per download.
        /// </summary>
        private bool lenghtReceived = false;

        public delegate bool AsyncDelegate();

        public PDF_Download()
        {
        }

        public void GetData(string baseUrl, string wwwPdfFileName, string localFileName)
        {
            this.baseUrl = baseUrl;
            this.pdfFileName = wwwPdfFileName;
            this.localFileName = localFileName;

            // Joins baseUrl and wwwPdfFileName with exactly one '/'. An empty baseUrl leaves
            // wwwPdfFileName as it is.
            string resource = string.IsNullOrEmpty(this.baseUrl) ? this.pdfFileName : this.baseUrl.TrimEnd('/') + "/" + this.pdfFileName.TrimStart('/');


            DownloadRequestBase<object>.DownloadProgressCallbackDelegate progressCallback = new DownloadRequestBase<object>.DownloadProgressCallbackDelegate(progressCallBack);
            DownloadRequestBase<object>.DownloadSucceededCallbackDelegate succeededCallback = new DownloadRequestBase<object>.DownloadSucceededCallbackDelegate(this.succeededCallback);
            DownloadRequestBase<object>.DownloadFailedCallbackDelegate failedCallback = new DownloadRequestBase<object>.DownloadFailedCallbackDelegate(failedCallBack);


            DownloadRequest downloadRequest = new DownloadRequest(resource, this.localFileName, null, progressCallback, succeededCallback, failedCallback);

            // Reset before the request is submitted so that its first progress report raises
            // LengthReceived again.
            this.lenghtReceived = false;

            // The returned id is not stored; results reach this object only through the three
            // callbacks.
            long requestID = MainUi.Instance.DataCore.WebRequestServer.BeginRequest(downloadRequest);
        }

        private void succeededCallback(DownloadRequestBase<object> downloadRequest)
        {
            Debug.WriteLine("PDF_Download: succeeded");

            if (this.OnGetDataComplete != null) { this.OnGetDataComplete(this.localFileName); }

        }

        /// <summary>
        /// The first report raises LengthReceived with the total; every report then raises
        /// BufferReceived with the total first and the received count second. Reports (1000, 200)
        /// then (1000, 600) give LengthReceived(1000), BufferReceived(1000, 200),
        /// BufferReceived(1000, 600).
        /// </summary>
        private void progressCallBack(DownloadRequestBase<object> downloadRequest, long length, long received)
        {
            if (!this.lenghtReceived)
            {
                this.lenghtReceived = true;

                this.request_LengthReceived(length);
            }

            this.request_BufferReceived(length, received);
        }

        private void failedCallBack(DownloadRequestBase<object> downloadRequest, Exception ex)
        {
            AppUtils.Logger.Info("PDF_Download: download failed");

            if (this.OnGetDataFailed != null) { this.OnGetDataFailed(this.localFileName); }

        }

        /// <summary>
        /// Expects an AsyncDelegate started with BeginInvoke that passed itself as the state
        /// object; its bool result chooses which event fires. GetData's download path raises these
        /// events from its own callbacks instead.
        /// </summary>
        public void CallBackMethod(IAsyncResult ar)
        {
            AsyncDelegate del = (AsyncDelegate)ar.AsyncState;
            bool success = del.EndInvoke(ar);

            if (success)
            {
                if (this.OnGetDataComplete != null) { this.OnGetDataComplete(this.localFileName); }
            }
            else
            {
                if (this.OnGetDataFailed != null) { this.OnGetDataFailed(this.localFileName); }
            }
        }


        /// <summary>
        /// Stored for the caller and never read inside this class.
        /// </summary>
        public object UserObject
        {
            get { return this.userObject; }
            set { this.userObject = value; }
        }

        /// <summary>
        /// Checks for subscribers first, because raising an event with none attached would throw.
        /// </summary>
        private void request_BufferReceived(long lengthBuffer, long lengthAll)
        {
            if (this.BufferReceived != null)
            {
                this.BufferReceived(lengthBuffer, lengthAll);
            }
        }

        private void request_LengthReceived(long length)
        {
            if (this.LengthReceived != null)
            {
                this.LengthReceived(length);
            }
        }

    }
}
