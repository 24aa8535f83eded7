/*
 * Four barrier kinds, by direction and knock-in or knock-out, plus None;
 * default(BarrierOptionType) is UpAndOut, not None.
 */
namespace Raldator.Analytics.Options
{
    public enum BarrierOptionType
    {
        UpAndOut = 0,
        DownAndOut = 1,
        UpAndIn = 2,
        DownAndIn = 3,
        None = 4,
    }
}
