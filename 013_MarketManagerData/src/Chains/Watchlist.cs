/*
 * A chain whose elements are instrument codes, fed by two fields of its symbol: field 49 sets Name
 * and field 109002 sets Elements. Values arrive through the FieldsConsumer that ChainBase sets up.
 * Changes to name, entries and position go out as asynchronous WatchlistUtils requests whose
 * callbacks only report failure, so local values change only when new field data arrives. Static
 * Create overloads make a new watchlist on the server and return either a Watchlist built from the
 * result or only its symbol. Each instance subscribes to the static WatchlistChanged event to mark
 * itself deleted, and Dispose unsubscribes it.
 */
using MarketManager.Data.Fields;
using MarketManager.Data.Web;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data.Chains
{
    public class Watchlist : ChainBase<string>
    {
        #region Events

        public event EventHandler<ChangedEventArgs<int>> PositionChanged;
        protected void OnPositionChanged(int newValue)
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, new ChangedEventArgs<int>(newValue));
            }
        }

        public event EventHandler PositionChangeError;
        protected void OnPositionChangeError()
        {
            if (PositionChangeError != null)
            {
                PositionChangeError(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Fields

        private WebRequestServer webrequestServer;
        private int position;

        #endregion

        #region Public Properties

        /// <summary>
        /// Builds a new list on every read. These two IDs are the only ones ProcessField accepts.
        /// </summary>
        protected override List<String> FieldsIdsToRequest { get { return new List<String> { "49", "109002" }; } }

        /// <summary>
        /// Always true, which lets the base constructor's CanRead check pass. The setter stores
        /// into the base field, but this getter never reads it.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
            protected set
            {
                base.CanRead = value;
            }
        }

        public override bool CanChange
        {
            get
            {
                return true;
            }
            protected set
            {
                base.CanChange = value;
            }
        }

        public int Position
        {
            get
            {
                return this.position;
            }
            protected set
            {
                // Like Name, this raises PositionChanged only on a real change and only after
                // initialization.
                if (this.position != value)
                {
                    this.position = value;
                    if (this.IsInitialized)
                    {
                        this.OnPositionChanged(this.position);
                    }
                }
            }
        }

        #endregion

        #region Constructors


        /// <summary>
        /// Used by Create. The public constructor runs first; then the name and entries from the
        /// server result are set while IsInitialized is still false, so no change events fire.
        /// Setting IsInitialized then raises RecapReceived, and a later recap cannot raise it
        /// again.
        /// </summary>
        private Watchlist(DataContext dataContext, WatchlistProxy watchlist) : this(dataContext, watchlist.Symbol)
        {
            this.Name = watchlist.Name;
            this.Elements = new ReadOnlyCollection<string>(watchlist.GalsatoCodes);
            this.IsInitialized = true;
        }

        public Watchlist(DataContext dataContext, string symbol) : base(dataContext, symbol)
        {
            this.webrequestServer = dataContext.DataCore.WebRequestServer;
            // The static event keeps a reference to this instance until Dispose removes the
            // handler.
            WatchlistUtils.WatchlistChanged += WatchlistUtils_WatchlistChanged;
        }

        #endregion

        #region Static Methods

        public static void Delete(Watchlist watchlist)
        {
            // Uses a response handler that ignores the outcome.
            Watchlist.Delete(watchlist, deleteResponse);
        }

        public static void Delete(Watchlist watchlist, WatchlistUtils.WatchlistDeletedDelegate responseDelegate)
        {
            // Only the disposed state is checked. The instance becomes IsDeleted later, through
            // WatchlistUtils_WatchlistChanged, not here.
            if (watchlist.IsDisposed)
            {
                throw new ObjectDisposedException("Watchlist");
            }

            WatchlistUtils.BeginDeleteWatchlist(watchlist.webrequestServer, watchlist.Symbol, responseDelegate);
        }

        private static void deleteResponse(bool succeeded, string symbol)
        {
        }

        public static Watchlist Create(DataContext datacontext, IEnumerable<string> symbols, string watchlistName)
        {
            // The symbols are copied into a new list for the request. If the returned proxy has no
            // value, no watchlist is built and null is returned.
            WatchlistProxy? watchlistProxy = WatchlistUtils.CreateWatchlist(datacontext.DataCore.WebRequestServer, false, datacontext.DataCore.LoginStatus.User, new List<string>(symbols), watchlistName);
            if (watchlistProxy.HasValue)
            {
                return new Watchlist(datacontext, watchlistProxy.Value);
            }

            return null;
        }

        /// <summary>
        /// Same request as the DataContext overload, but it returns only the new symbol and creates
        /// no instance or field requests.
        /// </summary>
        public static string Create(DataCore dataCore, IEnumerable<string> symbols, string watchlistName)
        {
            WatchlistProxy? watchlistProxy = WatchlistUtils.CreateWatchlist(dataCore.WebRequestServer, false, dataCore.LoginStatus.User, new List<string>(symbols), watchlistName);
            if (watchlistProxy.HasValue)
            {
                return watchlistProxy.Value.Symbol;
            }

            return null;
        }

        public static Watchlist Create(DataContext datacontext, IEnumerable<string> symbols, string watchlistName, int position)
        {
            // Positions below 1 fall back to the overload without a position; for example,
            // position 0 creates the watchlist exactly as if no position were given.
            if (position < 1)
            {
                return Watchlist.Create(datacontext, symbols, watchlistName);
            }
            WatchlistProxy? watchlistProxy =
                WatchlistUtils.CreateWatchlistWithPosition(datacontext.DataCore.WebRequestServer,
                    false,
                    datacontext.DataCore.LoginStatus.User,
                    new List<string>(symbols),
                    watchlistName, position);

            if (watchlistProxy.HasValue)
            {
                return new Watchlist(datacontext, watchlistProxy.Value);
            }

            return null;
        }

        public static string Create(DataCore dataCore, IEnumerable<string> symbols, string watchlistName, int position)
        {
            if (position < 1)
            {
                return Watchlist.Create(dataCore, symbols, watchlistName);
            }
            WatchlistProxy? watchlistProxy =
                WatchlistUtils.CreateWatchlistWithPosition(dataCore.WebRequestServer,
                    false,
                    dataCore.LoginStatus.User,
                    new List<string>(symbols),
                    watchlistName,
                    position);
            if (watchlistProxy.HasValue)
            {
                return watchlistProxy.Value.Symbol;
            }

            return null;
        }

        #endregion

        #region Private Methods

        protected override void fieldChangedCallback(Field sender)
        {
            this.ProcessField(sender);
        }

        /// <summary>
        /// Loads the current field values before the base sets IsInitialized, so the first name and
        /// elements are stored without change events and are in place when RecapReceived fires.
        /// </summary>
        protected override void recapReceivedCallback()
        {
            foreach (Field field in this.fieldsConsumer.GetFields(this.Symbol))
            {
                this.ProcessField(field);
            }
            base.recapReceivedCallback();
        }

        protected override bool IsValidSymbol(string value)
        {
            return WatchlistUtils.IsWatchlistInstrument(value);
        }

        #endregion

        #region Public Methods

        public override void SetName(string value)
        {
            base.SetName(value);
            // Name is not changed here; it changes only when field 49 next arrives. The response
            // only reports failure, through NameChangeError.
            WatchlistUtils.BeginUpdateWatchlistName(this.webrequestServer, this.Symbol, value, this.UpdateNameResponse);
        }

        public override void SetElements(IEnumerable<string> value)
        {
            base.SetElements(value);
            // The entries are copied into a new list for the request. A null value throws
            // ArgumentNullException from the List constructor, since the base checks do not test
            // for null.
            WatchlistUtils.BeginUpdateWatchlistEntries(this.webrequestServer, this.Symbol, new List<String>(value), this.UpdateElementsResponse);
        }

        public void SetPosition(int position)
        {
            // No disposed, permission or deletion checks run before this request, and Position is
            // not updated here.
            WatchlistUtils.BeginUpdateWatchlistPosition(webrequestServer, webrequestServer.DataCore.LoginStatus.User, (WatchlistSymbol)this.Symbol, position, this.UpdatePositionResponse);
        }

        #endregion

        #region Request Responses

        private void WatchlistUtils_WatchlistChanged(object sender, WatchlistUtils.WatchlistChange e)
        {
            // Only a delete of this same symbol matters; other changes and other symbols are
            // ignored.
            if (e.Change == WatchlistUtils.Change.Delete && e.Symbol == this.Symbol)
            {
                // Field requests are cleared and IsDeleted is set before Deleted is raised.
                // Handlers therefore see the deleted state, and later SetName or SetElements calls
                // throw AccessingDeletedInstanceException.
                this.fieldsConsumer.Clear();
                this.IsDeleted = true;
                this.OnDeleted();
            }
        }

        private void UpdateNameResponse(bool succeeded, string symbol)
        {
            if (!succeeded)
            {
                this.OnNameChangeError();
            }
        }

        private void UpdateElementsResponse(bool succeeded, string symbol)
        {
            if (!succeeded)
            {
                this.OnElementsChangeError();
            }
        }

        private void UpdatePositionResponse(bool succeeded, string symbol)
        {
            if (!succeeded)
            {
                this.OnPositionChangeError();
            }
        }

        private bool ProcessField(Field field)
        {
            // A field without a valid value changes nothing and returns false.
            if (field.HasValidValue)
            {
                switch (field.MetaData.Id)
                {
                    case "49":
                        this.Name = field.StringValue;
                        break;
                    case "109002":
                        // Each update wraps a new collection, so the Elements setter treats it as
                        // a change even if the codes are the same.
                        this.Elements = new ReadOnlyCollection<string>(field.StringListValue);
                        break;
                    default:
                        // Any ID other than the two requested throws.
                        throw new ArgumentException(@"Unknown FieldId");
                }

                return true;
            }



            return false;
        }

        #endregion

        #region IDisposable

        public override void Dispose()
        {
            // The base runs first; on a second Dispose it throws before the handler is removed
            // again.
            base.Dispose();
            WatchlistUtils.WatchlistChanged -= WatchlistUtils_WatchlistChanged;
        }

        #endregion
    }
}
