/*
 * Holds the settings for a historical data request and supplies static helpers that read and build
 * the small text codes those settings use. The settings are the date range, aggregation unit,
 * output formats, and fill and advanced options. Output formats are strings of field codes: the
 * Is...Output tests look for a code anywhere in the string, and GetHistoryOutputColumnCount turns
 * a format into an ordered list of column headers. Advanced options are PREFIX:{value} blocks such
 * as DATE, DAYS, FILL, CLEAR, LINEWISE and LASTRATE, joined together; the builder methods emit
 * each block and the matching readers pull it back out through GetAdvancedOptionString.
 * DetermineTimeUnit and the four ...Aggregation getters map between separate day, week, month and
 * year counts and the single TimeUnit/TimeUnitValue pair.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;
using MarketManager.Data;
using MarketManager.Data.Common;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    /// <summary>
    /// Instances carry values through plain get/set properties with no validation, so DateFrom may
    /// be later than DateTo and TimeUnitValue may be zero or negative unless callers check. The
    /// attribute hides the type from COM.
    /// </summary>
    [ComVisible(false)]
    public class HistoryParameterSet : ParameterSetBase, IHistoryParameters
    {
        #region Constants

        /// <summary>
        /// Wrapper for an LME field list of the form LME:{id;id;...}. GetFields and IsLMEOutput
        /// check the prefix with StartsWith, so the block must open the format string, and they
        /// split the inner text on the first character of the separator.
        /// </summary>
        public const string LME_START = "LME:{";
        public const string LME_SEPARATOR = ";";
        public const string LME_ENDE = "}";

        /// <summary>
        /// Default output format strings, one for non-fund instruments and one for funds. They are
        /// public static fields, so assigning one changes the default for every later use in the
        /// process.
        /// </summary>
        public static string DefaultNonFondsOutputFormat = "DOHLCV";
        public static string DefaultFondsOutputFormat = "DIR";

        /// <summary>
        /// Values written inside FILL:{...} by GetFillOptionString and compared, case-sensitively
        /// and as whole strings, by the IsFillOption... readers.
        /// </summary>
        private static string FillOptionLastRate = "LR";
        private static string FillOptionNA = "NA";
        private static string FillOptionEMPTY = "EMPTY";
        /// <summary>
        /// Values recognized inside LASTRATE:{...}: IsLastRateOptionEMPTY matches the first and
        /// IsLastRateOption the second, each by exact string equality.
        /// </summary>
        private static string LastRateOptionEMPTY = "EMPTY";
        private static string LastRateOptionFILL = "TRUE";

        /// <summary>
        /// Markers that IsBondPriceOutput and IsBondYieldOutput look for anywhere in a format
        /// string.
        /// </summary>
        public static string BondYieldOutput = "BY";
        public static string BondPriceOutput = "BP";

        /// <summary>
        /// Delimiters for a FND:{...} field list, with the same shape as the LME and AVG lists.
        /// </summary>
        public const string FND_START = "FND:{";
        public const string FND_SEPARATOR = ";";
        public const string FND_ENDE = "}";
        /// <summary>
        /// Wrapper for an average field list such as AVG:{O;C}. The StandardAvg branch of
        /// GetHistoryOutputColumnCount and IsAvgOutput read the single letters between the braces.
        /// </summary>
        public const string AVG_START = "AVG:{";
        public const string AVG_SEPARATOR = ";";
        public const string AVG_ENDE = "}";

        /// <summary>
        /// Prefixes of the advanced option blocks. Each block ends at the first closing brace after
        /// its prefix, so a value must not itself contain a closing brace.
        /// </summary>
        private static string DATE_START = "DATE:{";
        private static string DAYS_START = "DAYS:{";
        private static string FILL_START = "FILL:{";
        private static string CLEAR_START = "CLEAR:{";
        private static string LASTRATE_START = "LASTRATE:{";
        private static string LINEWISE_START = "LINEWISE:{";
		
        #endregion

        #region Private Members

        /// <summary>
        /// Start and end of the history range, stored as set, with no check that the start precedes
        /// the end.
        /// </summary>
        private DateTime m_dateFrom;
        private DateTime m_dateTo;
        /// <summary>
        /// Aggregation unit and count. DetermineTimeUnit writes both together, and the
        /// ...Aggregation getters read them back.
        /// </summary>
        private MarketManager.Data.Common.TimeUnit m_timeUnit;
        private long m_timeUnitValue;

        private bool m_fillData;
        private bool m_sortDesc;
        private string m_outputFormatNonFonds;
        private string m_outputFormatFonds;
        private bool m_withDividens;
        private bool m_withCorporateActions;
        private string m_fillOption;
        /// <summary>
        /// Concatenated PREFIX:{value} blocks that the static option readers parse; the setter
        /// stores the text without validating it.
        /// </summary>
        private string m_advancedOptions;

        #endregion Private Members

        public HistoryParameterSet()
        {
        }

        #region Properties

        public DateTime DateFrom 
        { 
            get{ return m_dateFrom; } 
            set{ m_dateFrom = value; } 
        }

        public DateTime DateTo 
        { 
            get{ return m_dateTo; } 
            set{ m_dateTo = value; } 
        }

        public MarketManager.Data.Common.TimeUnit TimeUnit 
        { 
            get{ return m_timeUnit; } 
            set{ m_timeUnit = value; } 
        }

		public long TimeUnitValue 
        { 
            get{ return m_timeUnitValue; } 
            set{ m_timeUnitValue = value; } 
        }

        public bool FillData 
        { 
            get{ return m_fillData; } 
            set{ m_fillData = value; } 
        }

        public bool SortDescending 
        { 
            get{ return m_sortDesc; } 
            set{ m_sortDesc = value; } 
        }

        /// <summary>
        /// Format strings of field codes, kept separately for non-fund and fund instruments, and
        /// read by the static Is...Output tests and GetHistoryOutputColumnCount.
        /// </summary>
        public string OutputFormatNonFonds 
        { 
            get{ return m_outputFormatNonFonds; } 
            set{ m_outputFormatNonFonds = value; } 
        }

        public string OutputFormatFonds
        {
            get { return m_outputFormatFonds; }
            set { m_outputFormatFonds = value; }
        }

        public bool WithDividens 
        { 
            get{ return m_withDividens; } 
            set{ m_withDividens = value; } 
        }

		public bool WithCorporateActions 
        { 
            get{ return m_withCorporateActions; } 
            set{ m_withCorporateActions = value; } 
        }

		/// <summary>
		/// get day aggregation
		/// </summary>
		public Int64 DayAggregation 
        { 
            // Returns the count only when the unit is Day, otherwise 0. When the unit is Day,
            // Week, Month or Year and TimeUnitValue is positive, exactly one of the four
            // aggregation getters is nonzero; for example, after DetermineTimeUnit(0, 2, 0, 0),
            // WeekAggregation is 2 and the other three are 0.
            get
            { 
                if (m_timeUnit == TimeUnit.Day)
                    return m_timeUnitValue;
                return 0;
            } 
        }

		/// <summary>
		/// get week aggregation
		/// </summary>
		public Int64 WeekAggregation 
        { 
            // The week, month and year getters follow the DayAggregation pattern. For a positive
            // value and one of those four units, passing all four getters back into
            // DetermineTimeUnit restores the same unit and count.
            get
            { 
                if (m_timeUnit == TimeUnit.Week)
                    return m_timeUnitValue;
                return 0;
            } 
        }

		/// <summary>
		/// get month aggregation
		/// </summary>
		public Int64 MonthAggregation 
        { 
            get
            { 
                if (m_timeUnit == TimeUnit.Month)
                    return m_timeUnitValue;
                return 0;
            } 
        }
		
		/// <summary>
		/// get year aggregation
		/// </summary>
		public Int64 YearAggregation 
        { 
            get
            { 
                if (m_timeUnit == TimeUnit.Year)
                    return m_timeUnitValue;
                return 0;
            } 
        }

        public string FillOption
        {
            get
            {
                return m_fillOption;
            }
            set
            {
                m_fillOption = value;
            }
        }

        public string AdvancedOptions
        {
            get
            {
                return m_advancedOptions;
            }
            set
            {
                m_advancedOptions = value;
            }
        }

        #endregion

        #region Static functions
        /// <summary>
        /// Substring test: true when the format is non-empty and contains the bond price marker
        /// anywhere, whatever its position or the characters around it.
        /// </summary>
        public static bool IsBondPriceOutput(String format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(HistoryParameterSet.BondPriceOutput) > -1;
        }
        public static bool IsBondYieldOutput(String format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(HistoryParameterSet.BondYieldOutput) > -1;
        }
        

        /// <summary>
        /// Formula output format contain date output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsDateOutput(string format)
        {
            // Each field test below is a plain substring search for the description text of a
            // field id. Field order in the format does not matter, and a null or empty format
            // gives false.
            return !String.IsNullOrEmpty(format) && format.IndexOf(BondFieldId.Date.ToDescription()) > -1;
        }

        /// <summary>
        /// Formula output format contain open output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsOpenOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(BondFieldId.Open.ToDescription()) > -1;
        }

        /// <summary>
        /// Formula output format contain high output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsHighOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(BondFieldId.High.ToDescription()) > -1;
        }

        /// <summary>
        /// Formula output format contain low output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsLowOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(BondFieldId.Low.ToDescription()) > -1;
        }

        /// <summary>
        /// Formula output format contain close output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsCloseOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(BondFieldId.Close.ToDescription()) > -1;
        }

        /// <summary>
        /// Formula output format contain volume output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsVolumeOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(BondFieldId.Volume.ToDescription()) > -1;
        }

        /// <summary>
        /// Formula output format contain issue output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsIssueOutput(string format)
        {
            // Issue and redemption are looked up through the fund field ids, while the date, open,
            // high, low, close and volume tests use the bond field ids.
            return !String.IsNullOrEmpty(format) && format.IndexOf(FondFieldId.Issue.ToDescription()) > -1;
        }

        /// <summary>
        /// Formula output format contain redemption output
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsRedemptionOutput(string format)
        {
            return !String.IsNullOrEmpty(format) && format.IndexOf(FondFieldId.Redemption.ToDescription()) > -1;
        }

        /// <summary>
        /// Calculate number of columns neccessary for output
        /// </summary>
        /// <param name="outputFormat"></param>
        /// <returns></returns>
        public static int GetHistoryOutputColumnCount(String outputFormat, HistoryParameterType historyParameterType, out string[] headerValues)
        {
            // Builds the header list and count for the chosen history type. nCount is both the
            // column count and the index of the next free slot in headerValues.
            int nCount = 0;
            // Nine slots cover the largest branch, the LME one with nine possible fields; the
            // array is trimmed to the used length at the end.
            headerValues = new string[9];

            // Each branch appends headers in a fixed order, independent of the order of codes in
            // the format, and each header appears at most once. A type not handled below leaves
            // nCount at 0 and headerValues empty.
            if (historyParameterType == HistoryParameterType.LME)
            {
                // The LME branch matches whole ids from the LME:{...} list, unlike the Standard
                // and Funds branches, which use substring tests. A format that does not start with
                // LME:{ yields no columns.
                List<string> lmeOutputFields = GetFields(outputFormat, HistoryParameterSet.LME_START);
                if (lmeOutputFields.Contains(LMEFieldId.Date.ToDescription()))
                {
                    headerValues[nCount] = "Date";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Provisional_Evaluation.ToDescription()))
                {
                    headerValues[nCount] = "Provisional Evaluation";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Final_Evaluation.ToDescription()))
                {
                    headerValues[nCount] = "Final Evaluation";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Unofficial_Bid.ToDescription()))
                {
                    headerValues[nCount] = "Unofficial Bid";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Unofficial_Ask.ToDescription()))
                {
                    headerValues[nCount] = "Unofficial Ask";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Official_Bid.ToDescription()))
                {
                    headerValues[nCount] = "Official Bid";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Official_Ask.ToDescription()))
                {
                    headerValues[nCount] = "Official Ask";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Trade.ToDescription()))
                {
                    headerValues[nCount] = "Trade";
                    nCount++;
                }
                if (lmeOutputFields.Contains(LMEFieldId.Settlement.ToDescription()))
                {
                    headerValues[nCount] = "Settlement";
                    nCount++;
                }
            }
            else if (historyParameterType == HistoryParameterType.Standard)
            {
                // Standard history adds one column for each of date, open, high, low, close and
                // volume present in the format, up to six.
                if (HistoryParameterSet.IsDateOutput(outputFormat))
                {
                    headerValues[nCount] = "Date";
                    nCount++;
                }
                if (HistoryParameterSet.IsOpenOutput(outputFormat))
                {
                    headerValues[nCount] = "Open";
                    nCount++;
                }

                if (HistoryParameterSet.IsHighOutput(outputFormat))
                {
                    headerValues[nCount] = "High";
                    nCount++;
                }

                if (HistoryParameterSet.IsLowOutput(outputFormat))
                {
                    headerValues[nCount] = "Low";
                    nCount++;
                }

                if (HistoryParameterSet.IsCloseOutput(outputFormat))
                {
                    headerValues[nCount] = "Close";
                    nCount++;
                }
                if (HistoryParameterSet.IsVolumeOutput(outputFormat))
                {
                    headerValues[nCount] = "Volume";
                    nCount++;
                }
            }
            else if (historyParameterType == HistoryParameterType.Funds)
            {
                // Funds history adds date, issue and redemption columns, up to three.
                if (HistoryParameterSet.IsDateOutput(outputFormat))
                {
                    headerValues[nCount] = "Date";
                    nCount++;
                }
                if (HistoryParameterSet.IsIssueOutput(outputFormat))
                {
                    headerValues[nCount] = "Issue";
                    nCount++;
                }

                if (HistoryParameterSet.IsRedemptionOutput(outputFormat))
                {
                    headerValues[nCount] = "Redemption";
                    nCount++;
                }
            }
            else if (historyParameterType == HistoryParameterType.StandardAvg)
            {
                // Example: "AVG:{C;O}" splits into C and O, and the checks below add Avg Open and
                // then Avg Close, returning 2. A lowercase or multi-letter code adds nothing.
                List<string> avgOutputFields = GetFields(outputFormat, HistoryParameterSet.AVG_START);
                if (avgOutputFields.Contains("O"))
                {
                    headerValues[nCount] = "Avg Open";
                    nCount++;
                }

                if (avgOutputFields.Contains("H"))
                {
                    headerValues[nCount] = "Avg High";
                    nCount++;
                }

                if (avgOutputFields.Contains("L"))
                {
                    headerValues[nCount] = "Avg Low";
                    nCount++;
                }

                if (avgOutputFields.Contains("C"))
                {
                    headerValues[nCount] = "Avg Close";
                    nCount++;
                }
                if (avgOutputFields.Contains("V"))
                {
                    headerValues[nCount] = "Avg Volume";
                    nCount++;
                }
            }

            // Trims the unused slots, so headerValues.Length equals the returned count.
            Array.Resize(ref headerValues, nCount);

            return nCount;
        }

        /// <summary>
        /// True only when the format starts with LME:{ and one of the semicolon-separated ids
        /// equals lmeOutput exactly. For "LME:{A;B}", the opening brace is at index 4, so nStart is
        /// 5, nEnd is 8 and the inner text is "A;B". Empty braces or a missing closing brace give
        /// false, and format must not be null because StartsWith is called on it.
        /// </summary>
        public static bool IsLMEOutput(string lmeOutput, string format)
        {
            if (format.StartsWith(LME_START))
            {
                int nStart = format.IndexOf("{") + 1;
                int nEnd = format.IndexOf("}");
                if (nStart > 0 && nEnd > nStart)
                {
                    String[] fids = format.Substring(nStart, nEnd - nStart).Split(LME_SEPARATOR[0]);
                    foreach (string fid in fids)
                    {
                        if (lmeOutput == fid)
                            return true;
                    }
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns the ids between the first pair of braces when the format starts with fieldType,
        /// otherwise an empty list, never null. The inner text is split on ';', so "LME:{A;;B}"
        /// returns A, an empty string and B. Braces that are empty, reversed or missing return an
        /// empty list.
        /// </summary>
        public static List<string> GetFields(string format, string fieldType)
        {
            if (format.StartsWith(fieldType))
            {
                int nStart = format.IndexOf("{") + 1;
                int nEnd = format.IndexOf("}");
                if (nStart > 0 && nEnd > nStart)
                {
                    return new List<string>(format.Substring(nStart, nEnd - nStart).Split(LME_SEPARATOR[0]));
                }
                else
                {
                    return new List<string>();
                }
            }

            return new List<string>();
        }

        /// <summary>
        /// Uses the same parsing as IsLMEOutput for an AVG:{...} block; with "AVG:{O;H}" it is true
        /// for O and H and false for C.
        /// </summary>
        public static bool IsAvgOutput(string avgOuput, string format)
        {
            if (format.StartsWith(AVG_START))
            {
                int nStart = format.IndexOf("{") + 1;
                int nEnd = format.IndexOf("}");
                if (nStart > 0 && nEnd > nStart)
                {
                    String[] fids = format.Substring(nStart, nEnd - nStart).Split(AVG_SEPARATOR[0]);
                    foreach (string fid in fids)
                    {
                        if (avgOuput == fid)
                            return true;
                    }
                }

                return false;
            }

            return false;
        }
        #endregion Static functions

        /// <summary>
        /// Picks the first positive count in the order day, week, month, year and stores it with
        /// its unit. Example: (0, 2, 3, 0) gives Week with value 2, and the month count is ignored.
        /// </summary>
        public void DetermineTimeUnit(long dayAggregation, long weekAggreagtion, long monthAggregation, long yearAggregation)
        {
            // The default is set before the checks, so when every count is zero or negative the
            // result is Day with value 1, and no earlier unit or value survives the call.
            TimeUnit = MarketManager.Data.Common.TimeUnit.Day;
            TimeUnitValue = 1;

            if (dayAggregation > 0)
            {
                TimeUnit = MarketManager.Data.Common.TimeUnit.Day;
                TimeUnitValue = dayAggregation;
            }
            else if (weekAggreagtion > 0)
            {
                TimeUnit = MarketManager.Data.Common.TimeUnit.Week;
                TimeUnitValue = weekAggreagtion;
            }
            else if (monthAggregation > 0)
            {
                TimeUnit = MarketManager.Data.Common.TimeUnit.Month;
                TimeUnitValue = monthAggregation;
            }
            else if (yearAggregation > 0)
            {
                TimeUnit = MarketManager.Data.Common.TimeUnit.Year;
                TimeUnitValue = yearAggregation;
            }
        }

        /// <summary>
        /// Wraps any text as DATE:{text} without checking it. GetSpecialDateFromAdvancedOptions
        /// recognizes only the upper-case names and codes it lists.
        /// </summary>
        public static string BuildAdvancedDateOption(string specialDate)
        {
            return DATE_START + specialDate + "}";
        }

        /// <summary>
        /// Finds the first DATE:{...} block anywhere in the options text and maps its content by
        /// exact, case-sensitive match. Example: "FILL:{LR}DATE:{LDOM}" yields LastDayOfMonth. A
        /// missing block, empty content or an unlisted value such as "monday" leaves Unspecified.
        /// </summary>
        public static SpecialDateEnum GetSpecialDateFromAdvancedOptions(string specialDate)
        {
            SpecialDateEnum specDate = SpecialDateEnum.Unspecified;
            if (!string.IsNullOrEmpty(specialDate))
            {
                string dateString = GetAdvancedOptionString(specialDate, DATE_START);
                if (!string.IsNullOrEmpty(dateString))
                {
                    switch (dateString)
                    {
                        case "MONDAY":
                            specDate = SpecialDateEnum.Monday;
                            break;
                        case "TUESDAY":
                            specDate = SpecialDateEnum.Tuesday;
                            break;
                        case "WEDNESDAY":
                            specDate = SpecialDateEnum.Wednesday;
                            break;
                        case "THURSDAY":
                            specDate = SpecialDateEnum.Thursday;
                            break;
                        case "FRIDAY":
                            specDate = SpecialDateEnum.Friday;
                            break;
                        case "SATURDAY":
                            specDate = SpecialDateEnum.Saturday;
                            break;
                        case "SUNDAY":
                            specDate = SpecialDateEnum.Sunday;
                            break;
                        case "FDOW":
                            specDate = SpecialDateEnum.FirstDayOfWeek;
                            break;
                        case "LDOW":
                            specDate = SpecialDateEnum.LastDayOfWeek;
                            break;
                        case "FDOM":
                            specDate = SpecialDateEnum.FirstDayOfMonth;
                            break;
                        case "LDOM":
                            specDate = SpecialDateEnum.LastDayOfMonth;
                            break;
                        case "FDOQ":
                            specDate = SpecialDateEnum.FirstDayOfQuarter;
                            break;
                        case "LDOQ":
                            specDate = SpecialDateEnum.LastDayOfQuarter;
                            break;
                        case "FDOY":
                            specDate = SpecialDateEnum.FirstDayOfYear;
                            break;
                        case "LDOY":
                            specDate = SpecialDateEnum.LastDayOfYear;
                            break;
                    }
                }
            }
            return specDate;
        }

        /// <summary>
        /// Inverse of GetSpecialDateFromAdvancedOptions for single values: Friday becomes
        /// "DATE:{FRIDAY}". Unspecified, or any value the switch does not list, such as a
        /// combination of flags, returns an empty string with no DATE wrapper.
        /// </summary>
        public static string GetSpecialDateString(SpecialDateEnum specialDate)
        {
            string ret = "";
            switch(specialDate)
            {
                case SpecialDateEnum.Monday:
                    ret = "MONDAY";
                    break;
                case SpecialDateEnum.Tuesday:
                    ret = "TUESDAY";
                    break;
                case SpecialDateEnum.Wednesday:
                    ret = "WEDNESDAY";
                    break;
                case SpecialDateEnum.Thursday:
                    ret = "THURSDAY";
                    break;
                case SpecialDateEnum.Friday:
                    ret = "FRIDAY";
                    break;
                case SpecialDateEnum.Saturday:
                    ret = "SATURDAY";
                    break;
                case SpecialDateEnum.Sunday:
                    ret = "SUNDAY";
                    break;
                case SpecialDateEnum.FirstDayOfWeek:
                    ret = "FDOW";
                    break;
                case SpecialDateEnum.LastDayOfWeek:
                    ret = "LDOW";
                    break;
                case SpecialDateEnum.FirstDayOfMonth:
                    ret = "FDOM";
                    break;
                case SpecialDateEnum.LastDayOfMonth:
                    ret = "LDOM";
                    break;
                case SpecialDateEnum.FirstDayOfQuarter:
                    ret = "FDOQ";
                    break;
                case SpecialDateEnum.LastDayOfQuarter:
                    ret = "LDOQ";
                    break;
                case SpecialDateEnum.FirstDayOfYear:
                    ret = "FDOY";
                    break;
                case SpecialDateEnum.LastDayOfYear:
                    ret = "LDOY";
                    break;
            }
            if(!string.IsNullOrEmpty(ret))
            {
                ret = DATE_START + ret + "}";
            }
            return ret;
        }

        /// <summary>
        /// Reads a DAYS:{...} block as a set. Each code found anywhere in the content as a
        /// substring adds its flag with a bitwise OR, so order and separators do not matter and a
        /// repeated code adds its flag once. For example, "DAYS:{FRMO}" yields Monday and Friday.
        /// </summary>
        public static SpecialDateEnum GetSpecialDaysFromAdvancedOptions(string specialDays)
        {
            SpecialDateEnum specDays = SpecialDateEnum.Unspecified;
            if (!string.IsNullOrEmpty(specialDays))
            {
                string dayString = GetAdvancedOptionString(specialDays, DAYS_START);
                if (!string.IsNullOrEmpty(dayString))
                {
                    if (dayString.IndexOf("MO") > -1)
                        specDays = specDays | SpecialDateEnum.Monday;
                    if (dayString.IndexOf("TU") > -1)
                        specDays = specDays | SpecialDateEnum.Tuesday;
                    if (dayString.IndexOf("WE") > -1)
                        specDays = specDays | SpecialDateEnum.Wednesday;
                    if (dayString.IndexOf("TH") > -1)
                        specDays = specDays | SpecialDateEnum.Thursday;
                    if (dayString.IndexOf("FR") > -1)
                        specDays = specDays | SpecialDateEnum.Friday;
                    if (dayString.IndexOf("SA") > -1)
                        specDays = specDays | SpecialDateEnum.Saturday;
                    if (dayString.IndexOf("SU") > -1)
                        specDays = specDays | SpecialDateEnum.Sunday;
                    if (dayString.IndexOf("FDOW") > -1)
                        specDays = specDays | SpecialDateEnum.FirstDayOfWeek;
                    if (dayString.IndexOf("LDOW") > -1)
                        specDays = specDays | SpecialDateEnum.LastDayOfWeek;
                    if (dayString.IndexOf("FDOM") > -1)
                        specDays = specDays | SpecialDateEnum.FirstDayOfMonth;
                    if (dayString.IndexOf("LDOM") > -1)
                        specDays = specDays | SpecialDateEnum.LastDayOfMonth;
                    if (dayString.IndexOf("FDOQ") > -1)
                        specDays = specDays | SpecialDateEnum.FirstDayOfQuarter;
                    if (dayString.IndexOf("LDOQ") > -1)
                        specDays = specDays | SpecialDateEnum.LastDayOfQuarter;
                    if (dayString.IndexOf("FDOY") > -1)
                        specDays = specDays | SpecialDateEnum.FirstDayOfYear;
                    if (dayString.IndexOf("LDOY") > -1)
                        specDays = specDays | SpecialDateEnum.LastDayOfYear;
                }
            }
            return specDays;
        }

        /// <summary>
        /// Emits the set flags as codes in a fixed order, MO through LDOY, with no separators, and
        /// wraps them as DAYS:{...}; Monday combined with Friday gives "DAYS:{MOFR}". When none of
        /// the listed flags is set, the result is an empty string.
        /// </summary>
        public static string GetSpecialDaysString(SpecialDateEnum specialDays)
        {
            string ret = "";
            if ((specialDays & SpecialDateEnum.Monday) == SpecialDateEnum.Monday)
                ret += "MO";
            if ((specialDays & SpecialDateEnum.Tuesday) == SpecialDateEnum.Tuesday)
                ret += "TU";
            if ((specialDays & SpecialDateEnum.Wednesday) == SpecialDateEnum.Wednesday)
                ret += "WE";
            if ((specialDays & SpecialDateEnum.Thursday) == SpecialDateEnum.Thursday)
                ret += "TH";
            if ((specialDays & SpecialDateEnum.Friday) == SpecialDateEnum.Friday)
                ret += "FR";
            if ((specialDays & SpecialDateEnum.Saturday) == SpecialDateEnum.Saturday)
                ret += "SA";
            if ((specialDays & SpecialDateEnum.Sunday) == SpecialDateEnum.Sunday)
                ret += "SU";
            if ((specialDays & SpecialDateEnum.FirstDayOfWeek) == SpecialDateEnum.FirstDayOfWeek)
                ret += "FDOW";
            if ((specialDays & SpecialDateEnum.LastDayOfWeek) == SpecialDateEnum.LastDayOfWeek)
                ret += "LDOW";
            if ((specialDays & SpecialDateEnum.FirstDayOfMonth) == SpecialDateEnum.FirstDayOfMonth)
                ret += "FDOM";
            if ((specialDays & SpecialDateEnum.LastDayOfMonth) == SpecialDateEnum.LastDayOfMonth)
                ret += "LDOM";
            if ((specialDays & SpecialDateEnum.FirstDayOfQuarter) == SpecialDateEnum.FirstDayOfQuarter)
                ret += "FDOQ";
            if ((specialDays & SpecialDateEnum.LastDayOfQuarter) == SpecialDateEnum.LastDayOfQuarter)
                ret += "LDOQ";
            if ((specialDays & SpecialDateEnum.FirstDayOfYear) == SpecialDateEnum.FirstDayOfYear)
                ret += "FDOY";
            if ((specialDays & SpecialDateEnum.LastDayOfYear) == SpecialDateEnum.LastDayOfYear)
                ret += "LDOY";
            if (!string.IsNullOrEmpty(ret))
            {
                ret = DAYS_START + ret + "}";
            }
            return ret;
        }

        /// <summary>
        /// Produces at most one FILL block. The checks run in the order last rate, NA, empty, and
        /// each later true flag overwrites the earlier result, so (true, true, false) gives
        /// "FILL:{NA}" and all false gives an empty string.
        /// </summary>
        public static string GetFillOptionString(bool fillWithLastRate, bool fillWithNV, bool fillWithEmpty)
        {
            string ret = "";
            if (fillWithLastRate)
                ret = FILL_START + FillOptionLastRate + "}";
            if (fillWithNV)
                ret = FILL_START + FillOptionNA + "}";
            if (fillWithEmpty)
                ret = FILL_START + FillOptionEMPTY + "}";

            return ret;
        }

        /// <summary>
        /// bool.ToString() yields True or False, which is upper-cased here to "CLEAR:{TRUE}" or
        /// "CLEAR:{FALSE}", the form IsClearOption compares against.
        /// </summary>
        public static string GetClearOptionString(bool enabled)
        {
            return CLEAR_START + enabled.ToString().ToUpper() + "}";
        }

        /// <summary>
        /// Same form as the clear option, for example "LINEWISE:{TRUE}".
        /// </summary>
        public static string GetLinewiseOptionString(bool enabled)
        {
            return LINEWISE_START + enabled.ToString().ToUpper() + "}";
        }

        public static bool IsClearOption(string option)
        {
            string fillOption = GetAdvancedOptionString(option, CLEAR_START);
            // Only the exact text TRUE counts; "CLEAR:{FALSE}", "CLEAR:{true}" or no CLEAR block
            // all give false.
            return (!string.IsNullOrEmpty(fillOption) && fillOption.Equals(Boolean.TrueString.ToUpper()));
        }

        /// <summary>
        /// Applies the same rule as IsClearOption to the LINEWISE block.
        /// </summary>
        public static bool IsLinewiseOption(string option)
        {
            string fillOption = GetAdvancedOptionString(option, LINEWISE_START);
            return (!string.IsNullOrEmpty(fillOption) && fillOption.Equals(Boolean.TrueString.ToUpper()));
        }

        /// <summary>
        /// The three fill readers each look only at the first FILL block and compare its whole
        /// content, so "FILL:{LR}" satisfies IsFillOptionLastRate and neither of the others.
        /// </summary>
        public static bool IsFillOptionLastRate(string option)
        {
            string fillOption = GetAdvancedOptionString(option, FILL_START);
            return (!string.IsNullOrEmpty(fillOption) && fillOption.Equals(FillOptionLastRate));
        }

        public static bool IsFillOptionNV(string option)
        {
            string fillOption = GetAdvancedOptionString(option, FILL_START);
            return (!string.IsNullOrEmpty(fillOption) && fillOption.Equals(FillOptionNA));
        }

        public static bool IsFillOptionEMPTY(string option)
        {
            string fillOption = GetAdvancedOptionString(option, FILL_START);
            return (!string.IsNullOrEmpty(fillOption) && fillOption.Equals(FillOptionEMPTY));
        }

        /// <summary>
        /// "LASTRATE:{EMPTY}" satisfies this test and "LASTRATE:{TRUE}" satisfies IsLastRateOption;
        /// any other content satisfies neither.
        /// </summary>
        public static bool IsLastRateOptionEMPTY(string option)
        {
            string lastRateOption = GetAdvancedOptionString(option, LASTRATE_START);
            return (!string.IsNullOrEmpty(lastRateOption) && lastRateOption.Equals(LastRateOptionEMPTY));
        }

        public static bool IsLastRateOption(string option)
        {
            string lastRateOption = GetAdvancedOptionString(option, LASTRATE_START);
            return (!string.IsNullOrEmpty(lastRateOption) && lastRateOption.Equals(LastRateOptionFILL));
        }

        /// <summary>
        /// Returns the text between the first occurrence of the prefix and the next closing brace.
        /// It returns an empty string when the options text is null or empty, the prefix is absent,
        /// or no closing brace follows. Example: for "FILL:{NA}CLEAR:{TRUE}" and the 7-character
        /// prefix CLEAR:{, index is 9 and indexEnd is 20, so the substring starts at 16 with length
        /// 20 - 9 - 7 = 4 and is TRUE.
        /// </summary>
        private static string GetAdvancedOptionString(string option, string optionPrefix)
        {
            string ret = string.Empty;
            if (!string.IsNullOrEmpty(option))
            {
                // The prefix may appear anywhere, so blocks can be concatenated in any order; only
                // the first occurrence of a repeated prefix is read.
                int index = option.IndexOf(optionPrefix);
                if (index > -1)
                {
                    // Searching from the prefix position rather than from 0 keeps the closing
                    // brace of an earlier block from ending this one.
                    int indexEnd = option.IndexOf('}', index);
                    if (indexEnd > index)
                    {
                        ret = option.Substring(index + optionPrefix.Length, indexEnd - index - optionPrefix.Length);
                    }
                }
            }
            return ret;
        }
    }
}
