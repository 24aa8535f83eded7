/*
 * Runs one middleware function call through AsyncWebRequestServer and reports the outcome to the
 * caller's callbacks. BeginRequest posts the function's RequestBlock as application/xml to its
 * Address under a fresh id. On an answer, Function.Response parses the bytes and sets ErrorCode: 0
 * leads to the succeeded callback, and any other value leads to the failed callback with a
 * FunctionException. Transport failures and exceptions also reach the failed callback, after being
 * logged.
 */
using MarketManager.Core;
using System;
using System.IO;
using System.Net;

namespace MarketManager.Data.Web.Middleware
{
	/// <summary>
	/// T is caller data handed back through UserData; U is the function whose request is sent and
	/// whose Response receives the answer.
	/// </summary>
	public class MiddlewareRequestBase<T, U> where U : FunctionBase
    {
        public delegate void MiddlewareSucceededCallbackDelegate(MiddlewareRequestBase<T, U> middlewareRequest);
        public delegate void MiddlewareFailedCallbackDelegate(MiddlewareRequestBase<T, U> middlewareRequest, Exception ex);

        #region Properties

        private T userData;
        public T UserData
        {
            get { return this.userData; }
        }

        protected long id;

        private object middlewareServer;
        internal object MiddlewareServer
        {
            get { return this.middlewareServer; }
            set
            {
                if (this.middlewareServer != null)
                {
                    throw new InvalidOperationException("MiddlewareServer is already set.");
                }
                this.middlewareServer = value;
            }
        }

        protected MiddlewareRequestConfiguration config = new MiddlewareRequestConfiguration();
        public MiddlewareRequestConfiguration Config
        {
            get { return this.config; }
        }

        protected MiddlewareSucceededCallbackDelegate succeededCallback;
        protected MiddlewareFailedCallbackDelegate failedCallback;

        protected AsyncWebRequestServer asyncWebRequestServer;
        /// <summary>
        /// Must be set before BeginRequest, which calls it without a null check. Replacing a
        /// non-null server throws InvalidOperationException.
        /// </summary>
        public AsyncWebRequestServer AsyncWebRequestServer
        {
            get { return this.asyncWebRequestServer; }
            set
            {
                if (this.asyncWebRequestServer != null)
                {
                    throw new InvalidOperationException("AsyncWebRequestServer is already set.");
                }
                this.asyncWebRequestServer = value;
            }
        }

        protected U function;
        public U Function
        {
            get { return this.function; }
            // Assigning a function blanks its UserName and Password, so credentials must be set on
            // the function after this assignment, not before.
            set 
            { 
                this.function = value;
                this.function.UserName = "";
                this.function.Password = "";
            }
        }

        protected AsyncWebRequestServer.LateTimeoutWaitHandle waitHandle;

        #endregion

        public MiddlewareRequestBase(MiddlewareSucceededCallbackDelegate succeededCallback, MiddlewareFailedCallbackDelegate failedCallback)
        {
            this.succeededCallback = succeededCallback;
            this.failedCallback = failedCallback;

            // Config.Proxy comes from UrlManager's MIDDLEWARE entry when UrlManager exists;
            // otherwise it stays null.
            if (AppUtils.UrlManager != null)
            {
                this.Config.Proxy = AppUtils.UrlManager.GetProxy("MIDDLEWARE");
            }
        }

        public MiddlewareRequestBase(MiddlewareSucceededCallbackDelegate succeededCallback, MiddlewareFailedCallbackDelegate failedCallback, T userData) :
            this(succeededCallback, failedCallback)
        {
            this.userData = userData;
        }

        protected virtual void CallExternalFailedCallback(Exception ex)
        {
            if (this.failedCallback != null)
            {
                this.failedCallback(this, ex);
            }
        }

        protected virtual void CallExternalSucceededCallback()
        {
            if (this.succeededCallback != null)
            {
                this.succeededCallback(this);
            }
        }

        internal long BeginRequest()
        {
            return this.BeginRequest(false, null);
        }

        protected internal long BeginRequest(bool isSynchronous, AsyncWebRequestServer.LateTimeoutWaitHandle waitHandle)
        {
            // The id and waitHandle are stored before the function check, so a call with no
            // function still consumes an id before it throws ArgumentNullException.
            this.id = AsyncWebRequestServer.GetId();
            this.waitHandle = waitHandle;

			if (this.function != null)
			{
				IWebProxy proxy = this.Config.Proxy;
				AsyncWebRequestServer.WebRequestSucceededCallbackDelegate succeededCallback = new AsyncWebRequestServer.WebRequestSucceededCallbackDelegate(this.SucceededCallback);
                AsyncWebRequestServer.WebRequestFailedCallbackDelegate failedCallback = new AsyncWebRequestServer.WebRequestFailedCallbackDelegate(this.FailedCallback);
				AsyncWebRequestServer.WebRequesCancelCallbackDelegate cancelCallback = new AsyncWebRequestServer.WebRequesCancelCallbackDelegate(this.CancelCallback);
				// RequestBlock is built at this point, so the function's properties are read at
				// send time. If building fails, it yields null and has already set ErrorCode 99.
				this.asyncWebRequestServer.BeginRequest(this.function.Address, null, succeededCallback, failedCallback, cancelCallback, this.id, proxy, "application/xml", this.function.RequestBlock, isSynchronous, waitHandle);
			}
			else
			{
				throw new ArgumentNullException("function");
			}

			return this.id;
        }

		protected void SucceededCallback(long id, WebResponse webResponse, Stream stream)
		{
            try
            {
                // The buffer is sized from stream.Length, so the stream must report its length. A
                // stream that cannot do so throws, and the exception is routed to the failed
                // callback below.
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, Convert.ToInt32(stream.Length));

                this.function.Response = bytes;

                if (this.function.ErrorCode == 0)
                {
                    this.CallExternalSucceededCallback();
                }
                else
                {
                    FunctionException ex = new FunctionException(this.function.ErrorCode, this.function.ErrorMessage);
                    PrintException(id, this.function?.Address, ex);
                    this.CallExternalFailedCallback(ex);
                }
            }
            catch (Exception ex)
            {
                // This is also reached when the external succeeded callback itself throws, so the
                // caller may then get both callbacks for one request.
                PrintException(id, this.function?.Address, ex);
                this.CallExternalFailedCallback(ex);
            }
        }
		protected void FailedCallback(long id, string url, Exception ex)
		{
			PrintException(id, url, ex);
			this.CallExternalFailedCallback(ex);

		}
		protected bool CancelCallback()
		{
			return false;
		}

		/// <summary>
		/// Logs four Info lines: the id and URL, the function's ErrorCode, the exception message,
		/// and its stack trace.
		/// </summary>
		private void PrintException(long id, string url, Exception ex)
		{
			AppUtils.Logger.Info($"MiddlewareRequestBase - Anfrage: {id} auf URL: {url} ist fehlgeschlagen.");
			AppUtils.Logger.Info($"MiddlewareRequestBase - ErrorCode: {this.function?.ErrorCode}");
			AppUtils.Logger.Info($"MiddlewareRequestBase - Message: {ex?.Message}");
			AppUtils.Logger.Info($"MiddlewareRequestBase - StackTrace: {ex?.StackTrace} {ex?.StackTrace}");
		}
    }
}
