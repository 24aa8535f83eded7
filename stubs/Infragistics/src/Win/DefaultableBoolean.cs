// Stand-in for Infragistics.Win.DefaultableBoolean: a boolean setting that may be left to its default.
namespace Infragistics.Win
{
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }
}
