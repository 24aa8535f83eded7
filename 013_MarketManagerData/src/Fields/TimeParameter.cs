/*
 * Describes a time range for a market data field, where each end can be a fixed date, a key
 * relative to the current date, or an offset. SetParameterFromString parses a parameter string
 * through TimeParameterUtils into reference dates, offset keys and relative keys. The ToString and
 * title methods write these back, preferring relative keys, then offsets, then formatted dates.
 * GetEndDate and GetStartDate resolve the range against a given day, and the start may depend on
 * the resolved end. Whether the field is historic or performance-based selects the parser and the
 * marker written for the current day.
 */
using System;
using MarketManager.Data.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using MarketManager.Core;
using System.ComponentModel;

namespace MarketManager.Data.Fields
{
    public class TimeParameter
    {
        #region constants
        /// <summary>
        /// Each tick type except Default carries a short code in its Description attribute.
        /// </summary>
        public enum AvailableTickTypes
        {
            Default = 0,
            [Description("PE")]
            ProvisionalEvaluation, // provisional evaluation
            [Description("FE")]
            FinalEvaluation, // final evaluation
            [Description("UB")]
            UnofficialBid, // bid unofficial
            [Description("UA")]
            UnofficialAsk, //  ask unofficial
            [Description("OB")]
            OfficialBid, // bid official
            [Description("OA")]
            OfficialAsk, // ask official
            [Description("YL")]
            Yield  
        }
        /// <summary>
        /// Used both to format ids and, in TryGetDateTimeSingleValue, to locate the year, month and
        /// day digits in a date text.
        /// </summary>
        public const string DateTimePatternId = "yyyyMMdd";
        public const string DateTimePatternTitle = "yyMMdd";
        /// <summary>
        /// Relative start keys understood by GetStartDate: the beginning of the year, month,
        /// quarter, week or day of the resolved end date.
        /// </summary>
        public const string BeginningOfYear = "YTD";
        public const string BeginningOfMonth = "MTD";
        public const string BeginningOfQuarter = "QTD";
        public const string BeginningOfWeek = "WTD";
        public const string BeginningOfDay = "DTD";
        /// <summary>
        /// Period codes returned by ActualPeriod and matched in ParseRelativeEndDateKey.
        /// </summary>
        public const string ActualMonth = "AM";
        public const string ActualDay = "AD";
        public const string ActualWeek = "AW";
        public const string ActualQuarter = "AQ";
        public const string ActualYear = "AY";
        #endregion
        /// <summary>
        /// Period derived from the relative end key; it is None unless ParseRelativeEndDateKey
        /// recognised one.
        /// </summary>
        protected TimePeriod actualPeriod;

        protected DateTime referenceEndDate;
        protected string relativeEndDateKey = null;

        protected DateTime referenceStartDate;
        protected string relativeStartDateKey = null;
        protected bool isHistoricField = false;

        public string ActualPeriod
        {
            get
            {
                // Maps the parsed period back to its code; None gives an empty string.
                switch (actualPeriod)
                {
                    case TimePeriod.Day: return ActualDay;
                    case TimePeriod.Month: return ActualMonth;
                    case TimePeriod.Quarter: return ActualQuarter;
                    case TimePeriod.Week: return ActualWeek;
                    case TimePeriod.Year: return ActualYear;
                    default: return "";
                }
            }
        }

        public bool IsCurrentDay
        {
            set
            {
                current = value;
            }
            get
            {
                return current;
            }
        }

        /// <summary>
        /// True means the end is the current day. A new instance starts with it set, and it takes
        /// precedence over a relative key in the end string and the end title.
        /// </summary>
        protected bool current = true;

        [XmlIgnore]
        public bool IsHistoricField
        {
            set
            {
                isHistoricField = value;
            }
            get
            {
                return isHistoricField;
            }
        }

        #region offset

