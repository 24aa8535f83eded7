/*
 * Holds dated market records and reshapes lists of them for output. HistoryValues is one
 * COM-exposed record of price, fund and LME-style fields; GetHistoryValue picks one field by enum
 * flag, and Clone copies the record. SortableHistoryValues owns a list of these records. Its sort
 * methods rebuild that list in date order and drop entries with repeated timestamps. Its two
 * filter entry points build a new SortableHistoryValues holding only entries at calendar
 * boundaries, such as a given weekday or the start or end of a week, month, quarter or year. The
 * filters compare each entry with its neighbour, so they match calendar periods only on a list
 * already in ascending date order; YieldStructure and YieldValue are plain holders for yield terms
 * and values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    /// <summary>
    /// Exposed to COM under a fixed GUID and ProgId with no class interface, so COM clients work
    /// through the interfaces it implements. isFilledUp, the GetHistoryValue overloads and
    /// TypeSafeClone are not declared in IHistoryValues.
    /// </summary>
    [Guid("B114407C-F097-44CB-AD02-4E037569AE3F")]
    [ProgId("HistoryValues")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class HistoryValues : ICloneable,
                                 IHistoryValues
    {
        /// <summary>
        /// Clone does not copy this, so every clone starts with it false.
        /// </summary>
        public bool isFilledUp { get; set; }

        /// <summary>
        /// The key for sorting, duplicate removal and every calendar filter in
        /// SortableHistoryValues; each GetHistoryValue overload returns it for its Date flag.
        /// </summary>
        public DateTime time { get; set; }

        [ComVisible(true)]
        public double open { get; set; }

        [ComVisible(true)]
        public double high { get; set; }

        [ComVisible(true)]
        public double low { get; set; }

        [ComVisible(true)]
        public double close { get; set; }

        [ComVisible(true)]
        public double volume { get; set; }

        [ComVisible(true)]
        public double redemption { get; set; }

        [ComVisible(true)]
        public double issue { get; set; }

        [ComVisible(true)]
        public int count { get; set; }

        [ComVisible(true)]
        public double provEvaluation { get; set; }

        [ComVisible(true)]
        public double interpoClosing { get; set; }

        [ComVisible(true)]
        public double unofficialBid { get; set; }

        [ComVisible(true)]
        public double unofficialAsk { get; set; }

        [ComVisible(true)]
        public double officialBid { get; set; }

        [ComVisible(true)]
        public double officialAsk { get; set; }

        [ComVisible(true)]
        public double settlement { get; set; }

        [ComVisible(true)]
        public double trade { get; set; }

        /// <summary>
        /// Leaves every number at 0 and time at DateTime.MinValue until the setters are used.
        /// </summary>
        public HistoryValues()
        { }

        /// <summary>
        /// Returns the boxed value for the first flag that field contains, tested in the order
        /// Date, Issue, Redemption, so a combined Date|Issue yields time; returns an empty string
        /// when none of these flags is set.
        /// </summary>
        public object GetHistoryValue(FondFieldId field)
        {
            if (field.HasFlag(FondFieldId.Date)) return time;
            if (field.HasFlag(FondFieldId.Issue)) return issue;
            if (field.HasFlag(FondFieldId.Redemption)) return redemption;
            return "";
        }
        /// <summary>
        /// Uses the same first-match rule, but Date is tested last, so a value combining Close and
        /// Date returns close rather than time. Results are a boxed double or DateTime, or an empty
        /// string when no listed flag matches.
        /// </summary>
        public object GetHistoryValue(BondFieldId field)
        {
            if (field.HasFlag(BondFieldId.Open)) return open;
            if (field.HasFlag(BondFieldId.High)) return high;
            if (field.HasFlag(BondFieldId.Low)) return low;
            if (field.HasFlag(BondFieldId.Close)) return close;
            if (field.HasFlag(BondFieldId.Volume)) return volume;
            if (field.HasFlag(BondFieldId.Date)) return time;
            return "";
        }
        /// <summary>
        /// Date is tested first here. Final_Evaluation reads interpoClosing, and Settlement is
        /// tested after Trade, so a field carrying both returns trade.
        /// </summary>
        public object GetHistoryValue(LMEFieldId field)
        {
            if (field.HasFlag(LMEFieldId.Date)) return time;
            if (field.HasFlag(LMEFieldId.Provisional_Evaluation)) return provEvaluation;
            if (field.HasFlag(LMEFieldId.Final_Evaluation)) return interpoClosing;
            if (field.HasFlag(LMEFieldId.Unofficial_Bid)) return unofficialBid;
            if (field.HasFlag(LMEFieldId.Unofficial_Ask)) return unofficialAsk;
            if (field.HasFlag(LMEFieldId.Official_Bid)) return officialBid;
            if (field.HasFlag(LMEFieldId.Official_Ask)) return officialAsk;
            if (field.HasFlag(LMEFieldId.Trade)) return trade;
            if (field.HasFlag(LMEFieldId.Settlement)) return settlement;
            return "";
        }

        /// <summary>
        /// Copies every stored value except isFilledUp into a new instance; all copied members are
        /// value types, so the copy shares no state with the source.
        /// </summary>
        public object Clone()
        {
            return new HistoryValues { close = close,
                                       count = count,
                                       high = high,
                                       issue = issue,
                                       low = low,
                                       open = open,
                                       redemption = redemption,
                                       time = time,
                                       volume = volume,
                                       provEvaluation = provEvaluation,
                                       interpoClosing = interpoClosing,
                                       unofficialBid = unofficialBid,
                                       unofficialAsk = unofficialAsk,
                                       officialBid = officialBid,
                                       officialAsk = officialAsk,
                                       trade = trade,
                                       settlement = settlement };
        }

        /// <summary>
        /// Clone with the cast done once; FillData and SearchForDayInWeekExact use it to get
        /// independent copies they can redate or return.
        /// </summary>
        public HistoryValues TypeSafeClone()
        {
            return (HistoryValues)Clone();
        }
    }

    /// <summary>
    /// Hidden from COM. Wraps one list of HistoryValues: sorting rewrites that list in place, while
    /// the filter methods only read it and return a new instance, though most filters put the same
    /// entry objects, not copies, into the result.
    /// </summary>
    [ComVisible(false)]
    public class SortableHistoryValues
    {
        /// <summary>
        /// The enum defines the four valid quarters (jan-mri, apr-jun, jul-sep, oct-dec)
        /// Unspecified is set for initialization. No valid value.
        /// </summary>
        public enum Quarter
        {
            First = 1,
            Second = 2,
            Third = 3,
            Fourth = 4,
            Unspecified = 5
        }
        /// <summary>
        /// The single list every method reads. ValueList hands it out directly, so callers fill it
        /// through that property and still see the same object after a sort.
        /// </summary>
        private List<HistoryValues> m_valueList;
        public List<HistoryValues> ValueList
        {
            get { return m_valueList; }
        }

        public SortableHistoryValues()
        {
            m_valueList = new List<HistoryValues>();
        }

        /// <summary>
        /// For each neighbouring pair of original entries more than one day apart, appends clones
        /// of the earlier entry dated on each day between them. Example: entries on day 3 and day 6
        /// give a span of 3 days, so j runs 0 and 1 and clones dated day 4 and day 5 are added. The
        /// clones go after all existing entries, so the list is out of date order until
        /// SortAscending runs.
        /// </summary>
        private void FillData()
        {
            // A snapshot keeps the loop bound at the original count while clones are appended to
            // m_valueList.
            List<HistoryValues> filledInValues = new List<HistoryValues>(m_valueList);

            for (int i = 1; i < filledInValues.Count; i++)
            {
                if (filledInValues.Count > 1)
                {
                    // The live list still holds the original entry at i-1, because clones are only
                    // appended after the original indices.
                    HistoryValues prevValue = ValueList[i-1];
                    TimeSpan span = filledInValues[i].time - prevValue.time;
                    // span.Days counts whole days only, so entries on consecutive days, or less
                    // than two full days apart, add nothing.
                    if (span.Days > 1)
                    {
                        for (int j = 0; j < span.Days - 1; j++)
                        {
                            HistoryValues hv = prevValue.TypeSafeClone();
                            // Offsets count from the earlier entry's own time, so each clone keeps
                            // that entry's time of day.
                            hv.time = hv.time.AddDays(j + 1);
                            m_valueList.Add(hv);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refills the same list object, so references taken from ValueList see the sorted order;
        /// entries sharing a timestamp are reduced to one.
        /// </summary>
        public void SortAscending()
        {
            SortedList<DateTime, HistoryValues> sorted = InternSortAscending();
            m_valueList.Clear();
            m_valueList.AddRange(sorted.Values);
        }
        /// <summary>
        /// Walks the ascending, deduplicated result by index from the end, giving newest first.
        /// </summary>
        public void SortDescending()
        {
            SortedList<DateTime, HistoryValues> sorted = InternSortAscending();
            m_valueList.Clear();
            for (int i = sorted.Count - 1; i >= 0; i--)
            {
                m_valueList.Add(sorted.Values[i]);
            }
        }
        /// <summary>
        /// Keys the entries by time. SortedList rejects duplicate keys, so when two entries share a
        /// timestamp only the first one met in the list is kept.
        /// </summary>
        private SortedList<DateTime, HistoryValues> InternSortAscending()
        {
            SortedList<DateTime, HistoryValues> sorted = new SortedList<DateTime, HistoryValues>();
            foreach (HistoryValues hv in m_valueList)
            {
                if (!sorted.ContainsKey(hv.time))
                {
                    sorted.Add(hv.time, hv);
                }
            }
            return sorted;
        }

        /// <summary>
        /// Applies exactly one filter named by dateFilter and returns its picks in a new instance;
        /// an empty source list, or a value matching no single case, gives an empty result.
        /// </summary>
        public SortableHistoryValues SpecialDateFilteredValues(SpecialDateEnum dateFilter)
        {
            SortableHistoryValues filteredValues =  new SortableHistoryValues();
            // FilterDay reads ValueList[0], which would throw on an empty list, so the empty case
            // is settled here before any filter runs.
            if (ValueList.Count > 0)
            {
                switch (dateFilter)
                {
                    case SpecialDateEnum.Unspecified:
                        // Unspecified copies references, not clones, so edits to the result change the
                        // source entries.
                        filteredValues.ValueList.AddRange(ValueList);
                        break;
                    case SpecialDateEnum.Monday:
                        FilterDay(ref filteredValues, DayOfWeek.Monday);
                        break;
                    case SpecialDateEnum.Tuesday:
                        FilterDay(ref filteredValues, DayOfWeek.Tuesday);
                        break;
                    case SpecialDateEnum.Wednesday:
                        FilterDay(ref filteredValues, DayOfWeek.Wednesday);
                        break;
                    case SpecialDateEnum.Thursday:
                        FilterDay(ref filteredValues, DayOfWeek.Thursday);
                        break;
                    case SpecialDateEnum.Friday:
                        FilterDay(ref filteredValues, DayOfWeek.Friday);
                        break;
                    case SpecialDateEnum.Saturday:
                        FilterDay(ref filteredValues, DayOfWeek.Saturday);
                        break;
                    case SpecialDateEnum.Sunday:
                        FilterDay(ref filteredValues, DayOfWeek.Sunday);
                        break;
                    case SpecialDateEnum.FirstDayOfWeek:
                        FilterFirstDayOfWeek(ref filteredValues);
                        break;
                    case SpecialDateEnum.LastDayOfWeek:
                        FilterLastDayOfWeek(ref filteredValues);
                        break;
                    case SpecialDateEnum.FirstDayOfMonth:
                        FilterFirstDayOfMonth(ref filteredValues);
                        break;
                    case SpecialDateEnum.LastDayOfMonth:
                        FilterLastDayOfMonth(ref filteredValues);
                        break;
                    case SpecialDateEnum.FirstDayOfQuarter:
                        FilterFirstDayOfQuarter(ref filteredValues);
                        break;
                    case SpecialDateEnum.LastDayOfQuarter:
                        LastDayOfQuarter(ref filteredValues);
                        break;
                    case SpecialDateEnum.FirstDayOfYear:
                        FilterFirstDayOfYear(ref filteredValues);
                        break;
                    case SpecialDateEnum.LastDayOfYear:
                        FilterLastDayOfYear(ref filteredValues);
                        break;
                    default:
                        // MIXED SITUATION DONT KNOW WHICH FILTER, another SpecialFilter Method has to be called..
                        break;
                }
            }
            return filteredValues;
        }
        /// <summary>
        /// Works like SpecialDateFilteredValues, but treats dateFilter as a set of flags and runs
        /// every matching filter in the fixed order below. Each filter adds to the same result,
        /// which is not re-sorted, so an entry picked by two filters appears twice.
        /// </summary>
        public SortableHistoryValues SpecialDaysFilteredValues(SpecialDateEnum dateFilter, bool addLastDay)
        {
            SortableHistoryValues filteredValues = new SortableHistoryValues();
            if (ValueList.Count > 0)
            {
                switch (dateFilter)
                {
                    case SpecialDateEnum.Unspecified:
                        filteredValues.ValueList.AddRange(ValueList);
                        break;
                    default:
                        if ((dateFilter & SpecialDateEnum.Monday) == SpecialDateEnum.Monday)
                        {
                            FilterDay(ref filteredValues, DayOfWeek.Monday);
                        }
                        if ((dateFilter & SpecialDateEnum.Tuesday) == SpecialDateEnum.Tuesday)
                        {
                            FilterDay(ref filteredValues, DayOfWeek.Tuesday);
                        }
                        if ((dateFilter & SpecialDateEnum.Wednesday) == SpecialDateEnum.Wednesday)
                        {
                            FilterDay(ref filteredValues, DayOfWeek.Wednesday);
                        }
                        if ((dateFilter & SpecialDateEnum.Thursday) == SpecialDateEnum.Thursday)
                        {
                            FilterDay(ref filteredValues, DayOfWeek.Thursday);
                        }
                        if ((dateFilter & SpecialDateEnum.Friday) == SpecialDateEnum.Friday)
                        {
                            FilterDay(ref filteredValues, DayOfWeek.Friday);
                        }
                        if ((dateFilter & SpecialDateEnum.Saturday) == SpecialDateEnum.Saturday)
                        {
                            FilterDay(ref filteredValues, DayOfWeek.Saturday);
                        }
                        if ((dateFilter & SpecialDateEnum.Sunday) == SpecialDateEnum.Sunday)
                        {
                            FilterDay(ref filteredValues, DayOfWeek.Sunday);
                        }
                        if ((dateFilter & SpecialDateEnum.FirstDayOfWeek) == SpecialDateEnum.FirstDayOfWeek)
                        {
                            FilterFirstDayOfWeek(ref filteredValues);
                        }
                        // The Last filters insert at index 0, so their picks land ahead of
                        // everything the earlier filters already added to the result.
                        if ((dateFilter & SpecialDateEnum.LastDayOfWeek) == SpecialDateEnum.LastDayOfWeek)
                        {
                            FilterLastDayOfWeek(ref filteredValues);
                        }
                        if ((dateFilter & SpecialDateEnum.FirstDayOfMonth) == SpecialDateEnum.FirstDayOfMonth)
                        {
                            FilterFirstDayOfMonth(ref filteredValues);
                        }
                        if ((dateFilter & SpecialDateEnum.LastDayOfMonth) == SpecialDateEnum.LastDayOfMonth)
                        {
                            FilterLastDayOfMonth(ref filteredValues);
                        }
                        if ((dateFilter & SpecialDateEnum.FirstDayOfQuarter) == SpecialDateEnum.FirstDayOfQuarter)
                        {
                            FilterFirstDayOfQuarter(ref filteredValues);
                        }
                        if ((dateFilter & SpecialDateEnum.LastDayOfQuarter) == SpecialDateEnum.LastDayOfQuarter)
                        {
                            LastDayOfQuarter(ref filteredValues);
                        }
                        if ((dateFilter & SpecialDateEnum.FirstDayOfYear) == SpecialDateEnum.FirstDayOfYear)
                        {
                            FilterFirstDayOfYear(ref filteredValues);
                        }
                        if ((dateFilter & SpecialDateEnum.LastDayOfYear) == SpecialDateEnum.LastDayOfYear)
                        {
                            FilterLastDayOfYear(ref filteredValues);
                        }
                        // Adds the final source entry as is, even when a filter already picked it;
                        // on an ascending list this is the newest entry.
                        if (addLastDay)
                        {
                            filteredValues.ValueList.Add(ValueList[ValueList.Count - 1]);
                        }
                    break;
                }
            }
            return filteredValues;
        }
        /// <summary>
        /// Numbers weeks with the current culture's calendar, Monday as first day and week 1 being
        /// the week that holds January 1. Numbers restart every year, so the last December days and
        /// the first January days get different numbers even inside one Monday-to-Sunday week.
        /// Numbers start at 1, so the 0 used as a start value by FilterFirstDayOfWeek never
        /// matches.
        /// </summary>
        public static int GetWeekNumber(DateTime dtPassed)
        {
            System.Globalization.CultureInfo ciCurr = System.Globalization.CultureInfo.CurrentCulture;
            int weekNum = ciCurr.Calendar.GetWeekOfYear(dtPassed, System.Globalization.CalendarWeekRule.FirstDay, System.DayOfWeek.Monday);
            return weekNum;
        }
        /// <summary>
        /// Months 1-3 map to First, 4-6 to Second, 7-9 to Third and the rest to Fourth, so a date
        /// in August gives Third.
        /// </summary>
        public static Quarter GetQuarter(DateTime dateTime)
        {
            Quarter quarter;
            int month = dateTime.Month;
            if (month <= 3) quarter = Quarter.First;
            else if (month >= 4 && month <= 6) quarter = Quarter.Second;
            else if (month >= 7 && month <= 9) quarter = Quarter.Third;
            else quarter = Quarter.Fourth;

            return quarter;
        }

        /// <summary>
        /// Splits the list into runs of consecutive entries sharing a week number and adds a clone
        /// of the entry in each run that falls on dayToSearchFor. A run without that weekday adds
        /// nothing; for example, a run holding Monday, Tuesday and Wednesday entries adds nothing
        /// for Thursday.
        /// </summary>
        private void FilterDay(ref SortableHistoryValues filteredValues, DayOfWeek dayToSearchFor)
        {
            // Starting one below the first entry's week number makes the first entry open a run.
            int currentWeek = GetWeekNumber(ValueList[0].time) - 1;
            for (int i = 0; i < ValueList.Count; i++)
            {
                HistoryValues hV = ValueList[i];
                int week = GetWeekNumber(hV.time);
                if (week != currentWeek)
                {
                    List<HistoryValues> hVs = new List<HistoryValues>();
                    // Advances i through the run, stopping at the first entry of the next week or
                    // at the end of the list.
                    while (GetWeekNumber(hV.time) == week)
                    {
                        hVs.Add(ValueList[i]);
                        i++;
                        if (i == ValueList.Count) break;
                        hV = ValueList[i];
                    }
                    HistoryValues valueFound = SearchForDayInWeekExact(hVs, dayToSearchFor);
                    if (valueFound != null)
                    {
                        filteredValues.ValueList.Add(valueFound);
                    }
                    // Steps back one because the for loop's increment would otherwise skip the
                    // first entry of the next run.
                    i--;
                }

                // Runs are told apart by week number alone, so the next entry, already known to
                // have a different number, opens the next run.
                currentWeek = week;
            }
        }

        /// <summary>
        /// Every branch tests the weekday it names, so the result is a clone of the first entry in
        /// weekValues whose weekday equals dayToSearchFor, or null when there is none or the list
        /// is empty.
        /// </summary>
        public HistoryValues SearchForDayInWeekExact(List<HistoryValues> weekValues, DayOfWeek dayToSearchFor)
        {
            HistoryValues specialValue = null;
            foreach (HistoryValues value in weekValues)
            {
                if (dayToSearchFor == DayOfWeek.Monday)
                {
                    if (value.time.DayOfWeek == DayOfWeek.Monday)
                    {
                        specialValue = value.TypeSafeClone();
                        break;
                    }
                }
                else if (dayToSearchFor == DayOfWeek.Tuesday)
                {
                    if (value.time.DayOfWeek == DayOfWeek.Tuesday)
                    {
                        specialValue = value.TypeSafeClone();
                        break;
                    }
                }
                else if (dayToSearchFor == DayOfWeek.Wednesday)
                {
                    if (value.time.DayOfWeek == DayOfWeek.Wednesday)
                    {
                        specialValue = value.TypeSafeClone();
                        break;
                    }
                }
                else if (dayToSearchFor == DayOfWeek.Thursday)
                {
                    if (value.time.DayOfWeek == DayOfWeek.Thursday)
                    {
                        specialValue = value.TypeSafeClone();
                        break;
                    }
                }
                else if (dayToSearchFor == DayOfWeek.Friday)
                {
                    if (value.time.DayOfWeek == DayOfWeek.Friday)
                    {
                        specialValue = value.TypeSafeClone();
                        break;
                    }
                }
                else if (dayToSearchFor == DayOfWeek.Saturday)
                {
                    if (value.time.DayOfWeek == DayOfWeek.Saturday)
                    {
                        specialValue = value.TypeSafeClone();
                        break;
                    }
                }
                else if (dayToSearchFor == DayOfWeek.Sunday)
                {
                    if (value.time.DayOfWeek == DayOfWeek.Sunday)
                    {
                        specialValue = value.TypeSafeClone();
                        break;
                    }
                }
            }
            return specialValue;
        }

        /// <summary>
        /// Adds the original object that opens each run of a shared week number; the start value 0
        /// is never a week number, so the first entry is always taken.
        /// </summary>
        private void FilterFirstDayOfWeek(ref SortableHistoryValues filteredValues)
        {
            int currentWeek = 0;
            foreach (HistoryValues hV in ValueList)
            {
                int week = GetWeekNumber(hV.time);
                if (currentWeek != week)
                {
                    filteredValues.ValueList.Add(hV);
                    currentWeek = GetWeekNumber(hV.time);
                }
            }
        }
        /// <summary>
        /// Walks backward and inserts at the front, so it picks the last entry of each week run
        /// while keeping the picks in source order; int.MaxValue is never a week number, so the
        /// final entry is always taken.
        /// </summary>
        private void FilterLastDayOfWeek(ref SortableHistoryValues filteredValues)
        {
            int currentWeek = int.MaxValue;
            for (int i = ValueList.Count-1; i >=0; i--)
            {
                HistoryValues hV = ValueList[i];
                int week = GetWeekNumber(hV.time);
                if (currentWeek != week)
                {
                    filteredValues.ValueList.Insert(0, hV);
                    currentWeek = GetWeekNumber(hV.time);
                }
            }
        }

        /// <summary>
        /// Adds an entry whenever its month number differs from the previous entry's. Only the
        /// month is compared, not the year, and 0 is never a month, so the first entry is always
        /// taken.
        /// </summary>
        private void FilterFirstDayOfMonth(ref SortableHistoryValues filteredValues)
        {
            int currentMonth = 0;
            foreach (HistoryValues hV in ValueList)
            {
                if (currentMonth != hV.time.Month)
                {
                    filteredValues.ValueList.Add(hV);
                    currentMonth = hV.time.Month;
                }
            }
        }
        /// <summary>
        /// Mirrors FilterFirstDayOfMonth by walking backward with front insertion, taking the last
        /// entry of each month run; 13 is never a month, so the final entry is always taken.
        /// </summary>
        private void FilterLastDayOfMonth(ref SortableHistoryValues filteredValues)
        {
            int currentMonth = 13;
            for (int i = ValueList.Count - 1; i >= 0; i--)
            {
                HistoryValues hV = ValueList[i];
                if (currentMonth != hV.time.Month)
                {
                    filteredValues.ValueList.Insert(0, hV);
                    currentMonth = hV.time.Month;
                }
            }
        }

        private void FilterFirstDayOfQuarter(ref SortableHistoryValues filteredValues)
        {
            // Starts from Unspecified, which GetQuarter never returns, so the first entry of the
            // opening quarter is added as well as the first entry of each later quarter.
            Quarter currentQuarter = Quarter.Unspecified;
            foreach (HistoryValues hV in ValueList)
            {
                if (currentQuarter != GetQuarter(hV.time))
                {
                    filteredValues.ValueList.Add(hV);
                    currentQuarter = GetQuarter(hV.time);
                }
            }
        }
        /// <summary>
        /// Backward mirror of FilterFirstDayOfQuarter: inserts the last entry of each quarter run
        /// at the front. It starts from Unspecified, so the final entry is always kept.
        /// </summary>
        private void LastDayOfQuarter(ref SortableHistoryValues filteredValues)
        {
            Quarter currentQuarter = Quarter.Unspecified;
            for (int i = ValueList.Count - 1; i >= 0; i--)
            {
                HistoryValues hV = ValueList[i];
                if (currentQuarter != GetQuarter(hV.time))
                {
                    filteredValues.ValueList.Insert(0, hV);
                    currentQuarter = GetQuarter(hV.time);
                }
            }
        }

        /// <summary>
        /// Adds each original entry whose year differs from the previous entry's year.
        /// </summary>
        private void FilterFirstDayOfYear(ref SortableHistoryValues filteredValues)
        {
            // Year 1 is assumed never to occur in the data, so the first entry of the opening year
            // is added as well as each entry that starts a new year.
            int currentYear = DateTime.MinValue.Year;
            foreach (HistoryValues hV in ValueList)
            {
                if (currentYear != hV.time.Year)
                {
                    filteredValues.ValueList.Add(hV);
                    currentYear = hV.time.Year;
                }
            }
        }
        /// <summary>
        /// Backward mirror with front insertion, keeping the last entry of each year run in source
        /// order.
        /// </summary>
        private void FilterLastDayOfYear(ref SortableHistoryValues filteredValues)
        {
            int currentYear = DateTime.MinValue.Year;
            for (int i = ValueList.Count - 1; i >= 0; i--)
            {
                HistoryValues hV = ValueList[i];
                if (currentYear != hV.time.Year)
                {
                    filteredValues.ValueList.Insert(0, hV);
                    currentYear = hV.time.Year;
                }
            }
        }
    }

    /// <summary>
    /// For yield structure data
    /// </summary>
    [ComVisible(false)]
    public class YieldStructure : List<YieldValue>
    {
        /// <summary>
        /// Starts empty; the type adds no members to List&lt;YieldValue&gt;, so all behaviour comes
        /// from the list itself.
        /// </summary>
        public YieldStructure() : base()
        { }
    }

    /// <summary>
    /// Hidden from COM; a plain holder for one yield point. DateSpecified and IsNullValue are
    /// separate flags that nothing here keeps in step with Date and Value, so Date stays
    /// DateTime.MinValue and Value stays 0 unless set.
    /// </summary>
    [ComVisible(false)]
    public class YieldValue
    {
        private System.DateTime m_date;

        private bool m_dateSpecified;

        private bool m_interpolated;

        private string m_term;

        private decimal m_value;

        private bool m_isNullValue;

        public System.DateTime Date
        {
            get
            {
                return this.m_date;
            }
            set
            {
                this.m_date = value;
            }
        }

        public bool DateSpecified
        {
            get
            {
                return this.m_dateSpecified;
            }
            set
            {
                this.m_dateSpecified = value;
            }
        }

        public bool Interpolated
        {
            get
            {
                return this.m_interpolated;
            }
            set
            {
                this.m_interpolated = value;
            }
        }

        public string Term
        {
            get
            {
                return this.m_term;
            }
            set
            {
                this.m_term = value;
            }
        }

        public decimal Value
        {
            get
            {
                return this.m_value;
            }
            set
            {
                this.m_value = value;
            }
        }

        public bool IsNullValue
        {
            get
            {
                return this.m_isNullValue;
            }
            set
            {
                this.m_isNullValue = value;
            }
        }
    }
}
