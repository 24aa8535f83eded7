/*
 * Values one call or put: a fair value from a Black-Scholes form with log-converted percentage
 * rates plus an optional American early-exercise premium, an implied volatility solved from the
 * option price, classic figures such as premium, leverage and parity, and the Greeks. Input
 * setters store values and raise dirty flags. Output getters recompute lazily while their flag is
 * set, and changing the fair-value flag through its property, or raising the classic-figure flag,
 * also raises the Greeks flag. TargetValue decides whether volatility is input or solved for, and
 * the Volatility and FairValue getters throw when asked for the other. The volatility search and
 * the zero-volatility hedge figures run on clones from Clone.
 */
using System;
using System.Runtime.CompilerServices;
using Raldator.Analytics.Options;

namespace Raldator.Analytics.Options
{
    public class OptionAnalyticsInvalid_JustCurrencyBase : ICloneable
    {
        #region Constants

        /// <summary>
        /// Used only by the nine-argument constructor, which maps an incoming volatility of exactly
        /// 10.0 to 10.0000001; every other value passes unchanged. Clone goes through that
        /// constructor too, so a volatility of exactly 10 never survives cloning.
        /// </summary>
        private const double HISTORICAL_VOLA_OF_TEN = 10.0;
        private const double HISTORICAL_VOLA_OF_TEN_ADAPTION = 1e-07;

        /// <summary>
        /// Absolute gap between the trial fair value and OptionPrice, in price units, under which
        /// the search reports Success. It is public and static, so changing it affects every
        /// instance at once.
        /// </summary>
        public static double IMPLIED_VOLA_CALC_PRECISION = 0.0001;
        /// <summary>
        /// GetImpliedVolatility starts its counter at 1 and loops while ++iteration stays below
        /// this limit, so the default of 100 allows at most 99 interpolation steps after the two
        /// bracket-end evaluations.
        /// </summary>
        public static int IMPLIED_VOLA_CALC_ITERATION_LIMIT = 100;
        /// <summary>
        /// Seed used only by HistoricalVolatility_NoReCalculation when volatility is zero or NaN;
        /// with the ±10 range the search then brackets 23.25 to 43.25.
        /// </summary>
        public static double IMPLIED_VOLA_CALC_START_VALUE = 33.25;
        /// <summary>
        /// Volatilities are in percent. 0 to 100 is the full bracket searched when no estimate
        /// exists, and this minimum also floors the lower end of a narrowed bracket, whose
        /// half-width is IMPLIED_VOLA_CALC_RANGE.
        /// </summary>
        private static double IMPLIED_VOLA_CALC_MIN_VALUE = 0.0;
        private static double IMPLIED_VOLA_CALC_MAX_VALUE = 100.0;
        private static float IMPLIED_VOLA_CALC_RANGE = 10f;

        #endregion

        #region Fields

        /// <summary>
        /// Filled at the end of every CalculateFairValue run and read by CalculateGreeks, so the
        /// Greeks rely on a fair value pass having run first; before that the struct holds its
        /// default zeros.
        /// </summary>
        protected FairValueInterimResults fairValueInterimResults;

        /// <summary>
        /// Unset inputs are marked by MinValue dates, OptionType.None and NaN prices and
        /// volatility, while the rates default to 0. Rates, yield and volatility are percentages,
        /// e.g. 5 means 5%, and are divided by 100 where they enter a formula.
        /// </summary>
        protected DateTime calculationDate = DateTime.MinValue;
        protected OptionType optionType = OptionType.None;
        protected double underlyingPrice = double.NaN;
        protected double strikePrice = double.NaN;
        protected double subscriptionRatio = 1.0;
        protected DateTime maturityDate = DateTime.MinValue;
        protected TargetValueType targetValue = TargetValueType.FairValue;
        protected double volatility = double.NaN;
        protected double optionPrice = double.NaN;
        protected ExerciseType exerciseType = ExerciseType.European;
        protected double riskFreeInterestRate = 0.0;
        protected double costOfCarryRate = 0.0;
        protected double dividendYield = 0.0;
        private Dividends dividends = new Dividends();

        /// <summary>
        /// Cached outputs; NaN means never computed, or reset by a pass that then stopped on
        /// invalid input. CalculateClassicFigures and CalculateGreeks reset their figures to NaN
        /// before recomputing.
        /// </summary>
        protected double fairValue = double.NaN;
        protected TimeSpan maturity = TimeSpan.Zero;
        protected double maturityYears = double.NaN;
        protected double sharePremium = double.NaN;
        protected double premium = double.NaN;
        protected double annualizedPremium = double.NaN;
        protected double leverage = double.NaN;
        protected double intrinsicValue = double.NaN;
        protected double timeValue = double.NaN;
        protected double breakEven = double.NaN;
        protected double moneyness = double.NaN;
        protected double parity = double.NaN;
        protected double profitEquality = double.NaN;
        protected double annualizedProfitEquality = double.NaN;
        protected double effectiveLeverage = double.NaN;
        protected double premiumPerformance = double.NaN;
        protected double spreadMove = double.NaN;
        protected double transactionCostMove = double.NaN;
        protected double timeValueMove = double.NaN;
        protected double holdBreakEven = double.NaN;
        protected double hedgePremium = double.NaN;
        protected double theoreticalHedgePremium = double.NaN;
        protected double hedgePremiumDeviation = double.NaN;
        protected double homogenizedSpread = double.NaN;
        protected double annualizedProfitEqualityPerformance = double.NaN;
        protected double liquidityBenefit = double.NaN;
        protected double totalFailureProbability = double.NaN;
        /// <summary>
        /// Fair value of a clone priced with volatility 0, computed once by CalculateGreeks for the
        /// hedge premiums and reused while the flag below stays false. No input setter raises that
        /// flag again; only the internal property can.
        /// </summary>
        protected double fairValue_WithZeroVola = double.NaN;
        protected bool calculateFairValue_WithZeroVolaRequired = true;

        protected double delta = double.NaN;
        protected double gamma = double.NaN;
        protected double omega = double.NaN;
        protected double rho = double.NaN;
        protected double theta = double.NaN;
        protected double vega = double.NaN;

