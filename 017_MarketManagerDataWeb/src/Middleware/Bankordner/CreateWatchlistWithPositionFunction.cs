/*
 * Builds the XML request that creates a watchlist at a given position. It reads its properties
 * each time RequestBlock is read and wraps them with a freshly made auth header.
 */
using MarketManager.Data.Web.Middleware;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Galsato.Middleware.Common.Auth;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
	/// <summary>
	/// Creates a watchlist holding GalsatoCodeList at WatchListPosition. The response parsing comes
	/// from WatchlistFunctionBase.
	/// </summary>
	public class CreateWatchlistWithPositionFunction: WatchlistFunctionBase
	{
		public string WatchListName { get; set; }
		public string GalsatoId { get; set; }

		public bool IsStandardWatchList { get; set; }

		public List<string> GalsatoCodeList { get; set; }

		public int WatchListPosition { get; set; }

		protected override string FunctionName
		{
			get
			{
				return "/CREATE_WATCHLIST_WITH_POSITION";
			}
		}

		public override string Address
		{
			get
			{
				// The query string asks the server for XML in both directions, matching Serialize
				// here and the XML parsing in WatchlistFunctionBase.
				return this.BaseUrl + this.FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
			}
		}

		public override byte[] RequestBlock
		{
			get
			{
				try
				{
					var inputData = new Galsato.Middleware.DataModel.Navigator.CreateWatchListWithPositionRequest();

					inputData.Culture = "";

					inputData.Header = this.CreateHeader();
					inputData.IsStandardWatchList = this.IsStandardWatchList;
					inputData.GalsatoCodeList = this.GalsatoCodeList;
					inputData.GalsatoId = this.GalsatoId;
					inputData.WatchListName = this.WatchListName;
					inputData.WatchListPosition = this.WatchListPosition;

					return this.Serialize(inputData);
				}
				catch (Exception ex)
				{
					// Any failure while building the body, including one thrown by CreateHeader,
					// becomes ErrorCode 99 and a null request body instead of an exception.
					this.ErrorCode = 99;
					this.ErrorMessage = ex.Message;
					return null;
				}
			}
		}
	}
}
