/*
 * Call and Put carry the signs +1 and -1, and None is 0, which is also the default.
 */
namespace Raldator.Analytics.Options
{
    public enum OptionType
    {
        Call = 1,
        Put = -1,
        None = 0,
    }
}
