namespace Galsato.DataAnalyticsXL.Data.Web.Helper
{
    /// <summary>
    /// Each of open, high, low and close is nullable, so a missing value stays null rather than
    /// zero.
    /// </summary>
    public class AggregatedTradeValue : TradeValue
    {
        /// <summary>
        /// Open
        /// </summary>
        public double? Open;

        /// <summary>
        /// High
        /// </summary>
        public double? High;

        /// <summary>
        /// Low
        /// </summary>
        public double? Low;

        /// <summary>
        /// Close
        /// </summary>
        public double? Close;
    }
}
