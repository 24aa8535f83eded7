/*
 * Builds the HTTP request for each of six watchlist operations: list a user's watchlists, create,
 * change entries, rename, delete, and fetch details. Each class derives from WatchlistFunctionBase
 * and overrides FunctionName, Address and RequestBlock. A caller sets the public properties, then
 * reads Address for the endpoint and RequestBlock for the serialized body. RequestBlock reads the
 * properties only when it is evaluated, so they must be set before it is read. Each RequestBlock
 * fills a request object with Culture, a header from CreateHeader and the properties, and passes
 * it to Serialize. Any exception is turned into ErrorCode and ErrorMessage, and null is returned.
 */
using Google.ProtocolBuffers;
using System;
using System.Collections.Generic;
using System.Web.Configuration;
using System.Xml.Serialization;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
    #region Common

    /// <summary>
    /// Builds the request that lists the watchlists belonging to the user given in UserId.
    /// </summary>
    public class GetWatchlistsFunction : WatchlistFunctionBase
    {
        #region Fields
        //Eigenschaft, die gefüllt werden muss
        private string userId;
        #endregion

        #region Properties
        /// <summary>
        /// UserId is copied into the request as it stands, with no check here for null or empty.
        /// </summary>
        public string UserId { get { return userId; } set { userId = value; } }


        /// <summary>
        /// This path segment sits between BaseUrl and the query string in Address, so it selects
        /// the operation on the server.
        /// </summary>
        protected override string FunctionName
        {
            get
            {
                return "/GET_WATCHLISTS";
            }
        }

        public override string Address
        {
            get
            {
                // With a BaseUrl of "base", this gives
                // "base/GET_WATCHLISTS?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML", which asks for XML in
                // both directions. The parts are joined without escaping.
                return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
            }
        }

        /// <summary>
        /// Every read builds a new request object and calls CreateHeader again, so two reads can
        /// give different bytes if the header changes between calls.
        /// </summary>
        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    GetWatchListsOfUserRequest dm = new GetWatchListsOfUserRequest();
                    dm.Culture = "";
                    dm.Header = CreateHeader();
                    dm.UserId = this.UserId;
                    return Serialize(dm);
                }
                catch (Exception ex)
                {
                    // Errors are reported through ErrorCode and ErrorMessage rather than thrown,
                    // so a caller must check for a null block before sending. The same pattern
                    // repeats in every class below.
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    return null;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Builds the request that creates a watchlist, optionally filled at once with the codes in
    /// GalsatoCodeList and optionally marked as the standard watchlist.
    /// </summary>
    public class CreateWatchlistFunction : WatchlistFunctionBase
    {
        #region Properties
        public string WatchListName { get; set; }
        public string GalsatoId { get; set; }
        public bool IsStandardWatchList { get; set; }
        /// <summary>
        /// This list is handed to the request without a check, so a null or empty list reaches the
        /// request unchanged.
        /// </summary>
        public List<string> GalsatoCodeList { get; set; }


       
        protected override string FunctionName
        {
            get
            {
                return "/CREATE_WATCHLIST";
            }
        }

        public override string Address
        {
            get
            {
                return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
            }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    CreateWatchListRequest dm = new CreateWatchListRequest();
                    dm.Culture = "";
                    dm.Header = CreateHeader();
                    // The properties are copied in a fixed order, but the order has no effect
                    // because each one sets a separate field of the request.
                    dm.IsStandardWatchList = IsStandardWatchList;
                    dm.GalsatoCodeList = GalsatoCodeList;
                    dm.GalsatoId = GalsatoId;
                    dm.WatchListName = WatchListName;
                    return Serialize(dm);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    return null;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Builds the request that changes the entries of an existing watchlist. NewGalsatoCodes is sent as
    /// given, with no check for null, empty or duplicate codes here.
    /// </summary>
    public class UpdateWatchlistEntriesFunction : WatchlistFunctionBase
    {
        #region Properties
        /// <summary>
        /// WatchListId is an int, so if it is never set, 0 is sent and nothing here rejects it.
        /// </summary>
        public int WatchListId { get; set; }
        public List<string> NewGalsatoCodes { get; set; }



        protected override string FunctionName
        {
            get
            {
                return "/UPDATE_WATCHLIST_ENTRIES";
            }
        }

        public override string Address
        {
            get
            {
                return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
            }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    UpdateWatchListEntriesRequest dm = new UpdateWatchListEntriesRequest();
                    dm.Culture = "";
                    dm.Header = CreateHeader();
                    // The new codes and the list id are the only operation data in this request.
                    // The result depends on what the server does with NewGalsatoCodes.
                    dm.NewGalsatoCodes = NewGalsatoCodes;
                    dm.WatchListId = WatchListId;

                    return Serialize(dm);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    return null;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Builds the request that renames the watchlist WatchListId to NewWatchListName.
    /// </summary>
    public class UpdateWatchlistNameFunction : WatchlistFunctionBase
    {
        #region Properties
        public int WatchListId { get; set; }
        public string NewWatchListName { get; set; }



        protected override string FunctionName
        {
            get
            {
                return "/UPDATE_WATCHLIST_NAME";
            }
        }

        public override string Address
        {
            get
            {
                return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
            }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    UpdateWatchListNameRequest dm = new UpdateWatchListNameRequest();
                    dm.Culture = "";
                    dm.Header = CreateHeader();
                    dm.NewWatchListName = NewWatchListName;
                    // Neither the id nor the new name is validated before it is serialized.
                    dm.WatchListId = WatchListId;

                    return Serialize(dm);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    return null;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Builds the request that deletes a watchlist. Apart from the header and Culture, WatchListId
    /// is the only value it sends.
    /// </summary>
    public class DeleteWatchlistFunction : WatchlistFunctionBase
    {
        #region Properties
        public int WatchListId { get; set; }

        protected override string FunctionName
        {
            get
            {
                return "/DELETE_WATCHLIST";
            }
        }

        public override string Address
        {
            get
            {
                return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
            }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    DeleteWatchListRequest dm = new DeleteWatchListRequest();
                    dm.Culture = "";
                    dm.Header = CreateHeader();
                    dm.WatchListId = WatchListId;
                    return Serialize(dm);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    return null;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Builds the request that fetches the details of one watchlist. The id is kept in a plain
    /// backing field.
    /// </summary>
    public class GetWatchlistDetailsFunction : WatchlistFunctionBase
    {
        #region Fields
        private int watchlistId;
        #endregion

        #region Properties
        /// <summary>
        /// The property is spelled WatchlistId, while the other classes use WatchListId, so callers
        /// must use this spelling here.
        /// </summary>
        public int WatchlistId { get { return watchlistId; } set { watchlistId = value; } }


        protected override string FunctionName
        {
            get
            {
                return "/GET_WATCHLIST_DETAILS";
            }
        }

        public override string Address
        {
            get
            {
                return BaseUrl + FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
            }
        }

        public override byte[] RequestBlock
        {
            get
            {
                try
                {
                    GetWatchListDetailsRequest dm = new GetWatchListDetailsRequest();
                    dm.Culture = "";
                    dm.Header = CreateHeader();
                    // The local WatchlistId is mapped onto the request's WatchListId. This is the
                    // only value here that picks which list is returned.
                    dm.WatchListId = this.WatchlistId;

                    return Serialize(dm);
                }
                catch (Exception ex)
                {
                    ErrorCode = 99;
                    ErrorMessage = ex.Message;
                    return null;
                }
            }
        }

        #endregion
    }
    #endregion

}