        /// <summary>
        /// Offset applied to the end; Days, Weeks, Months and Years read its parts.
        /// GetRelativEndDate applies it after moving to the end of the period.
        /// </summary>
        protected Offset endOffset = new Offset();
        [XmlIgnore]
        public int Days
        {
            get
            {
                return endOffset.Days;
            }
        }
        [XmlIgnore]
        public int Weeks
        {
            get
            {
                return endOffset.Weeks;
            }
        }
        [XmlIgnore]
        public int Months
        {
            get
            {
                return endOffset.Months;
            }
        }
        [XmlIgnore]
        public int Years
        {
            get
            {
                return endOffset.Years;
            }
        }
        #region start
        /// <summary>
        /// Offset for the start; GetStartDate applies it to the resolved end date, not to the
        /// reference start date.
        /// </summary>
        protected Offset startOffset = new Offset();
        #endregion

        #endregion

        #region accessors
        public DateTime DateStart
        {
            set
            {
                referenceStartDate = value;
            }
            get
            {
                return referenceStartDate;
            }
        }
        public string StartOffset
        {
            set
            {
                startOffset.Key = value;
            }
            get
            {
                return startOffset.Key;
            }
        }
        public string RelativeStartKey
        {
            set
            {
                relativeStartDateKey = value;
            }
            get
            {
                return relativeStartDateKey;
            }
        }
        public TimePeriod StartOffsetPeriod
        {
            get
            {
                return startOffset.Period;
            }
        }
        public int StartOffsetValue
        {
            get
            {
                return startOffset.Value;
            }
        }
        [XmlIgnore]
        public bool IsOffsetedStart
        {
            get
            {
                // An offset start is recognised only by a non-empty start offset key.
                return !string.IsNullOrEmpty(startOffset.Key);
            }
        }
        [XmlIgnore]
        public bool IsRelativeStart
        {
            get
            {
                return ! string.IsNullOrEmpty(relativeStartDateKey);
            }
        }
        [XmlIgnore]
        public bool IsStartDateAbsolute
        {
            get
            {
                return !IsOffsetedStart && !IsRelativeStart;
            }
        }
        #endregion
        #region end
        public DateTime DateEnd
        {
            set
            {
                referenceEndDate = value;
            }
            get
            {
                return referenceEndDate;
            }
        }
        public string EndOffset
        {
            set
            {
                endOffset.Key = value;
            }
            get
            {
                return endOffset.Key;
            }
        }
        public string RelativeEndKey
        {
            set
            {
                relativeEndDateKey = value;
                // Setting the key re-derives actualPeriod and the end offset, so both follow every
                // assignment; null resets them.
                ParseRelativeEndDateKey(relativeEndDateKey);
            }
            get
            {
                return relativeEndDateKey;
            }
        }
        public TimePeriod EndOffsetPeriod
        {
            get
            {
                return endOffset.Period;
            }
        }
        public int EndOffsetValue
        {
            get
            {
                return endOffset.Value;
            }
        }
        [XmlIgnore]
        public bool IsOffsetedEnd
        {
            get
            {
                return !string.IsNullOrEmpty(endOffset.Key);
            }
        }
        [XmlIgnore]
        public bool IsRelativeEnd
        {
            get
            {
                return !string.IsNullOrEmpty(relativeEndDateKey);
            }
        }
        [XmlIgnore]
        public bool IsEndDateAbsolute
        {
            get
            {
                // Absolute here means neither current-day nor relative, so an end offset alone
                // does not make the end non-absolute.
                return !IsCurrentDay && !IsRelativeEnd;
            }
        }
        #endregion
        #region construction

        public TimeParameter()
        {
        }

