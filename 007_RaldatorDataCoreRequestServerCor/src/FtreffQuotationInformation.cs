/*
 * Describes one instrument for quotation output: identifiers and names as strings, and dated key
 * figures such as highs, lows, performance and volatility as FtreffKeyFigure objects. Each key
 * figure carries a validity flag, vendor code, value and date. Neither class has constructors or
 * logic, so every FtreffKeyFigure property starts as null and every double as 0. Readers therefore
 * have to check for null before looking at IsValid.
 */
using System;
using System.Linq;

namespace Raldator.DataCore.RequestServer.Core
{
    /// <summary>
    /// Provide some information and key data for an instrument.
    /// </summary>
    public class FtreffQuotationInformation
    {
        #region Properties

        public string Name { get; set; }
        public string Description { get; set; }
        public string SnapQuoteUrlSuffix { get; set; }
        /// <summary>
        /// These are plain doubles defaulting to 0, separate from the Low52Week and High52Week key
        /// figures below, which also carry a date and validity flag. Nothing here keeps the two
        /// pairs in agreement.
        /// </summary>
        public double Week52Low { get;  set; }
        public double Week52High { get;  set; }
        public string Exchange { get; set; }
        public string Country { get; set; }
        public string Currency { get; set; }
        public string ISIN { get; set; }
        public string WPK { get; set; }
        public string Symbol { get; set; }
        public string Ticker { get; set; }

        /// <summary>
        /// Type, group and category ids sit beside their names, the same id and name pairs that
        /// FtreffClassMapEntry holds.
        /// </summary>
        public string InstrumentType { get; set; }
        public string InstrumentTypeName { get; set; }
        public string InstrumentGroup { get; set; }
        public string InstrumentGroupName { get; set; }
        public string InstrumentCategory { get; set; }
        public string InstrumentCategoryName { get; set; }
        /// <summary>
        /// This is kept as a string, unlike the numeric key figures, so its formatting is whatever
        /// the setter supplies.
        /// </summary>
        public string DeltaAlltimeHigh { get; set; }

        public FtreffKeyFigure AlltimeHigh { get; set; }
        public FtreffKeyFigure LowCurrentYear { get; set; }
        public FtreffKeyFigure HighCurrentYear { get; set; }
        public FtreffKeyFigure Low52Week { get; set; }
        public FtreffKeyFigure High52Week { get; set; }

        #region Performaces

        /// <summary>
        /// Each performance period is a separate property rather than a keyed collection, so adding
        /// a period means adding a property.
        /// </summary>
        public FtreffKeyFigure PerformanceYTD { get; set; }
        public FtreffKeyFigure Performance1D { get; set; }
        public FtreffKeyFigure Performance5D { get; set; }
        public FtreffKeyFigure Performance1W { get; set; }
        public FtreffKeyFigure Performance1M { get; set; }
        public FtreffKeyFigure Performance3M { get; set; }
        public FtreffKeyFigure Performance6M { get; set; }
        public FtreffKeyFigure Performance1Y { get; set; }
        public FtreffKeyFigure Performance3Y { get; set; }
        public FtreffKeyFigure Performance5Y { get; set; }

        #endregion Performaces

        #region Vola

        /// <summary>
        /// Volatility periods follow the same pattern, but their long-period suffixes use J where
        /// the performance properties use Y.
        /// </summary>
        public FtreffKeyFigure VolaYTD { get; set; }

        public FtreffKeyFigure Vola1M { get; set; }

        public FtreffKeyFigure Vola3M { get; set; }

        public FtreffKeyFigure Vola6M { get; set; }

        public FtreffKeyFigure Vola1J { get; set; }

        public FtreffKeyFigure Vola3J { get; set; }

        public FtreffKeyFigure Vola5J { get; set; }

        #endregion Vola
        #endregion Properties
    }

    /// <summary>
    /// Provide information to a key figure.
    /// </summary>
    public class FtreffKeyFigure
    {
        /// <summary>
        /// Validity status.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// The code from the vendor.
        /// </summary>
        public string VendorCode { get; set; }

        /// <summary>
        /// The value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// The date.
        /// </summary>
        public DateTime Date { get; set; }
    }
}
