/*
 * Computes the fair value, the implied volatility, classic warrant figures and sensitivities
 * (Greeks) for one option warrant, all held as mutable state on a single object. The input setters
 * compare against the stored value and, on a change, raise dirty flags; the figure getters then
 * lazily run CalculateClassicFigures, CalculateFairValue, CalculateGreeks or the
 * implied-volatility search, and those runs clear their flags again. TargetValue sets the
 * direction: with a given volatility a Black–Scholes-form fair value is priced and used as the
 * option price, and with a given option price the volatility is searched by false position on a
 * clone. Greeks reuse the d1/d2 terms cached by the last fair-value run, and American calls get an
 * added early-exercise term built on an iteratively found critical price.
 */
using System;

namespace Raldator.Analytics.Options
{
	/// <summary>
	/// Implementiert die Berechnung von verschiedenen Kennzahlen für einen Optionsschein.
	/// </summary>
	public class OptionAnalytics : ICloneable, IAnalytics
	{
        //
        // member
		//

        #region Konstante Berechnungsparameter

        private const double HISTORICAL_VOLA_OF_TEN_ADAPTION = 0.0000001;

        /// <summary>
        /// Genauigkeit, des Näherungsverfahren zur Ermittlung der impliziten Volatilität.
        /// </summary>
        public static double IMPLIED_VOLA_CALC_PRECISION = 0.0001;

        /// <summary>
        /// Maximale Anzahl der Iterationsschritte zur Ermittlung der impliziten Volatilität.
        /// </summary>
        public static int	 IMPLIED_VOLA_CALC_ITERATION_LIMIT = 100;

        /// <summary>
        /// Startwert mit dem die Iterationsschritte zur Ermittlung der impliziten Volatilität beginnen.
        /// </summary>
        /// <remarks>
        /// IMPLIED_VOLA_CALC_START_VALUE wurde 33.25 experimentell ermittelt.
        /// </remarks>
        public static double IMPLIED_VOLA_CALC_START_VALUE = 33.25;

        /// <summary>
        /// Bereich innerhalb, dessen die implizite Volatilität erwartet wird.
        /// </summary>
        private static double IMPLIED_VOLA_CALC_MIN_VALUE = 0.0;
        /// <summary>
        /// Bounds of the bracket searched by the parameterless GetImpliedVolatility overload, in
        /// volatility percent; the Volatility getter instead centres its bracket on a start value.
        /// </summary>
        private static double IMPLIED_VOLA_CALC_MAX_VALUE = 100.0;
        /// <summary>
        /// Half width of the search bracket around a start volatility: with the start value 33.25
        /// the search begins between 23.25 and 43.25.
        /// </summary>
        private static float IMPLIED_VOLA_CALC_RANGE = 10;

        #endregion

        /// <summary>
        /// Stores interim values of the fair-value calculation.
        /// </summary>
        protected struct FairValueInterimResults
        {
            /// <summary>
            /// Filled once per fair-value run, after the European price and before any American
            /// adjustment, so CalculateGreeks reads European terms; rs receives the continuous rate
            /// r, rds the continuous dividend yield q, and sigmaSqrtT is σ·√T with σ as a decimal
            /// (25 percent gives 0.25).
            /// </summary>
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

            public double d1;
            public double d2;
            public double cumDistD1;
            public double cumDistD2;
            public double rs;
            public double rds;
            public double sqrtT;
            public double sigmaSqrtT;
        }
        /// <summary>
        /// CalculateGreeks reads this right after calling CalculateFairValue, so its values belong
        /// to the latest run that reached the pricing step; before any such run every member is
        /// zero.
        /// </summary>
        protected FairValueInterimResults fairValueInterimResults;

        #region Berechnungsgrundlagen

        /// <summary>
        /// DateTime.MinValue and OptionType.None mark an unset date or type: UpdateMaturityValues
        /// derives maturity only once both dates differ from MinValue, and the input checks of both
        /// calculations reject None. NaN prices likewise mark missing input.
        /// </summary>
        protected DateTime calculationDate=DateTime.MinValue;
        protected OptionType optionType=OptionType.None;
        protected double underlyingPrice = double.NaN;
        protected double strikePrice= double.NaN;
        /// <summary>
        /// Defaults to 1, so prices refer to one unit of the underlying until a ratio is set; a
        /// warrant price divided by this ratio gives the price per unit, and unit prices are
        /// multiplied by it.
        /// </summary>
        protected double subscriptionRatio = 1.0;
        protected DateTime maturityDate = DateTime.MinValue;

        /// <summary>
        /// FairValue: the volatility is an input and the computed fair value serves as option price
        /// for the figures. ImpliedVolatility: optionPrice is the input and the volatility is
        /// searched so that the fair value matches it.
        /// </summary>
        public enum TargetValueType { FairValue, ImpliedVolatility };
        protected TargetValueType targetValue = TargetValueType.FairValue;

        /// <summary>
        /// Kept in percent: CalculateFairValue divides it by 100, so 25 means σ = 0.25. A value of
        /// 0 or NaN counts as no volatility.
        /// </summary>
        protected double volatility = double.NaN;
        /// <summary>
        /// Reads through Volatility, so reading it can start the implied-volatility search.
        /// </summary>
        public double ImpliedVolatility
        {
            get { return this.Volatility; }
        }

        /// <summary>
        /// Market price of one warrant; dividing by subscriptionRatio gives the price per unit of
        /// the underlying.
        /// </summary>
        protected double optionPrice = double.NaN;
        protected ExerciseType exerciseType = ExerciseType.European;
        /// <summary>
        /// Rate, cost of carry and dividend yield are percent values; rate and yield are turned
        /// into continuous rates by the Continuous properties, while costOfCarryRate is only
        /// divided by 100 and read in the American branch and the critical-price search.
        /// </summary>
        protected double riskFreeInterestRate=0.0;
        protected double costOfCarryRate=0.0;
        protected double dividendYield = 0.0;
        private Dividends dividends = new Dividends();

        /// <summary>
        /// NaN and TimeSpan.MinValue until a run or UpdateMaturityValues fills them; maturityYears
        /// is the day count divided by 365.
        /// </summary>
        protected double fairValue = double.NaN;
        protected TimeSpan maturity = TimeSpan.MinValue;
        protected double maturityYears = double.NaN;

        #endregion

        #region Kennziffern
        /// <summary>
        /// Most fields here are filled by CalculateClassicFigures; the move, hedge-premium and
        /// failure-probability fields are filled by CalculateGreeks. Each run first sets its own
        /// fields to NaN.
        /// </summary>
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
        /// Fair value of a clone priced with volatility 0; CalculateGreeks recomputes it only while
        /// the flag below is true and then clears the flag, so it is cached across Greek runs. The
        /// flag starts false, so the value stays NaN until the internal property raises it.
        /// </summary>
        protected double fairValue_WithZeroVola = double.NaN;
        protected bool calculateFairValue_WithZeroVolaRequired = false;
        #endregion

        #region Sensitivitätskennziffern

        /// <summary>
        /// Filled by CalculateGreeks; delta, gamma, vega, theta and rho carry the subscription
        /// ratio as a factor.
        /// </summary>
        protected double delta = double.NaN;
        protected double gamma = double.NaN;
        protected double omega = double.NaN;
        protected double rho = double.NaN;
        protected double theta = double.NaN;
        protected double vega = double.NaN;
        #endregion

