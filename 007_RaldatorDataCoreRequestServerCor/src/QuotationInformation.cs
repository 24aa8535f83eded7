/*
 * Holds the cached data for one instrument: its identifier codes across sources, a reload callback
 * and a FtreffQuotationInformation holding key figures. The constructor fills every key-figure
 * slot up front, so callers can set values on them without null checks.
 */
namespace Raldator.DataCore.RequestServer.Core
{
    public class QuotationInformation : BaseCacheInformation
    {
        /// <summary>
        /// Creates twenty empty key figures: all-time high, current-year low and high, ten
        /// performance periods and seven volatility periods.
        /// </summary>
        public QuotationInformation()
        {
            FtreffInformation = new FtreffQuotationInformation();
            FtreffInformation.AlltimeHigh = new FtreffKeyFigure();
            FtreffInformation.LowCurrentYear = new FtreffKeyFigure();
            FtreffInformation.HighCurrentYear = new FtreffKeyFigure();
            FtreffInformation.PerformanceYTD = new FtreffKeyFigure();
            FtreffInformation.Performance1D = new FtreffKeyFigure();
            FtreffInformation.Performance5D = new FtreffKeyFigure();
            FtreffInformation.Performance1W = new FtreffKeyFigure();
            FtreffInformation.Performance1M = new FtreffKeyFigure();
            FtreffInformation.Performance3M = new FtreffKeyFigure();
            FtreffInformation.Performance6M = new FtreffKeyFigure();
            FtreffInformation.Performance1Y = new FtreffKeyFigure();
            FtreffInformation.Performance3Y = new FtreffKeyFigure();
            FtreffInformation.Performance5Y = new FtreffKeyFigure();
            FtreffInformation.VolaYTD = new FtreffKeyFigure();
            FtreffInformation.Vola1M = new FtreffKeyFigure();
            FtreffInformation.Vola3M = new FtreffKeyFigure();
            FtreffInformation.Vola6M = new FtreffKeyFigure();
            FtreffInformation.Vola1J = new FtreffKeyFigure();
            FtreffInformation.Vola3J = new FtreffKeyFigure();
            FtreffInformation.Vola5J = new FtreffKeyFigure();
        }

        public ReloadCallbackDelegate ReloadCallback { get; set; }

        public string GalsatoCode { get; set; }

        public string FtreffCode { get; set; }

        public string FtreffSecType { get; set; }

        public string FtreffArbitrageId { get; set; }

        public string FtreffInstrumentTypeId { get; set; }

        public string FTreffInstrumentGroupId { get; set; }

        public string FTreffInstrumentCategoryId { get; set; }

        public string WKN { get; set; }

        public string ISIN { get; set; }

        /// <summary>
        /// Nullable, so null means the trading basis has not been set yet, as distinct from false.
        /// </summary>
        public bool? IsPercentTraded { get; set; }

        /// <summary>
        /// The private setter means only this class can swap the object the constructor created, so
        /// code outside it changes its fields in place.
        /// </summary>
        public FtreffQuotationInformation FtreffInformation { get; private set; }
    }
}
