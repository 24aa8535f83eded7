using System;
using Raldator.Analytics.Options;
using Xunit;

namespace MarketManager.Tests.Analytics
{
    public class OptionAnalyticsTests
    {
        static readonly DateTime Today = new DateTime(2021, 1, 1), InOneYear = new DateTime(2022, 1, 1);

        static OptionAnalytics AtTheMoneyCall()
        {
            OptionAnalytics call = new OptionAnalytics();
            call.OptionType = OptionType.Call;
            call.UnderlyingPrice = 100;
            call.StrikePrice = 100;
            call.RiskFreeInterest = 5;
            call.SubscriptionRatio = 1;
            call.CalculationDate = Today;
            call.MaturityDate = InOneYear;
            return call;
        }

        static OptionAnalyticsInvalid_JustCurrencyBase BaseOption(OptionType type, double spot, double dividendYield)
        {
            OptionAnalyticsInvalid_JustCurrencyBase option = new OptionAnalyticsInvalid_JustCurrencyBase();
            option.OptionType = type;
            option.UnderlyingPrice = spot;
            option.StrikePrice = 100;
            option.RiskFreeInterest = 5;
            option.SubscriptionRatio = 1;
            option.CalculationDate = Today;
            option.MaturityDate = InOneYear;
            option.DividendYield = dividendYield;
            option.Volatility = 20;
            return option;
        }

        [Fact]
        public void GammaIsTheSecondDifferenceOfThePriceUnderADividendYield()
        {
            // gamma = e^(-qT) n(d1) / (S sigma sqrt T), checked against (V(S+h) - 2V(S) + V(S-h)) / h²
            // at S = K = 100, 5 %, dividend 3 %, sigma 20 %, one year: 0.0190 (e^(+qT) gave 0.0202)
            Func<double, OptionAnalytics> call = s => { OptionAnalytics c = AtTheMoneyCall(); c.Volatility = 20; c.DividendYield = 3; c.UnderlyingPrice = s; return c; };
            Assert.Equal((call(100.5).FairValue - 2 * call(100).FairValue + call(99.5).FairValue) / 0.25, call(100).Gamma, 4);
            Func<double, OptionAnalyticsInvalid_JustCurrencyBase> baseCall = s => BaseOption(OptionType.Call, s, 3);
            Assert.Equal((baseCall(100.5).FairValue - 2 * baseCall(100).FairValue + baseCall(99.5).FairValue) / 0.25, baseCall(100).Gamma, 4);
        }

        [Fact]
        public void ThetaDayIsTheFairValueChangeOfOneDay()
        {
            // annual theta / 365 against the fair value one calendar day later: about -0.0122 a day
            // (theta was divided by 365 twice, giving -0.0000337)
            OptionAnalyticsInvalid_JustCurrencyBase call = BaseOption(OptionType.Call, 100, 3);
            OptionAnalyticsInvalid_JustCurrencyBase later = BaseOption(OptionType.Call, 100, 3);
            later.CalculationDate = Today.AddDays(1);
            Assert.Equal(later.FairValue - call.FairValue, call.ThetaDay, 3);
            Assert.Equal(call.ThetaDay * 7 / call.Delta, call.TimeValueMove, 9);
        }

        [Fact]
        public void BasePutKeepsThePutCallParityAwayFromTheMoney()
        {
            // C - P = S/(1+q)^T - K/(1+r)^T; at S = 80, 3 %, 5 %: 80/1.03 - 100/1.05 = -17.568192
            // (the put's d1 took ln(Sd/K) for ln(K/S) and the yield twice: the difference was -2.91)
            Assert.Equal(80 / 1.03 - 100 / 1.05, BaseOption(OptionType.Call, 80, 3).FairValue - BaseOption(OptionType.Put, 80, 3).FairValue, 6);
        }