        /// <summary>
        /// Dirty flags: true means the matching cached values must be recomputed before being read.
        /// They start true, so the first read of any output computes it.
        /// </summary>
        protected bool calculateImpliedVolatilityRequired = true;
        /// <summary>
        /// Idle until a volatility search ends. GetImpliedVolatility then sets Success or
        /// FailedNoImpliedVolatility, and the value stays across later input changes until the next
        /// search.
        /// </summary>
        protected VolatilityCalculationResult volatiltyCalculationResult = VolatilityCalculationResult.Idle;
        protected bool calculateClassicFiguresRequired = true;
        protected bool calculateGreeksRequired = true;
        protected bool calculateFairValueRequired = true;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Leaves every field at its initializer: OptionType.None, NaN prices and volatility,
        /// MinValue dates and target FairValue. Reading computed figures therefore throws
        /// InvalidCalculationInputException until the inputs are set.
        /// </summary>
        public OptionAnalyticsInvalid_JustCurrencyBase()
        {
        }
                
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionAnalyticsInvalid_JustCurrencyBase" /> class.
        /// </summary>
        /// <param name="optionType">Type of the option.</param>
        /// <param name="underlyingPrice">The underlyings price.</param>
        /// <param name="strikePrice">The strike price of the option.</param>
        /// <param name="calculationDate">The calculation date.</param>
        /// <param name="maturityDate">The maturity date of the option.</param>
        /// <param name="optionPrice">The current option price.</param>
        /// <param name="subscriptionRatio">The subscription ratio of the option.</param>
        public OptionAnalyticsInvalid_JustCurrencyBase(OptionType optionType, double underlyingPrice, double strikePrice, DateTime calculationDate, DateTime maturityDate, double optionPrice, double subscriptionRatio)
            : this()
        {
            // Fields are written directly, so no flags change; UpdateMaturityValues derives the
            // maturity of the two dates, and the target stays ImpliedVolatility.
            this.targetValue = TargetValueType.ImpliedVolatility;
            this.optionType = optionType;
            this.underlyingPrice = underlyingPrice;
            this.strikePrice = strikePrice;            
            this.calculationDate = calculationDate;
            this.maturityDate = maturityDate;
            this.optionPrice = optionPrice;
            this.subscriptionRatio = subscriptionRatio;
            // Throws when calculationDate lies after maturityDate. RiskFreeInterest stays 0 and
            // volatility NaN here, so the first Volatility read searches the full 0 to 100
            // bracket.
            UpdateMaturityValues();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionAnalyticsInvalid_JustCurrencyBase"/> class.
        /// </summary>
        /// <param name="optionType">Type of the option.</param>
        /// <param name="underlyingPrice">The underlyings price.</param>
        /// <param name="strikePrice">The strike price of the option.</param>
        /// <param name="riskFreeInterest">The actual valid risk free interest rate.</param>
        /// <param name="calculationDate">The calculation date.</param>
        /// <param name="maturityDate">The maturity date of the option.</param>
        /// <param name="optionPrice">The current option price.</param>
        /// <param name="subscriptionRatio">The subscription ratio of the option.</param>
        /// <param name="volatility">The volatility.</param>
        public OptionAnalyticsInvalid_JustCurrencyBase(OptionType optionType, double underlyingPrice, double strikePrice, double riskFreeInterest, DateTime calculationDate, DateTime maturityDate, double optionPrice, double subscriptionRatio, double volatility)
            : this()
        {
            // Unlike the other constructor, this one goes through the setters. OptionPrice
            // switches the target to ImpliedVolatility, but the Volatility setter runs last and
            // always fires, since the field starts NaN and NaN never equals anything. The instance
            // therefore ends with target FairValue and no pending volatility search.
            this.targetValue = TargetValueType.ImpliedVolatility;
            this.OptionType = optionType;
            this.UnderlyingPrice = underlyingPrice;
            this.StrikePrice = strikePrice;
            this.RiskFreeInterest = riskFreeInterest;
            // CalculationDate runs while maturityDate is still MinValue, so maturity is derived
            // only by the MaturityDate setter on the next line, which throws if the calculation
            // date is later.
            this.CalculationDate = calculationDate;
            this.MaturityDate = maturityDate;
            this.OptionPrice = optionPrice;
            this.SubscriptionRatio = subscriptionRatio;
            if (volatility == HISTORICAL_VOLA_OF_TEN)
            {
                this.Volatility = volatility + HISTORICAL_VOLA_OF_TEN_ADAPTION;
            }
            else
            {
                this.Volatility = volatility;
            }
        }

        #endregion

        #region Input

        /// <summary>
        /// The calculation date.
        /// </summary>
        public DateTime CalculationDate
        {
            get { return calculationDate; }
            set
            {
                // Only a real change raises flags. UpdateMaturityValues raises the fair-value and
                // classic-figure flags itself. The field is written before it runs, so if it
                // throws, the new date stays with maturityYears NaN.
                if (value != calculationDate)
                {
                    calculationDate = value;
                    UpdateMaturityValues();
                    calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// The type of the option.
        /// </summary>
        public OptionType OptionType
        {
            get { return optionType; }
            set
            {
                if (value != optionType)
                {
                    optionType = value;
                    calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// The maturity date of the option.
        /// </summary>
        public DateTime MaturityDate
        {
            get { return maturityDate; }
            set
            {
                if (value != maturityDate)
                {
                    maturityDate = value;
                    UpdateMaturityValues();
                    calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// The underlying price.
        /// </summary>
        public double UnderlyingPrice
        {
            get { return underlyingPrice; }
            set
            {
                // Moves every cached output: the classic figures and fair value directly, the
                // Greeks through CalculateFairValueRequired, and a pending implied volatility,
                // since the same option price implies a different volatility at another spot.
                if (value != underlyingPrice)
                {
                    underlyingPrice = value;
                    calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// The strike price.
        /// </summary>
        public double StrikePrice
        {
            get { return strikePrice; }
            set
            {
                if (value != strikePrice)
                {
                    strikePrice = value;
                    calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// The exercise type of the option.
        /// </summary>
        public ExerciseType ExerciseType
        {
            get { return exerciseType; }
            set
            {
                // Switching to American makes CalculateFairValue add the early-exercise premium;
                // European leaves the plain formula.
                if (value != exerciseType)
                {
                    exerciseType = value;
                    calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// The option's subscription ratio
        /// </summary>
        public double SubscriptionRatio
        {
            get { return subscriptionRatio; }
            set
            {
                // The ratio turns the option price into a per-share price in the classic figures
                // and scales the Greeks; the fair value formula itself does not use it.
                if (value != subscriptionRatio)
                {
                    subscriptionRatio = value;
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// The risk free interest rate p.a.
        /// </summary>
        public double RiskFreeInterest
        {
            get { return riskFreeInterestRate; }
            set
            {
                // Feeds the continuous rate rs, the liquidity benefit and the theta interest term,
                // so all three caches and a pending implied volatility are flagged.
                if (value != riskFreeInterestRate)
                {
                    riskFreeInterestRate = value;
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// Gets the continuous risk free interest rate as percent value.
        /// </summary>
        public double ContinuousRiskFreeInterestRate
        {
            get
            {
                // Converts the annual percentage into a continuous rate as a fraction, ln(1 +
                // r/100): 5 gives ln 1.05 ≈ 0.04879. Negative or NaN rates give NaN.
                // CalculateCriticalCommodityPrice reads this, and CalculateRs yields the same
                // value for non-negative rates.
                if (double.IsNaN(riskFreeInterestRate) || riskFreeInterestRate < 0.0)
                {
                    return double.NaN;
                }
                else
                {
                    double temp = System.Math.Log(1 + riskFreeInterestRate / 100.0);
                    return temp;
                }
            }
        }

        public double CostOfCarryRate
        {
            get { return costOfCarryRate; }
            set
            {
                // Used only by the American adjustment, where the early-exercise premium is added
                // only while the continuous rate exceeds this rate over 100. It does not enter the
                // European formula and does not flag a new volatility search.
                if (value != costOfCarryRate)
                {
                    costOfCarryRate = value;
                    calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// The underlying's dividend yield p.a.
        /// </summary>
        public double DividendYield
        {
            get { return dividendYield; }
            set
            {
                // Used both as rds inside the fair value and raw in the profit-equality figures,
                // so the fair value, classic figures and a pending implied volatility are all
                // flagged.
                if (value != dividendYield)
                {
                    dividendYield = value;
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// Gets the continuous underlying's dividend yield as percent value.
        /// </summary>
        public double ContinuousDividendYield
        {
            get
            {
                // Same conversion as the rate: 2 gives ln 1.02 ≈ 0.0198. CalculateRds applies the
                // same logarithm inside the fair value without the negative check.
                if (double.IsNaN(dividendYield) || dividendYield < 0.0)
                {
                    return double.NaN;
                }
                else
                {
                    double temp = System.Math.Log(1 + dividendYield / 100.0);
                    return temp;
                }
            }
        }

        /// <summary>
        /// The value to be calculated.
        /// </summary>
        public TargetValueType TargetValue
        {
            get { return targetValue; }
            // Stores the target without raising any flag, so switching it does not by itself
            // trigger a recomputation. The OptionPrice and Volatility setters also switch it as a
            // side effect.
            set { targetValue = value; }
        }

        /// <summary>
        /// The result of the volatity calculation.
        /// </summary>
        public VolatilityCalculationResult VolatilityCalculationResult
        {
            get { return volatiltyCalculationResult; }
        }

        /// <summary>
        /// The current option price.
        /// </summary>
        public double OptionPrice
        {
            get { return optionPrice; }
            set
            {
                if (value != optionPrice)
                {
                    // A new market price makes volatility the unknown: the target becomes
                    // ImpliedVolatility and a search is pending. The fair value flag is left
                    // alone, because in this mode the classic figures read OptionPrice rather than
                    // FairValue.
                    optionPrice = value;
                    targetValue = TargetValueType.ImpliedVolatility;
                    calculateImpliedVolatilityRequired = true;
                    CalculateClassicFiguresRequired = true;
                }
            }
        }

        #endregion

        #region Output

        /// <summary>
        /// Gets the remaining maturity of the option.
        /// </summary>
        public TimeSpan Maturity
        {
            // TimeSpan.Zero until both dates are set, and TimeSpan.MinValue after a calculation
            // date later than maturity.
            get { return maturity; }
        }

        /// <summary>
        /// The option's time to maturity in years.
        /// </summary>
        public double MaturityYears
        {
            // NaN until both dates are set, or after a calculation date later than maturity.
            get { return maturityYears; }
        }

        /// <summary>
        /// The option's volatility.
        /// </summary>
        public double Volatility
        {
            get
            {
                // The search runs only in ImpliedVolatility mode; a pending search in FairValue
                // mode throws rather than returning a stale volatility.
                if (calculateImpliedVolatilityRequired)
                {
                    if (targetValue != TargetValueType.ImpliedVolatility)
                        throw new InvalidCalculationInputException("TargetValue", targetValue, "Volatility(get): Target value is not the implied volatility.");

                    // Zero or NaN means there is no usable estimate, so the whole 0..100 range is
                    // searched. Otherwise the bracket is the current value ±10, from 0 at least; for
                    // example, 25 gives 15..35 and 5 gives 0..15.
                    if (volatility == 0 || double.IsNaN(volatility))
                    {
                        volatility = GetImpliedVolatility();
                    }
                    else
                    {
                        volatility = GetImpliedVolatility(volatility);
                    }
                }
                // Every read, even one that ran no search, marks the fair value stale through the
                // field, which leaves the Greeks flag as it is. In ImpliedVolatility mode the
                // FairValue getter then throws, and only CalculateGreeks recomputes the fair
                // value, by calling CalculateFairValue directly.
                calculateImpliedVolatilityRequired = false;
                calculateFairValueRequired = true;

                return volatility;
            }
            set
            {
                // Setting a volatility makes it an input: the target becomes FairValue and any
                // pending search is cancelled. A NaN value still counts as a change, because NaN
                // != NaN is true.
                if (value != volatility)
                {
                    volatility = value;
                    targetValue = TargetValueType.FairValue;
                    calculateImpliedVolatilityRequired = false;
                    CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// Gets the implied volatility.
        /// </summary>
        /// <returns>The implied volatility.</returns>
        public double ImpliedVolatility
        {
            get { return Volatility; }
        }

        /// <summary>
        /// The option's historical volatility (without recalulation of the implied volatility).
        /// </summary>
        internal double HistoricalVolatility_NoReCalculation
        {
            get
            {
                // Unlike Volatility, this read checks no target and does not flag the fair value.
                // A zero or NaN volatility is first replaced by the 33.25 seed, so the bracket is
                // 23.25 to 43.25 rather than the full range Volatility would search.
                if (calculateImpliedVolatilityRequired)
                {
                    if (volatility == 0 || double.IsNaN(volatility))
                    {
                        volatility = IMPLIED_VOLA_CALC_START_VALUE;
                    }
                    volatility = GetImpliedVolatility(volatility);
                }
                calculateImpliedVolatilityRequired = false;

                return volatility;
            }
            set
            {
                // Changes only the volatility and the fair value flag, keeping the target and the
                // search flag. GetImpliedVolatility relies on this to set trial volatilities on
                // its clone and read FairValue without starting a new search.
                if (value != volatility)
                {
                    volatility = value;
                    CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// Written by Clone, so a clone inherits whether a search is pending.
        /// </summary>
        internal bool CalculateImpliedVolatilityRequired
        {
            get { return calculateImpliedVolatilityRequired; }
            set { calculateImpliedVolatilityRequired = value; }
        }

        internal bool CalculateFairValue_WithZeroVolaRequired
        {
            get { return calculateFairValue_WithZeroVolaRequired; }
            set { calculateFairValue_WithZeroVolaRequired = value; }
        }
       

        /// <summary>
        /// The absolute option premium per underlying share.
        /// </summary>        
        public double SharePremium
        {
            get
            {
                // This and the other classic-figure getters compute all figures in one
                // CalculateClassicFigures pass and then serve the cache; invalid inputs surface as
                // an InvalidCalculationInputException from that pass.
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return sharePremium;
            }
        }

        /// <summary>
        /// The relative option premium.
        /// </summary>
        public double Premium
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return premium;
            }
        }

        /// <summary>
        /// The option's share premium p.a. (does not take compounding into account).
        /// </summary>
        public double AnnualizedPremium
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return annualizedPremium;
            }
        }
        
        /// <summary>
        /// The option's leverage.
        /// </summary>
        public double Leverage
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return leverage;
            }
        }

        /// <summary>
        /// The option's fair value.
        /// </summary>        
        public double FairValue
        {
            get
            {
                // FairValueInputValid throws rather than returning false while a recalculation is
                // pending, so invalid inputs surface as InvalidCalculationInputException here
                // instead of a NaN result.
                if (calculateFairValueRequired)
                {
                    if (targetValue != TargetValueType.FairValue)
                        throw new InvalidCalculationInputException("TargetValue", targetValue, "FairValue(get): Target value is not the fair value.");

                    if (CalculateFairValue())
                    {
                        return fairValue;
                    }
                    else
                    {
                        return double.NaN;
                    }
                }
                else
                    return fairValue;
            }
        }

        /// <summary>
        /// The option's intrinsic value.
        /// </summary>
        public double IntrinsicValue
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return intrinsicValue;
            }
        }

        /// <summary>
        /// The option's time value.
        /// </summary>        
        public double TimeValue
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return timeValue;
            }
        }

        /// <summary>
        /// The option's parity.
        /// </summary>
        public double Parity
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return parity;
            }
        }

        /// <summary>
        /// The convenient spot price, where buyer and  seller of the call have the same absolute
        /// profit/loss.
        /// </summary>
        public double BreakEven
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return breakEven;
            }
        }

        /// <summary>
        /// The option's moneyness.
        /// </summary>
        public double Moneyness
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return moneyness;
            }
        }

        /// <summary>
        /// The option's effective leverage.
        /// </summary>
        public double EffectiveLeverage
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return effectiveLeverage;
            }
        }

        /// <summary>
        /// The option's premium performance.
        /// </summary>
        public double PremiumPerformance
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return premiumPerformance;
            }
        }

        /// <summary>
        /// The spot price for which is indifferent to investing the option's price directly
        /// into the underlying or buying the option.
        /// </summary>
        public double ProfitEquality
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return profitEquality;
            }
        }

        /// <summary>
        /// The option's profit equality per annum basis.
        /// </summary>
        public double AnnualizedProfitEquality
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return annualizedProfitEquality;
            }
        }

        /// <summary>
        /// The option's profit equality performance per annum basis.
        /// </summary>
        public double AnnualizedProfitEqualityPerformance
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return annualizedProfitEqualityPerformance;
            }
        }

        /// <summary>
        /// The option's liquidity benefit.
        /// </summary>
        public double LiquidityBenefit
        {
            get
            {
                if (CalculateClassicFiguresRequired)
                {
                    CalculateClassicFigures();
                }
                return liquidityBenefit;
            }
        }       

        #region Greeks

        /// <summary>
        /// Change of an option's fair value in reaction to a change of the interest rate.
        /// </summary>
        public double Rho
        {
            get
            {
                // Each Greek getter runs the single CalculateGreeks pass, which may first compute
                // the classic figures, a pending implied volatility and the fair value. All Greeks
                // come out NaN when that volatility cannot be found.
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return rho;
            }
        }

        /// <summary>
        /// Change of an option's fair value in reaction to the passing of time.
        /// </summary>
        public double Theta
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return theta;
            }
        }

        /// <summary>
        /// Gets the option's total change in fair value per day.
        /// </summary>
        public double ThetaDay
        {
            // Theta is per year, and dividing by 365 gives a calendar day: a theta of −3.65 gives
            // −0.01 per day, −0.07 per week and −0.3 per 30-day month.
            get { return Theta / 365.0; }
        }

        /// <summary>
        /// Gets the option's total change in fair value per week.
        /// </summary>
        public double ThetaWeek
        {
            get { return ThetaDay * 7.0; }
        }

        /// <summary>
        /// Gets the option's total change in fair value per month.
        /// </summary>
        public double ThetaMonth
        {
            get { return ThetaDay * 30.0; }
        }

        /// <summary>
        /// Change in an option's fair value in reaction to a change of volatility.
        /// </summary>
        public double Vega
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return vega;
            }
        }

        /// <summary>
        /// Change in an option's fair value in reaction to a change of the underlying's price.
        /// </summary>
        public double Delta
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return delta;
            }
        }

        /// <summary>
        /// Change of an option's delta in reaction to a change of the underlying's price.
        /// </summary>
        public double Gamma
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return gamma;
            }
        }

        /// <summary>
        /// Percentage change in an option's fair value in reaction to a change of the underlying's price.
        /// Consider this to be a measure for the option's instrisic risk.
        /// </summary>
        public double Omega
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return omega;
            }
        }

        /// <summary>
        /// The option's time value move. A measure of the extent to which the 
        /// option's price increases purely due to the passing of the time.
        /// </summary>
        public double TimeValueMove
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return timeValueMove;
            }
        }

