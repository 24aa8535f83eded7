/*
 * Prices double barrier options of the UpAndOutDownAndOut kind, on top of the inputs held by
 * OptionAnalytics. Setters for the barrier type, the two barriers, cost of carry and cash payoff
 * set the inherited calculateClassicFiguresRequired and CalculateFairValueRequired flags, but only
 * when the value actually changes. The CalculateFairValue override picks a call or put path by
 * option type. Each path sums two series truncated symmetrically around n = 0 to
 * SERIES_ITEMS_COUNT terms, weights them with discount factors and writes the inherited fairValue.
 * Each series item recomputes its exponents and d-values from the instance fields, dividing rate
 * and volatility by 100.
 */
using System;

namespace Raldator.Analytics.Options {
    /// <summary>
    /// This class provides analytics for double barrier options.
    /// </summary>
    public class DoubleBarrierOptionAnalytics : OptionAnalytics, ICloneable, IAnalytics {
        //Contract-related
        protected DoubleBarrierOptionType doubleBarrierOptionType = DoubleBarrierOptionType.None;
        /// <summary>
        /// Starts as NaN, so a fair value computed before a barrier is assigned comes out NaN
        /// rather than failing.
        /// </summary>
        protected double upperBarrier = double.NaN;
        protected double lowerBarrier = double.NaN;
        //Add-on: Fair Value
        protected double costOfCarry = 0;
        /// <summary>
        /// Stored, copied by Clone and able to flag recalculation; the series terms below are built
        /// from the barriers, strike, carry, rate and volatility.
        /// </summary>
        private double predeterminedCashPayOff = 0;
        /// <summary>
        /// Public, static and not readonly, so one value is shared by every instance and a change
        /// affects the next calculation of all of them. With 7 the bounds are (7 - 1) / 2 = 3,
        /// giving n = -3..3. An even value such as 6 gives (6 - 1) / 2 = 2 by integer division, so
        /// only 5 terms are summed.
        /// </summary>
        public static int SERIES_ITEMS_COUNT = 7; //To be used in fair value calculation. Odd number, sets the summation bounds symmetrically around zero.

        /// <summary>
        /// Leaves the barrier type at None and both barriers at NaN. CalculateFairValue returns
        /// false until a supported type is set.
        /// </summary>
        public DoubleBarrierOptionAnalytics() : base() {}

        /// <summary>
        /// Unlike the next constructor, it passes no rate or volatility to the base class, although
        /// every series item divides by volatility and discounts with the rate.
        /// </summary>
        public DoubleBarrierOptionAnalytics(
            OptionType optionType,
            DoubleBarrierOptionType doubleBarrierOptionType,
            double underlyingPrice,
            double strikePrice,
            double upperBarrier,
            double lowerBarrier,
            DateTime calculationDate,
            DateTime maturityDate,
            double optionPrice,
            double subscriptionRatio) :
            base(optionType,
                 underlyingPrice,
                 strikePrice,
                 calculationDate,
                 maturityDate,
                 optionPrice,
                 subscriptionRatio) {
            // Assignments go through the properties rather than the fields, so they raise the
            // recalculation flags. The barrier setters always do so here, because NaN compared
            // with != is true for any value, NaN included.
            this.DoubleBarrierOptionType = doubleBarrierOptionType;
            this.UpperBarrier = upperBarrier;
            this.LowerBarrier = lowerBarrier;
        }

        /// <summary>
        /// Full constructor. Clone rebuilds copies through it, so a new constructor argument has to
        /// be threaded through Clone as well.
        /// </summary>
        public DoubleBarrierOptionAnalytics(
            OptionType optionType,
            DoubleBarrierOptionType doubleBarrierOptionType,
            double underlyingPrice,
            double strikePrice,
            double upperBarrier,
            double lowerBarrier,
            double riskFreeInterest,
            DateTime calculationDate,
            DateTime maturityDate,
            double optionPrice,
            double subscriptionRatio,
            double volatility) :
            base(optionType,
                 underlyingPrice,
                 strikePrice,
                 riskFreeInterest,
                 calculationDate,
                 maturityDate,
                 optionPrice,
                 subscriptionRatio,
                 volatility) {
            this.DoubleBarrierOptionType = doubleBarrierOptionType;
            this.UpperBarrier = upperBarrier;
            this.LowerBarrier = lowerBarrier;
        }

