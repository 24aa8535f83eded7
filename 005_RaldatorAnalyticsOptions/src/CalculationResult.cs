/*
 * Outcome codes for a calculation: Idle is 0, so it is the default, and Success is 1, followed by
 * three failure codes.
 */
namespace Raldator.Analytics.Options
{
    public enum CalculationResult
    {
        Idle = 0,
        Success = 1,
        FailedNoFairValue = 2,
        FailedNoImpliedVolatility = 3,
        Failed = 4
    }
}
