/*
 * A single double-barrier kind plus None; because None is 1, default(DoubleBarrierOptionType) is
 * UpAndOutDownAndOut.
 */
namespace Raldator.Analytics.Options
{
    public enum DoubleBarrierOptionType
    {
        UpAndOutDownAndOut = 0,
        None = 1
    }
}
