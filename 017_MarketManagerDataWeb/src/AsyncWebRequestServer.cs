/*
 * Runs HTTP POST and GET requests either on thread-pool threads or on the calling thread, and
 * reports each one through callbacks identified by a numeric id. The BeginRequest overloads build
 * a Job from the URL, credentials, proxy, body and callbacks, then run it. Job.Run copies the
 * whole response body into memory and then calls exactly one of the failed or succeeded callbacks,
 * unless the cancel callback returns true. The synchronous Request overloads start a request and
 * block on a LateTimeoutWaitHandle for at most WebRequestTimeout milliseconds. Ids come from one
 * process-wide counter that all instances share.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using MarketManager.Core;
using MarketManager.Data.Web.Middleware;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web
{
    /// <summary>
    /// Runs HTTP requests in the background: a POST of a body (XML interface, middleware) or a GET
    /// of a resource (download). Each request ends in exactly one callback, succeeded with the whole
    /// body as a seekable stream, or failed; none when the cancel callback says so. A request that
    /// takes longer than WebRequestTimeout is aborted and fails.
    /// </summary>
    public class AsyncWebRequestServer
    {
        /// <summary>
        /// The stream is a MemoryStream holding the whole body, positioned at 0. It stays readable
        /// after the response itself has been closed.
        /// </summary>
        public delegate void WebRequestSucceededCallbackDelegate(long id, WebResponse webResponse, Stream stream);
        public delegate void WebRequestFailedCallbackDelegate(long id, string url, Exception ex);
        /// <summary>
        /// Returning true stops the job before it connects and keeps the failed or succeeded
        /// callback from being called. It is polled at those points only, not while the body is
        /// being read.
        /// </summary>
        public delegate bool WebRequesCancelCallbackDelegate();
        /// <summary>
        /// length is the response's ContentLength, which is -1 when the server sends none. received
        /// is the running total of bytes copied so far.
        /// </summary>
        public delegate void WebRequestProgressCallbackDelegate(long id, string url, long length, long received);

        /// <summary>
        /// Handle a synchronous caller waits on; the request's callbacks set it. The wait may be
        /// left by its timeout before the request is done, the request then ends late.
        /// </summary>
        public class LateTimeoutWaitHandle
        {
            /// <summary>
            /// A manual-reset event stays signalled once set, so a Wait that comes after Set
            /// returns true at once.
            /// </summary>
            private readonly ManualResetEvent handle = new ManualResetEvent(false);

            public void Set()
            {
                handle.Set();
            }

            public bool Wait(int millisecondsTimeout)
            {
                // False means the timeout ran out first. The request is not stopped by this and
                // may still finish and set the handle later.
                return handle.WaitOne(millisecondsTimeout);
            }
        }

        /// <summary>
        /// Static, so ids are unique across every instance. The first id handed out is 1.
        /// </summary>
        private static long lastId = 0;

        /// <summary>
        /// 60000 ms, so one minute. Job reads this value when it starts running, so a change
        /// affects only jobs that have not begun yet.
        /// </summary>
        private int webRequestTimeout = 60000;

        /// <summary>
        /// Timeout of one request in milliseconds.
        /// </summary>
        public int WebRequestTimeout
        {
            get { return this.webRequestTimeout; }
            set { this.webRequestTimeout = value; }
        }

        /// <summary>
        /// A new request id, unique in this process.
        /// </summary>
        public static long GetId()
        {
            // The atomic increment keeps ids distinct when several threads ask for one at the same
            // time.
            return Interlocked.Increment(ref lastId);
        }

        public long BeginRequest<T>(XmlInterfaceRequestBase<T> xmlInterfaceRequest)
        {
            // The server is attached before the request starts, so the request is bound to this
            // instance. The id the request returns is passed through unchanged.
            xmlInterfaceRequest.AsyncWebRequestServer = this;
            return xmlInterfaceRequest.BeginRequest();
        }

        public long BeginRequest<T>(DownloadRequestBase<T> downloadRequest)
        {
            downloadRequest.AsyncWebRequestServer = this;
            return downloadRequest.BeginRequest();
        }

        public long BeginRequest<T, U>(MiddlewareRequestBase<T, U> middlewareRequest) where U : FunctionBase
        {
            middlewareRequest.AsyncWebRequestServer = this;
            return middlewareRequest.BeginRequest();
        }

        /// <summary>
        /// Runs one middleware function and waits for it; true when it succeeded (ErrorCode 0).
        /// </summary>
        public bool Request<TFunction>(TFunction function) where TFunction : FunctionBase
        {
            bool succeeded = false;
            // The two delegates set the shared flag to true and to false. The flag is read only
            // after the wait below has returned.
            SynchronizedMiddlewareRequest request = new SynchronizedMiddlewareRequest(
                delegate { succeeded = true; }, delegate { succeeded = false; });
            request.Function = function;
            request.AsyncWebRequestServer = this;
            LateTimeoutWaitHandle waitHandle = new LateTimeoutWaitHandle();
            request.BeginRequest(waitHandle);
            // A timed-out wait yields false even when the request later succeeds.
            return waitHandle.Wait(this.webRequestTimeout) && succeeded;
        }

        /// <summary>
        /// Sends a synchronous XML interface request and waits for its answer or the timeout; true
        /// when an answer arrived in time.
        /// </summary>
        public bool Request<T>(SyncXmlInterfaceRequestBase<T> xmlInterfaceRequest)
        {
            xmlInterfaceRequest.AsyncWebRequestServer = this;
            // Request starts the exchange. The request's own waitHandle is then waited on for at
            // most WebRequestTimeout milliseconds.
            xmlInterfaceRequest.Request();
            // Both conditions must hold: the handle was set in time, and a Response was filled in.
            return xmlInterfaceRequest.waitHandle.Wait(this.webRequestTimeout) && xmlInterfaceRequest.Response != null;
        }

        /// <summary>
        /// POSTs body to url. With isSynchronous the request runs on the calling thread and its
        /// callback has run when this returns.
        /// </summary>
        public long BeginRequest(string url, ICredentials credentials,
            WebRequestSucceededCallbackDelegate succeededCallback, WebRequestFailedCallbackDelegate failedCallback, WebRequesCancelCallbackDelegate cancelCallback,
            long id, IWebProxy proxy, string contentType, byte[] body)
        {
            // Delegates to the full overload, running asynchronously and with no wait handle.
            return BeginRequest(url, credentials, succeededCallback, failedCallback, cancelCallback, id, proxy, contentType, body, false, null);
        }

        public long BeginRequest(string url, ICredentials credentials,
            WebRequestSucceededCallbackDelegate succeededCallback, WebRequestFailedCallbackDelegate failedCallback, WebRequesCancelCallbackDelegate cancelCallback,
            long id, IWebProxy proxy, string contentType, byte[] body, bool isSynchronous, LateTimeoutWaitHandle waitHandle)
        {
            // A negative id asks for a fresh one, so -1 becomes the next GetId value. An id of 0
            // or more is used as given, even if it repeats one already in use.
            if (id < 0)
            {
                id = GetId();
            }
            Job job = new Job(this, id, url, credentials, proxy, "POST", contentType, body, null, succeededCallback, failedCallback, cancelCallback);
            if (isSynchronous)
            {
                // Runs on the caller's thread, so the success or failure callback has already
                // returned when this method returns.
                job.Run();
            }
            else
            {
                // The job is queued and the id returns at once. The callbacks then run on a pool
                // thread, so callers must marshal to their own thread if they need to.
                ThreadPool.QueueUserWorkItem(delegate { job.Run(); });
            }
            return id;
        }

        /// <summary>
        /// GETs url in the background, reporting progress while the body is read.
        /// </summary>
        public long BeginRequest(ICredentials credentials, string url, WebRequestProgressCallbackDelegate progressCallback,
            WebRequestSucceededCallbackDelegate succeededCallback, WebRequestFailedCallbackDelegate failedCallback, WebRequesCancelCallbackDelegate cancelCallback,
            long id, IWebProxy proxy)
        {
            if (id < 0)
            {
                id = GetId();
            }
            // No body and no content type, so Run sends no request stream. Only this overload
            // passes a progress callback.
            Job job = new Job(this, id, url, credentials, proxy, "GET", null, null, progressCallback, succeededCallback, failedCallback, cancelCallback);
            ThreadPool.QueueUserWorkItem(delegate { job.Run(); });
            return id;
        }

        private class Job
        {
            private readonly AsyncWebRequestServer server;
            private readonly long id;
            private readonly string url;
            private readonly ICredentials credentials;
            private readonly IWebProxy proxy;
            private readonly string method;
            private readonly string contentType;
            private readonly byte[] body;
            private readonly WebRequestProgressCallbackDelegate progressCallback;
            private readonly WebRequestSucceededCallbackDelegate succeededCallback;
            private readonly WebRequestFailedCallbackDelegate failedCallback;
            private readonly WebRequesCancelCallbackDelegate cancelCallback;

            public Job(AsyncWebRequestServer server, long id, string url, ICredentials credentials, IWebProxy proxy, string method, string contentType, byte[] body,
                WebRequestProgressCallbackDelegate progressCallback, WebRequestSucceededCallbackDelegate succeededCallback,
                WebRequestFailedCallbackDelegate failedCallback, WebRequesCancelCallbackDelegate cancelCallback)
            {
                this.server = server;
                this.id = id;
                this.url = url;
                this.credentials = credentials;
                this.proxy = proxy;
                this.method = method;
                this.contentType = contentType;
                this.body = body;
                this.progressCallback = progressCallback;
                this.succeededCallback = succeededCallback;
                this.failedCallback = failedCallback;
                this.cancelCallback = cancelCallback;
            }

            /// <summary>
            /// The cancel callback is invoked anew on each read, up to twice in one run: before
            /// connecting, and before the final callback.
            /// </summary>
            private bool Canceled
            {
                get { return this.cancelCallback != null && this.cancelCallback(); }
            }

            public void Run()
            {
                HttpWebResponse response = null;
                // Buffers the whole body so that the success callback gets a complete, seekable
                // stream and not the network stream.
                MemoryStream content = new MemoryStream();
                try
                {
                    if (this.Canceled)
                    {
                        return;
                    }
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.url);
                    request.Method = this.method;
                    // Timeout bounds the wait for the request stream and for the response.
                    // ReadWriteTimeout bounds each individual write and read, not the total
                    // transfer time.
                    request.Timeout = this.server.WebRequestTimeout;
                    request.ReadWriteTimeout = this.server.WebRequestTimeout;
                    request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    if (this.proxy != null)
                    {
                        request.Proxy = this.proxy;
                    }
                    if (this.credentials != null)
                    {
                        request.Credentials = this.credentials;
                    }
                    // A null body sends no payload at all, so ContentType and ContentLength are
                    // left unset.
                    if (this.body != null)
                    {
                        request.ContentType = this.contentType;
                        request.ContentLength = this.body.Length;
                        using (Stream requestStream = request.GetRequestStream())
                        {
                            requestStream.Write(this.body, 0, this.body.Length);
                        }
                    }
                    response = (HttpWebResponse)request.GetResponse();
                    long length = response.ContentLength;
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        byte[] buffer = new byte[8192];
                        int read;
                        // Reads at most 8192 bytes at a time until Read returns 0. A 20000-byte
                        // body could report progress at 8192, 16384 and 20000, though a single
                        // read may return fewer bytes.
                        while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            content.Write(buffer, 0, read);
                            if (this.progressCallback != null)
                            {
                                this.progressCallback(this.id, this.url, length, content.Length);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The response is non-null only when the failure happened while the body was
                    // being read. Closing it frees the connection.
                    if (response != null)
                    {
                        response.Close();
                    }
                    // Any failure, including a timeout, ends here. It is reported only if the
                    // request was not canceled, and no success callback follows.
                    if (!this.Canceled && this.failedCallback != null)
                    {
                        this.failedCallback(this.id, this.url, ex);
                    }
                    return;
                }
                try
                {
                    if (!this.Canceled && this.succeededCallback != null)
                    {
                        // Rewinds the stream, because writing to it left the position at the end.
                        content.Position = 0;
                        this.succeededCallback(this.id, response, content);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by the success callback are logged and swallowed. The
                    // failed callback is not called, so the request still ends in one callback.
                    AppUtils.Logger.Info("AsyncWebRequestServer: Fehler im Callback von " + this.id + " (" + ex.Message + ").");
                }
                finally
                {
                    // Runs whether or not the callback was called or threw. The callback gets the
                    // response's headers and status only while it is running.
                    response.Close();
                }
            }
        }
    }
}
