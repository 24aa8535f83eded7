/*
 * Gives every alert function its base address, read through UrlManager under the MIDDLEWARE_ALERTS
 * key; each subclass appends its own path.
 */
using static MarketManager.Core.AppUtils;
using Galsato.Middleware.DataModel;

namespace MarketManager.Data.Web.Middleware.Alerts
{
    public abstract class AlertFunctionBase : FunctionBase
    {
        public override string BaseUrl
        {
            // IO Path aus der Middlewarekonfiguration abfragen
            get { return UrlManager.GetUrl("MIDDLEWARE_ALERTS"); }
        }
    }
}
