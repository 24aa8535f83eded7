/*
 * Sends a request synchronously and signals the caller's wait handle after the outcome callback
 * has run, on both success and failure. The request must be started through
 * BeginRequest(waitHandle), because otherwise waitHandle stays null when the overrides call Set on
 * it.
 */
using System;

namespace MarketManager.Data.Web.Middleware
{
    public class SynchronizedMiddlewareRequest : MiddlewareRequestBase<object, FunctionBase>
    {
        public SynchronizedMiddlewareRequest(MiddlewareSucceededCallbackDelegate succeededCallback, MiddlewareFailedCallbackDelegate failedCallback) :
            base(succeededCallback, failedCallback)
        {

        }

        internal long BeginRequest(AsyncWebRequestServer.LateTimeoutWaitHandle waitHandle)
        {
            return this.BeginRequest(true, waitHandle);
        }

        protected override void CallExternalFailedCallback(Exception ex)
        {
            base.CallExternalFailedCallback(ex);

            this.waitHandle.Set();
        }

        protected override void CallExternalSucceededCallback()
        {
            base.CallExternalSucceededCallback();

            this.waitHandle.Set();
        }
    }
}
