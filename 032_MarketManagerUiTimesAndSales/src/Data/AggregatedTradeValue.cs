/*
 * Adds optional open, high, low and close prices to a trade value.
 */
namespace MarketManager.Ui.TimesAndSales.Data
{
    public class AggregatedTradeValue : TradeValue
    {
        public double? Open, High, Low, Close;
    }
}