        static OptionAnalyticsInvalid_JustCurrencyBase AmericanOnCarryZero(OptionType type, double spot)
        {
            // dividend 5 % against interest 5 % gives the European part the carry 0 the cost of carry rate says
            OptionAnalyticsInvalid_JustCurrencyBase option = BaseOption(type, spot, 5);
            option.ExerciseType = ExerciseType.American;
            return option;
        }

        [Fact]
        public void AmericanPutFollowsBaroneAdesiWhaley()
        {
            // Barone-Adesi-Whaley (Haug), K 100, r = ln 1.05, b 0, sigma 20 %, T 1: S* = 71.2564,
            // S 90 gives 13.16751 (a 2000-step binomial tree 13.152), S 60 below S* gives K - S = 40
            Assert.Equal(13.16751, AmericanOnCarryZero(OptionType.Put, 90).FairValue, 4);
            Assert.Equal(40, AmericanOnCarryZero(OptionType.Put, 60).FairValue, 6);
        }

        [Fact]
        public void AmericanCallFollowsBaroneAdesiWhaley()
        {
            // as above: S* = 140.3382, S 110 gives 13.84340 (binomial 13.825)
            Assert.Equal(13.84340, AmericanOnCarryZero(OptionType.Call, 110).FairValue, 4);
        }

        [Fact]
        public void KnockedInBarrierOptionIsWorthTheVanillaOption()
        {
            // down-and-in call with the spot 90 already below the barrier 95 is a plain call:
            // K 100, r = b = 5 % simple, sigma 20 %, T = 1 gives 5.091222
            BarrierOptionAnalytics call = new BarrierOptionAnalytics(OptionType.Call, BarrierOptionType.DownAndIn, 90, 100, 5, Today, InOneYear, double.NaN, 1, 20);
            call.CostOfCarryRate = 5;
            call.Barrier = 95;
            Assert.Equal(5.091222, call.FairValue, 5);
        }

        [Fact]
        public void BlackScholesCallAndImpliedVolatilityBack()
        {
            // S = K = 100, 5 % a year (r = ln 1.05), sigma 20 %, T = 365/365:
            // d1 = (0.048790 + 0.02) / 0.2 = 0.343951, d2 = 0.143951, C = 100 N(d1) - 100/1.05 N(d2) = 10.386279
            OptionAnalytics call = AtTheMoneyCall();
            call.Volatility = 20;
            Assert.Equal(10.386279, call.FairValue, 4);

            OptionAnalytics market = AtTheMoneyCall();
            market.OptionPrice = 10.386279;
            Assert.Equal(20.0, market.ImpliedVolatility, 2);
            Assert.Equal(VolatilityCalculationResult.Success, market.VolatilityCalculationResult);
        }

        [Fact]
        public void DoubleBarrierCallFollowsIkedaKunitomo()
        {
            // S = K = 100, barriers 80 and 130, r 5 %, b 0.05, sigma 20 %, T = 1: 3.247568
            DoubleBarrierOptionAnalytics call = new DoubleBarrierOptionAnalytics(OptionType.Call, DoubleBarrierOptionType.UpAndOutDownAndOut, 100, 100, 130, 80, 5, Today, InOneYear, double.NaN, 1, 20);
            call.CostOfCarry = 0.05;
            Assert.Equal(3.2476, call.FairValue, 3);
        }

