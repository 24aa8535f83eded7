/*
 * Checks that IntegralNormalizedGaussDistribution.Calculate gives the standard normal cumulative
 * distribution, at zero and at one standard deviation.
 */
using Raldator.Analytics;
using Xunit;

namespace MarketManager.Tests.Analytics
{
    public class GaussTests
    {
        [Fact]
        public void NormalizedCdfIsHalfAtZeroAndKnownAtOneSigma()
        {
            Assert.Equal(0.5, IntegralNormalizedGaussDistribution.Calculate(0), 6);
            // Phi(1) = 0.841345 (table value)
            Assert.Equal(0.841345, IntegralNormalizedGaussDistribution.Calculate(1), 5);
        }
    }
}
