/*
 * Interpolation methods (linear, Lagrange, spline) and extrapolation choices for chained data
 * series.
 */
namespace MarketManager.Data.DataLinking.Chaining.Interpolation
{
    public enum InterpolationType
    {
        Linear,

        Lagrange,

        Spline
    }

    public enum ExtrapolationType
    {
        None,

        LinearExtension,

        FunctionalExtension
    }
}
