/*
 * Looks up related RICs for an instrument through a Reuters web service once the instrument's
 * field "76" has a valid value. Without the Reuters permission the constructor reports success at
 * once and requests nothing. Otherwise it registers field "76" with the inherited Add, and
 * OnFieldChanged passes the field's string value to RequestArbitrage, which sends at most one
 * async search. The completion handler calls the inherited Clear, collects each quote's
 * RequestedRic into Rics, and reports success or failure through callbacks that go to the UI
 * thread when a helper exists.
 */
using System;
using System.Net;
using System.Collections.Generic;
using MarketManager.Core;
using ReutersDataService = MarketManager.Data.ReutersDataService;
using MarketManager.Data.Fields;
using PermissionableFunction = MarketManager.Data.DataCore.Permissions.PermissionableFunction;

namespace MarketManager.Data.Web
{
    public class ReutersArbitrage : FieldsConsumer
    {
        public delegate void ReutersArbitrageSucceededCallback(ReutersArbitrage reutersArbitrage);
        public delegate void ReutersArbitrageFailedCallback(ReutersArbitrage reutersArbitrage, Exception ex);

        /// <summary>
        /// Shared by all instances and changed only under syncRoot in GetRequestId.
        /// </summary>
        private static long requestId = 0;
        private static object syncRoot = new object();

        private ReutersArbitrageSucceededCallback succeededCallback;
        private ReutersArbitrageFailedCallback failedCallback;
        private DataCore dataCore;
        private ReutersDataService.ReutersService reutersService;

        private string instrument = string.Empty;
        private string[] rics;
        /// <summary>
        /// Set by the first search, so later field changes do not start another one.
        /// </summary>
        private bool isRequested;

        public ReutersArbitrage(DataContext context, DataCore dataCore,
            string instrument, ReutersArbitrageSucceededCallback succeededCallback, ReutersArbitrageFailedCallback failedCallback)
            : base(context, dataCore.FieldServer, true)
        {
            this.dataCore = dataCore;
            this.instrument = instrument;

            // The success callback is required; the failure callback may be null and is then
            // skipped.
            if (succeededCallback == null)
                throw new ArgumentNullException("succeededCallback");
            this.succeededCallback = succeededCallback;

            this.failedCallback = failedCallback;

            // Without the permission, reutersService and rics stay null, so the succeeded callback
            // sees Rics as null. If no UI helper exists, that callback runs inside this
            // constructor.
            if (this.dataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.Reuters))
            {
                string url;
                IWebProxy proxy;
                AppUtils.UrlManager.GetUrlAndProxy("REUTERSWEBSERVICE", out url, out proxy);

                this.reutersService = new ReutersDataService.ReutersService ();

                reutersService.Url = url;
                reutersService.Proxy = proxy;

                // The completion handler is attached before the field is added, and adding the
                // field is the step that can lead to a search.
                reutersService.SearchRequestCompleted += new ReutersDataService.SearchRequestCompletedEventHandler (reutersService_SearchRequestCompleted);

                Add(FieldServer.FieldCache[instrument, "76"]);
            }
            else
                CallExternalSucceededCallback();
        }

        private DataCore DataCore
        {
            get
            {
                return this.dataCore;
            }
        }

        public string[] Rics
        {
            get
            {
                return rics;
            }
        }

        public string RequestInstrument
        {
            get
            {
                return instrument;
            }
        }

        private void CallExternalSucceededCallback()
        {
            if (UiThreadHelper.HasInstance)
                UiThreadHelper.Instance.BeginInvoke(succeededCallback, new object[] { this });
            else
                succeededCallback(this);
        }

        private void CallExternalFailedCallback(Exception ex)
        {
            // With a null failure callback the exception is dropped without notice.
            if (failedCallback != null)
            {
                if (UiThreadHelper.HasInstance)
                    UiThreadHelper.Instance.BeginInvoke(failedCallback, new object[] { this, ex });
                else
                    failedCallback(this, ex);
            }
        }

        private static long GetRequestId()
        {
            lock (syncRoot)
            {
                // Wraps to 0 instead of overflowing: after long.MaxValue the next id is 0. The
                // first id handed out is 1.
                if (requestId == long.MaxValue)
                    requestId = 0;
                else
                    requestId++;
                return requestId;
            }
        }

        private void RequestArbitrage(string symbol)
        {
            // A null symbol is ignored and leaves isRequested false, so a later valid value can
            // still start the search.
            if (!isRequested && symbol != null)
            {
                isRequested = true;

                // The ReutersInternational permission is checked again on each search, not cached
                // from the constructor.
                bool parallelRic = this.dataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.ReutersInternational);

                reutersService.SearchRequestAsync(dataCore.LoginStatus.User, symbol, parallelRic, 1000, GetRequestId());
            }
        }

        protected override void OnFieldChanged(Field field)
        {
            // Only valid values are forwarded, read as a string.
            if (field.HasValidValue)
                RequestArbitrage((string)field.StringValue);
        }

        void reutersService_SearchRequestCompleted(object sender, ReutersDataService.SearchRequestCompletedEventArgs e)
        {
            // Clear runs before the result is examined, on error and on success alike.
            Clear();

            Exception exception = null;

            if (e.Error != null)
                exception = e.Error;
            else
            {
                try
                {
                    List<string> rics = new List<string>();
                    // A null Result or Quotes throws here and is reported through the failure
                    // callback like a service error; rics is replaced only when the whole loop
                    // succeeds.
                    foreach (var quote in e.Result.Quotes)
                    {
                        rics.Add(quote.RequestedRic);
                    }
                    this.rics = rics.ToArray();
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }

            if (exception == null)
                CallExternalSucceededCallback();
            else
                CallExternalFailedCallback(exception);
        }
    }
}
