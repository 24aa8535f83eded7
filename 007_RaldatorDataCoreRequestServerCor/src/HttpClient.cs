/*
 * Sends GET, POST, PUT and DELETE requests through HttpWebRequest and packs each outcome into an
 * HttpClientResult that holds a status code and either the response bytes or an error text. Each
 * public call picks the credentials, either an explicit user and password or DefaultCredentials
 * when UseDefaultCredentials is set, and hands off to a private Execute method. That method
 * creates the request, replaces the Host header with the active host name when one is set, writes
 * any body, then reads and decompresses the reply. Exceptions raised while talking to the server
 * are caught: a WebException goes to DefaultHTTPErrorHandling, and any other exception becomes
 * InternalServerError with the exception text. The active url and host name are written only by
 * the PrimaryUrl and PrimaryHostName setters, so these must be assigned before BuildUrl or the
 * Host override take effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using Raldator.DataCore.Core.Logging;
using Raldator.DataCore.Core.Utils.Extensions;

namespace Raldator.DataCore.RequestServer.Core
{
    /// <summary>
    /// Http client based on HttpWebRequest for GET, POST, PUT and DELETE calls.
    /// </summary>
    public class HttpClient : IDisposable {

        #region Properties and members
        /// <summary>
        /// Created in the constructor and released by Dispose; no other member of this class reads
        /// it.
        /// </summary>
        public HttpCache Cache { get; private set; }
        /// <summary>
        /// When true, GetData and the POST, PUT and DELETE Execute methods fall back to
        /// DefaultCredentials if no explicit credentials were passed. DefaultCredentials must then
        /// be non-null, or building the NetworkCredential throws a NullReferenceException.
        /// </summary>
        public bool UseDefaultCredentials { get; set; }
        public bool UsePassthroughCredentials { get; set; }
        public BasicAuthentication DefaultCredentials { get; set; }
        /// <summary>
        /// Base url for both BuildUrl overloads, written only by the PrimaryUrl setter. While it is
        /// null, concatenation treats it as empty, so BuildUrl returns only the relative part, e.g.
        /// "/x/y".
        /// </summary>
        private string m_activeUrl;
        /// <summary>
        /// Host header value applied to every outgoing request when it is non-empty; written only
        /// by the PrimaryHostName setter.
        /// </summary>
        private string m_activeHostName;
        private string m_primaryUrl;
        /// <summary>
        /// The url to the primary Replikation server
        /// </summary>
        public string PrimaryUrl
        {
            get
            {
                return m_primaryUrl;
            }
            set
            {
                m_primaryUrl = value;
                // Assigning the primary url also resets the active url, so later BuildUrl calls
                // point at the primary server again.
                m_activeUrl = value;
            }
        }
        /// <summary>
        /// The url to the secondary Replikation server
        /// </summary>
        public string SecondaryUrl { get; set; }
        /// <summary>
        /// The Primary HostName of the active Replication server.
        /// </summary>
        private string m_primaryHostName;
        public string PrimaryHostName
        {
            get
            {
                return m_primaryHostName;
            }
            set
            {
                m_primaryHostName = value;
                // Assigning the primary host name also resets the host name sent in the Host
                // header of later requests.
                m_activeHostName = value;
            }
        }
        /// <summary>
        /// The secondary HostName of the active Replication server.
        /// </summary>
        public string SecondaryHostName { get; set; }

        #endregion Properties and members

        #region Constructor, destructor, Dispose

        public HttpClient()
        {
            // The cache is named "HTTP_CACHE" and is owned by this instance until Dispose releases
            // it.
            this.Cache = new HttpCache("HTTP_CACHE");
        }

        public string BuildUrl(List<string> parameters)
        {
            var url = m_activeUrl;
            var rest = "";
            foreach (var item in parameters)
            {
                rest = rest + "/" + item;
            }
            url += rest;
            return url;
        }

        public string BuildUrl(string xlinkRef)
        {
            return m_activeUrl + xlinkRef;
        }

        /// <summary>
        /// Calls the given url with a GET request. If UseDefaultCredentials is set, the
        /// default credentials are sent.
        /// </summary>
        /// <param name="url">The url to call</param>
        /// <returns>The result holding the status code and either the response data or the error text.</returns>
        public HttpClientResult GetData(string url)
        {
            HttpClientResult responseData = null;

            Logger.Log.Info("URL to call: " + url);
            // ExecuteHttpGet does not check UseDefaultCredentials itself, so the default
            // credentials are attached here; otherwise the GET is sent without credentials.
            if (this.UseDefaultCredentials)
            {
                ExecuteHttpGet(out responseData, url, new NetworkCredential(this.DefaultCredentials.User, this.DefaultCredentials.Password));
                return responseData;
            }
            else
            {
                ExecuteHttpGet(out responseData, url);
                return responseData;
            }

        }
        /// <summary>
        /// Always sends the given user and password, whatever UseDefaultCredentials says.
        /// </summary>
        public HttpClientResult GetDataWithAuth(string url, string user, string password)
        {
            HttpClientResult responseData = null;

            Logger.Log.Info("URL to call: " + url);
            ExecuteHttpGet(out responseData, url, new NetworkCredential(user, password));
            return responseData;

        }
        /// <summary>
        /// Posts the raw bytes as a text/xml body. useCompressionForResponse only decides whether
        /// gzip is advertised in Accept-Encoding; a compressed reply is decoded either way.
        /// </summary>
        public HttpClientResult PostData(string url, byte[] dataToSend, bool useCompressionForResponse = true)
        {
            HttpClientResult responseData = null;
            ExecuteHttpPostCall(out responseData, dataToSend, url, null, useCompressionForResponse);
            return responseData;
        }
        public HttpClientResult PostDataWithAuth(string url, byte[] dataToSend, string user, string password, bool useCompressionForResponse = true)
        {
            HttpClientResult responseData = null;
            NetworkCredential credentials = new System.Net.NetworkCredential(user, password);
            ExecuteHttpPostCall(out responseData, dataToSend, url, credentials, useCompressionForResponse);
            return responseData;
        }

        /// <summary>
        /// Sends the payload as a url-encoded form field rather than a raw body; see
        /// ExecuteHttpPostDMXMLCall.
        /// </summary>
        public HttpClientResult PostDMXMLData(string url, byte[] dataToSend)
        {
            HttpClientResult responseData = null;
            ExecuteHttpPostDMXMLCall(out responseData, dataToSend, url, null);
            return responseData;
        }

        public HttpClientResult PutDataWithAuth(string url, byte[] dataToSend, string user, string password)
        {
            HttpClientResult responseData = null;
            NetworkCredential credentials = new System.Net.NetworkCredential(user, password);
            ExecuteHttpPuttCall(out responseData, dataToSend, url, credentials);
            return responseData;

        }

        public HttpClientResult DeleteDataWithAuth(string url, string user, string password)
        {
            HttpClientResult responseData = null;

            Logger.Log.Info("URL to call: " + url);
            NetworkCredential credentials = new System.Net.NetworkCredential(user, password);
            ExecuteHttpDeleteCall(out responseData, url, credentials);
            return responseData;

        }
        /// <summary>
        /// Sends a DELETE without a body. On success Data stays null and only StatusCode carries
        /// the outcome, because the reply body is never read.
        /// </summary>
        private void ExecuteHttpDeleteCall(out HttpClientResult responseData, string url, NetworkCredential credentials)
        {
            responseData = new HttpClientResult();
            responseData.Data = null;
            // Starts as OK and is overwritten by the real response status or by one of the error
            // paths.
            responseData.StatusCode = HttpStatusCode.OK;

            HttpWebRequest request;

            request = (HttpWebRequest)WebRequest.Create(url);
            request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
            // Overrides the Host header while the connection still goes to the host named in url.
            if (!string.IsNullOrEmpty(m_activeHostName))
            {
                request.Host = m_activeHostName;
            }
            // Explicit credentials win; the default credentials are used only when none were
            // passed and UseDefaultCredentials is set.
            if (credentials != null)
            {
                request.Credentials = credentials;
            }
            else if (this.UseDefaultCredentials)
            {
                NetworkCredential nc = new NetworkCredential(this.DefaultCredentials.User, this.DefaultCredentials.Password);
                request.Credentials = nc;
            }
            Logger.Log.Info("Send delete command to url : " + url);
            request.Method = "DELETE";
            request.ContentType = "text/xml; charset=utf-8";


            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                responseData.StatusCode = response.StatusCode;
                // Status codes below 400 count as success. HttpWebRequest normally raises a
                // WebException for 4xx and 5xx answers, and that path ends in
                // DefaultHTTPErrorHandling.
                if ((int)response.StatusCode < 400)
                {
                    response.Close();
                    return;
                }
                else
                {
                    responseData.ErrorText = "Delete command returns with result: " + response.StatusDescription;
                    responseData.StatusCode = response.StatusCode;
                    Logger.Log.Error(responseData.ErrorText);
                    response.Close();
                }

            }
            catch (WebException webEx1)
            {
                DefaultHTTPErrorHandling(responseData, webEx1);
            }
            catch (Exception expg)
            {
                // Any non-web exception is stored as its full text with InternalServerError as the
                // status.
                responseData.ErrorText = expg.ToString();
                responseData.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                Logger.Log.Error(expg);
            }

        }

        /// <summary>
        /// Writes dataToSend as the text/xml body of a PUT and reads the reply inline instead of
        /// through ReadWebResponseStream, decompressing it by the response Content-Encoding.
        /// </summary>
        private void ExecuteHttpPuttCall(out HttpClientResult responseData, byte[] dataToSend, string url, NetworkCredential credentials)
        {
            responseData = new HttpClientResult();
            responseData.Data = null;
            responseData.StatusCode = HttpStatusCode.OK;

            HttpWebRequest request;
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
            if (!string.IsNullOrEmpty(m_activeHostName))
            {
                request.Host = m_activeHostName;
            }
            if (credentials != null)
            {
                request.Credentials = credentials;
            }
            else if (this.UseDefaultCredentials)
            {
                NetworkCredential nc = new NetworkCredential(this.DefaultCredentials.User, this.DefaultCredentials.Password);
                request.Credentials = nc;
            }
            Logger.Log.Info("Send Put data to url : " + url);
            // Logs the whole payload decoded as UTF-8 at Info level. A null dataToSend throws
            // here, outside the try, as does reading its Length below.
            Logger.Log.Info(System.Text.Encoding.UTF8.GetString(dataToSend));
            var requestData = dataToSend;
            request.Method = "PUT";
            request.ContentType = "text/xml; charset=utf-8";
            // ContentLength must be set before GetRequestStream, and the write below has to supply
            // exactly that many bytes.
            request.ContentLength = requestData.Length;
            try
            {
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(requestData, 0, requestData.Length);
                requestStream.Flush();
                // The request stream is closed before GetResponse so that the body is complete
                // when the reply is requested.
                requestStream.Close();
                var response = (HttpWebResponse)request.GetResponse();
                responseData.StatusCode = response.StatusCode;
                if ((int)response.StatusCode < 400)
                {

                    Stream stream1 = response.GetResponseStream();
                    int count = 0;
                    byte[] buffer = new byte[1024];
                    int readLen = 0;

                    // gzip is checked before deflate, case-insensitively. Any other or empty
                    // Content-Encoding leaves the stream as it was read.
                    if (response.ContentEncoding.ToLower().Contains("gzip"))
                        stream1 = new System.IO.Compression.GZipStream(stream1, CompressionMode.Decompress);
                    else if (response.ContentEncoding.ToLower().Contains("deflate"))
                        stream1 = new System.IO.Compression.DeflateStream(stream1, CompressionMode.Decompress);

                    using (MemoryStream outStream = new MemoryStream(1024))
                    {
                        // Copies the body in 1024-byte chunks until Read returns 0, with count
                        // totalling the bytes copied.
                        while ((readLen = stream1.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            outStream.Write(buffer, 0, readLen);
                            count = count + readLen;

                        }
                        outStream.Seek(0, SeekOrigin.Begin);
                        outStream.Close();
                        // MemoryStream.ToArray still works after Close, so the buffered bytes end
                        // up in Data.
                        responseData.Data = outStream.ToArray();
                    }



                    stream1.Close();
                }
                else
                {
                    // The error body is read as text and stored as ErrorText, while Data stays
                    // null.
                    Stream resStream = response.GetResponseStream();
                    var readerErr = new StreamReader(resStream);

                    string errFromFda = readerErr.ReadToEnd();
                    responseData.ErrorText = errFromFda;
                    Logger.Log.Error(errFromFda);
                    resStream.Close();
                }

            }
            catch (WebException webEx1)
            {
                DefaultHTTPErrorHandling(responseData, webEx1);
            }
            catch (Exception expg)
            {
                responseData.ErrorText = expg.ToString();
                responseData.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                Logger.Log.Error(expg);
            }

        }

        /// <summary>
        /// Same flow as the PUT method, but with POST, gzip in Accept-Encoding only on request, the
        /// payload logged at Debug instead of Info, and successful replies read through
        /// ReadWebResponseStream.
        /// </summary>
        private void ExecuteHttpPostCall(out HttpClientResult responseData, byte[] dataToSend, string url, NetworkCredential credentials, bool useCompressionForResponse)
        {
            responseData = new HttpClientResult();
            responseData.Data = null;
            responseData.StatusCode = HttpStatusCode.OK;

            HttpWebRequest request;

            request = (HttpWebRequest)WebRequest.Create(url);
            if (useCompressionForResponse)
            {
                request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
            }
            if (credentials != null)
            {
                request.Credentials = credentials;
            }
            else if (this.UseDefaultCredentials)
            {
                NetworkCredential nc = new NetworkCredential(this.DefaultCredentials.User, this.DefaultCredentials.Password);
                request.Credentials = nc;
            }
            // Host override as in the other Execute methods; the connection still goes to the host
            // in url.
            if (!string.IsNullOrEmpty(m_activeHostName))
            {
                request.Host = m_activeHostName;
            }
            Logger.Log.Debug("Send Post data to url : " + url);
            Logger.Log.Debug(System.Text.Encoding.UTF8.GetString(dataToSend));
            var requestData = dataToSend;
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.ContentLength = requestData.Length;
            try
            {
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(requestData, 0, requestData.Length);
                requestStream.Flush();
                requestStream.Close();
                var response = (HttpWebResponse)request.GetResponse();
                responseData.StatusCode = response.StatusCode;
                if ((int)response.StatusCode < 400)
                {
                    ReadWebResponseStream(responseData, response);
                }
                else
                {
                    Stream resStream = response.GetResponseStream();
                    var readerErr = new StreamReader(resStream);

                    string errFromFda = readerErr.ReadToEnd();
                    responseData.ErrorText = errFromFda;
                    Logger.Log.Error(errFromFda);
                    resStream.Close();
                }

            }
            catch (WebException webEx1)
            {
                DefaultHTTPErrorHandling(responseData, webEx1);
            }
            catch (Exception expg)
            {
                responseData.ErrorText = expg.ToString();
                responseData.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                Logger.Log.Error(expg);
            }

        }

        /// <summary>
        /// Decompresses the body by Content-Encoding and stores it in Data through the ReadFully
        /// extension. A failure while reading nulls Data and sets ErrorText, but it keeps the
        /// StatusCode already taken from the response, so a caller can see a success code together
        /// with an error text.
        /// </summary>
        private static void ReadWebResponseStream(HttpClientResult responseData, HttpWebResponse response)
        {
            try
            {

                Stream stream1 = response.GetResponseStream();
                if (response.ContentEncoding.ToLower().Contains("gzip"))
                    stream1 = new System.IO.Compression.GZipStream(stream1, CompressionMode.Decompress);
                else if (response.ContentEncoding.ToLower().Contains("deflate"))
                    stream1 = new System.IO.Compression.DeflateStream(stream1, CompressionMode.Decompress);

                responseData.Data = stream1.ReadFully();

                stream1.Close();
            }
            catch (Exception exp)
            {
                responseData.Data = null;
                responseData.ErrorText = exp.ToString();
            }
            // Logs the whole result object at Debug level, after both success and failure.
            Logger.Log.Debug(responseData);
        }

        /// <summary>
        /// Posts DMXML Data
        /// </summary>
        /// <param name="responseData">The result of the call</param>
        /// <param name="dataToSend">The DMXML request to send</param>
        /// <param name="url">The url to post to</param>
        /// <param name="credentials">Optional credentials</param>
        private void ExecuteHttpPostDMXMLCall(out HttpClientResult responseData, byte[] dataToSend, string url, NetworkCredential credentials)
        {
            responseData = new HttpClientResult();
            responseData.Data = null;
            responseData.StatusCode = HttpStatusCode.OK;

            HttpWebRequest request;
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
            if (credentials != null)
            {
                request.Credentials = credentials;
            }
            else if (this.UseDefaultCredentials)
            {
                NetworkCredential nc = new NetworkCredential(this.DefaultCredentials.User, this.DefaultCredentials.Password);
                request.Credentials = nc;
            }
            if (!string.IsNullOrEmpty(m_activeHostName))
            {
                request.Host = m_activeHostName;
            }
            // Logs the payload decoded as UTF-8 at Info level before it is re-encoded for the form
            // body.
            Logger.Log.Info("Send DMXML Post data to url : " + url);

            var dataAsString = System.Text.Encoding.UTF8.GetString(dataToSend);
            Logger.Log.Info(dataAsString);

            // The body becomes the form field request=<url-encoded payload>. The bytes are decoded
            // as UTF-8, passed through HttpUtility.UrlEncode and encoded back to UTF-8. For
            // example, <a b=1/> is sent as request=%3ca+b%3d1%2f%3e, and ContentLength is the
            // length of that encoded text, not of dataToSend.
            var requestData = System.Text.Encoding.UTF8.GetBytes(@"request=" + System.Web.HttpUtility.UrlEncode(System.Text.Encoding.UTF8.GetString(dataToSend)));
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = requestData.Length;
            try
            {
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(requestData, 0, requestData.Length);
                requestStream.Flush();
                requestStream.Close();
                var response = (HttpWebResponse)request.GetResponse();
                responseData.StatusCode = response.StatusCode;
                if ((int)response.StatusCode < 400)
                {
                    ReadWebResponseStream(responseData, response);
                }
                else
                {
                    Stream resStream = response.GetResponseStream();
                    var readerErr = new StreamReader(resStream);

                    string errFromFda = readerErr.ReadToEnd();
                    responseData.ErrorText = errFromFda;
                    Logger.Log.Error(errFromFda);
                    resStream.Close();
                }

            }
            catch (WebException webEx1)
            {
                DefaultHTTPErrorHandling(responseData, webEx1);
            }
            catch (Exception expg)
            {
                responseData.ErrorText = expg.ToString();
                responseData.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                Logger.Log.Error(expg);
            }

        }


        /// <summary>
        /// Unlike the other Execute methods, this one creates the request inside the try, so an
        /// invalid url is reported as InternalServerError instead of being thrown. There is no
        /// default-credential fallback here; GetData supplies that.
        /// </summary>
        private void ExecuteHttpGet(out HttpClientResult responseData, string url, NetworkCredential credentials = null)
        {
            responseData = new HttpClientResult();
            try
            {
                responseData.Data = null;
                // Pre-set to ServiceUnavailable rather than OK; the response status or one of the
                // catch blocks replaces it.
                responseData.StatusCode = System.Net.HttpStatusCode.ServiceUnavailable;

                HttpWebRequest request;

                request = (HttpWebRequest)WebRequest.Create(url);
                request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
                if (credentials != null)
                {
                    request.Credentials = credentials;
                }
                if (!string.IsNullOrEmpty(m_activeHostName))
                {
                    request.Host = m_activeHostName;
                }

                request.Method = "GET";
                request.ContentType = "application/x-www-form-urlencoded";

                var response = (HttpWebResponse)request.GetResponse();
                responseData.StatusCode = response.StatusCode;
                // Only exactly 200 OK is read as data. Any other status that arrives without an
                // exception, such as 204, has its body stored as error text.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    ReadWebResponseStream(responseData, response);
                }
                else
                {
                    Stream resStream = response.GetResponseStream();
                    var readerErr = new StreamReader(resStream);

                    string errFromFda = readerErr.ReadToEnd();
                    responseData.ErrorText = errFromFda;
                    Logger.Log.Error(errFromFda);
                    resStream.Close();
                }

            }
            catch (WebException webEx1)
            {
                DefaultHTTPErrorHandling(responseData, webEx1);
            }
            catch (Exception expg)
            {
                responseData.ErrorText = expg.ToString();
                responseData.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                Logger.Log.Error(expg);
            }
            return;

        }

        /// <summary>
        /// Turns a WebException into a result. When it carries an HTTP response, that response's
        /// status code is kept and the response is closed. A 404 gets the bare exception text;
        /// other codes get it after an "Error from the underlying source reported:" line. When no
        /// HTTP response came back, as with a timeout or a failed name lookup, the status becomes
        /// InternalServerError.
        /// </summary>
        private static void DefaultHTTPErrorHandling(HttpClientResult responseData, WebException webEx1)
        {
            Logger.Log.Error(webEx1);
            if (webEx1.Response is HttpWebResponse)
            {
                if ((webEx1.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound)
                {
                    responseData.ErrorText = webEx1.ToString();
                    responseData.StatusCode = (webEx1.Response as HttpWebResponse).StatusCode;
                    Logger.Log.Error(webEx1);
                }
                else
                {
                    responseData.ErrorText = "Error from the underlying source reported:" + Environment.NewLine + webEx1.ToString();
                    responseData.StatusCode = (webEx1.Response as HttpWebResponse).StatusCode;
                    Logger.Log.Error(webEx1);
                }
                webEx1.Response.Close();
            }
            else
            {
                responseData.ErrorText = webEx1.ToString();
                responseData.StatusCode = System.Net.HttpStatusCode.InternalServerError;
            }
        }

        #endregion Constructor, destructor, Dispose

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from running after an explicit Dispose has already released the
            // cache.
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern. 
        protected virtual void Dispose(bool disposing)
        {
            // Once disposed is set, later calls return at once, so the cache is released at most
            // once.
            if (disposed)
                return; 

            if (disposing) {
            }

            // The cache is released on both the explicit path and the finalizer path.
            if (this.Cache != null)
            {
                this.Cache.Dispose();
            }
            disposed = true;
        }

        private bool disposed = false;

        /// <summary>
        /// Runs only if Dispose was never called, and then releases the cache through
        /// Dispose(false).
        /// </summary>
        ~HttpClient()
        {
            Dispose(false);
        }
        #endregion IDisposable Members
    }
}
