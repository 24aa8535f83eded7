/*
 * Tests the bond calculator on one bond, a 5 % annual bullet built by FivePercentBullet, changing
 * single inputs such as dates, day count or frequency. Setting Yield and reading prices, accrued
 * interest and accrued days tests one direction. Setting CleanPrice and reading Yield tests the
 * other. Each expected figure is worked out by hand in the test's comment, and the last argument
 * of Assert.Equal is the number of decimals both sides are rounded to.
 */
using System;
using Raldator.Analytics.Bonds;
using Xunit;

namespace MarketManager.Tests.Analytics
{
    public class BondAnalyticsTests
    {
        // 5 % annual bullet bond, 15 Jan 2020 to 15 Jan 2025, ISMA method on 30/360 unless told, redeemed at 100
        static BondAnalytics FivePercentBullet(DateTime valueDate, DayCountConvention convention = DayCountConvention.ISMA_30_360)
        {
            BondAnalytics bond = new BondAnalytics();
            bond.CalculationMethod = CalculationMethod.ISMA;
            bond.DayCountConvention = convention;
            bond.InterestType = InterestType.FixedInterest;
            bond.InterestRate = 5;
            bond.CouponFrequency = CouponFrequency.Annually;
            bond.IssueDate = new DateTime(2020, 1, 15);
            bond.MaturityDate = new DateTime(2025, 1, 15);
            bond.RedemptionPrice = 100;
            bond.NominalVolume = 100;
            // ValueDate is the day from which accrued interest is counted back to the last coupon
            // and from which the discounting runs.
            bond.ValueDate = valueDate;
            return bond;
        }

        [Fact]
        public void CouponEqualToYieldPricesAtParOnACouponDateAndBack()
        {
            BondAnalytics bond = FivePercentBullet(new DateTime(2021, 1, 15));
            bond.Yield = 5;
            // On a coupon date nothing has accrued, so clean and dirty price coincide. A coupon
            // equal to the yield then gives exactly par.
            Assert.Equal(100.0, bond.CleanPrice, 6);
            Assert.Equal(0.0, bond.AccruedInterest, 9);
            Assert.Equal(CalculationResult.Success, bond.CalculationResult);

            // A separate object is used so the reverse calculation starts from the quoted price
            // alone, with no yield set.
            BondAnalytics quoted = FivePercentBullet(new DateTime(2021, 1, 15));
            quoted.CleanPrice = 100;
            Assert.Equal(5.0, quoted.Yield, 4);
        }

        [Fact]
        public void LongFrontStubKeepsTheRegularCouponsBeforeTheLastCouponDate()
        {
            // issued 1 Mar 2020, last coupon 15 Jan 2024, long first period to 15 Jan 2022:
            // on 15 Apr 2022 the interest runs from 15 Jan 2022, 90 days, 5 * 90 / 360 = 1.25
            BondAnalytics bond = FivePercentBullet(new DateTime(2022, 4, 15));
            // Moving the issue date to 1 Mar 2020 while coupons stay on 15 Jan makes the first
            // period irregular. With FrontStubPeriod and LastCouponDate set, the regular annual
            // periods are expected to count back from 15 Jan 2024, so the period holding 15 Apr
            // 2022 starts on 15 Jan 2022.
            bond.IssueDate = new DateTime(2020, 3, 1);
            bond.LastCouponDate = new DateTime(2024, 1, 15);
            bond.InterestRunAnomaly = InterestRunAnomaly.FrontStubPeriod;
            bond.Yield = 5;
            Assert.Equal(90, bond.AccruedInterestDays);
            Assert.Equal(1.25, bond.AccruedInterest, 9);
        }

        [Fact]
        public void AccruedInterestRunsNinetyDaysOf360BetweenCoupons()
        {
            // 15 Jan to 15 Apr is 90 days on 30/360: accrued = 5 * 90 / 360 = 1.25;
            // dirty = 100 * 1.05^(90/360) = 101.227223, clean = 99.977223
            BondAnalytics bond = FivePercentBullet(new DateTime(2021, 4, 15));
            bond.Yield = 5;
            Assert.Equal(90, bond.AccruedInterestDays);
            Assert.Equal(1.25, bond.AccruedInterest, 9);
            // The dirty price is par carried forward at the 5 % yield over the 90/360 year
            // fraction, because the bond was worth exactly 100 on the coupon date. Clean is dirty
            // less accrued: 101.227223 - 1.25 = 99.977223.
            Assert.Equal(99.977223, bond.CleanPrice, 5);
            Assert.Equal(101.227223, bond.DirtyPrice, 5);
        }

        [Fact]
        public void AccruedInterestFollowsTheDayCountConvention()
        {
            // 15 Jan to 15 Mar 2021: 60 days on 30/360, 59 actual days of a 365-day coupon period
            BondAnalytics thirty = FivePercentBullet(new DateTime(2021, 3, 15));
            thirty.Yield = 5;
            // The divisor is written as 360.0 so the division is done in floating point; in
            // integers 5 * 60 / 360 would be 0.
            Assert.Equal(5 * 60 / 360.0, thirty.AccruedInterest, 9);
            BondAnalytics actual = FivePercentBullet(new DateTime(2021, 3, 15), DayCountConvention.ISMA_act_act);
            actual.Yield = 5;
            // 59 actual days: 16 left in January, 28 in February and 15 in March. 15 Jan 2021 to
            // 15 Jan 2022 has 365 days.
            Assert.Equal(5 * 59 / 365.0, actual.AccruedInterest, 9);
            Assert.Equal(59, actual.AccruedInterestDays);
        }

        [Fact]
        public void ThirtyThreeSixtyCountsFebruaryAsThirtyDays()
        {
            // German 30/360 with coupons on 1 Feb: 1 Feb to 1 Mar 2021 is one month of 30 days
            BondAnalytics bond = FivePercentBullet(new DateTime(2021, 3, 1), DayCountConvention.German_30_360);
            // Both dates move to 1 Feb so that the value date 1 Mar falls one month after a
            // coupon. Counting actual days would give 28 in 2021 instead of 30.
            bond.IssueDate = new DateTime(2020, 2, 1);
            bond.MaturityDate = new DateTime(2025, 2, 1);
            bond.Yield = 5;
            Assert.Equal(30, bond.AccruedInterestDays);
        }

        [Fact]
        public void IsdaActualActualAccruesTheCouponOfASemiAnnualBond()
        {
            // 15 Jan to 15 Apr 2021 is 90 actual days of 365: accrued = 5 * 90 / 365
            BondAnalytics bond = FivePercentBullet(new DateTime(2021, 4, 15), DayCountConvention.ISDA_act_act);
            // Setting SemiAnnually after the helper makes the period run from 15 Jan to 15 Jul.
            // Here the expected accrued interest divides the 90 actual days by the 365 days of
            // 2021 at the full 5 % rate, which gives about 1.232877.
            bond.CouponFrequency = CouponFrequency.SemiAnnually;
            bond.Yield = 5;
            Assert.Equal(5 * 90 / 365.0, bond.AccruedInterest, 9);
        }
    }
}
