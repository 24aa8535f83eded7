/*
 * Points every permissioning function at the URL configured under MIDDLEWARE_PERMISSIONS, which
 * FunctionBase also parses for SubPath when it builds the auth header.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Galsato.Middleware.Common.Auth;

namespace MarketManager.Data.Web.Middleware.Permissioning
{
    public abstract class PermissioningFunctionBase : FunctionBase
	{
        public override string BaseUrl
        {
            get
            {
                return MarketManager.Core.AppUtils.UrlManager.GetUrl("MIDDLEWARE_PERMISSIONS");
            }
        }
    }
}
