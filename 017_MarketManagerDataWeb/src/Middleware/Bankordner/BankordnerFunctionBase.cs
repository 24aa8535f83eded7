/*
 * Gives every Bankordner function its base URL from the MIDDLEWARE_BANKORNDER entry; both Address
 * and the auth header's SubPath are derived from it.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Galsato.Middleware.Common.Auth;

namespace MarketManager.Data.Web.Middleware.Bankordner
{
	public abstract class BankordnerFunctionBase: FunctionBase
	{
		public override string BaseUrl
		{
			get
			{
				return MarketManager.Core.AppUtils.UrlManager.GetUrl("MIDDLEWARE_BANKORNDER");
			}
		}
	}
}