        [Fact]
        public void CurrencyOptionIsGarmanKohlhagenWithSimpleRates()
        {
            // as 013's currency-option fields set it: spot 1.10, strike 1.10, domestic 3 %, foreign 1 %,
            // sigma 10 %, one year: d1 = (0.02 + 0.005) / 0.1 = 0.25, d2 = 0.15,
            // call = 1.10 e^-0.01 N(0.25) - 1.10 e^-0.03 N(0.15) = 0.054638, put = 0.033073
            CurrencyOptionAnalytics fx = new CurrencyOptionAnalytics();
            fx.ExerciseType = ExerciseType.European;
            fx.CalculationDate = Today;
            fx.MaturityDate = InOneYear;
            fx.RiskFreeInterest = 3;
            fx.RiskFreeInterestForeignCountry = 1;
            fx.UnderlyingPrice = 1.10;
            fx.StrikePrice = 1.10;
            fx.Volatility = 10;
            fx.OptionType = OptionType.Call;
            Assert.Equal(0.054638, fx.FairValue, 5);
            fx.OptionType = OptionType.Put;
            Assert.Equal(0.033073, fx.FairValue, 5);
            // a calculation date after the maturity is refused, and the put's price goes with it
            Assert.Throws<InvalidCalculationInputException>(() => fx.CalculationDate = InOneYear.AddDays(1));
            Assert.Throws<InvalidCalculationInputException>(() => fx.FairValue);
            OptionAnalytics call = AtTheMoneyCall();
            call.Volatility = 20;
            Assert.Equal(10.38627, call.FairValue, 5);
            Assert.Throws<ArgumentException>(() => call.CalculationDate = InOneYear.AddDays(1));
            Assert.Throws<InvalidOperationException>(() => call.FairValue);
        }

        [Fact]
        public void ClassicFiguresFollowAChangedUnderlying()
        {
            OptionAnalytics call = AtTheMoneyCall();
            call.Volatility = 20;
            Assert.Equal((10.386279 + 100 - 100) / 100, call.Premium, 6);
            call.UnderlyingPrice = 110;
            OptionAnalytics fresh = AtTheMoneyCall();
            fresh.UnderlyingPrice = 110;
            fresh.Volatility = 20;
            Assert.Equal((fresh.FairValue + 100 - 110) / 110, call.Premium, 9);
        }

        [Fact]
        public void LiquidityBenefitDiscountsTheStrikeAtThePercentRate()
        {
            // 100 - 100 / 1.05 = 4.761905
            OptionAnalytics call = AtTheMoneyCall();
            call.Volatility = 20;
            Assert.Equal(4.761905, call.LiquidityBenefit, 5);
            // a new rate after the figures were read: 100 - 100 / 1.10 (the figures kept the old rate)
            call.RiskFreeInterest = 10;
            Assert.Equal(9.090909, call.LiquidityBenefit, 5);
            OptionAnalyticsInvalid_JustCurrencyBase baseCall = BaseOption(OptionType.Call, 100, 0);
            Assert.Equal(4.761905, baseCall.LiquidityBenefit, 5);
            baseCall.RiskFreeInterest = 10;
            Assert.Equal(9.090909, baseCall.LiquidityBenefit, 5);
        }

        [Fact]
        public void SevenArgumentOptionsGiveTheFiguresAndGreeksOfTheImpliedVolatility()
        {
            // the market price 10.386279 of the 20 % call: premium 0.10386279 a year, and the Greeks of 20 %
            // (the maturity stayed NaN, the search started from a NaN bracket and came after the fair value)
            OptionAnalytics volatility20 = AtTheMoneyCall();
            volatility20.Volatility = 20;
            OptionAnalytics call = new OptionAnalytics(OptionType.Call, 100, 100, Today, InOneYear, 10.386279, 1);
            call.RiskFreeInterest = 5;
            Assert.Equal(0.10386279, call.AnnualizedPremium, 6);
            Assert.Equal(volatility20.Delta, call.Delta, 4);
            OptionAnalyticsInvalid_JustCurrencyBase baseCall = new OptionAnalyticsInvalid_JustCurrencyBase(OptionType.Call, 100, 100, Today, InOneYear, 10.386279, 1);
            baseCall.RiskFreeInterest = 5;
            Assert.Equal(0.10386279, baseCall.AnnualizedPremium, 6);
            Assert.Equal(BaseOption(OptionType.Call, 100, 0).Delta, baseCall.Delta, 4);
        }