        #region Rechenregeln
        /// <summary>
        /// Dirty flags: true means the cached values are stale. The four flags here all start true,
        /// so the first read of any figure computes it.
        /// </summary>
        protected bool calculateImpliedVolatilityRequired = true;        

        /// <summary>
        /// Outcome of the last implied-volatility search, Idle until one has run;
        /// GetImpliedVolatility sets it to Success or FailedNoImpliedVolatility.
        /// </summary>
        protected VolatilityCalculationResult volatiltyCalculationResult = VolatilityCalculationResult.Idle;

        protected bool calculateClassicFiguresRequired = true;    
        protected bool calculateGreeksRequired = true;
        protected bool calculateFairValueRequired = true;        
        #endregion

        // 
        // property
        //
        #region Berechnungsgruncdlagen

        public DateTime CalculationDate
        {
            get { return calculationDate; }
            set 
            {
                if (value != calculationDate)
                {
                    calculationDate = value;
                    // UpdateMaturityValues recomputes maturity, flags the figures and the fair
                    // value, and throws ArgumentException when the new date lies after the
                    // maturity date; the new date is stored before that call, so it stays set
                    // after the exception.
                    UpdateMaturityValues();
                    this.calculateImpliedVolatilityRequired = true;
                }
            }
        }

        public OptionType OptionType
        {
            get { return optionType; }
            set
            {
                if (value != optionType)
                {
                    // A change flags the figures and, through the CalculateFairValueRequired
                    // property, the fair value and the Greeks; the implied-volatility flag is left
                    // as it is.
                    optionType = value;
                    // Written to the field, so the Greeks cascade of
                    // CalculateClassicFiguresRequired is skipped here; the following statement
                    // raises calculateGreeksRequired anyway.
                    this.calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        public DateTime MaturityDate
        {
            get { return maturityDate; }
            set
            {
                if (value != maturityDate)
                {
                    maturityDate = value;
                    // Same derivation as for CalculationDate; while the calculation date is still
                    // MinValue nothing is derived, so the two dates can be set in either order.
                    UpdateMaturityValues();
                    this.calculateImpliedVolatilityRequired = true;
                }
            }
        }

        public double UnderlyingPrice
        {
            get { return underlyingPrice; }
            set
            {
                if (value != underlyingPrice)
                {
                    // The underlying price enters the classic figures, the fair value and thus the
                    // search, so all three flags are raised.
                    underlyingPrice = value;
                    this.calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    this.calculateImpliedVolatilityRequired = true;
                }
            }
        }

        public double StrikePrice
        {
            get { return strikePrice; }
            set
            {
                if (value != strikePrice)
                {
                    strikePrice = value;
                    this.calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    this.calculateImpliedVolatilityRequired = true;
                }
            }
        }

        public ExerciseType ExerciseType
        {
            get { return exerciseType; }
            set
            {
                if (value != exerciseType)
                {
                    // Only ExerciseType.American changes the price, adding the early-exercise term
                    // for calls when r exceeds b.
                    exerciseType = value;
                    this.calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        public double SubscriptionRatio
        {
            get { return subscriptionRatio; }
            set
            {
                if (value != subscriptionRatio)
                {
                    // Goes through the property, so the Greeks are flagged too; the
                    // implied-volatility flag is not raised here.
                    subscriptionRatio = value;
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        public double RiskFreeInterest
        {
            get { return riskFreeInterestRate; }
            set
            {
                if (value != riskFreeInterestRate)
                {
                    // Percent per year, for example 5 for 5 %; pricing reads it through
                    // ContinuousRiskFreeInterestRate, while theta and liquidityBenefit read the
                    // percent value directly.
                    riskFreeInterestRate = value;
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    this.calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// Gets the continuous risk-free interest rate r.
        /// </summary>
        /// <remarks>        
        /// The continuous interest rate is calculated by the RiskFreeInterstRate. 
        /// r  = log((100+x)/100) where x is the RiskFreeInterstRate 
        /// </remarks>
        public double ContinuousRiskFreeInterestRate
        {
            get
            {
                // If x <= -100
                // log(100+x) is not defined
                if (
                    (double.IsNaN(this.riskFreeInterestRate))
                    ||
                    (this.riskFreeInterestRate <= -100)
                    )
                {
                    return double.NaN;
                }
                else
                {
                    // Example: x = 5 gives ln(1.05) ≈ 0.04879, and x = 0 gives 0.
                    double r = Math.Log(1 + this.riskFreeInterestRate / 100);
                    return r;
                }
            }
        }

        public double CostOfCarryRate
        {
            get { return costOfCarryRate; }
            set 
            {
                if (value != this.costOfCarryRate)
                {
                    // A change flags the figures and the fair value but not the implied
                    // volatility; the rate only enters the American early-exercise branch.
                    costOfCarryRate = value;
                    this.calculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        public double DividendYield
        {
            get { return dividendYield; }
            set
            {
                if (value != dividendYield)
                {
                    // Percent, like the interest rate; all three flags are raised so the search
                    // reruns with the new yield.
                    dividendYield = value;
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    this.calculateImpliedVolatilityRequired = true;
                }
            }
        }

        /// <summary>
        /// Gets the continuous dividend yield q.
        /// </summary>
        /// <remarks>        
        /// The continuous dividend yield is calculate by the DividendYield. 
        /// q  = log((100+x)/100) where x is the DividendYield 
        /// </remarks>
        public double ContinuousDividendYield
        {
            get
            {
                // Negative dividend yields are not supported
                if (
                    (double.IsNaN(this.dividendYield))
                    ||
                    (this.dividendYield < 0)
                    )
                {
                    return double.NaN;
                }
                else
                {
                    // Example: 2 gives ln(1.02) ≈ 0.0198. A NaN result makes S·e^(−qT) NaN in
                    // CalculateFairValue, so the fair value turns NaN instead of throwing.
                    double q = Math.Log(1 + this.dividendYield / 100);
                    return q;
                }
            }        
        }

        public TargetValueType TargetValue
        {
            get { return targetValue; }
            // Plain assignment without raising any flag; the OptionPrice and Volatility setters
            // also switch this mode themselves.
            set { targetValue = value; }
        }

        public VolatilityCalculationResult VolatilityCalculationResult
        {
            get { return this.volatiltyCalculationResult; }
        }
        public double OptionPrice
        {
            get { return optionPrice; }
            set
            {
                if (value != optionPrice)
                {
                    optionPrice = value;
                    // Giving a price makes the volatility the unknown, so the mode switches; the
                    // fair-value flag is not raised here, and the search sets it when it ends.
                    this.targetValue = TargetValueType.ImpliedVolatility;

                    // Retrigger the calculation of the implied volatility.
                    this.calculateImpliedVolatilityRequired = true;
                    CalculateClassicFiguresRequired = true;                
                }
            }
        }

        /// <summary>
        /// Die Kennziffer Maturity gibt die Zeit zwischen Rechen- und Fälligkeitsdatum an.
        /// </summary>
        /// <remarks>
        /// Der Wert wird absolut in Zeiteinheiten angegeben.
        /// </remarks>
        public TimeSpan Maturity 
        { get { return maturity; } }

        public double MaturityYears
        {
            // Example: 182.5 days between the dates give 0.5.
            get { return maturityYears; }
        }
        /// <summary>
        /// Импли́цитная волатильность (франц. volatilité, отсюда сокращение V или IV или σ) — это
        /// значение волатильности актива, которое задает опционному контракту цена, рассчитанная
        /// по модели Блэка — Шоулза и подобным.
        /// </summary>
        public double Volatility
        {
            get
            {
                // The search runs only while flagged, and its bracket is centred on the current
                // volatility, so a previous result seeds the next search. A value of 0 or NaN
                // falls back to IMPLIED_VOLA_CALC_START_VALUE, giving the bracket 23.25 to 43.25.
                if (this.calculateImpliedVolatilityRequired)
                {
                    if (this.volatility == 0 || double.IsNaN(this.volatility)) //if we do not have any valid value for the volatility
                        this.volatility = IMPLIED_VOLA_CALC_START_VALUE;
                    // A failed search returns NaN, which is stored; the next search then starts
                    // from the start value again.
                    this.volatility = this.GetImpliedVolatility(this.volatility);
                }
                // Cleared even when no search ran; GetImpliedVolatility also clears it before
                // cloning, so the clone's copy of the flag is false.
                this.calculateImpliedVolatilityRequired = false;
                return this.volatility;
            }
            set
            {
                if (value != this.volatility)
                {
                    this.volatility = value;

                    // Setting a volatility makes it an input: the mode switches to FairValue and
                    // the search flag is cleared so the getter returns this value unchanged; the
                    // property form of the fair-value flag also marks the Greeks.
                    this.targetValue = TargetValueType.FairValue;
                    this.calculateImpliedVolatilityRequired = false;


                    this.CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// Same getter as Volatility; the setter differs by leaving targetValue and the search flag
        /// alone, and the search assigns its trial volatilities through it.
        /// </summary>
        internal double HistoricalVolatility_NoReCalculation
        {
            get
            {
                if (this.calculateImpliedVolatilityRequired)
                {
                    if (this.volatility == 0 || double.IsNaN(this.volatility)) //if we do not have any valid value for the volatility
                        this.volatility = IMPLIED_VOLA_CALC_START_VALUE;
                    this.volatility = this.GetImpliedVolatility(this.volatility);
                }
                this.calculateImpliedVolatilityRequired = false;
                return this.volatility;
            }
            set
            {
                if (value != this.volatility)
                {
                    this.volatility = value;
                    this.CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// Exposed so Clone can copy the flag onto a new instance.
        /// </summary>
        internal bool CalculateImpliedVolatilityRequired
        {
            get { return this.calculateImpliedVolatilityRequired; }
            set { this.calculateImpliedVolatilityRequired = value; }
        }

        internal bool CalculateFairValue_WithZeroVolaRequired
        {
            get { return this.calculateFairValue_WithZeroVolaRequired; }
            set { calculateFairValue_WithZeroVolaRequired = value; }
        }
        #endregion

        #region Kennziffern
        public double SharePremium
        {
            // Each classic getter recomputes lazily; the computation throws
            // InvalidOperationException when an input, the fair value or the option price is
            // missing, so these getters can throw.
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return sharePremium; }
        }

        public double Premium
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return premium; }
        }

        public double AnnualizedPremium
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return annualizedPremium; }
        }
        
        public double Leverage
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return leverage; }
        }

        public double FairValue
        {
            get
            {
                // CalculateFairValue returns false when the volatility is 0 or NaN, which shows up
                // here as NaN; it can also throw for other missing inputs. When the flag is clear
                // the stored value is returned as is.
                if (calculateFairValueRequired)
                {
                    if(CalculateFairValue())
                        return fairValue;
                    else
                        return double.NaN;
                }
                else return fairValue;
            }
        }

        public double IntrinsicValue
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return intrinsicValue; }
        }

        public double TimeValue
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return timeValue; }
        }

        public double Parity
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return parity; }
        }

        public double BreakEven
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return breakEven; }
        }

        public double Moneyness
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return moneyness; }
        }

        public double EffectiveLeverage
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return effectiveLeverage; }
        }

        public double PremiumPerformance
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return premiumPerformance; }
        }