        /// <summary>
        /// major constructor to parse a field id
        /// </summary>
        /// <param name="fieldId"></param>
        public TimeParameter(string fieldId)
        {
            string fieldParameter;

            // Performance ids are tried before historic ones. An id matching neither leaves a
            // non-historic instance with current set and no dates.
            if (PerformanceFieldUtils.TryParseParameterFromFieldId(fieldId, out fieldParameter))
            {
                isHistoricField = false;
            }
            else if (HistoricFieldUtils.TryParseParameterFromFieldId(fieldId, out fieldParameter))
            {
                isHistoricField = true;
            }
            else
            {
                isHistoricField = false;
                return;
            }
            SetParameterFromString(fieldParameter);
        }
        /// <summary>
        /// minor constructor to build a parameter string
        /// </summary>
        public TimeParameter(string offset, DateTime? date, bool isDateCurrentDate, bool isHistoricField)
        {
            // A missing date becomes DateTime.MaxValue.
            referenceEndDate = date.HasValue ? date.Value : DateTime.MaxValue;
            endOffset.Key = offset;
            current = isDateCurrentDate;
            this.isHistoricField = isHistoricField;
        }
        #endregion
        #region methods
        #region api

        protected DateTime GetWeekEnd(DateTime date)
        {
            // Counts the days since DateTime(1,1,1), which is a Monday, rounds down to a whole
            // week and adds six, giving the Sunday of the date's week. For example, 10 elapsed
            // days give 7 + 6 = 13, the following Sunday. The time of day is dropped.
            var weekEnd = date.Subtract(new DateTime(1,1,1));
            var weekEndDays = ((weekEnd.Days / 7)*7)+6;
            return new DateTime(1,1,1).AddDays(weekEndDays);
        }
        protected int GetQuarter(int month)
        {
            // Months 1–3 give 1 and months 4–6 give 2, and so on; for example, month 5 gives
            // (4/3)+1 = 2.
            return ((month-1)/3)+1;
        }
        public virtual bool SetParameterFromString(string parameterString)
        {
            string dateFromString;
            string dateToString;
            string startOffsetString;
            string endOffsetString;
            string relativeDateKey;
            string relativeStart;
            int offset;
            // isHistoricField is passed to the parser, so it has to be set before this call, as
            // the field-id constructor does.
            if (TimeParameterUtils.TryParseParameter(parameterString, isHistoricField, out dateFromString, out dateToString, out startOffsetString, out relativeStart,
                    out endOffsetString, out relativeDateKey, out offset))
            {
                if (dateFromString.Length > 0)
                {
                    // A text that does not convert sets the start date to DateTime.MinValue.
                    TryConvertTextToDate(dateFromString, out referenceStartDate);
                }
                if (dateToString.Length > 0)
                {
                    TryConvertTextToDate(dateToString, out referenceEndDate);
                    // An explicit end date turns off current-day mode.
                    current = false;
                }
                else
                {
                    // Without an end date, a performance field is current only when its end offset
                    // is NOW or TODAY; a historic field keeps its existing flag.
                    if (!isHistoricField)
                        current = endOffsetString.Equals("NOW") || endOffsetString.Equals("TODAY");
                }
                RelativeStart = relativeStart;
                startOffset.Key = startOffsetString;

                RelativeEndKey = relativeDateKey;
                ParseRelativeEndDateKey(RelativeEndKey);
                return true;
            }
            return false;
        }

        protected static bool TryConvertTextToDate(string timeStampAsText, out DateTime timeStamp)
        {
            int year;
            TryGetDateTimeSingleValue(timeStampAsText, "y", out year);
            int month;
            TryGetDateTimeSingleValue(timeStampAsText, "M", out month);
            int day;
            TryGetDateTimeSingleValue(timeStampAsText, "d", out day);
            try
            {
                // Any part that failed to parse is 0, and a month or day of 0 makes the
                // constructor throw, so the method then returns false with DateTime.MinValue.
                timeStamp = new DateTime(year, month, day, 0, 0, 0);
                return true;
            }
            catch
            {
                timeStamp = DateTime.MinValue;
                return false;				
            }
        }

        protected static bool TryGetDateTimeSingleValue(string timeStampAsText, string patternKey, out int value)
        {
            // Positions come from the pattern yyyyMMdd: y spans characters 0–3, M spans 4–5 and d
            // spans 6–7, so the text has to follow that layout.
            int beginIndex = DateTimePatternId.IndexOf(patternKey);
            int length = DateTimePatternId.LastIndexOf(patternKey) - beginIndex + 1;
            if (length <= 0 || !Int32.TryParse(timeStampAsText.Substring(beginIndex, length), out value))
            {
                value = 0;
                return false;
            }
            return true;
        }