        [Fact]
        public void GreeksFollowTheImpliedVolatilityOfEachNewOptionPrice()
        {
            // a price set after the volatility 20: the Greeks are those of its implied volatility, 25 then 30
            // (they took d1 of the old volatility, and a second price did not mark them stale)
            Func<double, OptionAnalytics> call = v => { OptionAnalytics c = AtTheMoneyCall(); c.Volatility = v; return c; };
            OptionAnalytics market = call(20);
            market.OptionPrice = call(25).FairValue;
            Assert.Equal(call(25).Delta, market.Delta, 4);
            market.OptionPrice = call(30).FairValue;
            Assert.Equal(call(30).Delta, market.Delta, 4);
            Func<double, OptionAnalyticsInvalid_JustCurrencyBase> baseCall = v => { OptionAnalyticsInvalid_JustCurrencyBase c = BaseOption(OptionType.Call, 100, 0); c.Volatility = v; return c; };
            OptionAnalyticsInvalid_JustCurrencyBase baseMarket = baseCall(20);
            baseMarket.OptionPrice = baseCall(25).FairValue;
            Assert.Equal(baseCall(25).Delta, baseMarket.Delta, 4);
            baseMarket.OptionPrice = baseCall(30).FairValue;
            Assert.Equal(baseCall(30).Delta, baseMarket.Delta, 4);
            // a price of 8 % after a volatility of 5 % is searched from 0, not from -5 (which threw)
            OptionAnalyticsInvalid_JustCurrencyBase low = baseCall(5);
            low.OptionPrice = baseCall(8).FairValue;
            Assert.Equal(8, low.Volatility, 2);
        }

        [Fact]
        public void AChangedDividendYieldGivesANewImpliedVolatilityAndFigures()
        {
            // the price of the 20 % call under a 3 % yield, first read without the yield, then with it
            // (the volatility and profit equality of no yield stayed)
            OptionAnalytics fresh = AtTheMoneyCall();
            fresh.DividendYield = 3;
            fresh.Volatility = 20;
            fresh.OptionPrice = fresh.FairValue;
            OptionAnalytics market = AtTheMoneyCall();
            market.OptionPrice = fresh.OptionPrice;
            Assert.NotEqual(20, market.Volatility, 2);
            Assert.NotEqual(fresh.ProfitEquality, market.ProfitEquality, 6);
            market.DividendYield = 3;
            Assert.Equal(20, market.Volatility, 2);
            Assert.Equal(fresh.ProfitEquality, market.ProfitEquality, 6);
            OptionAnalyticsInvalid_JustCurrencyBase baseFresh = BaseOption(OptionType.Call, 100, 3);
            baseFresh.OptionPrice = baseFresh.FairValue;
            OptionAnalyticsInvalid_JustCurrencyBase baseMarket = BaseOption(OptionType.Call, 100, 0);
            baseMarket.OptionPrice = baseFresh.OptionPrice;
            Assert.NotEqual(20, baseMarket.Volatility, 2);
            Assert.NotEqual(baseFresh.ProfitEquality, baseMarket.ProfitEquality, 6);
            baseMarket.DividendYield = 3;
            Assert.Equal(20, baseMarket.Volatility, 2);
            Assert.Equal(baseFresh.ProfitEquality, baseMarket.ProfitEquality, 6);
        }

        [Fact]
        public void GreeksOfAGivenVolatilityFollowAChangedUnderlying()
        {
            // no option price: the Greeks are not searched for an implied volatility (that threw)
            OptionAnalytics call = AtTheMoneyCall();
            call.Volatility = 20;
            call.UnderlyingPrice = 110;
            OptionAnalytics fresh = AtTheMoneyCall();
            fresh.UnderlyingPrice = 110;
            fresh.Volatility = 20;
            Assert.Equal(fresh.Delta, call.Delta, 9);
            OptionAnalyticsInvalid_JustCurrencyBase baseCall = BaseOption(OptionType.Call, 100, 0);
            baseCall.UnderlyingPrice = 110;
            Assert.Equal(BaseOption(OptionType.Call, 110, 0).Delta, baseCall.Delta, 9);
        }
    }
}