        public double ProfitEquality
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return profitEquality; }
        }

        public double AnnualizedProfitEquality
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return annualizedProfitEquality; }
        }

        public double AnnualizedProfitEqualityPerformance
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return annualizedProfitEqualityPerformance; }
        }

        public double LiquidityBenefit
        {
            get { if (CalculateClassicFiguresRequired) CalculateClassicFigures(); return liquidityBenefit; }
        }
        #endregion

        #region Sensitivitätskennziffern
        public double Rho
        {
            // The Greek getters run CalculateGreeks, which first brings the classic figures, the
            // volatility and the fair value up to date, so they can throw for the same missing
            // inputs.
            get { if (calculateGreeksRequired) CalculateGreeks(); return rho; }
        }

        public double Theta
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return theta; }
        }

        public double ThetaDay
        {
            // Theta is per year; example: Theta −3.65 gives −0.01 per day, −0.07 per week and −0.3
            // per 30-day month.
            get { return Theta / 365; }  
        }

        public double ThetaWeek
        {
            get { return ThetaDay * 7; }
        }

        public double ThetaMonth
        {
            get { return ThetaDay * 30; }
        }

        public double Vega
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return vega; }
        }

        public double Delta
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return delta; }
        }

        public double Gamma
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return gamma; }
        }

        public double Omega
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return omega; }
        }

        public double TimeValueMove
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return timeValueMove; }
        }

        public double HedgePremium
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return hedgePremium; }
        }

        public double TheoreticalHedgePremium
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return theoreticalHedgePremium; }
        }

        public double HedgePremiumDeviation
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return hedgePremiumDeviation; }
        }

        public double TotalFailureProbability
        {
            get { if (calculateGreeksRequired) CalculateGreeks(); return totalFailureProbability; }
        }
        #endregion

        #region Rechenregeln
        protected bool CalculateClassicFiguresRequired
        {
            get { return calculateClassicFiguresRequired; }
            set
            {
                // Acts only on a change; switching to true also flags the Greeks, since omega uses
                // the leverage from the classic figures. Switching to false leaves the Greeks flag
                // alone.
                if (value != this.calculateClassicFiguresRequired)
                {
                    calculateClassicFiguresRequired=value;
                    if (calculateClassicFiguresRequired)
                    {
                        this.calculateGreeksRequired = true;
                    }
                }
            }
        }                

        protected bool CalculateFairValueRequired
        {
            get
            {
                return calculateFairValueRequired;
            }
            set
            {
                // Any change, including the clearing at the end of CalculateFairValue, flags the
                // Greeks, because a new fair value brings new interim terms for them.
                if (value != this.calculateFairValueRequired)
                {
                    calculateFairValueRequired = value;
                    calculateGreeksRequired = true;
                }
            }
        }
        #endregion        
        
		//
		// construction
		//

		public OptionAnalytics() 
		{}

		/// <summary>
		/// This constructor writes the fields directly and then derives the maturity values, and
		/// all recalculation flags keep their initial value of true.
		/// </summary>
		public OptionAnalytics(OptionType optionType, double underlyingPrice, double strikePrice, DateTime calculationDate, DateTime maturityDate, double optionPrice, double subscriptionRatio)
		{
            // Fields are written directly, so this instance stays in ImpliedVolatility mode with
            // riskFreeInterestRate 0 and volatility NaN; reading Volatility then searches from the
            // start value.
            this.targetValue = TargetValueType.ImpliedVolatility;
			this.optionType = optionType;
			this.underlyingPrice=underlyingPrice;
			this.strikePrice=strikePrice;
			this.calculationDate = calculationDate;
			this.maturityDate = maturityDate;
			this.optionPrice=optionPrice;
			this.subscriptionRatio=subscriptionRatio;	
			// Runs after both dates are assigned; it throws ArgumentException when the calculation
			// date lies after the maturity date.
			UpdateMaturityValues();
		}
		
		/// <summary>
		/// Goes through the property setters, so flags and maturity values are derived as in normal
		/// use. OptionPrice switches the mode to ImpliedVolatility, but the Volatility setter, run
		/// last, switches it to FairValue and clears the search flag, so an instance built here
		/// ends in FairValue mode with the given volatility.
		/// </summary>
		public OptionAnalytics(OptionType optionType, double underlyingPrice, double strikePrice, double riskFreeInterest, DateTime calculationDate, DateTime maturityDate, double optionPrice, double subscriptionRatio, double volatility)
		{                        
            this.targetValue = TargetValueType.ImpliedVolatility;
			this.OptionType = optionType;
			this.UnderlyingPrice = underlyingPrice;
			this.StrikePrice = strikePrice;
			this.RiskFreeInterest = riskFreeInterest;
			// The calculation date is set before the maturity date, so maturity is derived once,
			// by the MaturityDate setter; a calculation date after the maturity date makes that
			// setter throw out of the constructor.
			this.CalculationDate = calculationDate;
			this.MaturityDate = maturityDate;
			this.OptionPrice = optionPrice;			
			this.SubscriptionRatio = subscriptionRatio;

            // a volatility value of exactly 10 is slightly adapted
            if (volatility == 10.0)
                this.Volatility = volatility + OptionAnalytics.HISTORICAL_VOLA_OF_TEN_ADAPTION;
            else
                this.Volatility = volatility;             
		}
  		#region Berechnung Kennziffern & Griechen

        /// <summary>
        /// Berechnet die klassischen Kennziffern
        /// </summary>
        protected virtual bool CalculateClassicFigures()
        {          
            // Returns true without work when the figures are current.
            if (!calculateClassicFiguresRequired) return true;

            #region Variablen initialisieren
			// The figures are reset first, so an exception below leaves NaN instead of values from
			// earlier inputs; the flag stays set and the next read tries again.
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
            #endregion
            
            #region Überprüfung ob alle Werte zum Berechnen der Kennziffern vorliegen
            // Only whether this string ends non-empty is used: any missing input makes the check
            // below throw.
            string missingInputValue = string.Empty;
            if (optionType == OptionType.None)
                missingInputValue = "option type";

            if (double.IsNaN(subscriptionRatio))
            {
                if (missingInputValue.Length > 0)
                    missingInputValue += ", ";
                missingInputValue = "subscription ratio";
            }

            if (double.IsNaN(strikePrice))
            {
                if (missingInputValue.Length > 0)
                    missingInputValue += ", ";
                missingInputValue = "strike price";
            }

            if (double.IsNaN(underlyingPrice))
            {
                if (missingInputValue.Length > 0)
                    missingInputValue += ", ";
                missingInputValue = "underlying price";
            }

            if (double.IsNaN(maturityYears))
            {
                if (missingInputValue.Length > 0)
                    missingInputValue += ", ";
                missingInputValue = "maturity";
            }

            if (missingInputValue.Length > 0)
                throw new InvalidOperationException("Classic figures can not be calculated because of missing input value(s).");

            // cp is the warrant price the figures build on: the computed fair value in FairValue
            // mode, the given optionPrice in ImpliedVolatility mode.
            double cp = double.NaN;
            if (targetValue == TargetValueType.FairValue)
            {
                // A fair value is computed when none is stored yet or an input has changed.
                if ((calculateFairValueRequired || double.IsNaN(fairValue)) && !CalculateFairValue())
                    throw new InvalidOperationException("Classic figures can not be calculated because of missing fair value.");
                cp = fairValue;
            }
            else if (targetValue == TargetValueType.ImpliedVolatility)
            {
                if (double.IsNaN(optionPrice))
                    throw new InvalidOperationException("Classic figures can not be calculated because of missing option price.");
                cp = optionPrice;
            }                        
            #endregion

            #region Berechne Kennziffern

            // Price per unit of the underlying. Worked example used below: S = 110, K = 100, ratio
            // 0.1, cp = 1.5 and T = 0.5 years give ocp = 15.
            double ocp = cp / subscriptionRatio;

            // share premium
            if (optionType == OptionType.Call)
            {
                // Example call: 15 + 100 − 110 = 5; premium is then 5 / 110 ≈ 0.0455 and
                // annualizedPremium 0.0455 / 0.5 ≈ 0.091, both fractions rather than percent;
                // leverage is 110 · 0.1 / 1.5 ≈ 7.33 and parity (110 − 100) · 0.1 = 1.0.
                sharePremium = ocp + strikePrice - underlyingPrice;
            }
            else if (optionType == OptionType.Put)
            {
                sharePremium = ocp + underlyingPrice - strikePrice;
            }

            // premium
            premium = sharePremium / underlyingPrice;

            // annualized Premium
            annualizedPremium = premium / maturityYears;     

            // leverage
            leverage = underlyingPrice * subscriptionRatio / cp;

            // parity
            if (optionType == OptionType.Call)
                parity = (underlyingPrice - strikePrice) * subscriptionRatio;
            else if (optionType == OptionType.Put)
                parity = (strikePrice - underlyingPrice) * subscriptionRatio;

            // breakEven & moneyness & premium-performance
            if (optionType == OptionType.Call)
            {
                // Example: breakEven 1.5 / 0.1 + 100 = 115 and moneyness 110 / 100 = 1.1.
                breakEven = (cp / subscriptionRatio) + strikePrice;
                moneyness = underlyingPrice / strikePrice;
                // Yearly growth the underlying needs to reach the break-even: (115 / 110)^(1 /
                // 0.5) − 1 ≈ 0.093.
                premiumPerformance = Math.Pow((cp / subscriptionRatio + strikePrice) / underlyingPrice, 1 / maturityYears) - 1;
            }
            else if (optionType == OptionType.Put)
            {
                // Put: the break-even lies below the strike by the per-unit price, and the
                // performance measures the yearly fall needed to reach it.
                breakEven = strikePrice - (cp / subscriptionRatio);
                moneyness = strikePrice / underlyingPrice;
                // The figures after this branch serve both types; in the call example
                // intrinsicValue is max(1.0, 0) = 1.0, timeValue 1.5 − 1.0 = 0.5,
                // effectiveLeverage 7.33 / 1.0455² ≈ 6.71, and with dividendYield 0 profitEquality
                // is 100 / (110 − 15) − 1 ≈ 0.053, annualized ≈ 0.105, its performance (100 / 95)²
                // − 1 ≈ 0.108, and liquidityBenefit at 5 % is 100 − 100 / 1.05^0.5 ≈ 2.41.
                premiumPerformance = 1 - Math.Pow((strikePrice - cp / subscriptionRatio) / underlyingPrice, 1 / maturityYears);
            }

            // intrinsic value
            intrinsicValue = parity > 0 ? parity : 0;

            // time value 
            timeValue = cp - intrinsicValue;

            // effective leverage
            effectiveLeverage = leverage / Math.Pow(1 + premium, 2);
            
            // profit equality
            profitEquality = strikePrice / (underlyingPrice - cp / subscriptionRatio * Math.Pow(1 + dividendYield / underlyingPrice, maturityYears)) - 1;

            // profit equality & per annum
            annualizedProfitEquality = profitEquality / maturityYears;

            // annualized profit-equality-performance
            annualizedProfitEqualityPerformance = Math.Pow(strikePrice / (underlyingPrice - cp / subscriptionRatio * Math.Pow(1 + dividendYield / underlyingPrice, maturityYears)), 1 / maturityYears) - 1;

            // liquidity benefit
            liquidityBenefit = strikePrice - strikePrice / Math.Pow(1 + riskFreeInterestRate / 100, maturityYears);

            // homogenized spread
            double ap = 1;// ask;
            double bp = 2;// bid;
            homogenizedSpread = Math.Abs(ap - bp) / subscriptionRatio;                        
            #endregion

            // Cleared only after all figures are set, so an exception above leaves it true; the
            // field is assigned directly and does not touch the Greeks flag.
            calculateClassicFiguresRequired = false;
            return true;
		}

        /// <summary>
        /// Berechnet die beizulegenden Zeitwert eines Optionsscheins.
        /// </summary>
        protected virtual bool CalculateFairValue()
        {
            // Returns false, not true, when the fair value is already current, so the FairValue
            // getter calls it only while the flag is set.
            if (!calculateFairValueRequired) return false;

            // A volatility of 0 or NaN allows no price: a message goes to the console and false is
            // returned, leaving fairValue and the flag unchanged.
            if (volatility == 0 || double.IsNaN(volatility))
            {
                Console.WriteLine("Fair-Value cannot be calculated, due to missing volatility.");
                return false;
            }
            

            unchecked
            {
                // Checked after the volatility test, so a missing volatility yields false while
                // other missing inputs throw; q and the cost of carry are not checked here.
                if( (optionType == OptionType.None) || 
                    double.IsNaN(underlyingPrice) ||
                    double.IsNaN(strikePrice) ||
                    double.IsNaN(riskFreeInterestRate) || 
                    double.IsNaN(maturityYears) ||
                    double.IsNaN(volatility)
                  )
		       throw new InvalidOperationException("Fair value can not be calculated because of missing input value(s).");

                fairValue=double.NaN;

                //short notation
                double S = underlyingPrice;
                double T = maturityYears;
                double K = strikePrice;
                // Percent to decimal: 20 becomes 0.2.
                double sigma = volatility / 100.0;        // Volatilität
                double b = costOfCarryRate / 100.0;         // Cost-of-Carry
                // f and g flip the signs for puts: a call has f = 1, g = −1, H = S/K, a put f =
                // −1, g = 1, H = K/S. The put's d1 then equals minus the call's d1, and its d2
                // minus the call's d2, so one formula prices both types.
                double f = 1;
                double g = -1;

                double H = S / K;
                if( optionType == OptionType.Put)
                {
                    f = f * -1;
                    g = g * -1;
                    H = 1 / H;
                }

                double r = ContinuousRiskFreeInterestRate;      // stetiger risikofreier Zinssatz
                double q = ContinuousDividendYield;             // stetige Dividendenrendite

                double sqrtT = Math.Sqrt(T);                    // Wurzel der Restlaufzeit in Jahren
                double sigmaSqrtT = sigma * sqrtT;              // sigmaT = sigma * sqrt(T);

                // Example with S = K = 100, T = 1, σ = 0.2 and r = q = 0: ln(H) = 0, so a call
                // gets d1 = 0.02 / 0.2 = 0.1 and d2 = 0.1 − 0.2 = −0.1.
                double d1=(Math.Log(H)+ f * (r - q + Math.Pow(sigma, 2) / 2) * T) / sigmaSqrtT;
                double d2=d1+g * sigmaSqrtT;

                double criticalityFactorD1 = IntegralNormalizedGaussDistribution.Calculate(d1);
                double criticalityFactorD2 = IntegralNormalizedGaussDistribution.Calculate(d2);

                // S·e^(−qT), the underlying discounted by the continuous dividend yield.
                double expQdT = S / Math.Exp(q * T);
                // Cached before the American adjustment; it stores the continuous r and q, not the
                // percent inputs.
                fairValueInterimResults = new FairValueInterimResults(d1, d2, criticalityFactorD1, criticalityFactorD2, r, q, Math.Sqrt(T), sqrtT * sigma);

                // With N1 and N2 the values computed from d1 and d2, a call gets S·e^(−qT)·N1 −
                // K·e^(−rT)·N2 and a put K·e^(−rT)·N2 − S·e^(−qT)·N1 on its negated terms; the
                // unit price is then scaled by the subscription ratio.
                fairValue = (f * expQdT * criticalityFactorD1 + g * K / Math.Exp(r * T) * criticalityFactorD2) * subscriptionRatio;


                // American Option: Abschätzung des höchstwertigen Zeitwertes
                if ( (exerciseType == ExerciseType.American) && (r > b) )
                {
                    // Early-exercise approximation, applied only for American options whose
                    // continuous rate r exceeds the cost of carry b, both as decimals; x = 2r/σ²,
                    // y = 2b/σ² and z = 1 − e^(−rT) feed the exponent s1 below.
                    double x = 2 * r / Math.Pow(sigma, 2);
                    double y = 2 * b / Math.Pow(sigma, 2);
                    double z = 1 - 1 / Math.Exp(r * T);
                    // NaN when the critical-price search reaches its iteration limit; S < NaN is
                    // then false and the exercise-value branch below is taken.
                    double q_ac = CalculateCriticalCommodityPrice();

                    if (optionType == OptionType.Call)
                    {
                        if (S < q_ac)
                        {
                            // d1 evaluated at the critical price, with the cost of carry b in
                            // place of r − q.
                            double d1_ac = (Math.Log(q_ac / K) + (b + Math.Pow(sigma, 2) / 2) * T) / sigmaSqrtT;
                            double criticalityFactorD1_ac = IntegralNormalizedGaussDistribution.Calculate(d1_ac);
                            double s1 = (1 - y + Math.Sqrt(Math.Pow((y - 1), 2) + 4 * x / z)) / 2;
                            // s1 is the positive root of the quadratic in x, y and z. This local
                            // hides the timeValue field, so the field is untouched here; the
                            // premium is scaled by (S / q_ac)^s1, which equals 1 at S = q_ac.
                            double timeValue = q_ac / s1 * (1 - Math.Exp((b - r) * T) * criticalityFactorD1_ac);
                            fairValue = fairValue + timeValue * Math.Pow(S / q_ac, s1) * subscriptionRatio;
                        }
                        else
                        {
                            // At or above the critical price immediate exercise is optimal, so the
                            // value is the exercise value S - K. It is multiplied by the
                            // subscription ratio, like the European value above.
                            fairValue = (S - K) * subscriptionRatio;
                        }
                    }
                    else if (optionType == OptionType.Put)
                    {
                        
                    }
                }

                // Cleared through the property, which flags the Greeks so they pick up the new
                // interim terms.
                CalculateFairValueRequired = false;
                return true;
            }
        }

        /// <summary>
        /// Finds the critical price q at which the exercise value equals the approximated option
        /// value, by a Newton-type iteration. The seed starts from the perpetual solution q_1 = K /
        /// (1 − 1/riskPreferance) and moves from K toward it by the share 1 − e^factor, which tends
        /// to K as T shrinks.
        /// </summary>
        private double CalculateCriticalCommodityPrice()
        {
            // Calculation of the critical commodity price
            double S = underlyingPrice;
            double T = maturityYears;
            double K = strikePrice;
            double sigma = volatility / 100.0;        // Volatilität
            double sigmaSqrt = Math.Pow(sigma, 2);
            double b = costOfCarryRate / 100.0;         // Cost-of-Carry
            double r = ContinuousRiskFreeInterestRate;      // stetiger risikofreier Zinssatz
            double X = 2 * r / sigmaSqrt;
            double Y = 2 * b / sigmaSqrt;
            double erT = Math.Exp(r * T);
            double ebrT = Math.Exp((b - r) * T);
            double sqrtT = Math.Sqrt(T);

            // seed value for the iteration
            double riskPreferance = (1 - Y + Math.Sqrt( Math.Pow(Y - 1, 2) + 4 * X)) / 2;
            double q_1 = K / ( 1 - (1 / riskPreferance));
            double riskGZ = 1 - 1 / erT;
            double factor = -1 * (b * T + 2 * sigma * sqrtT) * K / (q_1 - K);
            double q_2 = K + (q_1 - K) * (1 - Math.Exp(factor));
            double d1_q1 = (Math.Log(q_2 / K) + (b + sigmaSqrt / 2) * T) / (sigma * sqrtT);
            double d2_q1 = d1_q1 - sigma * sqrtT;
            double expectation = Double.NaN;
            double GaussCumDF_d1 = Double.NaN;
            double GaussCumDF_d2 = Double.NaN;
            double gauss_d1 = Double.NaN;
            double c_NN = Double.NaN;
            double c_month = Double.NaN;
            double c_N = Double.NaN;
            double GaussDf_d1 = Double.NaN;

            if (optionType == OptionType.Call)
            {
                // Call exponent: the positive root of the quadratic with X divided by 1 − e^(−rT);
                // the put branch takes the negative root.
                expectation = (1 - Y + Math.Sqrt(Math.Pow(Y - 1, 2) + 4 * X / riskGZ)) / 2;

                GaussCumDF_d1 = IntegralNormalizedGaussDistribution.Calculate(d1_q1);
                GaussCumDF_d2 = IntegralNormalizedGaussDistribution.Calculate(d2_q1);

                // The standard normal density at d1, written out; the put branch evaluates it at
                // −d1, which gives the same value.
                gauss_d1 = Math.Exp(-0.5 * Math.Pow(d1_q1, 2)) / (Math.Sqrt(2 * Math.PI));

                // Black–Scholes-form unit value at the trial price q_2, without the subscription
                // ratio.
                c_NN = CalculateBlackScholesFairValue(q_2, erT, ebrT, GaussCumDF_d1, GaussCumDF_d2);

                // c_month is the exercise value q − K and c_N the approximated option value at q;
                // the iteration drives their difference to zero, with GaussDf_d1 serving as the
                // slope in the update step.
                c_month = q_2 - K;
                c_N = c_NN + (1 - ebrT * GaussCumDF_d1) * q_2 / expectation;

                GaussDf_d1 = ebrT * GaussCumDF_d1 * (1 - 1 / expectation);
                GaussDf_d1 += (1 - ebrT * gauss_d1 / (sigma * sqrtT)) / expectation;
            }
            else if (optionType == OptionType.Put)
            {
                // Put mirror: exercise value K − q, distribution terms on −d1 and −d2, and the
                // negative root.
                expectation = (1 - Y - Math.Sqrt(Math.Pow(Y - 1, 2) + 4 * X / riskGZ)) / 2;

                GaussCumDF_d1 = IntegralNormalizedGaussDistribution.Calculate(-d1_q1);
                GaussCumDF_d2 = IntegralNormalizedGaussDistribution.Calculate(-d2_q1);

                gauss_d1 = Math.Exp(-0.5 * Math.Pow(-d1_q1, 2)) / (Math.Sqrt(2 * Math.PI));

                c_NN = CalculateBlackScholesFairValue(q_2, erT, ebrT, GaussCumDF_d1, GaussCumDF_d2);

                c_month = K - q_2;
                c_N = c_NN - (1 - ebrT * GaussCumDF_d1) * q_2 / expectation;

                GaussDf_d1 = -1 * ebrT * GaussCumDF_d1 * (1 - 1 / expectation);
                GaussDf_d1 -= (1 + ebrT * gauss_d1 / (sigma * sqrtT)) / expectation;
            }

            int iteration = 0;
            // Stops when the difference relative to K drops to 1e-6 (0.0001 for K = 100) or after
            // 100 steps; a NaN difference makes the test false and also ends the loop.
            while (Math.Abs(c_month - c_N) / K > 0.000001 && iteration < 100)
            {
                // Newton step: a call solves q − K = c_N + slope·(q − q_old) for q, a put solves K
                // − q = c_N + slope·(q − q_old).
                if (optionType == OptionType.Put)
                    q_2 = (K - c_N + GaussDf_d1 * q_2) / (1 + GaussDf_d1);
                else
                    q_2 = (K + c_N - GaussDf_d1 * q_2) / (1 - GaussDf_d1);
                d1_q1 = (Math.Log(q_2 / K) + (b + sigmaSqrt / 2) * T) / (sigma * sqrtT);
                d2_q1 = d1_q1 - sigma * sqrtT;
                if (optionType == OptionType.Put)
                {
                    // Puts evaluate the distribution terms at −d1 and −d2, matching the seed step.
                    d1_q1 *= -1;
                    d2_q1 *= -1;
                }

                GaussCumDF_d1 = IntegralNormalizedGaussDistribution.Calculate(d1_q1);
                GaussCumDF_d2 = IntegralNormalizedGaussDistribution.Calculate(d2_q1);

                gauss_d1 = Math.Exp(-0.5 * Math.Pow(d1_q1, 2)) / (Math.Sqrt(2 * Math.PI));
                c_NN = CalculateBlackScholesFairValue(q_2, erT, ebrT, GaussCumDF_d1, GaussCumDF_d2);
                // The exercise value and the slope take the form of the option type, as in the
                // seed step.
                if (optionType == OptionType.Put)
                {
                    c_month = K - q_2;
                    c_N = c_NN - (1 - ebrT * GaussCumDF_d1) * q_2 / expectation;

                    GaussDf_d1 = -1 * ebrT * GaussCumDF_d1 * (1 - 1 / expectation);
                    GaussDf_d1 -= (1 + ebrT * gauss_d1 / (sigma * sqrtT)) / expectation;
                }
                else
                {
                    c_month = q_2 - K;
                    c_N = c_NN + (1 - ebrT * GaussCumDF_d1) * q_2 / expectation;

                    GaussDf_d1 = ebrT * GaussCumDF_d1 * (1 - 1 / expectation);
                    GaussDf_d1 += (1 - ebrT * gauss_d1 / (sigma * sqrtT)) / expectation;
                }
                iteration++;
            }
            // Reaching 100 steps is reported as NaN, which CalculateFairValue handles through its
            // comparison.
            if (iteration == 100)
                q_2 = double.NaN;

            return q_2;
        }

        /// <summary>
        /// Unit price in Black–Scholes form with cost of carry b, where erT = e^(rT) and ebrT =
        /// e^((b − r)T); for puts the caller passes the values computed on −d1 and −d2. Any other
        /// option type returns NaN.
        /// </summary>
        private double CalculateBlackScholesFairValue(double S,  double erT,  double ebrT,  double cumGaussDistD1,  double cumGaussDistD2 )
        {
            double K = strikePrice;
            double fairValue = double.NaN;
            if (optionType == OptionType.Call)
            {
                fairValue = S * ebrT * cumGaussDistD1 - K * cumGaussDistD2 / erT;
            }
            else if (optionType == OptionType.Put)
            {

                fairValue = K * cumGaussDistD2 / erT  - S * ebrT *  cumGaussDistD1;
            }

            return fairValue;
        }

        /// <summary>
        /// Berechnet die Griechen.
        /// </summary>
        private void CalculateGreeks()
        {
            // Returns at once when the Greeks are current.
            if (!calculateGreeksRequired) return;
            // Classic figures come first because omega below uses leverage.
            if(CalculateClassicFiguresRequired) CalculateClassicFigures();
            // The search goes through Volatility, which starts from its start value when none is
            // stored and flags the fair value, so the run below uses the new volatility.
            if (calculateImpliedVolatilityRequired && targetValue == TargetValueType.ImpliedVolatility) volatility = this.Volatility;
            // This run refills fairValueInterimResults, which everything below reads; it also
            // raises calculateGreeksRequired again through the property, and the end of this
            // method clears it.
            if (calculateFairValueRequired) CalculateFairValue();

            #region Variablen initialisieren
            gamma = double.NaN;
            vega = double.NaN;
            delta = double.NaN;
            theta = double.NaN;
            rho = double.NaN;
            omega = double.NaN;
            totalFailureProbability = double.NaN;
            spreadMove= double.NaN;
            transactionCostMove = double.NaN;
            timeValueMove = double.NaN;
            holdBreakEven = double.NaN;
            hedgePremium = double.NaN;
            theoreticalHedgePremium = double.NaN;
            hedgePremiumDeviation = double.NaN;

            // Without a volatility all Greeks stay NaN and the flag is cleared, so they are not
            // retried until an input changes.
            if (double.IsNaN(volatility))
            {
                calculateGreeksRequired = false;
                return;
            }
            #endregion

            double d1 = fairValueInterimResults.d1;
            double d2 = fairValueInterimResults.d2;

            double cumDistD1 = fairValueInterimResults.cumDistD1;
            double cumDistD2 = fairValueInterimResults.cumDistD2;

            double rs = fairValueInterimResults.rs;     // interest-rate
            double rds = fairValueInterimResults.rds;   // dividend yield
            double sqrtT = fairValueInterimResults.sqrtT;
            // σ√T divided by the ratio, so gamma below comes out multiplied by the ratio like the
            // other Greeks.
            double sigmaT = fairValueInterimResults.sigmaSqrtT / subscriptionRatio;       
            
            // Values of GaussDistribution.Calculate at d1 and d2 with the arguments 0 and 1; they
            // enter gamma, vega and theta.
            double normalDistD1 = GaussDistribution.Calculate(0, 1, d1);                
            double normalDistD2 = GaussDistribution.Calculate(0, 1, d2);

            // e^(−qT) and e^(−rT), each already multiplied by the subscription ratio, so delta,
            // theta, vega and rho are scaled by it.
            double exprT = Math.Exp(-rds * maturityYears) * subscriptionRatio;
            double ert = Math.Exp(-rs * maturityYears) * subscriptionRatio;
            
            // Example: ratio 0.1, q = 0 and a value of 0.54 for d1 give a call delta of 0.054.
            double expDeltaFactor = exprT * cumDistD1;            

            // A NaN dividend yield counts as 0, for theta only.
            double divYield = double.IsNaN(dividendYield) ? 0 : dividendYield;
            // Theta parts: the density term with the volatility in percent over 100, the interest
            // term on the strike using the percent rate over 100, and the dividend term; the
            // fourth factor feeds rho and is divided by 100 to give the change per percentage
            // point of rate.
            double expThetaFactorD1 = -exprT * underlyingPrice * normalDistD1 * volatility / 100 / (2 * sqrtT);
            double expThetaFactorD2 = (this.riskFreeInterestRate / 100) * strikePrice * ert * cumDistD2;                        
            double expThetaFactorD3 = (divYield / 100) * underlyingPrice * exprT * cumDistD1;
            double expThetaFactorD4 = strikePrice * maturityYears * ert * cumDistD2 / 100;

            // calc of the values
            gamma = Math.Exp(-rds * maturityYears) * normalDistD1 / (underlyingPrice * sigmaT);          
            // Per one percentage point of volatility, hence the division by 100.
            vega = underlyingPrice * exprT * normalDistD1 * sqrtT / 100;

            if (this.optionType == OptionType.Call)
            {
                delta = expDeltaFactor;
                // Call theta per year: density term minus interest term plus dividend term.
                theta = expThetaFactorD1 - expThetaFactorD2 + expThetaFactorD3;                
                rho = (expThetaFactorD4);
            }
            else if (this.optionType == OptionType.Put)
            {
                // cumDistD1 and cumDistD2 hold the values for −d1 and −d2 from the put branch of
                // CalculateFairValue, so only the signs change here.
                delta = -expDeltaFactor;
                theta = expThetaFactorD1 + expThetaFactorD2 - expThetaFactorD3;
                rho = -expThetaFactorD4;

            }
           
            // Delta carries the ratio and leverage multiplies it in once more, so dividing by the
            // ratio once leaves price over warrant price times delta: leverage 7.33, ratio 0.1 and
            // delta 0.054 give omega ≈ 3.96.
            omega = leverage * delta / subscriptionRatio;
            // One minus the value computed for d2 in the last fair-value run.
            totalFailureProbability = 1 - cumDistD2;

            #region Hedge-Premium

            double ap = 1;// ask;
            double bp = 2;// bid;
            double cp = 3;// transaction;            

            spreadMove = Math.Abs(ap - bp) / subscriptionRatio / delta;
            transactionCostMove = cp / subscriptionRatio / delta;
            // Weekly theta per unit of delta; example: theta −3.65 and delta 0.5 give −0.01 · 7 /
            // 0.5 = −0.14.
            timeValueMove = theta / 365 * 7 / delta;
            holdBreakEven = timeValueMove + spreadMove + transactionCostMove;

            if (this.calculateFairValue_WithZeroVolaRequired)
            {
                // Priced on a clone, so this instance keeps its volatility and mode; the result
                // stays cached until the flag is raised again.
                OptionAnalytics fv_WithZeroVola = this.Clone();
                fv_WithZeroVola.Volatility = 0;
                this.fairValue_WithZeroVola = fv_WithZeroVola.FairValue;
                this.calculateFairValue_WithZeroVolaRequired = false;
            }



            // The part of the fair value above its zero-volatility value.
            hedgePremium = fairValue - fairValue_WithZeroVola;
            theoreticalHedgePremium = (fairValue * subscriptionRatio) - fairValue_WithZeroVola;
            hedgePremiumDeviation = (hedgePremium / theoreticalHedgePremium - 1) * 100;

            #endregion

            // Cleared last, so an exception above leaves the Greeks flagged for the next read.
            calculateGreeksRequired = false;
        }               
        #endregion
		
        #region Hilfsmethoden
        
        /// <summary>
        /// Update the values depend on the maturity date
        /// </summary>
        private void UpdateMaturityValues()
        {
            // Nothing is derived until both dates are set; equal dates pass and give maturityYears
            // 0, which the figures divide by.
            if (maturityDate > DateTime.MinValue && calculationDate > DateTime.MinValue)
            {
                if (calculationDate > maturityDate)
                {
                    // The derived values are set to NaN and flagged before throwing, so a rejected
                    // date leaves no stale maturity or fair value behind.
                    this.maturity = TimeSpan.MinValue;
                    // These fields are flagged through the properties, which also flag the Greeks.
                    this.maturityYears = double.NaN;
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                    throw new ArgumentException("CalculationDate > MaturityDate", "CalculationDate");
                }
                else
                {
                    maturity = maturityDate - calculationDate;

                    // the years until the maturity 
                    maturityYears = CalculateYearsTillMaturity(calculationDate);


                    // Maturity enters both the figures and the fair value, so both are flagged.
                    CalculateClassicFiguresRequired = true;
                    CalculateFairValueRequired = true;
                }
            }
        }

        /// <summary>
        /// Berechnet die Laufzeit in Jahren bezogen auf ein Restlaufjahr von 365 Tagen.
        /// </summary>
        private double CalculateYearsTillMaturity(DateTime calculationDate)
        {
            double maturityYears=0;
            // Counts 365 days per year regardless of leap years, so 182.5 days give 0.5 and 366
            // days about 1.0027.
            maturityYears = this.maturityDate.Subtract(this.calculationDate).TotalDays / 365.0;
            return maturityYears;
        }
        #endregion

        /// <summary>
        /// False-position search for the volatility at which the fair value equals optionPrice. It
        /// works on a clone so this instance's fair value and flags stay untouched during the
        /// trials; F(v) = fairValue(v) − optionPrice is evaluated at both bracket ends, and each
        /// step keeps the pair whose F values differ in sign from the lower end.
        /// </summary>
        [Obsolete("Implementation and design need to be reworked.")]
        private double GetImpliedVolatility(double minVolatility, double maxVolatility)
        {
            // Check the pre-request
            if (double.IsNaN(optionPrice)) 
                throw new InvalidOperationException("Implied volatility can not be calculated because of missing option price.");

            // Cleared before cloning, so the clone inherits false and reading clone.Volatility at
            // the end returns the trial value instead of starting a search of its own.
            calculateImpliedVolatilityRequired = false;

            OptionAnalytics clone = this.Clone();           
            int counter = 1;

            // calc start values
            clone.HistoricalVolatility_NoReCalculation = minVolatility;
            double minFairValue = clone.FairValue - clone.optionPrice;  // F(x1) = FairValue(x1)-Value

            clone.HistoricalVolatility_NoReCalculation = maxVolatility;
            double maxFairValue = clone.FairValue - clone.optionPrice;  // F(x2) = FairValue(x2)-Value

            while (true)
            {
                // calcul next volatility
                double x2 = ((maxFairValue * minVolatility) - (minFairValue * maxVolatility)) / (maxFairValue - minFairValue);
                clone.HistoricalVolatility_NoReCalculation = x2;
                // Assigning through HistoricalVolatility_NoReCalculation flags the clone's fair
                // value, so FairValue reprices it.
                double newFairValue = clone.FairValue - clone.optionPrice;
                
                // if calc precision reached then stop calculations
                if (Math.Abs(newFairValue) < IMPLIED_VOLA_CALC_PRECISION)
                {
                    this.volatiltyCalculationResult = VolatilityCalculationResult.Success;
                    // Set on the field, so this instance's fair value is repriced with the new
                    // volatility on the next read; the Greeks flag is not touched here.
                    calculateFairValueRequired = true;
                    return clone.Volatility;
                }                            
                
                // if not, continue with values not identical in sign.
                if (minFairValue * newFairValue < 0)
                {
                    maxVolatility = x2;
                    maxFairValue = newFairValue;
                }
                else
                {
                    minVolatility = x2;
                    minFairValue = newFairValue;
                }

                // Reads the clone's fair value for this step again; NaN, for example from a trial
                // volatility of 0 that cannot be priced, ends the search as a failure.
                if (double.IsNaN(clone.FairValue))
                {
                    break;
                }

                // calc of iteration security
                if (++counter >= IMPLIED_VOLA_CALC_ITERATION_LIMIT)
                {
                    this.volatiltyCalculationResult = VolatilityCalculationResult.FailedNoImpliedVolatility;
                    calculateFairValueRequired = true;
                    return double.NaN;
                }
            }

            this.volatiltyCalculationResult = VolatilityCalculationResult.FailedNoImpliedVolatility;
            calculateFairValueRequired = true;
            return double.NaN;
        }

        [Obsolete("Implementation and design need to be reworked.")]
        private double GetImpliedVolatility(double volatility, float range)
        {            
            // Bracket of volatility ± range: a start of 33.25 with range 10 searches from 23.25 to
            // 43.25.
            return this.GetImpliedVolatility(volatility - range, volatility + range);
        }

        [Obsolete("Implementation and design need to be reworked.")]
        private double GetImpliedVolatility(double volatility)
        {
            // Uses IMPLIED_VOLA_CALC_RANGE as half width; both Volatility getters call this
            // overload.
            return this.GetImpliedVolatility(
                        volatility,      //start value for calculation of volatility, min/max will be added
                        IMPLIED_VOLA_CALC_RANGE    //+/- range for the volatility calculation
                        );
        }

        [Obsolete("Implementation and design need to be reworked.")]
        private double GetImpliedVolatility()
        {
            // Searches the fixed bracket from IMPLIED_VOLA_CALC_MIN_VALUE to
            // IMPLIED_VOLA_CALC_MAX_VALUE.
            return GetImpliedVolatility(
                        IMPLIED_VOLA_CALC_MIN_VALUE,   //start minimum value for calculation of volatility
                        IMPLIED_VOLA_CALC_MAX_VALUE);  //start maximum value for calculation of volatility
        }
		#region ICLoneable Members

        object ICloneable.Clone()
        {
            // Returns the typed Clone, so ICloneable callers get the same copy.
            return this.Clone();
        }
		/// <summary>
		/// The method creates a copy of the 'Option Analytics' based on the actual values.
		/// </summary>
		/// <returns></returns>
		public virtual OptionAnalytics Clone()
		{
            // Built through the nine-argument constructor, so the copy runs the property setters,
            // derives its own maturity values and ends in FairValue mode; targetValue itself is
            // not copied, and a volatility of exactly 10 is nudged by that constructor.
            OptionAnalytics clone = new OptionAnalytics(
                optionType, 
                underlyingPrice, 
                strikePrice, 
                this.riskFreeInterestRate, 
                this.calculationDate, 
                this.maturityDate, 
                optionPrice, 
                subscriptionRatio,
                this.volatility);

            // Copied after construction because the constructor's Volatility setter clears the
            // search flag; the implied-volatility search relies on this to keep the clone from
            // searching again.
            clone.CalculateImpliedVolatilityRequired = this.calculateImpliedVolatilityRequired;
            clone.CalculateFairValue_WithZeroVolaRequired = this.calculateFairValue_WithZeroVolaRequired;

            // The fields the constructor does not cover are copied last; dividendYield goes to the
            // field directly, and the figure and fair-value flags are still raised from
            // construction.
            clone.dividends = this.dividends;
            clone.dividendYield = this.dividendYield;
            clone.ExerciseType = this.exerciseType;
            clone.CostOfCarryRate = this.costOfCarryRate;

            
            return clone;
		}
        #endregion
	}
}
