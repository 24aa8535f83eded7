/*
 * Checks that an interpolation set to "linear" fills a gap from the nearest known values on either
 * side. It also checks that the result is NaN when two known points are missing or when the method
 * is "none", and that the method set on one instance does not carry over to another. Each test
 * first initializes the core folders.
 */
using MarketManager.BaseTypes;
using MarketManager.Tests.Core;
using Xunit;

namespace MarketManager.Tests.BaseTypes
{
    [Collection("AppUtils")]
    public class InterpolationTests
    {
        [Fact]
        public void LinearFillsTheGapBetweenTheKnownPointsAroundIt()
        {
            new CoreFolders().Initialize();
            Interpolation interpolation = new Interpolation();
            interpolation.setInterpolation("linear");
            // Day 102 holds 0, which the asserts below treat as a gap just like the NaN on day
            // 101.
            double[] values = { 10, double.NaN, 0, 16 };
            int[] days = { 100, 101, 102, 103 };

            // 10 on day 100 and 16 on day 103: (16 - 10) / 3 * 1 + 10 on day 101, * 2 on day 102.
            Assert.Equal(12, interpolation.Interpolierung2_berechnen(values, days, 101, 1, 2));
            Assert.Equal(14, interpolation.Interpolierung2_berechnen(values, days, 102, 2, 2));
            // Without two known points there is nothing to interpolate.
            Assert.True(double.IsNaN(interpolation.Interpolierung2_berechnen(new double[] { 0, double.NaN, 5 }, new[] { 1, 2, 3 }, 2, 1, 1)));

            // Switching the same instance to "none" makes even a plain two-point interpolation
            // give NaN.
            interpolation.setInterpolation("none");
            Assert.True(double.IsNaN(interpolation.Wert_interpolieren(10, 16, 100, 103, 101)));
        }

        [Fact]
        public void EachInterpolationKeepsItsOwnMethod()
        {
            new CoreFolders().Initialize();
            Interpolation linear = new Interpolation();
            linear.setInterpolation("linear");
            // A second instance is set to "none" and then discarded, and the first must still
            // interpolate linearly.
            new Interpolation().setInterpolation("none");

            // (16 - 10) / (103 - 100) * (101 - 100) + 10 = 12.
            Assert.Equal(12, linear.Wert_interpolieren(10, 16, 100, 103, 101));
        }
    }
}
