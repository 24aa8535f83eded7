/*
 * Holds the settings for an intraday data request and offers static tests for single-letter field
 * codes in its formats. The settings are the time range, aggregation, which of the trade, bid and
 * ask series to include with an output format for each, and advanced option text.
 * DetermineTimeUnit turns a minute count into the TimeUnit/TimeUnitValue pair, and IsTickData
 * reports the unaggregated case that DetermineTimeUnit selects by default.
 */
using System;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;
using MarketManager.Data;
using MarketManager.Data.Common;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    /// <summary>
    /// Properties are plain auto-properties with no validation; the attribute hides the type from
    /// COM.
    /// </summary>
    [ComVisible(false)]
    public class IntradayParameterSet : ParameterSetBase, IIntradayParameters
    {
        #region Constants

        /// <summary>
        /// Default format for each series, made of the codes below for time, open, high, low, close
        /// and volume.
        /// </summary>
        public static string DefaultOutputFormatTrade = "TOHLCV";
        public static string DefaultOutputFormatBid = "TOHLCV";
        public static string DefaultOutputFormatAsk = "TOHLCV";

        /// <summary>
        /// Each code is one character, and the Is...Output tests search for it anywhere in the
        /// format, so "TOHLCV" passes every test except IsHighLowOutput, whose code F is absent.
        /// </summary>
        public static string TimeOutput = "T";
        public static string OpenOutput = "O";
        public static string HighOutput = "H";
        public static string LowOutput = "L";
        public static string CloseOutput = "C";
        public static string VolumeOutput = "V";
        public static string HighLowOutput = "F";

        #endregion Constants

        #region Private Members

        private string advancedOptions;
        
        #endregion Private Members

        #region Properties

        public DateTime DateTimeFrom { get; set; }
 
        public DateTime DateTimeTo { get; set; }

        public MarketManager.Data.Common.TimeUnit TimeUnit { get; set; }

        public long TimeUnitValue { get; set; }
        public bool WithTrade { get; set; }
        public bool WithBid { get; set; }
        public bool WithAsk { get; set; }
        public string OutputFormatTrade { get; set; }
        public string OutputFormatBid { get; set; }
        public string OutputFormatAsk { get; set; }

        /// <summary>
        /// True only for the Tick unit with value 1, which DetermineTimeUnit sets for a minute
        /// count of zero or less; Tick with any other value is not treated as tick data.
        /// </summary>
        public bool IsTickData
        {
            get
            {
                return (TimeUnit == TimeUnit.Tick && TimeUnitValue == 1);
            }
        }

        public string AdvancedOptions
        {
            get
            {
                return advancedOptions;
            }
            set
            {
                advancedOptions = value;
            }
        }

        #endregion

        #region Static functions

        /// <summary>
        /// Formula output format contain time output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsTimeOutput(string format)
        {
            // A null or empty format gives false for this test and every test below.
            return !String.IsNullOrEmpty(format) && format.IndexOf(IntradayParameterSet.TimeOutput) > -1;
        }

        /// <summary>
        /// Formula output format contain open output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsOpenOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(IntradayParameterSet.OpenOutput) > -1;
        }

        /// <summary>
        /// Formula output format contain high output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsHighOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(IntradayParameterSet.HighOutput) > -1;
        }

        /// <summary>
        /// Formula output format contain low output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsLowOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(IntradayParameterSet.LowOutput) > -1;
        }

        /// <summary>
        /// Formula output format contain close output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsCloseOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(IntradayParameterSet.CloseOutput) > -1;
        }

        /// <summary>
        /// Formula output format contain volume output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsVolumeOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(IntradayParameterSet.VolumeOutput) > -1;
        }

        /// <summary>
        /// Formula output format contain high low output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsHighLowOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(IntradayParameterSet.HighLowOutput) > -1;
        }

        #endregion Static functions

        #region Public Members

        /// <summary>
        /// A minute count of zero or less means raw ticks (Tick, 1). A positive count selects
        /// Minute with that count, so 5 gives Minute 5 and IsTickData false.
        /// </summary>
        public void DetermineTimeUnit(long minuteAggregation)
        {
            // Setting the default first ensures no unit or value from an earlier call survives.
            TimeUnit = MarketManager.Data.Common.TimeUnit.Tick;
            TimeUnitValue = 1;

            if (minuteAggregation > 0)
            {
                TimeUnit = MarketManager.Data.Common.TimeUnit.Minute;
                TimeUnitValue = minuteAggregation;
            }
        }

        #endregion Public Members
    }
}
