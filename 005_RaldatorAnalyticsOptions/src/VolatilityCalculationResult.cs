/*
 * A narrower result set than CalculationResult for volatility work: idle, success, or no implied
 * volatility found.
 */
namespace Raldator.Analytics.Options
{
    public enum VolatilityCalculationResult
    {
        Idle = 0,
        Success = 1,
        FailedNoImpliedVolatility = 2,
      }
}
