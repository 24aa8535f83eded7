/*
 * Turns a possibly relative URI into a full URL using base URLs from AppUtils.UrlManager, then
 * encodes plus signs.
 */
using System;
using System.Web;
using MarketManager.Core;

namespace MarketManager.Data.Web.XmlInterface
{
	/// <summary>
	/// UrlConcatenationHelper ist eine Helper Klasse, die eine url überprüft und ggf. in eine vollständige url verwandelt. 
	/// </summary>
	public static class UrlConcatenationHelper
	{
		private const string relativeToHostIndicator = "/";
		private const string currentUriPathAlias = "XML_INTERFACE_PATH";
		private const string currentUriHostAlias = "XML_INTERFACE_HOST";

        public static String GetFullUrl(String uri)
        {
            String result;

            // An absolute URI is kept as is. A path starting with "/" is appended to the host URL,
            // and any other relative path to the interface path URL with a "/" between. An
            // ill-formed input yields an empty string.
            if (Uri.IsWellFormedUriString(uri, UriKind.Absolute))
            {
                result = uri;
            }
            else if (Uri.IsWellFormedUriString(uri, UriKind.Relative))
            {
                if (uri.StartsWith(relativeToHostIndicator))
                {
                    result = AppUtils.UrlManager.GetUrl(currentUriHostAlias) + uri;
                }
                else
                {
                    result = AppUtils.UrlManager.GetUrl(currentUriPathAlias) + "/" + uri;
                }
            }
            else
            {
                AppUtils.Logger.Info("UrlConcatenationHelper: Ill formed uri recieved and discarded.");
                result = String.Empty;
            }
            // Every "+" in the whole result, base URL included, becomes "%2b"; e.g. a relative
            // "a+b" ends as ".../a%2bb".
            result = result.Replace("+", HttpUtility.UrlEncode("+"));

            return result;
        }
	}
}