        /// <summary>
        /// The option's hedge premium.
        /// </summary>
        public double HedgePremium
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return hedgePremium;
            }
        }

        /// <summary>
        /// The option's theoretical hedge premium.
        /// </summary>
        public double TheoreticalHedgePremium
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return theoreticalHedgePremium;
            }
        }

        /// <summary>
        /// The option's deviation of the option's practical and theoretical hedge premium.
        /// </summary>
        public double HedgePremiumDeviation
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return hedgePremiumDeviation;
            }
        }
        
        /// <summary>
        /// The option's total failure probability.
        /// </summary>
        public double TotalFailureProbability
        {
            get
            {
                if (calculateGreeksRequired)
                {
                    CalculateGreeks();
                }
                return totalFailureProbability;
            }
        }

        #endregion

        #endregion

        #region Fair value

        protected bool CalculateFairValueRequired
        {
            get { return calculateFairValueRequired; }
            set
            {
                // Any change of the flag, including the clearing at the end of CalculateFairValue,
                // raises the Greeks flag, so a fresh fair value forces fresh Greeks. Direct writes
                // to the field, as in the Volatility getter, skip this link.
                if (value != calculateFairValueRequired)
                {
                    calculateFairValueRequired = value;
                    calculateGreeksRequired = true;
                }
            }
        }

        protected virtual bool FairValueInputValid
        {
            get
            {
                // Returns false without checking when no recalculation is pending, which makes
                // CalculateFairValue skip its work.
                if (!calculateFairValueRequired)
                {
                    return false;
                }

                InvalidCalculationInputException exception = new InvalidCalculationInputException();

                // A negative or NaN volatility throws at once, naming only that parameter; the
                // later checks gather every other NaN input into one exception. Only NaN is
                // rejected for prices, rate and maturity, so zero or negative values pass.
                if (volatility < 0.0 || double.IsNaN(volatility))
                {
                    throw new InvalidCalculationInputException("Volatility", volatility);
                }
                if (optionType == OptionType.None)
                {
                    exception.InvalidParameters.Add("OptionType", optionType);
                }
                if (double.IsNaN(underlyingPrice))
                {
                    exception.InvalidParameters.Add("UnderlyingPrice", underlyingPrice);
                }
                if (double.IsNaN(strikePrice))
                {
                    exception.InvalidParameters.Add("StrikePrice", strikePrice);
                }
                if (double.IsNaN(riskFreeInterestRate))
                {
                    exception.InvalidParameters.Add("RiskFreeInterestRate", riskFreeInterestRate);
                }
                if (double.IsNaN(maturityYears))
                {
                    exception.InvalidParameters.Add("MaturityYears", maturityYears);
                }
                if (double.IsNaN(volatility))
                {
                    exception.InvalidParameters.Add("Volatility", volatility);
                }
                if (exception.InvalidParameters.Count > 0)
                {
                    exception.InvalidityMessage = "FairValueInputValid: Parameter(s) for the calculation of the fair value have been declared invalid.";
                    throw exception;
                }
                return true;
            }
        }

        protected virtual bool CalculateFairValue()
        {
            if (!FairValueInputValid)
                return false;

            fairValue = double.NaN;

            // Percent inputs become fractions and then continuous rates: with r = 5% and d = 2%,
            // rs = ln 1.05 ≈ 0.04879 and rds = ln 1.02 ≈ 0.0198, and Sd is S discounted by the
            // dividend rate.
            double S = underlyingPrice;
            double X = strikePrice;
            double T = MaturityYears;
            double d = dividendYield / 100.0;
            double b = costOfCarryRate / 100.0;
            double r = riskFreeInterestRate / 100.0;
            double rs = CalculateRs(r);
            double rds = CalculateRds(d);
            double Sd = CalculateSd(S, rds, T);
            double sigma = volatility / 100.0;
            double d1 = double.NaN;
            double d2 = double.NaN;

            // Call example with S = X = 100, r = 5%, no dividend, σ = 20% and T = 1: d1 = (0.02 +
            // 0.04879)/0.2 ≈ 0.344 and d2 ≈ 0.144, so fairValue ≈ 100·0.6346 − 95.238·0.5573 ≈
            // 10.38. The spot S, not Sd, goes into the d1 functions, and the dividend enters d1
            // through rds.
            if (optionType == OptionType.Call)
            {
                d1 = CalculateD1Call(S, X, rs, rds, sigma, T);
                d2 = CalculateD2Call(d1, sigma, T);
                fairValue = CalculateCallPrice(Sd, d1, X, rs, T, d2);
            }
            else if (optionType == OptionType.Put)
            {
                d1 = CalculateD1Put(S, X, rs, rds, sigma, T);
                d2 = CalculateD2Put(d1, sigma, T);
                fairValue = CalculatePutPrice(Sd, d1, X, rs, T, d2);
            }

            // The American premium is added on top of the European value only when rs exceeds the
            // carry rate b; otherwise the European value is kept.
            if (exerciseType == ExerciseType.American)
            {
                if (optionType == OptionType.Call)
                {
                    fairValue = CalculateCallPriceAmerican(fairValue, b, rs, sigma, T, S, X);
                }
                else if (optionType == OptionType.Put)
                {
                    fairValue = CalculatePutPriceAmerican(fairValue, b, rs, sigma, T, S, X);
                }
            }

            // The interim values come from the European d1 and d2 even when an American premium
            // was added, and the Greeks read them.
            double sqrtT = System.Math.Sqrt(T);
            double sigmaSqrtT = sigma * sqrtT;
            double cumDistD1 = IntegralNormalizedGaussDistribution.Calculate(d1);
            double cumDistD2 = IntegralNormalizedGaussDistribution.Calculate(d2);

            fairValueInterimResults = new FairValueInterimResults(d1, d2, cumDistD1, cumDistD2, rs, rds, sqrtT, sigmaSqrtT);
            // Clearing through the property raises the Greeks flag, since the Greeks depend on
            // this new value.
            CalculateFairValueRequired = false;
            return true;
        }

        protected virtual double CalculateCallPrice(double Sd, double d1, double X, double rs, double T, double d2)
        {
            // Sd·N(d1) − X·e^(−rs·T)·N(d2). Fed with the put's negated d1 and d2,
            // CalculatePutPrice gives X·e^(−rs·T)·N(−d2) − Sd·N(−d1).
            double underlyingPart = Sd * IntegralNormalizedGaussDistribution.Calculate(d1);
            double strikePart = X / System.Math.Exp(rs * T) * IntegralNormalizedGaussDistribution.Calculate(d2);
            return underlyingPart - strikePart;
        }

        protected virtual double CalculatePutPrice(double Sd, double d1, double X, double rs, double T, double d2)
        {
            double underlyingPart = -1.0 * Sd * IntegralNormalizedGaussDistribution.Calculate(d1);
            double strikePart = X / System.Math.Exp(rs * T) * IntegralNormalizedGaussDistribution.Calculate(d2);
            return underlyingPart + strikePart;
        }

        protected virtual double CalculateCallPriceAmerican(double callPriceEuropean, double b, double r, double sigma, double T, double S, double X)
        {
            // Below the critical price S*, the value is the European one plus a2·(S/S*)^q2; at or
            // above it, the option is worth its intrinsic value S − X. When the critical price
            // search returns NaN, the comparison is false and the value falls to S − X.
            if (r > b)
            {
                // m and n scale the rate and carry by 2/σ², and k = 1 − e^(−rT) brings in the
                // finite maturity; r = 0.05 and σ = 0.2 give m = 2.5.
                double m = 2.0 * r / System.Math.Pow(sigma, 2.0);
                double n = 2.0 * b / System.Math.Pow(sigma, 2.0);
                double k = 1.0 - 1.0 / System.Math.Exp(r * T);
                double criticalPrice = CalculateCriticalCommodityPrice();

                if (S < criticalPrice)
                {
                    // d1 is taken at the critical price with the carry rate b in place of rs −
                    // rds, matching CalculateCriticalCommodityPrice.
                    double d1 = ((System.Math.Pow(sigma, 2.0) / 2.0 + b) * T + System.Math.Log(criticalPrice / X)) / sigma / System.Math.Sqrt(T);
                    double cumDistD1 = IntegralNormalizedGaussDistribution.Calculate(d1);
                    double q2 = (System.Math.Sqrt(4.0 * m / k + System.Math.Pow(n - 1.0, 2.0)) + -1.0 * (n - 1.0)) / 2.0;
                    double a2 = (1.0 - System.Math.Exp((b - r) * T) * cumDistD1) * criticalPrice / q2;
                    callPriceEuropean += a2 * System.Math.Pow(S / criticalPrice, q2);
                }
                else
                {
                    callPriceEuropean = S - X;
                }
            }
            return callPriceEuropean;
        }

        protected virtual double CalculatePutPriceAmerican(double putPriceEuropean, double b, double r, double sigma, double T, double S, double X)
        {
            // Mirror of the call: above S*, the European put gets a1·(S/S*)^q1 with the negative
            // root q1; at or below S*, it is X − S. A NaN critical price makes S > S* false, so
            // the value falls to X − S.
            if (r > b)
            {
                double m = 2.0 * r / System.Math.Pow(sigma, 2.0);
                double n = 2.0 * b / System.Math.Pow(sigma, 2.0);
                double k = 1.0 - 1.0 / System.Math.Exp(r * T);
                double criticalPrice = CalculateCriticalCommodityPrice();

                if (S > criticalPrice)
                {
                    double d1 = ((System.Math.Pow(sigma, 2.0) / 2.0 + b) * T + System.Math.Log(criticalPrice / X)) / sigma / System.Math.Sqrt(T);
                    double cumDistMinusD1 = IntegralNormalizedGaussDistribution.Calculate(-1.0 * d1);
                    double q1 = (-1.0 * (n - 1.0) - System.Math.Sqrt(4.0 * m / k + System.Math.Pow(n - 1.0, 2.0))) / 2.0;
                    double a1 = (1.0 - System.Math.Exp((b - r) * T) * cumDistMinusD1) * -criticalPrice / q1;
                    putPriceEuropean += a1 * System.Math.Pow(S / criticalPrice, q1);
                }
                else
                {
                    putPriceEuropean = X - S;
                }
            }
            return putPriceEuropean;
        }

        protected virtual double CalculateD1Call(double Sd, double X, double rs, double rds, double sigma, double T)
        {
            // (ln(S/X) + (σ²/2 + rs − rds)T)/(σ√T). With T or σ of zero, the denominator is zero
            // and d1 becomes infinite or NaN.
            double d1 = (System.Math.Pow(sigma, 2.0) / 2.0 + rs - rds) * T;
            d1 += System.Math.Log(Sd / X);
            d1 /= sigma * System.Math.Sqrt(T);
            return d1;
        }

        /// <summary>
        /// Returns the negated d1, -(ln(S/X) + (σ²/2 + rs - rds)T)/(σ√T), so CalculatePutPrice can
        /// pass it straight to the cumulative normal and get N(-d1). Put results stored in
        /// fairValueInterimResults therefore carry the negated d1 and d2, and the put branches of
        /// CalculateGreeks rely on this.
        /// </summary>
        protected virtual double CalculateD1Put(double Sd, double X, double rs, double rds, double sigma, double T)
        {
            double d1 = (System.Math.Pow(sigma, 2.0) / 2.0 + rs - rds) * -T;
            d1 += System.Math.Log(X / Sd);
            d1 /= sigma * System.Math.Sqrt(T);
            return d1;
        }

        protected virtual double CalculateD2Call(double d1, double sigma, double T)
        {
            // d2 = d1 − σ√T. The put version adds σ√T because its d1 is already negated, which
            // yields −d2.
            return d1 - sigma * System.Math.Sqrt(T);
        }

        protected virtual double CalculateD2Put(double d1, double sigma, double T)
        {
            return d1 + sigma * System.Math.Sqrt(T);
        }

        /// <summary>
        /// Converts an annual fractional rate into its continuous equivalent, ln(1 + r): 0.05 gives
        /// ≈ 0.04879. CalculateRds does the same for the dividend yield.
        /// </summary>
        protected virtual double CalculateRs(double r)
        {
            return System.Math.Log(1.0 + r);
        }

        protected virtual double CalculateRds(double d)
        {
            return System.Math.Log(1.0 + d);
        }

        /// <summary>
        /// S·e^(−rds·T), which equals S/(1 + d)^T: S = 100, d = 2% and T = 1 give about 98.04.
        /// </summary>
        protected virtual double CalculateSd(double S, double rds, double T)
        {
            return S / System.Math.Exp(rds * T);
        }

        private double CalculateCriticalCommodityPrice()
        {
            double S = underlyingPrice;
            double T = maturityYears;
            double X = strikePrice;
            double sigma = volatility / 100.0;
            double sigmaSquared = System.Math.Pow(sigma, 2.0);
            double b = costOfCarryRate / 100.0;
            // r is the continuous rate from the percentage, the same value as the rs the callers
            // compare with b; b stays the carry rate over 100 without conversion.
            double r = ContinuousRiskFreeInterestRate;
            double m = 2.0 * r / sigmaSquared;
            double n = 2.0 * b / sigmaSquared;
            double erT = System.Math.Exp(r * T);
            double ebrT = System.Math.Exp((b - r) * T);
            double sqrtT = System.Math.Sqrt(T);
            // qInfinite is the root for an infinitely long option, and X/(1 − 1/qInfinite) is the
            // matching exercise price; h sets how far the seed moves from X toward that price for
            // the actual T.
            double qInfinite = (1.0 - n + System.Math.Sqrt(System.Math.Pow(n - 1.0, 2.0) + 4.0 * m)) / 2.0;
            double priceInfinite = X / (1.0 - 1.0 / qInfinite);
            double k = 1.0 - 1.0 / erT;
            double h = -1.0 * (b * T + 2.0 * sigma * sqrtT) * X / (priceInfinite - X);
            double criticalPrice = X + (priceInfinite - X) * (1.0 - System.Math.Exp(h));
            double d1 = (System.Math.Log(criticalPrice / X) + (b + sigmaSquared / 2.0) * T) / (sigma * sqrtT);
            double d2 = d1 - sigma * sqrtT;

            double q = double.NaN;
            double cumDistD1 = double.NaN;
            double cumDistD2 = double.NaN;
            double densityD1 = double.NaN;
            double blackScholesValue = double.NaN;
            double leftSide = double.NaN;
            double rightSide = double.NaN;
            double slope = double.NaN;

            if (optionType == OptionType.Call)
            {
                // Positive root of the quadratic with k in place of the infinite-maturity form;
                // the put branch takes the negative root.
                q = (1.0 - n + System.Math.Sqrt(System.Math.Pow(n - 1.0, 2.0) + 4.0 * m / k)) / 2.0;
                cumDistD1 = IntegralNormalizedGaussDistribution.Calculate(d1);
                cumDistD2 = IntegralNormalizedGaussDistribution.Calculate(d2);
                densityD1 = System.Math.Exp(-1.0 * System.Math.Pow(d1, 2.0) / 2.0) / System.Math.Sqrt(2.0 * System.Math.PI);
                blackScholesValue = CalculateBlackScholesFairValue(criticalPrice, erT, ebrT, cumDistD1, cumDistD2);
                leftSide = criticalPrice - X;
                rightSide = blackScholesValue + (1.0 - ebrT * cumDistD1) * criticalPrice / q;
                // slope is the derivative of rightSide with respect to S*, which the loop uses as
                // its Newton step.
                slope = ebrT * cumDistD1 * (1.0 - 1.0 / q);
                slope += (1.0 - ebrT * densityD1 / (sigma * sqrtT)) / q;
            }
            else if (optionType == OptionType.Put)
            {
                q = (1.0 - n - System.Math.Sqrt(System.Math.Pow(n - 1.0, 2.0) + 4.0 * m / k)) / 2.0;
                cumDistD1 = IntegralNormalizedGaussDistribution.Calculate(-1.0 * d1);
                cumDistD2 = IntegralNormalizedGaussDistribution.Calculate(-1.0 * d2);
                densityD1 = System.Math.Exp(-1.0 * System.Math.Pow(-1.0 * d1, 2.0) / 2.0) / System.Math.Sqrt(2.0 * System.Math.PI);
                blackScholesValue = CalculateBlackScholesFairValue(criticalPrice, erT, ebrT, cumDistD1, cumDistD2);
                leftSide = X - criticalPrice;
                rightSide = blackScholesValue - (1.0 - ebrT * cumDistD1) * criticalPrice / q;
                slope = -1.0 * ebrT * cumDistD1 * (1.0 - 1.0 / q);
                slope -= (1.0 + ebrT * densityD1 / (sigma * sqrtT)) / q;
            }

            int iterations = 0;
            // Stops when the two sides differ by at most 1e-6 of the strike (0.0001 for X = 100),
            // or after 100 steps.
            while (System.Math.Abs(leftSide - rightSide) / X > 1e-06 && iterations < 100)
            {
                // Newton-type update on leftSide = rightSide using the slope of the right side: S*
                // = (X + rightSide - slope*S*)/(1 - slope), for a put (X - rightSide + slope*S*)/(1 + slope).
                if (optionType == OptionType.Put)
                    criticalPrice = (X - rightSide + slope * criticalPrice) / (1.0 + slope);
                else
                    criticalPrice = (X + rightSide - slope * criticalPrice) / (1.0 - slope);
                // The put branch negates d1 and d2 after the update, so the cumulative terms below
                // are N(−d1) and N(−d2), as in the seed.
                d1 = (System.Math.Log(criticalPrice / X) + (b + sigmaSquared / 2.0) * T) / (sigma * sqrtT);
                d2 = d1 - sigma * sqrtT;
                if (optionType == OptionType.Put)
                {
                    d1 *= -1.0;
                    d2 *= -1.0;
                }
                cumDistD1 = IntegralNormalizedGaussDistribution.Calculate(d1);
                cumDistD2 = IntegralNormalizedGaussDistribution.Calculate(d2);
                densityD1 = System.Math.Exp(-1.0 * System.Math.Pow(d1, 2.0) / 2.0) / System.Math.Sqrt(2.0 * System.Math.PI);
                blackScholesValue = CalculateBlackScholesFairValue(criticalPrice, erT, ebrT, cumDistD1, cumDistD2);
                if (optionType == OptionType.Put)
                {
                    leftSide = X - criticalPrice;
                    rightSide = blackScholesValue - (1.0 - ebrT * cumDistD1) * criticalPrice / q;
                    slope = -1.0 * ebrT * cumDistD1 * (1.0 - 1.0 / q);
                    slope -= (1.0 + ebrT * densityD1 / (sigma * sqrtT)) / q;
                }
                else
                {
                    leftSide = criticalPrice - X;
                    rightSide = blackScholesValue + (1.0 - ebrT * cumDistD1) * criticalPrice / q;
                    slope = ebrT * cumDistD1 * (1.0 - 1.0 / q);
                    slope += (1.0 - ebrT * densityD1 / (sigma * sqrtT)) / q;
                }
                iterations++;
            }

            // Reaching the iteration cap means no convergence. NaN is returned, and the American
            // pricers then fall back to intrinsic value.
            if (iterations == 100)
            {
                criticalPrice = double.NaN;
            }
            return criticalPrice;
        }

        /// <summary>
        /// Cost-of-carry form: call S·e^((b−r)T)·N(d1) − X·e^(−rT)·N(d2); for a put, the caller
        /// passes N(−d1) and N(−d2). Strike and option type come from the instance, while S is the
        /// trial critical price.
        /// </summary>
        private double CalculateBlackScholesFairValue(double S, double erT, double ebrT, double cumGaussDistD1, double cumGaussDistD2)
        {
            double X = strikePrice;
            double value = double.NaN;

            if (optionType == OptionType.Call)
            {
                value = S * ebrT * cumGaussDistD1 - X * cumGaussDistD2 / erT;
            }
            else if (optionType == OptionType.Put)
            {
                value = X * cumGaussDistD2 / erT - S * ebrT * cumGaussDistD1;
            }
            return value;
        }

        #endregion

        #region Classic figures

        protected bool CalculateClassicFiguresRequired
        {
            get { return calculateClassicFiguresRequired; }
            set
            {
                // Only raising this flag passes on to the Greeks; clearing it leaves them alone,
                // unlike CalculateFairValueRequired.
                if (value != calculateClassicFiguresRequired)
                {
                    calculateClassicFiguresRequired = value;
                    if (calculateClassicFiguresRequired)
                    {
                        calculateGreeksRequired = true;
                    }
                }
            }
        }

        protected virtual bool CalculateClassicFigures()
        {
            // Returns at once when the cache is fresh. Otherwise every figure is reset to NaN
            // first, so a pass that throws leaves no stale values behind and the flag stays
            // raised.
            if (!calculateClassicFiguresRequired)
                return true;

            sharePremium = double.NaN;
            premium = double.NaN;
            annualizedPremium = double.NaN;
            leverage = double.NaN;
            parity = double.NaN;
            breakEven = double.NaN;
            moneyness = double.NaN;
            premiumPerformance = double.NaN;
            intrinsicValue = double.NaN;
            timeValue = double.NaN;
            effectiveLeverage = double.NaN;
            profitEquality = double.NaN;
            annualizedProfitEquality = double.NaN;
            annualizedProfitEqualityPerformance = double.NaN;
            liquidityBenefit = double.NaN;
            homogenizedSpread = double.NaN;

            // Every NaN or None input is gathered, so one exception names all of them.
            InvalidCalculationInputException exception = new InvalidCalculationInputException();

            if (optionType == OptionType.None)
            {
                exception.InvalidParameters.Add("OptionType", optionType);
            }
            if (double.IsNaN(subscriptionRatio))
            {
                exception.InvalidParameters.Add("SubscriptionRatio", subscriptionRatio);
            }
            if (double.IsNaN(strikePrice))
            {
                exception.InvalidParameters.Add("StrikePrice", strikePrice);
            }
            if (double.IsNaN(underlyingPrice))
            {
                exception.InvalidParameters.Add("UnderlyingPrice", underlyingPrice);
            }
            if (double.IsNaN(maturityYears))
            {
                exception.InvalidParameters.Add("MaturityYears", maturityYears);
            }

            // price is the fair value in FairValue mode and the market OptionPrice in
            // ImpliedVolatility mode; TargetValueType.None is rejected.
            double price = double.NaN;
            if (targetValue == TargetValueType.FairValue)
            {
                // Computes the fair value on demand when none is cached or an input has changed. A
                // NaN result counts as invalid input.
                if ((calculateFairValueRequired || double.IsNaN(fairValue)) && !CalculateFairValue())
                {
                    exception.InvalidParameters.Add("FairValue", fairValue);
                }
                price = fairValue;
            }
            else if (targetValue == TargetValueType.ImpliedVolatility)
            {
                if (double.IsNaN(optionPrice))
                {
                    exception.InvalidParameters.Add("OptionPrice", optionPrice);
                }
                price = optionPrice;
            }
            else
            {
                exception.InvalidParameters.Add("TargetValue", targetValue);
            }

            if (exception.InvalidParameters.Count > 0)
            {
                exception.InvalidityMessage = "CalculateClassicFigures: Parameter(s) for the calculation of classic figures have been declared invalid.";
                throw exception;
            }

            // Example call with price 2, ratio 0.1, S = 100, X = 95 and T = 0.5: pricePerShare 20,
            // sharePremium 15, premium 0.15, annualizedPremium 0.3 and leverage 100·0.1/2 = 5. A
            // zero ratio, price or spot makes these divisions infinite or NaN instead of throwing.
            double pricePerShare = price / subscriptionRatio;
            if (optionType == OptionType.Call)
            {
                sharePremium = pricePerShare + strikePrice - underlyingPrice;
            }
            else if (optionType == OptionType.Put)
            {
                sharePremium = pricePerShare + underlyingPrice - strikePrice;
            }

            premium = sharePremium / underlyingPrice;
            annualizedPremium = premium / maturityYears;
            leverage = underlyingPrice * subscriptionRatio / price;

            // Continuing the example: parity (100 − 95)·0.1 = 0.5, breakEven 20 + 95 = 115,
            // moneyness ≈ 1.053 and premiumPerformance (115/100)^2 − 1 = 0.3225.
            if (optionType == OptionType.Call)
            {
                parity = (underlyingPrice - strikePrice) * subscriptionRatio;
                breakEven = price / subscriptionRatio + strikePrice;
                moneyness = underlyingPrice / strikePrice;
                premiumPerformance = System.Math.Pow((price / subscriptionRatio + strikePrice) / underlyingPrice, 1.0 / maturityYears) - 1.0;
            }
            else if (optionType == OptionType.Put)
            {
                parity = (strikePrice - underlyingPrice) * subscriptionRatio;
                breakEven = strikePrice - price / subscriptionRatio;
                moneyness = strikePrice / underlyingPrice;
                premiumPerformance = 1.0 - System.Math.Pow((strikePrice - price / subscriptionRatio) / underlyingPrice, 1.0 / maturityYears);
            }

            // Intrinsic value is parity floored at 0, so the example gives 0.5 and a time value of
            // 1.5, with effectiveLeverage 5/1.15² ≈ 3.78.
            intrinsicValue = parity > 0.0 ? parity : 0.0;
            timeValue = price - intrinsicValue;
            effectiveLeverage = leverage / System.Math.Pow(1.0 + premium, 2.0);
            profitEquality = strikePrice / (underlyingPrice - price / subscriptionRatio * System.Math.Pow(1.0 + dividendYield / underlyingPrice, maturityYears)) - 1.0;
            annualizedProfitEquality = profitEquality / maturityYears;
            annualizedProfitEqualityPerformance = System.Math.Pow(strikePrice / (underlyingPrice - price / subscriptionRatio * System.Math.Pow(1.0 + dividendYield / underlyingPrice, maturityYears)), 1.0 / maturityYears) - 1.0;
            // liquidityBenefit is the strike minus its value discounted at the annual rate: X =
            // 100, 5% and T = 1 give about 4.76.
            liquidityBenefit = strikePrice - strikePrice / System.Math.Pow(1.0 + riskFreeInterestRate / 100.0, maturityYears);

            double bid = 1.0;
            double ask = 2.0;
            homogenizedSpread = System.Math.Abs(ask - bid) / subscriptionRatio;

            // Cleared by a direct field write, so the Greeks flag raised when this flag was set
            // stays up.
            calculateClassicFiguresRequired = false;
            return true;
        }

        #endregion

        #region Greeks calculation

        /// <summary>
        /// Order matters here. The classic figures supply the leverage used by omega, a pending
        /// implied volatility is searched (Volatility flags the fair value), and the fair value
        /// pass then fills the fairValueInterimResults that the Greeks read.
        /// </summary>
        private void CalculateGreeks()
        {
            if (!calculateGreeksRequired)
                return;

            if (CalculateClassicFiguresRequired)
            {
                CalculateClassicFigures();
            }
            // Reading Volatility runs the search and stores its result, NaN on failure; in
            // FairValue mode no search is attempted here.
            if (calculateImpliedVolatilityRequired && targetValue == TargetValueType.ImpliedVolatility)
            {
                volatility = Volatility;
            }
            // CalculateFairValue is called directly, skipping the target check in the FairValue
            // getter, so ImpliedVolatility mode still gets a fair value and fresh interim results.
            if (calculateFairValueRequired && !double.IsNaN(volatility))
            {
                CalculateFairValue();
            }

            gamma = double.NaN;
            vega = double.NaN;
            delta = double.NaN;
            theta = double.NaN;
            rho = double.NaN;
            omega = double.NaN;
            totalFailureProbability = double.NaN;
            spreadMove = double.NaN;
            transactionCostMove = double.NaN;
            timeValueMove = double.NaN;
            holdBreakEven = double.NaN;
            hedgePremium = double.NaN;
            theoreticalHedgePremium = double.NaN;
            hedgePremiumDeviation = double.NaN;

            // A failed implied volatility search leaves volatility NaN and the fair value pass is
            // skipped. All Greeks then stay NaN, and the flag is cleared so the failure is not
            // retried until an input changes.
            if (double.IsNaN(volatility))
            {
                calculateGreeksRequired = false;
                return;
            }

            // The interim results here are those of the most recent fair value pass.
            double d1 = fairValueInterimResults.d1;
            double cumDistD1 = fairValueInterimResults.cumDistD1;
            double cumDistD2 = fairValueInterimResults.cumDistD2;
            double rs = fairValueInterimResults.rs;
            double rds = fairValueInterimResults.rds;
            double sqrtT = fairValueInterimResults.sqrtT;
            // sigmaSqrtT is divided by the ratio and both discount factors are multiplied by it,
            // so gamma, vega, delta, theta and rho come out scaled by the subscription ratio
            // rather than per share.
            double sigmaSqrtT = fairValueInterimResults.sigmaSqrtT / subscriptionRatio;
            double densityD1 = GaussDistribution.Calculate(0.0, 1.0, d1);
            double dividendDiscount = System.Math.Exp(-rds * maturityYears) * subscriptionRatio;
            double interestDiscount = System.Math.Exp(-rs * maturityYears) * subscriptionRatio;
            double absoluteDelta = dividendDiscount * cumDistD1;
            // A NaN dividend yield counts as 0 in the theta dividend term only; the other terms
            // use rds from the fair value pass.
            double yield = double.IsNaN(dividendYield) ? 0.0 : dividendYield;
            double thetaVolatilityPart = -dividendDiscount * underlyingPrice * densityD1 * volatility / 100.0 / (2.0 * sqrtT);
            double thetaInterestPart = riskFreeInterestRate / 100.0 * strikePrice * interestDiscount * cumDistD2;
            double thetaDividendPart = yield / 100.0 * underlyingPrice * dividendDiscount * cumDistD1;
            // Rho is per percentage point of the rate, hence the division by 100; vega above is
            // likewise per volatility point.
            double absoluteRho = strikePrice * maturityYears * interestDiscount * cumDistD2 / 100.0;

            gamma = System.Math.Exp(-rds * maturityYears) * densityD1 / (underlyingPrice * sigmaSqrtT);
            vega = underlyingPrice * dividendDiscount * densityD1 * sqrtT / 100.0;

            // Call example with S = X = 100, r = 5%, σ = 20%, T = 1 and ratio 1: delta = N(0.344)
            // ≈ 0.635. A put reads N(−d1) from the interim results and negates it, giving about
            // −0.365.
            if (optionType == OptionType.Call)
            {
                delta = absoluteDelta;
                theta = thetaVolatilityPart - thetaInterestPart + thetaDividendPart;
                rho = absoluteRho;
            }
            else if (optionType == OptionType.Put)
            {
                delta = -absoluteDelta;
                theta = thetaVolatilityPart + thetaInterestPart - thetaDividendPart;
                rho = -absoluteRho;
            }

            // Dividing by the ratio removes the ratio scaling that delta carries: leverage 5,
            // delta 0.05 and ratio 0.1 give omega 2.5.
            omega = leverage * delta / subscriptionRatio;
            // For both types this is one minus the N(±d2) term of the price, the model probability
            // of expiring out of the money.
            totalFailureProbability = 1.0 - cumDistD2;

            double bid = 1.0;
            double ask = 2.0;
            double transactionCosts = 3.0;
            spreadMove = System.Math.Abs(bid - ask) / subscriptionRatio / delta;
            transactionCostMove = transactionCosts / subscriptionRatio / delta;
            // timeValueMove is one week of theta per unit of delta: theta −3.65 and delta 0.5 give
            // −0.14. holdBreakEven adds the spread and cost moves to it.
            timeValueMove = theta / 365.0 * 7.0 / delta;
            holdBreakEven = timeValueMove + spreadMove + transactionCostMove;

            // The clone gets volatility 0 written to its field, bypassing the setter, and keeps
            // target FairValue from Clone, so its FairValue getter prices the option without
            // volatility. The result is cached until CalculateFairValue_WithZeroVolaRequired is
            // set true again.
            if (calculateFairValue_WithZeroVolaRequired)
            {
                OptionAnalyticsInvalid_JustCurrencyBase zeroVolaAnalytics = Clone();
                zeroVolaAnalytics.volatility = 0.0;
                fairValue_WithZeroVola = zeroVolaAnalytics.FairValue;
                calculateFairValue_WithZeroVolaRequired = false;
            }

            // theoreticalHedgePremium scales the fair value by the ratio, so with ratio 1 both
            // premiums match and hedgePremiumDeviation, a percentage, is 0.
            hedgePremium = fairValue - fairValue_WithZeroVola;
            theoreticalHedgePremium = fairValue * subscriptionRatio - fairValue_WithZeroVola;
            hedgePremiumDeviation = (hedgePremium / theoreticalHedgePremium - 1.0) * 100.0;

            // Cleared last, after CalculateFairValue has raised it again through
            // CalculateFairValueRequired.
            calculateGreeksRequired = false;
        }

        #endregion

        #region Maturity

        private void UpdateMaturityValues()
        {
            // Nothing is derived until both dates differ from MinValue, which lets the date
            // setters run in either order.
            if (maturityDate > DateTime.MinValue && calculationDate > DateTime.MinValue)
            {
                if (calculationDate > maturityDate)
                {
                    InvalidCalculationInputException exception = new InvalidCalculationInputException();
                    exception.InvalidParameters.Add("CalculationDate", calculationDate);
                    exception.InvalidParameters.Add("MaturityDate", maturityDate);
                    maturity = TimeSpan.MinValue;
                    maturityYears = double.NaN;
                    // Flagged, so a fair value read next is not the one of the previous dates.
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    exception.InvalidityMessage = "UpdateMaturityYears: The calculation date has been set after the maturity date.";
                    throw exception;
                }

                // Equal dates give zero maturity and maturityYears 0, which the fair value
                // formulas then divide by through √T.
                maturity = maturityDate - calculationDate;
                maturityYears = CalculateYearsTillMaturity(calculationDate);
                CalculateClassicFiguresRequired = true;
                CalculateFairValueRequired = true;
            }
        }

        /// <summary>
        /// Counts calendar days, fractions included, over a 365-day year: 73 days give 0.2, and a
        /// 366-day span gives about 1.0027.
        /// </summary>
        private double CalculateYearsTillMaturity(DateTime calculationDate)
        {
            return maturityDate.Subtract(this.calculationDate).TotalDays / 365.0;
        }

        #endregion

        #region Implied volatility

        private double GetImpliedVolatility(double minVolatility, double maxVolatility)
        {
            if (double.IsNaN(optionPrice))
                throw new InvalidCalculationInputException("OptionPrice", optionPrice, "GetImpliedVolatility: The option price, which is required for the calculation of the implied volatility, hasn't been set.");

            // Cleared before cloning so the clone inherits no pending search. Its Volatility read
            // at the end then returns the stored trial value rather than searching again, which
            // would throw because the clone's target is FairValue.
            calculateImpliedVolatilityRequired = false;

            OptionAnalyticsInvalid_JustCurrencyBase analytics = Clone();
            int iteration = 1;

            // Both bracket ends are priced first. Deviation is trial fair value minus market
            // price, and since fair value normally rises with volatility, a bracket around the
            // answer gives a negative minDeviation and a positive maxDeviation.
            analytics.HistoricalVolatility_NoReCalculation = minVolatility;
            double minDeviation = analytics.FairValue - analytics.optionPrice;
            analytics.HistoricalVolatility_NoReCalculation = maxVolatility;
            double maxDeviation = analytics.FairValue - analytics.optionPrice;

            do
            {
                // Linear interpolation to the zero of the deviation: min 0 with deviation −4 and
                // max 100 with deviation 36 give (36·0 + 4·100)/40 = 10.
                double newVolatility = (maxDeviation * minVolatility - minDeviation * maxVolatility) / (maxDeviation - minDeviation);
                if (newVolatility < 0.0 || double.IsNaN(newVolatility))
                {
                    break;
                }

                analytics.HistoricalVolatility_NoReCalculation = newVolatility;
                double deviation = analytics.FairValue - analytics.optionPrice;

                if (System.Math.Abs(deviation) < IMPLIED_VOLA_CALC_PRECISION)
                {
                    volatiltyCalculationResult = VolatilityCalculationResult.Success;
                    return analytics.Volatility;
                }

                // A sign change against minDeviation puts the root between the min end and the new
                // point, so the max end moves there; otherwise the min end does.
                if (minDeviation * deviation < 0.0)
                {
                    maxVolatility = newVolatility;
                    maxDeviation = deviation;
                }
                else
                {
                    minVolatility = newVolatility;
                    minDeviation = deviation;
                }

                // A NaN fair value at the trial point would carry into every later step, so the
                // search stops and reports failure.
                if (double.IsNaN(analytics.FairValue))
                {
                    break;
                }
            }
            while (++iteration < IMPLIED_VOLA_CALC_ITERATION_LIMIT);

            // Reached on a negative or NaN step, a NaN fair value, or the iteration limit; the
            // caller stores the NaN as the volatility.
            volatiltyCalculationResult = VolatilityCalculationResult.FailedNoImpliedVolatility;
            return double.NaN;
        }

        private double GetImpliedVolatility(double volatility, float range)
        {
            // Narrowed bracket around an estimate: the lower end is floored at 0, while the upper
            // end is not capped at 100.
            return GetImpliedVolatility(System.Math.Max(volatility - range, IMPLIED_VOLA_CALC_MIN_VALUE), volatility + range);
        }

        private double GetImpliedVolatility(double volatility)
        {
            return GetImpliedVolatility(volatility, IMPLIED_VOLA_CALC_RANGE);
        }

        private double GetImpliedVolatility()
        {
            return GetImpliedVolatility(IMPLIED_VOLA_CALC_MIN_VALUE, IMPLIED_VOLA_CALC_MAX_VALUE);
        }

        #endregion

        #region ICloneable

        object ICloneable.Clone()
        {
            return Clone();
        }

        public virtual OptionAnalyticsInvalid_JustCurrencyBase Clone()
        {
            // Built through the nine-argument constructor, so the clone ends with target
            // FairValue, raised flags and no cached outputs, and a volatility of exactly 10
            // becomes 10.0000001.
            OptionAnalyticsInvalid_JustCurrencyBase clone = new OptionAnalyticsInvalid_JustCurrencyBase(optionType, underlyingPrice, strikePrice, riskFreeInterestRate, calculationDate, maturityDate, optionPrice, subscriptionRatio, volatility);
            clone.CalculateImpliedVolatilityRequired = calculateImpliedVolatilityRequired;
            clone.CalculateFairValue_WithZeroVolaRequired = calculateFairValue_WithZeroVolaRequired;
            clone.dividends = dividends;
            // dividendYield is written to the field while the others go through setters. The
            // clone's fair value flag is already raised, so every copied input counts before its
            // first read.
            clone.dividendYield = dividendYield;
            clone.ExerciseType = exerciseType;
            clone.CostOfCarryRate = costOfCarryRate;
            return clone;
        }

        #endregion

        /// <summary>
        /// The value to be calculated.
        /// </summary>
        public enum TargetValueType
        {
            /// <summary>
            /// None is rejected by CalculateClassicFigures, and the Volatility and FairValue
            /// getters throw unless the target matches them.
            /// </summary>
            FairValue = 0,
            ImpliedVolatility = 1,            
            None = 2
        }

        /// <summary>
        /// A couple of interim results used by different Greeks.
        /// </summary>
        protected struct FairValueInterimResults
        {
            /// <summary>
            /// Written together by CalculateFairValue. sigmaSqrtT is σ√T with σ as a fraction,
            /// which CalculateGreeks divides by the subscription ratio.
            /// </summary>
            public double d1;
            public double d2;
            public double cumDistD1;
            public double cumDistD2;
            public double rs;
            public double rds;
            public double sqrtT;
            public double sigmaSqrtT;

            public FairValueInterimResults(double d1, double d2, double cumDistD1, double cumDistD2, double rs, double rds, double sqrtT, double sigmaSqrtT)
            {
                this.d1 = d1;
                this.d2 = d2;
                this.cumDistD1 = cumDistD1;
                this.cumDistD2 = cumDistD2;
                this.rs = rs;
                this.rds = rds;
                this.sqrtT = sqrtT;
                this.sigmaSqrtT = sigmaSqrtT;
            }
        }
       
    }
}
