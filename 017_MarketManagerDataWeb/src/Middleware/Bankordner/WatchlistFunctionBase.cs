/*
 * Parses the WatchListResponse that the watchlist create and update calls share. It exposes the
 * returned watchlists and success flag, and copies any server error into ErrorCode and
 * ErrorMessage.
 */
using System.Collections.Generic;
using Galsato.Middleware.DataModel.Navigator;
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
	public abstract class WatchlistFunctionBase: BankordnerFunctionBase
	{
		protected byte[] response;

		public List<WatchList> WatchLists { get; protected set; }

		public bool CommandSucceeded { get; protected set; }

		public override string BaseUrl
		{
			get
			{
				return MarketManager.Core.AppUtils.UrlManager.GetUrl("MIDDLEWARE_BANKORNDER");
			}
		}

		public override byte[] Response
		{
			get
			{
				return this.response;
			}
			set
			{
				try
				{
					// The raw bytes are kept first, so the getter returns them even when parsing
					// fails. WatchLists and CommandSucceeded are filled before the error check, so
					// they are set even when an error is reported.
					this.response = value;

					var responseData = this.Deserialize<WatchListResponse>(value);
					this.WatchLists = responseData.WatchLists;

					this.CommandSucceeded = responseData.CommandSucceeded;


					if (this.HasError(responseData.Error))
					{
						this.ErrorCode = (int)responseData.Error.ErrorCode;
						this.ErrorMessage = responseData.Error.ErrorMessage;
					}
				}
				catch (System.Exception ex)
				{
					this.ErrorCode = 99;
					this.ErrorMessage = ex.Message;
				}
			}
		}
	}
}
