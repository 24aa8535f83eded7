/*
 * Serializes the user id and the reordered watchlists into an update request, with a new auth
 * header on every read of RequestBlock; WatchlistFunctionBase parses the answer.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
	/// <summary>
	/// Sends the watchlists whose order changed for user GalsatoId. The response handling is shared
	/// with the create call.
	/// </summary>
	public class UpdateWatchlistPositionsFunction: WatchlistFunctionBase
	{
		public string GalsatoId { get; set; }
		public List<Galsato.Middleware.DataModel.Navigator.WatchList> WatchListsWithModifiedOrder { get; set; }


		protected override string FunctionName
		{
			get
			{
				return "/UPDATE_WATCHLIST_POSITIONS";
			}
		}

		public override string Address
		{
			get
			{
				// Uses the same address scheme as the create call and differs only in the function
				// name.
				return this.BaseUrl + this.FunctionName + "?INPUT_FORMAT=XML&OUTPUT_FORMAT=XML";
			}
		}

		public override byte[] RequestBlock
		{
			get
			{
				try
				{
					var inputData = new Galsato.Middleware.DataModel.Navigator.UpdateWatchListPositionsRequest();

					inputData.Culture = "";

					inputData.Header = this.CreateHeader();
					inputData.GalsatoId = this.GalsatoId;
					inputData.WatchListsWithModifiedOrder = this.WatchListsWithModifiedOrder;

					return this.Serialize(inputData);
				}
				catch (Exception ex)
				{
					// If building the body fails, this leaves ErrorCode 99 and returns null, and
					// BeginRequest passes that null on as the body.
					this.ErrorCode = 99;
					this.ErrorMessage = ex.Message;
					return null;
				}
			}
		}
	}
}
