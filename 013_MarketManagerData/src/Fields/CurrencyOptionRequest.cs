/*
 * Declares an internal class with no fields and only a parameterless constructor that does
 * nothing.
 */
using MarketManager.Data.Fields;
using GALSATO.MarketServer.Subscriber;
using MarketManager.Data;
using Raldator.Analytics.Indicators;
using GALSATO.MarketServer.Core;
using Raldator.Analytics.Options;

namespace MarketManager.Data.Fields
{
    class CurrencyOptionRequest
    {
        public CurrencyOptionRequest()
        {
        }
    }
}
