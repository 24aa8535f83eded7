/*
 * Wraps one asynchronous HTTP download. It holds the URL, proxy, credentials, an optional local
 * file path and a caller-supplied value, and relays progress, success and failure to caller
 * delegates. The AsyncWebRequestServer property must be assigned before BeginRequest, because
 * BeginRequest calls through it directly. BeginRequest hands the private ProgressCallback,
 * SucceededCallback and FailedCallback methods to that server, and they forward to the protected
 * virtual CallExternal methods, which derived classes can override. On success with a local file
 * name, the headers and body are saved to disk; without one, the response stream is kept for the
 * caller to read through ResponseStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web
{
    /// <summary>
    /// T is only the type of the caller's userData value, which is stored and returned untouched;
    /// because the delegate types are nested here, each T gets its own delegate types.
    /// </summary>
    public class DownloadRequestBase<T>
    {
        #region fields
        /// <summary>
        /// Any of these three may be null: the CallExternal methods skip a null delegate, and
        /// BeginRequest gives the server no progress or failure handler when the matching delegate
        /// is null.
        /// </summary>
        protected DownloadProgressCallbackDelegate progressCallback;
        protected DownloadSucceededCallbackDelegate succeededCallback;
        protected DownloadFailedCallbackDelegate failedCallback;

        /// <summary>
        /// Contains url to file for download
        /// </summary>
        string url;

        /// <summary>
        /// When null or empty, SucceededCallback keeps the response stream in memory instead of
        /// writing a file.
        /// </summary>
        private string localFileName;

        /// <summary>
        /// Filled only on a successful download to a file, with lower-cased header names as keys;
        /// it stays null in stream mode.
        /// </summary>
        Dictionary<string, string> responseHeaders;
        private T userData;
        
        /// <summary>
        /// Response stream - the downloaded stream
        /// </summary>
        private Stream responseStream = null;


        /// <summary>
        /// Set through the internal property by whatever schedules the request; BeginRequest
        /// dereferences it without a check.
        /// </summary>
        private AsyncWebRequestServer asyncWebRequestServer = null;
        private ICredentials credentials;

        private IWebProxy proxy;
        #endregion
        #region constructors
        /// <summary>
        /// Every other constructor chains here; the values are stored as given with no validation.
        /// </summary>
        public DownloadRequestBase(
            string url,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            string localFileName,
            T userData,
            ICredentials credentials
            )
        {
            this.url = url;
            this.credentials = credentials;
            this.proxy = proxy;
            this.progressCallback = progressCallback;
            this.succeededCallback = succeededCallback;
            this.failedCallback = failedCallback;
            this.localFileName = localFileName;
            this.userData = userData;
        }

        /// <summary>
        /// The resource part is URL-escaped before being appended to baseUrl, so characters such
        /// as '&amp;' become "%26" in the final URL.
        /// </summary>
        public DownloadRequestBase(
            string baseUrl,
            string resource,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            string localFileName,
            T userData,
            ICredentials credentials
            )
            : this (
            baseUrl + Uri.EscapeDataString(resource),
            proxy,
            progressCallback,
            succeededCallback,
            failedCallback,
            localFileName,
            userData,
            credentials
            )
        {}

        /// <summary>
        /// Passes a null localFileName, so a successful response is exposed as ResponseStream
        /// rather than written to disk.
        /// </summary>
        public DownloadRequestBase(
            string url,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            T userData,
            ICredentials credentials
            )
            : this(url, proxy, progressCallback, succeededCallback, failedCallback, null, userData, credentials)
        { }

        /// <summary>
        /// Escapes the resource through the overload above and passes a null local file name.
        /// </summary>
        public DownloadRequestBase(
            string baseUrl,
            string resource,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            T userData,
            ICredentials credentials
            )
            : this(baseUrl, resource, proxy, progressCallback, succeededCallback, failedCallback, null, userData, credentials)
        {}

        /// <summary>
        /// Passes null credentials on to the server request.
        /// </summary>
        public DownloadRequestBase(
            string url,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            string localFileName,
            T userData
            )
            : this(url, proxy, progressCallback, succeededCallback, failedCallback, localFileName, userData, null)
        { }

        /// <summary>
        /// Escapes the resource here and then chains to the plain-URL overload, so the resource is
        /// escaped only once; for example, a baseUrl ending in "s=" with resource "a b" becomes
        /// "s=a%20b".
        /// </summary>
        public DownloadRequestBase(
            string baseUrl,
            string resource,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            string localFileName,
            T userData
            )
            : this(baseUrl + Uri.EscapeDataString(resource), proxy, progressCallback, succeededCallback, failedCallback, localFileName, userData)
        { }
        
        /// <summary>
        /// Stream mode with no credentials.
        /// </summary>
        public DownloadRequestBase(
            string url,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            T userData
            )
        : this(url, proxy, progressCallback, succeededCallback, failedCallback, userData,null)
        { }

        /// <summary>
        /// Escaped resource, stream mode and no credentials.
        /// </summary>
        public DownloadRequestBase(
            string baseUrl,
            string resource,
            IWebProxy proxy,
            DownloadProgressCallbackDelegate progressCallback,
            DownloadSucceededCallbackDelegate succeededCallback,
            DownloadFailedCallbackDelegate failedCallback,
            T userData
            )
            : this(baseUrl,resource, proxy, progressCallback, succeededCallback, failedCallback, null, userData, null)
        {}
        #endregion

        #region properties.
        public string Url
        {
            get
            {
                return url;
            }
        }

        public string LocalFileName
        {
            get
            {
                return localFileName;
            }
        }

        /// <summary>
        /// Null until a success in stream mode, and it stays null when a local file name was given.
        /// </summary>
        public Stream ResponseStream
        {
            get
            {
                return responseStream;
            }
        }

        /// <summary>
        /// Null unless the download succeeded with a local file name.
        /// </summary>
        public Dictionary<string, string> ResponseHeaders
        {
            get
            {
                return responseHeaders;
            }
        }

        public T UserData
        {
            get
            {
                return userData;
            }
        }

        internal AsyncWebRequestServer AsyncWebRequestServer
        {
            get
            {
                return asyncWebRequestServer;
            }
            set
            {
                asyncWebRequestServer = value;
            }
        }

        public ICredentials Credentials
        {
            get
            {
                return credentials;
            }
        }
        #endregion
        #region methods.
        /// <summary>
        /// Receives the total length and the bytes received so far, as reported by the server
        /// callback.
        /// </summary>
        protected virtual void CallExternalProgressCallback(long length, long received)
        {
            if (progressCallback != null)
            {
                progressCallback(this, length, received);
            }

        }

        protected virtual void CallExternalSucceededCallback()
        {
            if (succeededCallback != null)
            {
                succeededCallback(this);
            }
        }

        protected virtual void CallExternalFailedCallback(Exception ex)
        {
            if (failedCallback != null)
            {
                failedCallback(this, ex);
            }
        }
        #endregion
        #region delegates.
        /// <summary>
        /// The request itself is passed as the first argument, so one handler can serve many
        /// requests and read UserData to tell them apart.
        /// </summary>
        public delegate void DownloadProgressCallbackDelegate(DownloadRequestBase<T> downloadRequest, long length, long received);
        public delegate void DownloadSucceededCallbackDelegate(DownloadRequestBase<T> downloadRequest);
        public delegate void DownloadFailedCallbackDelegate(DownloadRequestBase<T> downloadRequest, Exception ex);


        #endregion

        #region internal methods.

        /// <summary>
        /// The server's request id and url are dropped; only the byte counts reach the caller.
        /// </summary>
        void ProgressCallback(long id, string url, long length, long received)
        {
            CallExternalProgressCallback(length, received);
        }

        /// <summary>
        /// Chooses between file mode and stream mode. In file mode, any exception turns into a
        /// failure callback and suppresses the success callback.
        /// </summary>
        void SucceededCallback(long id, WebResponse webResponse, Stream responseStream)
        {
            if (!string.IsNullOrEmpty(localFileName))
            {
                try
                {
                    // A fresh dictionary is built for each success.
                    responseHeaders = new Dictionary<string, string>();
                    foreach (string key in webResponse.Headers.AllKeys)
                    {
                        // Keys are lower-cased, so callers must look them up in lower case, for
                        // example "content-type".
                        responseHeaders.Add(key.ToLower(), webResponse.Headers[key]);
                    }
                    string directoryName = Path.GetDirectoryName(localFileName);

                    // An existing file is reset to Normal attributes first, so a read-only file
                    // can still be deleted before it is rewritten.
                    if (File.Exists(localFileName))
                    {
                        File.SetAttributes(localFileName, FileAttributes.Normal);
                        File.Delete(localFileName);
                    }
                    else if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // The body is copied in 1024-byte chunks until Read returns 0.
                    const int BUFFER_SIZE = 1024;
                    byte[] buffer = new byte[BUFFER_SIZE];

                    // Only the writer's BaseStream is used, so the raw bytes are written without
                    // any text encoding.
                    using (StreamWriter writer = new StreamWriter(localFileName))
                    {
                        int readCount;
                        while ((readCount = responseStream.Read(buffer, 0, BUFFER_SIZE)) > 0)
                        {
                            writer.BaseStream.Write(buffer, 0, readCount);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Covers failures in the header copy, delete, directory creation or write;
                    // whatever was already written to the file stays on disk.
                    CallExternalFailedCallback(ex);
                    return;
                }
            }
            else
            {
                // The stream is neither read nor closed here; the caller reads it through
                // ResponseStream from the success callback.
                this.responseStream = responseStream;
            }
            // Reached in stream mode, or in file mode only after the file was written without an
            // exception.
            CallExternalSucceededCallback();
        }

        void FailedCallback(long id, string url, Exception ex)
        {
            CallExternalFailedCallback(ex);
        }

        /// <summary>
        /// Returns the id the server gives the request. SucceededCallback is always passed, even
        /// when the caller has no success delegate, because the file writing happens there.
        /// </summary>
        internal long BeginRequest()
        {
            // Null when the caller supplied no progress delegate, so the server gets no progress
            // handler.
            AsyncWebRequestServer.WebRequestProgressCallbackDelegate progressCallback = null;
            if (this.progressCallback != null)
            {
                progressCallback = this.ProgressCallback;
            }

            AsyncWebRequestServer.WebRequestFailedCallbackDelegate failedCallback = null;
            if (this.failedCallback != null)
            {
                failedCallback = this.FailedCallback;
            }

            return asyncWebRequestServer.BeginRequest(
                this.Credentials,
                this.url,
                progressCallback,
                SucceededCallback,
                failedCallback,
                null,
                -1,
                proxy);
        }
        #endregion
    }
}
