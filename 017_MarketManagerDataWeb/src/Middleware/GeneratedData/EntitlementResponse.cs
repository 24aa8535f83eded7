/*
 * The entitlement lookup's reply; Result keeps the returned XML untyped as an XmlNode.
 */
using System.Xml;
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace MarketManager.Data.Web.Middleware.GeneratedData
{
    public class EntitlementResponse : Response
    {
		public XmlNode Result { get; set; }
    }
}
