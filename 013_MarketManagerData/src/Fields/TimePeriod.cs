/*
 * Calendar period units, from None to Year.
 */
namespace MarketManager.Data.Fields
{
    public enum TimePeriod
    {
        None,

        Day,

        Week,

        Month,

        Quarter,

        Year
    }
}
