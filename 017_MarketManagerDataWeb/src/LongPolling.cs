/*
 * Repeatedly fetches a URL by long polling and raises ResultReceived with each non-empty response
 * body. Setting Enabled to true starts a loop: the delay timer fires Request, the asynchronous
 * callbacks read the reply, and each finished or failed attempt arms the delay timer again.
 * Failures raise a shared error counter. At 25 failures, polling pauses for five minutes on the
 * restart timer, which then clears the counter and requests again. Clearing enabled stops the
 * loop, because Request does nothing while disabled and so schedules nothing further.
 */
using System;
using System.IO;
using System.Net;
using System.Timers;
using System.Xml.Serialization;
using static MarketManager.Core.AppUtils;
using Raldator.Common.Data;

namespace MarketManager.Data.Web
{
    public class LongPolling : IDisposable
    {
        /// <summary>
        /// Raised on a thread-pool or timer thread, not the thread that enabled polling.
        /// </summary>
        public event EventHandler<LongPollingEventArgs> ResultReceived;

        #region static
        private const string traceClassId = "LongPolling";
        #endregion static
        private string url;
        private string post;
        private IWebProxy webProxy;
        private int timeout;
        private bool enabled = false;
        /// <summary>
        /// Spaces consecutive requests by the requestDelay milliseconds; used as a one-shot timer.
        /// </summary>
        Timer delayTimer = new Timer();
        /// <summary>
        /// Counts failures since construction or the last restart; successful responses leave it
        /// unchanged.
        /// </summary>
        private int errorCounter = 0;
        /// <summary>
        /// Pause timer used once 25 failures accumulate; its interval is 5 * 60 * 1000 = 300000 ms.
        /// </summary>
        Timer restartTimer = new Timer();
        public LongPolling(string url, string post, IWebProxy webProxy, int timeout, int requestDelay)
        {
            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            if (timeout < 0)
            {
                throw new ArgumentOutOfRangeException("timeout");
            }
            if (requestDelay < 0)
            {
                throw new ArgumentOutOfRangeException("requestDelay");
            }

            this.url = url;
            this.post = post;
            this.webProxy = webProxy;
            this.timeout = timeout;
            delayTimer.Interval = requestDelay;
            delayTimer.Elapsed += new ElapsedEventHandler(delayTimer_Elapsed);
            restartTimer.Interval = 5 * 60 * 1000;
            restartTimer.Elapsed += new ElapsedEventHandler(restartTimer_Elapsed);
        }
        private void OnResultReceived(LongPollingEventArgs e)
        {
            // Handler exceptions are logged and swallowed so a faulty subscriber cannot end the
            // polling loop.
            if (ResultReceived != null)
            {
                try
                {
                    ResultReceived(this, e);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            };
        }
        /// <summary>
        /// Enabling does not request at once; the first request comes after one requestDelay.
        /// Disabling lets any pending attempt finish, but no further one starts.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (value != enabled)
                {
                    enabled = value;
                    if (enabled)
                    {
                        RequestDelayed();
                    }
                }
            }
        }
        /// <summary>
        /// A new value affects only requests created after the change.
        /// </summary>
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
        /// <summary>
        /// The configured value is sent as the form field "userId"; with post null or empty,
        /// Request sends a GET instead.
        /// </summary>
        private string Post
        {
            get
            {
                return "userId=" + post;
            }
        }
        /// <summary>
        /// Returns true for failures 1 through 24, so the caller reschedules. The 25th failure logs
        /// the pause length (300 seconds) and starts the restart timer, returning false so no
        /// delayed request is armed meanwhile.
        /// </summary>
        private bool ContinueAfterWebException()
        {
            errorCounter++;
            if (errorCounter < 25)
            {
                return true;
            }
            else
            {
                Logger.Error(String.Format("Anfrage wird ausgesetzt für '{0}' Sekunden.", restartTimer.Interval / 1000.0));
                restartTimer.Enabled = true;
                return false;
            }
        }
        /// <summary>
        /// Second step of a POST: writes the form body, then starts reading the response. Any
        /// failure either reschedules or hands over to the restart timer.
        /// </summary>
        private void PostCallback(IAsyncResult asyncResult)
        {
            WebRequest webRequest = (WebRequest)asyncResult.AsyncState;
            try
            {
                using (StreamWriter writer = new StreamWriter(webRequest.EndGetRequestStream(asyncResult)))
                {
                    writer.Write(Post);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                if (ContinueAfterWebException())
                {
                    RequestDelayed();
                }
                // Stops here so no response is requested after the body failed to be written.
                return;
            }
            try
            {
                webRequest.BeginGetResponse(new AsyncCallback(GetCallback), webRequest);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                if (ContinueAfterWebException())
                {
                    RequestDelayed();
                }
            }
        }
        private void GetCallback(IAsyncResult asyncResult)
        {
            WebRequest webRequest = (WebRequest)asyncResult.AsyncState;
            // Stays true on success, including an empty body, so polling always continues after a
            // good reply.
            bool requestDelayed = true;
            try
            {
                WebResponse webResponse = webRequest.EndGetResponse(asyncResult);
                using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                {
                    string strResult = reader.ReadToEnd();
                    if (!String.IsNullOrEmpty(strResult))
                    {
                        OnResultReceived(new LongPollingEventArgs(strResult));
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);

                       requestDelayed = ContinueAfterWebException();
            }
            if (requestDelayed)
            {
                RequestDelayed();
            }
        }
        /// <summary>
        /// Entry point of each cycle. GETs with no body when post is empty; otherwise POSTs the
        /// form body through PostCallback. Synchronous start errors go through the same error
        /// counting as callback errors.
        /// </summary>
        private void Request()
        {
            if (enabled)
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Proxy = webProxy;
                webRequest.Timeout = timeout;
                if (!string.IsNullOrEmpty(post))
                {
                    webRequest.Method = "POST";
                    webRequest.ContentType = "application/x-www-form-urlencoded";
                    webRequest.ContentLength = Post.Length;
                    try
                    {
                        webRequest.BeginGetRequestStream(new AsyncCallback(PostCallback), webRequest);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                        if (ContinueAfterWebException())
                        {
                            RequestDelayed();
                        }
                    }
                }
                else
                {
                    try
                    {
                        webRequest.BeginGetResponse(new AsyncCallback(GetCallback), webRequest);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                        if (ContinueAfterWebException())
                        {
                            RequestDelayed();
                        }
                    }
                }
            }
        }
        private void delayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer repeats by default, so it is switched off before each request to keep
            // exactly one request in flight.
            delayTimer.Enabled = false;
            Request();
        }
        private void RequestDelayed()
        {
            delayTimer.Enabled = true;
        }
        private void restartTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            restartTimer.Enabled = false;
            // Gives the next run a fresh allowance of 24 retries before another pause.
            errorCounter = 0;
            Logger.Error("Anfrage wird wieder aufgenommen.");
            Request();
        }
        #region IDisposable Members
        public void Dispose()
        {
            // Only stops the loop; a timer tick that is still pending finds enabled false and does
            // nothing.
            enabled = false;
        }
        #endregion IDisposable Members
    }
}