        public virtual string GetId()
        {
            // The id is the start string and the end string joined by one space.
            return GetStartDateToString() + " " + GetEndDateToString();
        }
        public string GetStartDateToString()
        {
            return GetStartDateToString(DateTimePatternId);
        }
        public string GetStartDateToString(string format)
        {
            // A relative key is preferred over the offset key, which is preferred over the
            // formatted date.
            if (IsRelativeStart)
            {
                return relativeStartDateKey;
            }
            else if (IsOffsetedStart)
            {
                return startOffset.Key;
            }
            else
            {
                return referenceStartDate.ToString(format);
            }
        }
        public DateTime GetStartDate()
        {
            return GetStartDate(DateTime.Today);
        }
        /// <summary>
        /// The relative and offset branches resolve the end date against currentDate.
        /// </summary>
        public DateTime GetStartDate(DateTime currentDate)
        {
            DateTime start;
            if (IsRelativeStart)
            {
                // A relative start is computed from the resolved end, not from currentDate
                // directly.
                start = GetEndDate(currentDate);
                switch (relativeStartDateKey)
                {
                    case BeginningOfYear:
                        start = new DateTime(start.Year, 1, 1);
                        break;
                    case BeginningOfMonth:
                        start = new DateTime(start.Year, start.Month, 1);
                        break;
                    case BeginningOfDay:
                        start = new DateTime(start.Year, start.Month, start.Day);
                        break;
                    case BeginningOfQuarter:
                        // For example, an end in month 5 lies in quarter 2, giving (2-1)*3+1 =
                        // month 4, day 1.
                        int beginningOfQuarter = (GetQuarter(start.Month)-1) * 3+1;
                        start = new DateTime(start.Year, beginningOfQuarter, 1);
                        break;
                    case BeginningOfWeek:
                        // Six days before the week's Sunday is its Monday.
                        start = GetWeekEnd(start).AddDays(-6);
                        break;
                }
                return start;
            }
            else if(startOffset.IsOffset)
            {
                // The start offset is applied to the resolved end date.
                start = startOffset.ApplyOffset(GetEndDate(currentDate));
            }
            else
            {
                start = referenceStartDate;
            }
            return start;
        }
        public string GetStartOffsetPeriodToString()
        {
            return startOffset.GetPeriodToString();
        }
        public string GetStartTitle()
        {
            if (IsRelativeStart)
            {
                return relativeStartDateKey;
            }
            else if (IsOffsetedEnd)
            {
                return endOffset.Key;
            }
            else
            {
                return referenceStartDate.ToString(DateTimePatternTitle);
            }
        }
        public string GetEndDateToString()
        {
            return GetEndDateToString(DateTimePatternId);
        }
        public string GetEndDateToString(string format)
        {
            // Current-day mode wins over a relative key; the marker written depends on whether the
            // field is historic.
            if (current)
            {
                if (isHistoricField)
                {
                    return HistoricFieldUtils.CurrentString;
                }
                else
                {
                    return PerformanceFieldUtils.CurrentString;
                }
            }
            else if (IsRelativeEnd)
            {
                return relativeEndDateKey;
            }
            else
            {
                return referenceEndDate.ToString(format);
            }
        }
        public DateTime GetEndDate()
        {
            return GetEndDate(DateTime.Today);
        }
        public DateTime GetEndDate(DateTime currentDate)
        {
            // A fixed date applies when neither current nor relative is set. Otherwise the
            // relative computation runs, even if current is also set. Only a current-only end
            // returns currentDate itself.
            if (IsEndDateAbsolute)
            {
                return referenceEndDate;
            }
            else if (IsRelativeEnd)
            {
                return GetRelativEndDate(currentDate);
            }
            else
            {
                return currentDate;
            }
        }
        public string GetEndOffsetPeriodToString()
        {
            return endOffset.GetPeriodToString();
        }
        protected void ParseRelativeEndDateKey(string relativeDateKey){
            // Resets first, so a key that is empty or fails to parse leaves the period None and a
            // zero end offset.
            actualPeriod = TimePeriod.None;
            endOffset.Period = TimePeriod.None;
            endOffset.Value = 0;
            string period;
            string actual;
            int value;
            // Tests the field relativeEndDateKey rather than the argument; both callers pass that
            // field.
            if(IsRelativeEnd && TimeParameterUtils.TryParseRelativEnd(relativeDateKey, out period, out value, out actual)){
                endOffset.Value = value;
                // actual names the offset's period and value is its amount, while period is
                // matched against the Actual* codes below.
                endOffset.SetPeriod(actual);
                if(period == ActualDay)
                {
                    actualPeriod = TimePeriod.Day;
                }else if(period == ActualMonth)
                {
                    actualPeriod = TimePeriod.Month;
                }else if(period == ActualQuarter)
                {
                    actualPeriod = TimePeriod.Quarter;
                }else if(period == ActualWeek)
                {
                    actualPeriod = TimePeriod.Week;
                }else if(period == ActualYear)
                {
                    actualPeriod = TimePeriod.Year;
                }
            }
        }
        private DateTime GetRelativEndDate(DateTime currentDate)
        {
            if (IsRelativeEnd)
            {
                DateTime date = currentDate;
                // Moves to the end of the chosen period before the end offset is applied; a None
                // period keeps currentDate with its time of day.
                switch(actualPeriod){
                    case TimePeriod.Day:
                        date = date.Date;
                        break;
                    case TimePeriod.Month:
                        // Last day of the month, for example day 29 for February in a leap year.
                        date = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
                        break;
                    case TimePeriod.Quarter:
                        // For example, month 5 gives quarter 2, hence month 6 and its last day.
                        int month = GetQuarter(date.Month)*3;
                        date = new DateTime(date.Year, month, DateTime.DaysInMonth(date.Year, month));
                        break;
                    case TimePeriod.Week:
                        date = GetWeekEnd(date);
                        break;
                    case TimePeriod.Year:
                        date = new DateTime(date.Year,12,31);
                        break;
                }
                date = endOffset.ApplyOffset(date);
                return date;
            }
            // Reached only when no relative key is set.
            return DateTime.MaxValue;
        }
        public string GetEndTitle()
        {
            if (current)
            {
                if (isHistoricField)
                {
                    return HistoricFieldUtils.CurrentString;
                }
                else
                {
                    return PerformanceFieldUtils.CurrentString;
                }
            }
            else if (IsRelativeEnd)
            {
                return relativeEndDateKey;
            }
            else
            {
                // Uses the two-digit-year title pattern rather than the id pattern.
                return referenceEndDate.ToString(DateTimePatternTitle);
            }
        }
        #endregion
        #region obsolet
        /// <summary>
        /// Alias of DateStart.
        /// </summary>
        public DateTime DateFrom{
            set{
                DateStart = value;
            }
            get{
                return DateStart;
            }
        }
        /// <summary>
        /// Alias of DateEnd.
        /// </summary>
        public DateTime DateTo{
            set{
                DateEnd = value;
            }
            get{
                return DateEnd;
            }
        }
        /// <summary>
        /// Maps to the start offset, not the end offset.
        /// </summary>
        public string Offset{
            get{
                return StartOffset;
            }
            set{
                StartOffset = value;
            }
        }
        public string RelativeStart
        {
            get
            {
                return RelativeStartKey;
            }
            set
            {
                RelativeStartKey = value;
            }
        }
        /// <summary>
        /// Goes through RelativeEndKey, so setting it also re-parses the end period and offset.
        /// </summary>
        public string RelativeEnd
        {
            set
            {
                RelativeEndKey = value;
            }
            get
            {
                return RelativeEndKey;
            }
        }
        #endregion
        #endregion
    }
}
