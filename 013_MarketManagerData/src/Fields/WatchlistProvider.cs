/*
 * Supplies field data for watchlist instruments. Each requested symbol that maps to a watchlist id
 * triggers an asynchronous middleware request for that watchlist's details, and the reply is
 * written to the field cache as a recap. Symbols with a successful reply are remembered, which
 * drives HasCurrentData and the re-request of all of them when the data connection reports
 * Connecting. While request processing is suspended, new requests are queued and sent when
 * processing resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Web.Middleware;
using MarketManager.Data.Web.Middleware.Bankordner;

namespace MarketManager.Data.Fields
{
    internal class WatchlistProvider : FieldProviderByInstrument
    {
        /// <summary>
        /// Holds requests received while processing is suspended; OnRequestProcessingResumed drains
        /// it.
        /// </summary>
        private List<InstrumentRequest> unprocessedRequests = new List<InstrumentRequest>();
        /// <summary>
        /// Holds the symbols whose last details reply succeeded; the check before adding keeps each
        /// symbol in the list once.
        /// </summary>
        private List<string> knownInstruments = new List<string>();

        public const string ProviderId = "watchlistProvider";
        public override string Id
        {
            get
            {
                return ProviderId;
            }
        }

        private DataCore dataCore;

        /// <summary>
        /// Registers this instance in WatchlistUtils and subscribes to connection changes, which
        /// Dispose later removes. It also opts into suspended request processing, which
        /// OnInstrumentAdded and OnRequestProcessingResumed handle.
        /// </summary>
        public WatchlistProvider(DataCore dataCore, FieldServer fieldServer) : base(fieldServer)
        {
            this.dataCore = dataCore;
            this.suspendedRequestProcessingSupported = true;
            WatchlistUtils.WatchlistProvider = this;
            dataCore.DataContext.ConnectionStatusChanged += DataContext_ConnectionStatusChanged;
        }

        private void DataContext_ConnectionStatusChanged(object sender, DataContext.ConnectionStatusChangedEventArgs e)
        {
            // When the connection starts again, every known symbol is requested anew so its cached
            // values are fetched again.
            if (e.Status == DataContext.ConnectionStatus.Connecting)
            {
                var requests = knownInstruments.Select(p => new InstrumentRequest(p, true)).ToList();
                ProcessRequests(requests);
            }
        }

        protected internal override bool IsMsApiDependent(string instrument, string fieldId)
        {
            return false;
        }

        protected override bool HasCurrentData(string instrument)
        {
            return this.knownInstruments.Contains(instrument);
        }

        private void ProcessRequest(InstrumentRequest request)
        {
            ProcessRequests(new List<InstrumentRequest>() { request });
        }

        /// <summary>
        /// Sends one details request per distinct symbol, so duplicates in the batch cost one call.
        /// The id passed as request state is only the position in that distinct sequence. A symbol
        /// that WatchlistUtils cannot map to a watchlist id gets no request, and its pending recap
        /// is removed at once because no reply will arrive.
        /// </summary>
        private void ProcessRequests(List<InstrumentRequest> requests)
        {
            int id = 0;
            foreach (string symbol in requests.Select(p => p.Instrument).Distinct())
            {
                GetWatchlistDetailsFunction function = new GetWatchlistDetailsFunction();
                if (WatchlistUtils.TryGetWatchListId(symbol, out int watchlistId))
                {
                    function.WatchlistId = watchlistId;
                    MiddlewareRequest<int, GetWatchlistDetailsFunction> middlewareRequest = new MiddlewareRequest<int, GetWatchlistDetailsFunction>(GetWatchlistDetailsSucceeded, GetWatchlistDetailsFailed, id);

                    middlewareRequest.Function = function;

                    dataCore.WebRequestServer.BeginRequest(middlewareRequest);
                }
                else
                {
                    RemovePendingRecap(symbol);
                }
                ++id;
            }
        }

        /// <summary>
        /// Maps the reply's watchlist id back to its symbol. Only a reply holding exactly one
        /// watchlist changes the cache. With CommandSucceeded, the fields are written and the
        /// symbol becomes known. Otherwise, a symbol that was known has its fields cleared and a
        /// delete notification sent. Every path ends by removing the pending recap, including
        /// replies with zero or several watchlists.
        /// </summary>
        private void GetWatchlistDetailsSucceeded(MiddlewareRequestBase<int, GetWatchlistDetailsFunction> middlewareRequest)
        {
            string symbol = WatchlistUtils.GetWatchlistSymbol(middlewareRequest.Function.WatchlistId);

            if (middlewareRequest.Function.WatchLists.Count == 1)
            {
                var value = middlewareRequest.Function.WatchLists.First();
                if (middlewareRequest.Function.CommandSucceeded)
                {
                    AddChangesToCache((WatchlistSymbol)symbol, value);
                    if (!this.knownInstruments.Contains(symbol))
                    {
                        this.knownInstruments.Add(symbol);
                    }
                }
                else
                {
                    if (this.knownInstruments.Contains(symbol))
                    {
                        AddClearToCache((WatchlistSymbol)symbol);
                        WatchlistUtils.NotifyDelete(symbol);
                    }

                }
            }

            RemovePendingRecap(symbol);
        }

        /// <summary>
        /// A failed request reports the symbol as unavailable with RequestError, but leaves the
        /// known list and the cache as they were.
        /// </summary>
        private void GetWatchlistDetailsFailed(MiddlewareRequestBase<int, GetWatchlistDetailsFunction> middlewareRequest, Exception ex)
        {
            string symbol = WatchlistUtils.GetWatchlistSymbol(middlewareRequest.Function.WatchlistId);
            this.FieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(symbol, null, UnavailabilityReason.RequestError));
            RemovePendingRecap(symbol);
        }

        /// <summary>
        /// Field 18 gets the symbol itself, fields 49 and 58 both get the watchlist name, and field
        /// 109002 gets GalsatoCodes; all four go in one recap batch.
        /// </summary>
        private void AddChangesToCache(WatchlistSymbol symbol, Galsato.Middleware.DataModel.Navigator.WatchList watchlist)
        {
            List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "18", symbol, Field.DataQuality.Realtime, Field.DataMode.Push));

            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "49", watchlist.Name, Field.DataQuality.Realtime, Field.DataMode.Push));
            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "58", watchlist.Name, Field.DataQuality.Realtime, Field.DataMode.Push));
            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "109002", watchlist.GalsatoCodes, Field.DataQuality.Realtime, Field.DataMode.Push));

            this.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Recap);
        }

        /// <summary>
        /// Writes the same four fields as AddChangesToCache, keeping the symbol and setting the
        /// other three to null, as a recap.
        /// </summary>
        private void AddClearToCache(WatchlistSymbol symbol)
        {
            List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "18", symbol, Field.DataQuality.Realtime, Field.DataMode.Push));

            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "49", null, Field.DataQuality.Realtime, Field.DataMode.Push));
            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "58", null, Field.DataQuality.Realtime, Field.DataMode.Push));
            changes.Add(new FieldCache.FieldCacheChange((string)symbol, "109002", null, Field.DataQuality.Realtime, Field.DataMode.Push));

            this.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Recap);
        }

        /// <summary>
        /// While processing is suspended, the request is queued and later sent in the batch built
        /// by OnRequestProcessingResumed; otherwise it is sent at once.
        /// </summary>
        protected override void OnInstrumentAdded(InstrumentRequest request)
        {
            if (this.RequestProcessingSuspended)
            {
                this.unprocessedRequests.Add(request);
            }
            else
            {
                this.ProcessRequest(request);
            }
        }

        /// <summary>
        /// Forgets the symbol so reconnects no longer re-request it, and drops pending recaps and
        /// cached values for fields 49 and 109002.
        /// </summary>
        protected override void OnInstrumentRemoved(InstrumentRequest request)
        {
            this.knownInstruments.Remove(request.Instrument);
            RemovePendingRecap(request.Instrument, "49");
            RemovePendingRecap(request.Instrument, "109002");

            RemoveFromCache(request.Instrument, "49", "109002");
        }

        /// <summary>
        /// Copies and clears the queue under the lock before sending, so requests queued later go
        /// into the emptied list. An empty queue sends nothing.
        /// </summary>
        protected override void OnRequestProcessingResumed()
        {
            lock (cb)
            {
                var requests = new List<InstrumentRequest>(this.unprocessedRequests);
                this.unprocessedRequests.Clear();
                if (requests.Any())
                {
                    ProcessRequests(requests);
                }
            }
        }

        /// <summary>
        /// Pushes a single name change for field 49 as an Update rather than a recap.
        /// </summary>
        internal void AddNameChange(string watchlistSymbol, string value)
        {
            FieldCache.FieldCacheChange change = new FieldCache.FieldCacheChange(watchlistSymbol, "49", value, Field.DataQuality.Realtime, Field.DataMode.Push);
            AddChange(change);
        }

        internal void AddElementsChange(string watchlistSymbol, List<string> value)
        {
            FieldCache.FieldCacheChange change = new FieldCache.FieldCacheChange(watchlistSymbol, "109002", value, Field.DataQuality.Realtime, Field.DataMode.Push);
            AddChange(change);
        }

        private void AddChange(FieldCache.FieldCacheChange change)
        {
            this.FieldCache.Add(change, FieldCache.FieldCacheChangeType.Update);
        }

        public override void Dispose()
        {
            base.Dispose();
            if (this.dataCore != null && this.dataCore.DataContext != null)
            {
                this.dataCore.DataContext.ConnectionStatusChanged -= DataContext_ConnectionStatusChanged;
            }
        }
    }
}
