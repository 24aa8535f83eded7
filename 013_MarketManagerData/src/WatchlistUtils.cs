using MarketManager.Data.Fields;
using MarketManager.Data.Web;
using MarketManager.Data.Web.Middleware;
using MarketManager.Data.Web.Middleware.Bankordner;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data
{
    /// <summary>
    /// Provides utilities for working with watchlists.
    /// </summary>
    public static class WatchlistUtils
    {

        #region WatchlistChange event args

        // Defines the data sent when a watchlist is created, changed, or deleted.
        public class WatchlistChange : EventArgs
        {
            // The symbol of the watchlist that changed.
            public string Symbol
            {
                // Only set in the constructor, so every listener sees the same value.
                get;
                private set;
            }

            // The change that was made.
            public WatchlistUtils.Change Change
            {
                // Only set in the constructor, so every listener sees the same change kind.
                get;
                private set;
            }

            /// <summary>
            /// Both values are fixed at construction, and the private setters keep handlers from
            /// changing them.
            /// </summary>
            public WatchlistChange(string symbol, Change change)
            {
                Symbol = symbol;
                Change = change;
            }
        }

        #endregion

        #region WatchlistChanged event

        /// <summary>
        /// Occurs when a user creates, edits, or deletes a watchlist.
        /// </summary>
        public static event EventHandler<WatchlistChange> WatchlistChanged;

        /// <summary>
        /// Notifies listeners that a watchlist changed.
        /// </summary>
        private static void OnWatchlistChanged(string symbol, Change change)
        {
            // With no subscribers nothing is raised and no WatchlistChange object is allocated.
            if (WatchlistChanged != null)
            {
                // The sender is always null because the class is static, so handlers must take
                // everything they need from the WatchlistChange arguments.
                WatchlistChanged(null, new WatchlistChange(symbol, change));
            }
        }
        #endregion

        #region WatchlistProvider property

        /// <summary>
        /// Keeps track of watchlist changes in this process.
        /// </summary>
        internal static WatchlistProvider WatchlistProvider
        {
            // Only this class can read the provider, and the rename and entry-update success paths
            // dereference it, so it has to be assigned before either of those can succeed.
            private get;
            set;
        }
        #endregion

        #region Private fields

        #region WatchListExpression

        /// <summary>
        /// Used internally to decide whether a symbol is a watchlist symbol.
        /// </summary>
        private static Regex WatchListExpression = new Regex("^.+\\.WL\\.MMF");

        #endregion

        #region WatchListSuffix

        /// <summary>
        /// Appended to the watchlist's ID to make its symbol.
        /// </summary>
        public const string WatchListSuffix = ".WL.MMF";

        #endregion

        #region WatchListExpressionPattern

        /// <summary>
        /// Represents the pattern of a watchlist symbol.
        /// </summary>
        private const string WatchListExpressionPattern = "^.+\\.WL\\.MMF";
        #endregion

        #endregion

        // Internal use only: extracts the ID from a watchlist symbol.
        internal static int GetWatchListId(string symbol)
        {
            // Parse out the substring of symbol up to '.WL.MMF'.
            // Invariant -- all symbols of correct form, i.e. '123.WL.MMF', so index will not be negative.
            int index = symbol.IndexOf(WatchListSuffix);

            // Convert to integer.
            return int.Parse(symbol.Substring(0, index));
        }

        /// <summary>
        /// Internal use only: tries to extract the ID from a watchlist symbol.
        /// </summary>
        internal static bool TryGetWatchListId(string symbol, out int id)
        {
            // Parse out the substring of symbol up to '.WL.MMF'.
            // Invariant -- all symbols of correct form, i.e. '123.WL.MMF', so index will not be negative.
            int index = symbol.IndexOf(WatchListSuffix);

            // Convert to integer.
            return int.TryParse(symbol.Substring(0, index), out id);
        }

        // Internal use only: gets the symbol of a specific watchlist.
        internal static string GetWatchlistSymbol(int watchlistId)
        {
            // Inverse of GetWatchListId, for example 42 becomes "42.WL.MMF".
            return watchlistId + WatchListSuffix;
        }

        // Checks whether the symbol has the right form for a watchlist symbol.
        public static bool IsWatchlistInstrument(string symbol)
        {
            // The pattern is anchored only at the start, so any symbol with at least one character
            // before ".WL.MMF" matches, and text after the suffix is also accepted.
            return WatchListExpression.IsMatch(symbol);
        }

        #region GetWatchlist...

        /// <summary>
        /// Retrieves the watchlist that has the given symbol.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static WatchlistProxy? GetWatchlist(WebRequestServer webRequestServer, string symbol)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            // Create a function for this request.
            GetWatchlistDetailsFunction function = new GetWatchlistDetailsFunction();
            // The check above does not require a numeric prefix, so a symbol like "abc.WL.MMF"
            // gets past it and int.Parse throws FormatException here.
            function.WatchlistId = GetWatchListId(symbol);

            // Make the function call.
            if (webRequestServer.Request(function))
            {
                // The service answers with a list even for a single id; only the first entry is
                // used, and First throws InvalidOperationException if the list is empty.
                return new WatchlistProxy(function.WatchLists.First());

            }
            else
            {
                // The request failed.
                return null;
            }
        }

        /// <summary>
        /// Begins an asynchronous retrieval of the watchlist that has the given symbol.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static void BeginGetWatchlist(WebRequestServer webRequestServer, string symbol, WatchlistUtils.WatchlistResposeDelegate responseDelegate)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            //create the function
            GetWatchlistDetailsFunction function = new GetWatchlistDetailsFunction();
            function.WatchlistId = GetWatchListId(symbol);

            //create the middle ware request
            MiddlewareRequest<WatchlistUtils.WatchlistResposeDelegate, GetWatchlistDetailsFunction> request =
                new MiddlewareRequest<WatchlistUtils.WatchlistResposeDelegate, GetWatchlistDetailsFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, responseDelegate);
            // The function has to be attached before BeginRequest, because the success and failure
            // handlers read it back from the request.
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        /// <summary>
        /// The handler overloads are told apart only by the generic types of the request, so each
        /// Begin method binds to the pair matching its delegate and function type.
        /// </summary>
        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistResposeDelegate, GetWatchlistDetailsFunction> middlewareRequest)
        {
            // The response delegate is optional; with none, the result is dropped.
            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(true, new WatchlistProxy(middlewareRequest.Function.WatchLists.First()));
        }

        /// <summary>
        /// The exception is not passed on; the caller only learns that the call failed.
        /// </summary>
        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistResposeDelegate, GetWatchlistDetailsFunction> middlewareRequest, Exception ex)
        {
            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(false, null);
        }
        /// <summary>
        /// Retrieves the map of all the user's watchlists.
        /// </summary>
        public static IList<WatchlistProxy> GetWatchlists(WebRequestServer webRequestServer, string userId)
        {
            // Both null and empty user ids are rejected before any request is made.
            if (string.IsNullOrEmpty(userId))
                throw new ArgumentException("userId");

            GetWatchlistsFunction function = new GetWatchlistsFunction();
            function.UserId = userId;

            //make the function call
            if (webRequestServer.Request(function))
            {
                // The result is materialized into a list, so the proxies are built once and not on
                // every enumeration.
                return function.WatchLists.Select(p => new WatchlistProxy(p)).ToList();

            }
            else
            {
                // Null rather than an empty list signals that the request failed, so callers can
                // tell failure from a user with no watchlists.
                return null;
            }
        }

        /// <summary>
        /// Begins an asynchronous retrieval of all the user's watchlists.
        /// </summary>
        public static void BeginGetWatchlists(WebRequestServer webRequestServer, string userId, WatchlistUtils.WatchlistsResposeDelegate responseDelegate)
        {
            //create the function
            GetWatchlistsFunction function = new GetWatchlistsFunction();
            // The user id is passed through as given, with no null or empty check here.
            function.UserId = userId;

            //create the middle ware request
            MiddlewareRequest<WatchlistUtils.WatchlistsResposeDelegate, GetWatchlistsFunction> request =
                new MiddlewareRequest<WatchlistUtils.WatchlistsResposeDelegate, GetWatchlistsFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, responseDelegate);
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        /// <summary>
        /// Success builds the same proxy list as the blocking GetWatchlists.
        /// </summary>
        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistsResposeDelegate, GetWatchlistsFunction> middlewareRequest)
        {
            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(true, middlewareRequest.Function.WatchLists.Select(p => new WatchlistProxy(p)).ToList());
        }

        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistsResposeDelegate, GetWatchlistsFunction> middlewareRequest, Exception ex)
        {
            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(false, null);
        }
        #endregion

        #region Create...
        /// <summary>
        /// Creates a watchlist and returns its proxy, or null if the request fails. Only a null
        /// code list is rejected, so an empty list creates an empty watchlist.
        /// </summary>
        public static WatchlistProxy? CreateWatchlist(WebRequestServer webRequestServer, bool isStandardWatchlist, string galsatoId, List<string> galsatoCodeList, string watchlistName)
        {
            if (string.IsNullOrEmpty(galsatoId))
                throw new ArgumentException("galsatoId");

            if (galsatoCodeList == null)
                throw new ArgumentNullException("galsatoCodeList");

            if (string.IsNullOrEmpty(watchlistName))
                throw new ArgumentException("watchlistName");

            CreateWatchlistFunction function = new CreateWatchlistFunction();
            function.IsStandardWatchList = isStandardWatchlist;
            function.GalsatoId = galsatoId;
            function.GalsatoCodeList = galsatoCodeList;
            function.WatchListName = watchlistName;

            //make the function call
            if (webRequestServer.Request(function))
            {
                // The symbol for the event comes from the server's answer, because the new id is
                // not known until the watchlist exists.
                WatchlistProxy resultWatchlist = new WatchlistProxy(function.WatchLists.First());

                //send the event
                OnWatchlistChanged(resultWatchlist.Symbol, Change.Create);

                // Listeners have already been notified by the time the caller gets the proxy.
                return resultWatchlist;

            }
            else
            {
                //failed to create the watchlist
                return null;
            }
        }

        public static void BeginCreateWatchlist(WebRequestServer webRequestServer, bool isStandardWatchlist, string galsatoId, List<string> galsatoCodeList, string watchlistName,
            WatchlistUtils.WatchlistResposeDelegate responseDelegate)
        {
            if (string.IsNullOrEmpty(galsatoId))
                throw new ArgumentException("galsatoId");

            if (galsatoCodeList == null)
                throw new ArgumentNullException("galsatoCodeList");

            if (string.IsNullOrEmpty(watchlistName))
                throw new ArgumentException("watchlistName");

            //create the function
            CreateWatchlistFunction function = new CreateWatchlistFunction();
            function.IsStandardWatchList = isStandardWatchlist;
            function.GalsatoId = galsatoId;
            function.GalsatoCodeList = galsatoCodeList;
            function.WatchListName = watchlistName;

            //create the middle ware request
            MiddlewareRequest<WatchlistUtils.WatchlistResposeDelegate, CreateWatchlistFunction> request =
                new MiddlewareRequest<WatchlistUtils.WatchlistResposeDelegate, CreateWatchlistFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, responseDelegate);
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistResposeDelegate, CreateWatchlistFunction> middlewareRequest)
        {
            //calculate the resulting watchlist
            WatchlistProxy resultWatchlist = new WatchlistProxy(middlewareRequest.Function.WatchLists.First());

            // The caller's callback runs before the event is raised, so it sees the result before
            // other listeners do.
            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(true, resultWatchlist);

            //send the event
            OnWatchlistChanged(resultWatchlist.Symbol, Change.Create);
        }

        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistResposeDelegate, CreateWatchlistFunction> middlewareRequest, Exception ex)
        {
            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(false, null);
        }
        #endregion

        #region CreateWatchlistWithPosition...
        /// <summary>
        /// Creates a new watchlist, with standard watchlist status, name, symbols, and position in the watchlist list
        /// </summary>
        public static WatchlistProxy? CreateWatchlistWithPosition(WebRequestServer webRequestServer, bool isStandardWatchlist, string galsatoId, List<string> galsatoCodeList, string watchlistName, int watchlistPosition)
        {
            if (string.IsNullOrEmpty(galsatoId))
                throw new ArgumentException("galsatoId");

            if (galsatoCodeList == null)
                throw new ArgumentNullException("galsatoCodeList");

            if (string.IsNullOrEmpty(watchlistName))
                throw new ArgumentException("watchlistName");

            // Zero is a valid position; only negative values are refused.
            if (watchlistPosition < 0)
                throw new ArgumentOutOfRangeException("watchlistPosition");

            // This is the same flow as CreateWatchlist, with the position added to the request.
            CreateWatchlistWithPositionFunction function = new CreateWatchlistWithPositionFunction();
            function.IsStandardWatchList = isStandardWatchlist;
            function.GalsatoId = galsatoId;
            function.GalsatoCodeList = galsatoCodeList;
            function.WatchListName = watchlistName;
            function.WatchListPosition = watchlistPosition;

            //make the function call
            if (webRequestServer.Request(function))
            {
                WatchlistProxy resultWatchlist = new WatchlistProxy(function.WatchLists.First());

                //send the event
                OnWatchlistChanged(resultWatchlist.Symbol, Change.Create);

                return resultWatchlist;

            }
            else
            {
                // The request failed.
                return null;
            }
        }
        /// <summary>
        /// Begins an asynchronous creation of a watchlist with a position in the watchlist list.
        /// </summary>
        public static void BeginCreateWatchlistWithPosition(WebRequestServer webRequestServer, bool isStandardWatchlist, string galsatoId, List<string> galsatoCodeList, string watchlistName, int watchlistPosition,
            WatchlistUtils.WatchlistResposeDelegate responseDelegate)
        {
            if (string.IsNullOrEmpty(galsatoId))
                throw new ArgumentException("galsatoId");

            if (galsatoCodeList == null)
                throw new ArgumentNullException("galsatoCodeList");

            if (string.IsNullOrEmpty(watchlistName))
                throw new ArgumentException("watchlistName");

            if (watchlistPosition < 0)
                throw new ArgumentOutOfRangeException("watchlistPosition");

            CreateWatchlistWithPositionFunction function = new CreateWatchlistWithPositionFunction();
            function.IsStandardWatchList = isStandardWatchlist;
            function.GalsatoId = galsatoId;
            function.GalsatoCodeList = galsatoCodeList;
            function.WatchListName = watchlistName;
            function.WatchListPosition = watchlistPosition;

            //create the middle ware request
            MiddlewareRequest<WatchlistUtils.WatchlistResposeDelegate, CreateWatchlistWithPositionFunction> request =
                new MiddlewareRequest<WatchlistUtils.WatchlistResposeDelegate, CreateWatchlistWithPositionFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, responseDelegate);
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        /// <summary>
        /// Callback first and then the Create event, in the same order as the plain create handler.
        /// </summary>
        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistResposeDelegate, CreateWatchlistWithPositionFunction> middlewareRequest)
        {
            WatchlistProxy resultWatchlist = new WatchlistProxy(middlewareRequest.Function.WatchLists.First());

            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(true, resultWatchlist);

            //send the event
            OnWatchlistChanged(resultWatchlist.Symbol, Change.Create);
        }

        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistResposeDelegate, CreateWatchlistWithPositionFunction> middlewareRequest, Exception ex)
        {
            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(false, null);
        }
        #endregion

        #region UpdateWatchlistName...
        /// <summary>
        /// Updates watchlist's name.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static WatchlistProxy? UpdateWatchlistName(WebRequestServer webRequestServer, string symbol, string newName)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            if (string.IsNullOrEmpty(newName))
                throw new ArgumentException("newName");

            // Create a function for this request.
            UpdateWatchlistNameFunction function = new UpdateWatchlistNameFunction();
            function.WatchListId = GetWatchListId(symbol);
            function.NewWatchListName = newName;

            // Make the function call.
            if (webRequestServer.Request(function))
            {
                // The provider is given the name from the server's answer rather than newName, so
                // it holds whatever the service stored.
                WatchlistProxy resultWatchlist = new WatchlistProxy(function.WatchLists.First());

                //tell the server there was a change
                WatchlistProvider.AddNameChange(resultWatchlist.Symbol, resultWatchlist.Name);

                // Send an event.
                OnWatchlistChanged(resultWatchlist.Symbol, Change.EditName);

                // The provider update and the EditName event both happen before the proxy is
                // returned.
                return resultWatchlist;

            }
            else
            {
                //failed to update the watchlist
                return null;
            }
        }

        /// <summary>
        /// Begins an asynchronous update of the watchlist's name.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static void BeginUpdateWatchlistName(WebRequestServer webRequestServer, string symbol, string newName, WatchlistUtils.WatchlistUpdatedDelegate responseDelegate)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            if (string.IsNullOrEmpty(newName))
                throw new ArgumentException("newName");

            // Create a function for this request.
            UpdateWatchlistNameFunction function = new UpdateWatchlistNameFunction();
            function.WatchListId = GetWatchListId(symbol);
            function.NewWatchListName = newName;

            //create the middle ware request
            MiddlewareRequest<WatchlistUtils.WatchlistUpdatedDelegate, UpdateWatchlistNameFunction> request =
                new MiddlewareRequest<WatchlistUtils.WatchlistUpdatedDelegate, UpdateWatchlistNameFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, responseDelegate);
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistUpdatedDelegate, UpdateWatchlistNameFunction> middlewareRequest)
        {
            // The provider is updated before the callback and the event, so both see the new name
            // in the provider.
            WatchlistProxy resultWatchlist = new WatchlistProxy(middlewareRequest.Function.WatchLists.First());

            //tell the server there was a change
            WatchlistProvider.AddNameChange(resultWatchlist.Symbol, resultWatchlist.Name);

            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(true, resultWatchlist.Symbol);

            //send the event
            OnWatchlistChanged(resultWatchlist.Symbol, Change.EditName);
        }

        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistUpdatedDelegate, UpdateWatchlistNameFunction> middlewareRequest, Exception ex)
        {
            // The failure path has no response to read, so the symbol is rebuilt from the id the
            // request was sent with.
            string symbol = GetWatchlistSymbol(middlewareRequest.Function.WatchListId);

            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(false, symbol);
        }
        #endregion

        #region UpdateWatchlistEntries...
        /// <summary>
        /// Updates the entries of this watchlist.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static WatchlistProxy? UpdateWatchlistEntries(WebRequestServer webRequestServer, string symbol, List<string> newGalsatoCodes)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            if (newGalsatoCodes == null)
                throw new ArgumentNullException("newGalsatoCodes");

            // Create a function for this request.
            UpdateWatchlistEntriesFunction function = new UpdateWatchlistEntriesFunction();
            function.WatchListId = GetWatchListId(symbol);
            function.NewGalsatoCodes = newGalsatoCodes;

            // Make the function call.
            if (webRequestServer.Request(function))
            {
                // In the blocking path the caller's own list is handed to the provider, so later
                // changes the caller makes to newGalsatoCodes are visible there.
                WatchlistProxy resultWatchlist = new WatchlistProxy(function.WatchLists.First());

                //tell the server there was a change
                WatchlistProvider.AddElementsChange(resultWatchlist.Symbol, newGalsatoCodes);

                // Send an event.
                OnWatchlistChanged(resultWatchlist.Symbol, Change.EditList);

                return resultWatchlist;

            }
            else
            {
                //failed to update the watchlist
                return null;
            }
        }

        /// <summary>
        /// Begins an asynchronous updating watchlist entries.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static void BeginUpdateWatchlistEntries(WebRequestServer webRequestServer, string symbol, List<string> newGalsatoCodes, WatchlistUtils.WatchlistUpdatedDelegate responseDelegate)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            if (newGalsatoCodes == null)
                throw new ArgumentNullException("newGalsatoCodes");

            // Create a function for this request.
            UpdateWatchlistEntriesFunction function = new UpdateWatchlistEntriesFunction();
            function.WatchListId = GetWatchListId(symbol);
            function.NewGalsatoCodes = newGalsatoCodes;

            //create the middle ware request
            MiddlewareRequest<WatchlistUtils.WatchlistUpdatedDelegate, UpdateWatchlistEntriesFunction> request =
                new MiddlewareRequest<WatchlistUtils.WatchlistUpdatedDelegate, UpdateWatchlistEntriesFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, responseDelegate);
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistUpdatedDelegate, UpdateWatchlistEntriesFunction> middlewareRequest)
        {
            // ToList gives the provider its own copy of the codes the request was sent with.
            WatchlistProxy resultWatchlist = new WatchlistProxy(middlewareRequest.Function.WatchLists.First());

            //tell the server there was a change
            WatchlistProvider.AddElementsChange(resultWatchlist.Symbol, middlewareRequest.Function.NewGalsatoCodes.ToList());

            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(true, resultWatchlist.Symbol);

            //send the event
            OnWatchlistChanged(resultWatchlist.Symbol, Change.EditList);
        }

        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistUpdatedDelegate, UpdateWatchlistEntriesFunction> middlewareRequest, Exception ex)
        {
            // As with the rename failure, the symbol is rebuilt from the request id.
            string symbol = GetWatchlistSymbol(middlewareRequest.Function.WatchListId);

            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(false, symbol);
        }
        #endregion

        #region UpdateWatchlistPosition...
        /// <summary>
        /// Updates the position of the given watchlist within the user's watchlists.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static WatchlistProxy? UpdateWatchlistPosition(WebRequestServer webRequestServer, string galsatoId, WatchlistSymbol symbol, int position)
        {
            if (string.IsNullOrEmpty(galsatoId))
                throw new ArgumentException("galsatoId");

            if (!IsWatchlistInstrument((string)symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            if (position < 0)
                throw new ArgumentOutOfRangeException("position");

            // Only this one watchlist is sent with its new position; the positions of the others
            // are not sent by this call.
            Galsato.Middleware.DataModel.Navigator.WatchList watchList = new Galsato.Middleware.DataModel.Navigator.WatchList();
            watchList.Id = GetWatchListId((string)symbol);
            watchList.Position = position;

            UpdateWatchlistPositionsFunction function = new UpdateWatchlistPositionsFunction();
            function.GalsatoId = galsatoId;
            function.WatchListsWithModifiedOrder = new List<Galsato.Middleware.DataModel.Navigator.WatchList>() { watchList };

            // Make the function call.
            if (webRequestServer.Request(function))
            {
                // The result is read from the same modified-order list that was sent, taking its
                // first and only entry.
                WatchlistProxy resultWatchlist = new WatchlistProxy(function.WatchListsWithModifiedOrder.First());

                //send the event
                OnWatchlistChanged(resultWatchlist.Symbol, Change.EditPosition);

                return resultWatchlist;

            }
            else
            {
                //failed to update the watchlist
                return null;
            }
        }

        /// <summary>
        /// Begins an asynchronous updating an the position of the given watchlist within the user's watchlists.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static void BeginUpdateWatchlistPosition(WebRequestServer webRequestServer, string galsatoId, WatchlistSymbol symbol, int position, WatchlistUtils.WatchlistUpdatedDelegate responseDelegate)
        {
            if (string.IsNullOrEmpty(galsatoId))
                throw new ArgumentException("galsatoId");

            if (!IsWatchlistInstrument((string)symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            if (position < 0)
                throw new ArgumentOutOfRangeException("position");

            Galsato.Middleware.DataModel.Navigator.WatchList watchList = new Galsato.Middleware.DataModel.Navigator.WatchList();
            watchList.Id = GetWatchListId((string)symbol);
            watchList.Position = position;

            UpdateWatchlistPositionsFunction function = new UpdateWatchlistPositionsFunction();
            function.GalsatoId = galsatoId;
            function.WatchListsWithModifiedOrder = new List<Galsato.Middleware.DataModel.Navigator.WatchList>() { watchList };

            //create the middle ware request
            MiddlewareRequest<WatchlistUtils.WatchlistUpdatedDelegate, UpdateWatchlistPositionsFunction> request =
                new MiddlewareRequest<WatchlistUtils.WatchlistUpdatedDelegate, UpdateWatchlistPositionsFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, responseDelegate);
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistUpdatedDelegate, UpdateWatchlistPositionsFunction> middlewareRequest)
        {
            WatchlistProxy resultWatchlist = new WatchlistProxy(middlewareRequest.Function.WatchLists.First());

            if (middlewareRequest.UserData != null)
                middlewareRequest.UserData(true, resultWatchlist.Symbol);

            //send the event
            OnWatchlistChanged(resultWatchlist.Symbol, Change.EditPosition);
        }

        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistUpdatedDelegate, UpdateWatchlistPositionsFunction> middlewareRequest, Exception ex)
        {
        }

        #endregion

        #region DeleteWatchlist...
        /// <summary>
        /// Deletes this watchlist.
        /// </summary>
        /// <remarks>
        /// Symbol must be a valid watchlist symbol -- <see cref="IsWatchlistInstrument"/>.
        /// </remarks>
        public static bool DeleteWatchlist(WebRequestServer webRequestServer, string symbol)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            // Create a function for this request.
            DeleteWatchlistFunction function = new DeleteWatchlistFunction();
            // The symbol is not rebuilt, so the event carries exactly the string the caller
            // passed.
            function.WatchListId = GetWatchListId(symbol);

            // Make the function call.
            if (webRequestServer.Request(function))
            {
                // Send an event.
                if (function.CommandSucceeded)
                    OnWatchlistChanged(symbol, Change.Delete);

                // The Delete event is raised only when the service reports CommandSucceeded, and
                // the return value reports the same flag.
                return function.CommandSucceeded;

            }
            else
            {
                // The request failed.
                return false;
            }
        }

        /// <summary>
        /// Begins an asynchronous deleting of this watchlist.
        /// </summary>
        public static void BeginDeleteWatchlist(WebRequestServer webRequestServer, string symbol, WatchlistUtils.WatchlistDeletedDelegate responseDelegate)
        {
            if (!IsWatchlistInstrument(symbol))
                throw new ArgumentException("Not a Watchlist Symbol.");

            // Create a function for this request.
            DeleteWatchlistFunction function = new DeleteWatchlistFunction();
            function.WatchListId = GetWatchListId(symbol);

            //create the middle ware request
            MiddlewareRequest<WatchlistDeleteUserDataStruct, DeleteWatchlistFunction> request =
                new MiddlewareRequest<WatchlistDeleteUserDataStruct, DeleteWatchlistFunction>(
                WatchlistCallSucceeded, WatchlistCallFailed, new WatchlistDeleteUserDataStruct(symbol, responseDelegate));
            // The symbol travels with the delegate because the delete response carries no
            // watchlist to rebuild it from.
            request.Function = function;

            //user the request
            webRequestServer.BeginRequest(request);
        }

        /// <summary>
        /// This pairs the caller's symbol with its callback for the asynchronous delete.
        /// </summary>
        private struct WatchlistDeleteUserDataStruct
        {
            /// <summary>
            /// This is the symbol exactly as the caller passed it, so success and failure callbacks
            /// receive the same string.
            /// </summary>
            public string Symbol;
            public WatchlistUtils.WatchlistDeletedDelegate ResponseDelegate;

            public WatchlistDeleteUserDataStruct(string symbol, WatchlistUtils.WatchlistDeletedDelegate responseDelegate)
            {
                Symbol = symbol;
                ResponseDelegate = responseDelegate;
            }
        }

        private static void WatchlistCallSucceeded(MiddlewareRequestBase<WatchlistDeleteUserDataStruct, DeleteWatchlistFunction> middlewareRequest)
        {
            // UserData is a struct and is never null, so only the delegate inside it is checked.
            if (middlewareRequest.UserData.ResponseDelegate != null)
                middlewareRequest.UserData.ResponseDelegate(true, middlewareRequest.UserData.Symbol);

            //send the event
            if (middlewareRequest.Function.CommandSucceeded)
                OnWatchlistChanged(middlewareRequest.UserData.Symbol, Change.Delete);
        }

        /// <summary>
        /// The failure callback still receives the symbol, so a caller with several deletes in
        /// flight can tell which one failed.
        /// </summary>
        private static void WatchlistCallFailed(MiddlewareRequestBase<WatchlistDeleteUserDataStruct, DeleteWatchlistFunction> middlewareRequest, Exception ex)
        {
            if (middlewareRequest.UserData.ResponseDelegate != null)
                middlewareRequest.UserData.ResponseDelegate(false, middlewareRequest.UserData.Symbol);
        }
        #endregion
        #region NotifyDelete
        /// <summary>
        /// Sends a notification to the OnWatchlistChanged handler that the watchlist with symbol was deleted
        /// </summary>
        internal static void NotifyDelete(string symbol)
        {
            // Send an event.
            OnWatchlistChanged(symbol, Change.Delete);
        }
        #endregion

        #region Change enum
        /// <summary>
        /// The kinds of change that can be made to a watchlist.
        /// </summary>
        public enum Change
        {
            /// <summary>
            /// Values are implicit, running from 0 to 4, so reordering or inserting members changes
            /// the numeric value of every later member.
            /// </summary>
            Create,
            Delete,
            EditName,
            EditList,
            EditPosition
        }
        #endregion

        #region WatchlistDeletedDelegate
        /// <summary>
        /// The symbol is passed on both success and failure.
        /// </summary>
        public delegate void WatchlistDeletedDelegate(bool succeeded, string symbol);
        #endregion
        #region WatchlistResposeDelegate
        /// <summary>
        /// The watchlist is null when the get request fails.
        /// </summary>
        public delegate void WatchlistResposeDelegate(bool succeeded, WatchlistProxy? watchlist);
        #endregion
        #region WatchlistsResposeDelegate
        /// <summary>
        /// The watchlist list is passed to the callback on both success and failure.
        /// </summary>
        public delegate void WatchlistsResposeDelegate(bool succeeded, IList<WatchlistProxy> watchlists);
        #endregion
        #region WatchlistUpdatedDelegate
        /// <summary>
        /// Only the symbol is passed back, not the updated watchlist.
        /// </summary>
        public delegate void WatchlistUpdatedDelegate(bool succeeded, string symbol);
        #endregion
    }
}
