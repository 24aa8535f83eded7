using System.Xml.Serialization;
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace MarketManager.Data.Web.Middleware.GeneratedData
{
    /// <summary>
    /// Payload for the user-entitlement lookup. AppId and GalsatoId are sent as given, with 0 if never
    /// set.
    /// </summary>
    public class EntitlementRequest : Request
    {
		public int AppId { get; set; }
		public int GalsatoId { get; set; }
    }
}
