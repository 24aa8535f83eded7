/*
 * Starting points for a period measured up to now.
 */
namespace MarketManager.Data.Fields
{
    public enum RelativeBegin
    {
        None,

        BeginOfDay,

        WeekToDate,

        MonthToDate,

        QuarterToDate,

        YearToDate
    }
}