        public DoubleBarrierOptionType DoubleBarrierOptionType {
            get { return doubleBarrierOptionType; }
            set {
                // Only a real change marks the figures stale; assigning the current value again
                // does not force a recalculation.
                if (value != this.doubleBarrierOptionType) {
                    this.doubleBarrierOptionType = value;
                    this.calculateClassicFiguresRequired = true;
                    this.CalculateFairValueRequired = true;
                }
            }
        }

        public double UpperBarrier {
            get { return upperBarrier; }
            set {
                // No ordering check against LowerBarrier is made. If the upper barrier is below
                // the lower one, the series runs anyway on the swapped values.
                if (value != this.upperBarrier) {
                    this.upperBarrier = value;
                    this.calculateClassicFiguresRequired = true;
                    this.CalculateFairValueRequired = true;
                }
            }
        }

        public double LowerBarrier {
            get { return lowerBarrier; }
            set {
                // Once a barrier holds NaN, assigning NaN again still counts as a change, since
                // NaN != NaN is true.
                if (value != this.lowerBarrier) {
                    this.lowerBarrier = value;
                    this.calculateClassicFiguresRequired = true;
                    this.CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// Cost of Carry = risk free interest rate - amount to be paid for holding this option.
        /// </summary>
        public double CostOfCarry {
            get { return costOfCarry; }
            set {
                // Used as a decimal fraction and never divided by 100, unlike the rate and
                // volatility. A carry of 5% is entered as 0.05, while the rate is entered as 5.
                if (value != this.costOfCarry) {
                    this.costOfCarry = value;
                    this.calculateClassicFiguresRequired = true;
                    this.CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// Determined cash pay off (streamed-in on maturity date and its amount is determined in advance).
        /// Can be equal to the nominal amount of subscriptions of this option contract. 
        /// </summary>
        public double PredeterminedCashPayOff {
            get { return predeterminedCashPayOff; }
            set {
                // Same change-only flagging as the other contract inputs.
                if (value != this.predeterminedCashPayOff) {
                    this.predeterminedCashPayOff = value;
                    this.calculateClassicFiguresRequired = true;
                    this.CalculateFairValueRequired = true;
                }
            }
        }

        #region ICloneable Members

        object ICloneable.Clone() {
            // The explicit interface member forwards to the typed Clone, so both routes produce
            // the same copy.
            return this.Clone();
        }

        public DoubleBarrierOptionAnalytics Clone() {
            // Rebuilt from the raw fields through the full constructor, which raises the clone's
            // recalculation flags itself. Cached figures are not carried over.
            var clone = new DoubleBarrierOptionAnalytics(optionType,
                                                         doubleBarrierOptionType,
                                                         underlyingPrice,
                                                         strikePrice,
                                                         upperBarrier,
                                                         lowerBarrier,
                                                         riskFreeInterestRate,
                                                         calculationDate,
                                                         maturityDate,
                                                         optionPrice,
                                                         subscriptionRatio,
                                                         volatility);

            // Set through the properties after construction. Because the clone's fields start at
            // 0, a source value of 0 leaves the flags untouched.
            clone.CostOfCarry = this.costOfCarry;
            clone.PredeterminedCashPayOff = this.predeterminedCashPayOff;
            // The implied volatility and zero-volatility fair value flags are copied from the
            // source, so the clone keeps the same pending state for those figures.
            clone.CalculateImpliedVolatilityRequired = this.calculateImpliedVolatilityRequired;
            clone.CalculateFairValue_WithZeroVolaRequired = this.calculateFairValue_WithZeroVolaRequired;
            clone.DividendYield = this.dividendYield;

            return clone;
        }
        #endregion

        #region OptionAnalytics overrides
        /// <summary>
        /// Method that specifies calculation steps for fair value of given double barrier option.
        /// </summary>
        /// <returns>calculation succeed?</returns>
        protected override bool CalculateFairValue() {
            // Only the pair (Call or Put, UpAndOutDownAndOut) has a formula; every other
            // combination reaches the final return.
            if (this.optionType == OptionType.Call) {
                switch (doubleBarrierOptionType) {
                    case DoubleBarrierOptionType.UpAndOutDownAndOut:
                        return this.CalculateUpAndOutDownAndOutCallFairValue();
                    // Breaks out of the switch instead of returning, so control falls through to
                    // the shared false result.
                    default:
                        break;
                }
            }
            else if (optionType == OptionType.Put) {
                switch (doubleBarrierOptionType) {
                    case DoubleBarrierOptionType.UpAndOutDownAndOut:
                        return this.CalculateUpAndOutDownAndOutPutFairValue();
                    default:
                        break;
                }
            }

            // Reached for any other barrier type or for an option type that is neither Call nor
            // Put; fairValue is not written on this path.
            return false;
        }
        #endregion


        #region Fair Value
        /// <summary>
        /// Calculates the fair value for up and out down and out call
        /// </summary>
        /// <returns>success of calculation</returns>
        protected bool CalculateUpAndOutDownAndOutCallFairValue() {
            // The locals shadow the fields with the same names, so the arithmetic below reads the
            // instance values as they stand at call time.
            double underlyingPrice = this.underlyingPrice;
            double maturityYears = this.maturityYears;
            double strikePrice = this.strikePrice;
            double costOfCarry = this.costOfCarry;
            // Entered as a percentage, so 5 becomes 0.05.
            double interestRate = this.riskFreeInterestRate / 100;
            // With SERIES_ITEMS_COUNT = 7, upperBoundary is 3 and lowerBoundary is -3. The same
            // bounds drive both loops, so the two sums always have equal length.
            int upperBoundary = (SERIES_ITEMS_COUNT - 1) / 2;
            int lowerBoundary = -1 * upperBoundary;

            double firstTerm = 0;
            // Adds the item values for n = lowerBoundary..upperBoundary. Each call recomputes all
            // its intermediates, so the cost grows linearly with the item count.
            for (int n = lowerBoundary; n <= upperBoundary; n++)
                firstTerm += this.CalculateUpAndOutDownAndOutCallSeriesItem1(n);
            // Weights the first sum by S·e^((b - r)·T). With b = 0.05, r = 0.05 and T = 1 the
            // factor is e^0 = 1, so the term is just S times the sum.
            firstTerm = this.underlyingPrice * Math.Exp((costOfCarry - interestRate) * maturityYears) * firstTerm;

            double secondTerm = 0;
            for (int n = lowerBoundary; n <= upperBoundary; n++)
                secondTerm += this.CalculateUpAndOutDownAndOutCallSeriesItem2(n);
            // Discounts the strike sum by e^(-r·T). For r = 0.05 and T = 1 this is about 0.9512.
            secondTerm = strikePrice * Math.Exp((-1) * interestRate * maturityYears) * secondTerm;

            // Call value is the underlying-weighted sum minus the discounted strike-weighted sum.
            fairValue = firstTerm - secondTerm;

            // Returns true even when the inputs produced NaN or infinity, for example when
            // volatility or maturityYears is zero.
            return true;
        }

        /// <summary>
        /// Calculates the fair value for up and out down and out put
        /// </summary>
        /// <returns>success of calculation</returns>
        protected bool CalculateUpAndOutDownAndOutPutFairValue() {
            // Mirrors the call path, but the discounted strike term comes first and the
            // underlying-weighted term second.
            double underlyingPrice = this.underlyingPrice;
            double maturityYears = this.maturityYears;
            double strikePrice = this.strikePrice;
            double costOfCarry = this.costOfCarry;
            double interestRate = this.riskFreeInterestRate / 100;

            double firstTerm = 0;
            int upperBoundary = (SERIES_ITEMS_COUNT - 1) / 2;
            int lowerBoundary = -1 * upperBoundary;
            for (int n = lowerBoundary; n <= upperBoundary; n++)
                firstTerm += this.CalculateUpAndOutDownAndOutPutSeriesItem1(n);
            // The strike sum is discounted by e^(-r·T), here in the first term.
            firstTerm = strikePrice * Math.Exp((-1) * interestRate * maturityYears) * firstTerm;

            double secondTerm = 0;
            for (int n = lowerBoundary; n <= upperBoundary; n++)
                secondTerm += this.CalculateUpAndOutDownAndOutPutSeriesItem2(n);
            // The underlying sum is weighted by e^((b - r)·T) and subtracted, giving strike part
            // minus underlying part.
            secondTerm = underlyingPrice * Math.Exp((costOfCarry - interestRate) * maturityYears) * secondTerm;

            // The same item counts as the call path apply, since both read SERIES_ITEMS_COUNT.
            fairValue = firstTerm - secondTerm;

            return true;
        }

        /// <summary>
        /// Calculates for up and out down and out call the n-th sum element of the sum in 
        /// first term
        /// </summary>
        /// <param name="n">n-th sum element</param>
        /// <returns>value of element</returns>
        protected double CalculateUpAndOutDownAndOutCallSeriesItem1(int n) {
            #region Abbreviations
            //H
            double upperBarrier = this.upperBarrier;
            //HI
            double lowerBarrier = this.lowerBarrier;
            //S
            double underlyingPrice = this.underlyingPrice;
            //K
            double strikePrice = this.strikePrice;
            //T
            double maturityYears = this.maturityYears;
            //b
            double costOfCarry = this.costOfCarry;
            //r
            double interestRate = this.riskFreeInterestRate / 100;
            //sigma
            double volatility = this.volatility / 100;
            //c = IN/i = q = 0
            double c = 0;
            // With c and q both zero, mu0 is 0 for every n and muE equals muNTick, both 2b/σ² + 1.
            double q = 0;
            #endregion

            #region Calculation of muE, mu0, muN'
            // With b = 0.05 and σ = 0.2, muE = 2·0.05/0.04 + 1 = 3.5. A volatility of 0 divides by
            // zero here and yields infinity or NaN rather than an exception.
            double muE = (2 * (costOfCarry - q - n * (c - q))) / Math.Pow(volatility, 2) + 1;
            double mu0 = (2 * n * (c - q)) / Math.Pow(volatility, 2);
            double muNTick = (2 * (costOfCarry - q + n * (c - q))) / Math.Pow(volatility, 2) + 1;
            #endregion

            #region Calculation of U, d1, d2, d1_^(nTick), d2_^(nTick)
            // Because c is 0, u equals the upper barrier H.
            double u = upperBarrier * Math.Exp(c * maturityYears);
            // For n = 0 this reduces to (ln(S/K) + (b + σ²/2)·T)/(σ·√T). With S = K = 100, b =
            // 0.05, σ = 0.2 and T = 1 that is (0 + 0.07)/0.2 = 0.35.
            double d1 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (strikePrice * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            // Same as d1 with u (here H) in place of the strike K. The N(d1) - N(d2) difference
            // therefore covers outcomes between the strike and the upper barrier.
            double d2 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (u * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            // For n = 0 this is ln(L²/(K·S)) plus the drift term, scaled. With L = 80 and S = K =
            // 100: (ln 0.64 + 0.07)/0.2 ≈ (-0.446 + 0.07)/0.2 ≈ -1.88.
            double d1TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (strikePrice * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d2TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (u * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            #endregion


            // (H^n/L^n)^muE is 1 at n = 0. With H = 120, L = 80 and muE = 3.5, n = 1 gives 1.5^3.5
            // ≈ 4.13 and n = -1 gives about 0.24.
            double calcPart1 = Math.Pow((Math.Pow(upperBarrier, n) / Math.Pow(lowerBarrier, n)), muE);
            // mu0 is 0 here, so this factor is always 1; it only matters if c or q become nonzero.
            calcPart1 = calcPart1 * Math.Pow(lowerBarrier / underlyingPrice, mu0);
            // Weights the difference of the two IntegralNormalizedGaussDistribution.Calculate
            // values for d1 and d2.
            calcPart1 = calcPart1 * ((IntegralNormalizedGaussDistribution.Calculate(d1) - IntegralNormalizedGaussDistribution.Calculate(d2)));

            // (L^(n+1)/(H^n·S))^muNTick is the reflected weight. For n = 0, L = 80 and S = 100 it
            // is 0.8^3.5 ≈ 0.46.
            double calcPart2 = Math.Pow(Math.Pow(lowerBarrier, n + 1) / (Math.Pow(upperBarrier, n) * underlyingPrice), muNTick);
            calcPart2 = calcPart2 * (IntegralNormalizedGaussDistribution.Calculate(d1TickN) - IntegralNormalizedGaussDistribution.Calculate(d2TickN));

            // Item value is the direct part minus the reflected part; items far from n = 0 shrink,
            // which is why a few terms suffice.
            double result = calcPart1 - calcPart2;

            return result;
        }

        /// <summary>
        /// Calculates for up and out down and out call the n-th sum element of the sum in 
        /// second term
        /// </summary>
        /// <param name="n">n-th sum element</param>
        /// <returns>value of element</returns>
        protected double CalculateUpAndOutDownAndOutCallSeriesItem2(int n) {
            #region Abbreviations
            //H
            double upperBarrier = this.upperBarrier;
            //HI
            double lowerBarrier = this.lowerBarrier;
            //S
            double underlyingPrice = this.underlyingPrice;
            //K
            double strikePrice = this.strikePrice;
            //T
            double maturityYears = this.maturityYears;
            //b
            double costOfCarry = this.costOfCarry;
            //rho
            double interestRate = this.riskFreeInterestRate / 100;
            //sigma
            double volatility = this.volatility / 100;
            //c = IN/i = q = 0
            double c = 0;
            // The local interestRate is not used in this item; discounting happens in the caller.
            double q = 0;
            #endregion

            #region Calculation of muE, mu0, muN' 
            // The same exponents as item 1; the -2 shift is applied where they are used.
            double muE = (2 * (costOfCarry - q - n * (c - q))) / Math.Pow(volatility, 2) + 1;
            double mu0 = (2 * n * (c - q)) / Math.Pow(volatility, 2);
            double muNTick = (2 * (costOfCarry - q + n * (c - q))) / Math.Pow(volatility, 2) + 1;
            #endregion

            #region Calculation of U, d1, d2, d1_^(nTick), d2_^(nTick)
            // u equals H again, because c is 0.
            double u = upperBarrier * Math.Exp(c * maturityYears);
            double d1 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (strikePrice * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d2 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (u * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d1TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (strikePrice * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d2TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (u * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            #endregion

            // Exponent muE - 2. With muE = 3.5, H = 120, L = 80 and n = 1 this gives 1.5^1.5 ≈
            // 1.84 instead of 4.13.
            double calcPart1 = Math.Pow((Math.Pow(upperBarrier, n) / Math.Pow(lowerBarrier, n)), muE - 2);
            calcPart1 = calcPart1 * Math.Pow(lowerBarrier / underlyingPrice, mu0);
            // Each argument is shifted down by σ·√T. With σ = 0.2 and T = 1, d1 = 0.35 becomes
            // 0.15.
            calcPart1 = calcPart1 * (IntegralNormalizedGaussDistribution.Calculate(d1 - volatility * Math.Sqrt(maturityYears)) - IntegralNormalizedGaussDistribution.Calculate(d2 - volatility * Math.Sqrt(maturityYears)));

            double calcPart2 = Math.Pow(Math.Pow(lowerBarrier, n + 1) / (Math.Pow(upperBarrier, n) * underlyingPrice), muNTick - 2);
            // The reflected part gets the same shift and the exponent muNTick - 2.
            calcPart2 = calcPart2 * (IntegralNormalizedGaussDistribution.Calculate(d1TickN - volatility * Math.Sqrt(maturityYears)) - IntegralNormalizedGaussDistribution.Calculate(d2TickN - volatility * Math.Sqrt(maturityYears)));

            // This is summed by the caller and then multiplied by the discounted strike.
            double result = calcPart1 - calcPart2;

            return result;
        }

        /// <summary>
        /// Calculates for up and out down and out put the n-th sum element of the sum in 
        /// first term
        /// </summary>
        /// <param name="n">n-th sum element</param>
        /// <returns>value of element</returns>
        protected double CalculateUpAndOutDownAndOutPutSeriesItem1(int n) {
            #region Abbreviations
            //H
            double upperBarrier = this.upperBarrier;
            //HI
            double lowerBarrier = this.lowerBarrier;
            //S
            double underlyingPrice = this.underlyingPrice;
            //K
            double strikePrice = this.strikePrice;
            //T
            double maturityYears = this.maturityYears;
            //b
            double costOfCarry = this.costOfCarry;
            //rho
            double interestRate = this.riskFreeInterestRate / 100;
            //sigma
            double volatility = this.volatility / 100;
            //c = IN/i = q = 0
            double c = 0;
            // As in the call items, c and q are zero, so mu0 vanishes.
            double q = 0;
            #endregion

            #region Calculation of muE, mu0, muN'
            // Computed in a different order than in the other items, but with identical formulas.
            double mu0 = (2 * n * (c - q)) / Math.Pow(volatility, 2);
            double muE = (2 * (costOfCarry - q - n * (c - q))) / Math.Pow(volatility, 2) + 1;
            double muNTick = (2 * (costOfCarry - q + n * (c - q))) / Math.Pow(volatility, 2) + 1;
            #endregion

            #region Calculation of U, d1, d2, d1_^(nTick), d2_^(nTick)
            // For the put, u is the lower barrier L (q is 0) rather than the upper barrier.
            double u = lowerBarrier * Math.Exp(q * maturityYears);
            // d1 now uses u = L where the call used K, and d2 uses K. The difference covers
            // outcomes between the lower barrier and the strike.
            double d1 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (u * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d2 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (strikePrice * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            // The reflected d-values swap the same way: L in d1TickN, K in d2TickN.
            double d1TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (u * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d2TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (strikePrice * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            #endregion

            // Uses the same shifted weighting as the call's second item, because this sum is
            // multiplied by the discounted strike.
            double calcPart1 = Math.Pow((Math.Pow(upperBarrier, n) / Math.Pow(lowerBarrier, n)), muE - 2);
            calcPart1 = calcPart1 * Math.Pow(lowerBarrier / underlyingPrice, mu0);
            calcPart1 = calcPart1 * (IntegralNormalizedGaussDistribution.Calculate(d1 - volatility * Math.Sqrt(maturityYears)) - IntegralNormalizedGaussDistribution.Calculate(d2 - volatility * Math.Sqrt(maturityYears)));

            double calcPart2 = Math.Pow(Math.Pow(lowerBarrier, n + 1) / (Math.Pow(upperBarrier, n) * underlyingPrice), muNTick - 2);
            // The reflected part uses muNTick - 2 and shifted arguments, matching the direct part.
            calcPart2 = calcPart2 * (IntegralNormalizedGaussDistribution.Calculate(d1TickN - volatility * Math.Sqrt(maturityYears)) - IntegralNormalizedGaussDistribution.Calculate(d2TickN - volatility * Math.Sqrt(maturityYears)));

            // The caller adds this into the strike-weighted first term of the put value.
            double result = calcPart1 - calcPart2;

            return result;
        }

        /// <summary>
        /// Calculates for up and out down and out put the n-th sum element of the sum in 
        ///2nd term
        /// </summary>
        /// <param name="n">n-th sum element</param>
        /// <returns>value of element</returns>
        protected double CalculateUpAndOutDownAndOutPutSeriesItem2(int n) {
            #region Abbreviations
            //H
            double upperBarrier = this.upperBarrier;
            //HI
            double lowerBarrier = this.lowerBarrier;
            //S
            double underlyingPrice = this.underlyingPrice;
            //K
            double strikePrice = this.strikePrice;
            //T
            double maturityYears = this.maturityYears;
            //b
            double costOfCarry = this.costOfCarry;
            //rho
            double interestRate = this.riskFreeInterestRate / 100;
            //sigma
            double volatility = this.volatility / 100;
            //c = IN/i = q = 0
            double c = 0;
            // The local rate is not used here either; the caller applies e^((b - r)·T).
            double q = 0;
            #endregion

            #region Calculation of muE, mu0, muN'
            // Exponents match the other items; here they are used unshifted.
            double muE = (2 * (costOfCarry - q - n * (c - q))) / Math.Pow(volatility, 2) + 1;
            double mu0 = (2 * n * (c - q)) / Math.Pow(volatility, 2);
            double muNTick = (2 * (costOfCarry - q + n * (c - q))) / Math.Pow(volatility, 2) + 1;
            #endregion

            #region Calculation of U, d1, d2, d1_^(nTick), d2_^(nTick)
            // u is again the lower barrier L, matching put item 1.
            double u = lowerBarrier * Math.Exp(q * maturityYears);
            // The d-values match put item 1, but are used below without the σ·√T shift.
            double d1 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (u * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d2 = (Math.Log(underlyingPrice * Math.Pow(upperBarrier, 2 * n) / (strikePrice * Math.Pow(lowerBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d1TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (u * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            double d2TickN = (Math.Log(Math.Pow(lowerBarrier, 2 * n + 2) / (strikePrice * underlyingPrice * Math.Pow(upperBarrier, 2 * n))) + (costOfCarry + Math.Pow(volatility, 2) / 2) * maturityYears) / (volatility * Math.Sqrt(maturityYears));
            #endregion

            // Uses the unshifted muE weighting, as in the call's first item, because this sum is
            // scaled by the underlying price.
            double calcPart1 = Math.Pow((Math.Pow(upperBarrier, n) / Math.Pow(lowerBarrier, n)), muE);
            calcPart1 = calcPart1 * Math.Pow(lowerBarrier / underlyingPrice, mu0);
            calcPart1 = calcPart1 * (IntegralNormalizedGaussDistribution.Calculate(d1) - IntegralNormalizedGaussDistribution.Calculate(d2));

            // The reflected weight with exponent muNTick; for n = 0, L = 80 and S = 100 it is
            // 0.8^3.5 ≈ 0.46.
            double calcPart2 = Math.Pow(Math.Pow(lowerBarrier, n + 1) / (Math.Pow(upperBarrier, n) * underlyingPrice), muNTick);
            calcPart2 = calcPart2 * (IntegralNormalizedGaussDistribution.Calculate(d1TickN) - IntegralNormalizedGaussDistribution.Calculate(d2TickN));

            // Subtracted by the caller after weighting with S·e^((b - r)·T).
            double result = calcPart1 - calcPart2;

            return result;
        }
        #endregion
    }
}
