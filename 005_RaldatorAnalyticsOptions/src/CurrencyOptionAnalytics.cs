using System;
using Raldator.Analytics;
using Raldator.Analytics.Options;

namespace Raldator.Analytics.Options {

	/// <summary>
	/// Currency option priced with the foreign rate rf as the continuous yield on the underlying:
	/// S·e^(-rf·T)·N(d1) - X·e^(-r·T)·N(d2).
	/// </summary>
	public class CurrencyOptionAnalytics : OptionAnalyticsInvalid_JustCurrencyBase {
		/// <summary>
		/// default constructor (nothing necessary)
		/// </summary>
		public CurrencyOptionAnalytics() : base() {
		}
		/// <summary>
		/// constructor (settings set for later use)
		/// </summary>
		/// <param name="optionType"></param>
		/// <param name="underlyingPrice"></param>
		/// <param name="strikePrice"></param>
		/// <param name="calculationDate"></param>
		/// <param name="maturityDate"></param>
		/// <param name="optionPrice"></param>
		/// <param name="subscriptionRatio"></param>
		public CurrencyOptionAnalytics(
			OptionType optionType, 
			double underlyingPrice, 
			double strikePrice, 
			DateTime calculationDate, 
			DateTime maturityDate, 
			double optionPrice, 
			double subscriptionRatio) : base(
				optionType, 
				underlyingPrice, 
				strikePrice, 
				calculationDate, 
				maturityDate, 
				optionPrice, 
				subscriptionRatio) {
			// careful when changing something => also add the new member to clone()
		}
		/// <summary>
		/// constructor (settings set for later use)
		/// </summary>
		/// <param name="optionType"></param>
		/// <param name="underlyingPrice"></param>
		/// <param name="strikePrice"></param>
		/// <param name="riskFreeInterest"></param>
		/// <param name="calculationDate"></param>
		/// <param name="maturityDate"></param>
		/// <param name="optionPrice"></param>
		/// <param name="subscriptionRatio"></param>
		/// <param name="volatility"></param>
		public CurrencyOptionAnalytics(
			OptionType optionType, 
			double underlyingPrice, 
			double strikePrice, 
			double riskFreeInterest, 
			DateTime calculationDate, 
			DateTime maturityDate, 
			double optionPrice, 
			double subscriptionRatio, 
			double volatility) : base(
				optionType, 
				underlyingPrice, 
				strikePrice, 
				riskFreeInterest, 
				calculationDate, 
				maturityDate, 
				optionPrice, 
				subscriptionRatio, 
				volatility) {
			// careful when changing something => also add the new member to clone()
		}
		/// <summary>
		/// constructor (transforms an OptionAnalytics into CurrencyOptionAnalytics)
		/// </summary>
		/// <param name="optionAnalytics"></param>
		public CurrencyOptionAnalytics(
			OptionAnalytics optionAnalytics
			) : base (
			optionAnalytics.OptionType,
			optionAnalytics.UnderlyingPrice,
			optionAnalytics.StrikePrice,
			optionAnalytics.RiskFreeInterest,
			optionAnalytics.CalculationDate,
			optionAnalytics.MaturityDate,
			optionAnalytics.OptionPrice,
			optionAnalytics.SubscriptionRatio,
			optionAnalytics.Volatility
			) {
		}

		/// <summary>
		/// constructor (settings set for later use)
		/// </summary>
		/// <param name="optionType"></param>
		/// <param name="underlyingPrice"></param>
		/// <param name="strikePrice"></param>
		/// <param name="riskFreeInterest"></param>
		/// <param name="calculationDate"></param>
		/// <param name="maturityDate"></param>
		/// <param name="optionPrice"></param>
		/// <param name="subscriptionRatio"></param>
		/// <param name="volatility"></param>
		public CurrencyOptionAnalytics(
			OptionType optionType, 
			double underlyingPrice, 
			double strikePrice, 
			double riskFreeInterest, 
			double riskFreeInterestForeignCountry, 
			DateTime calculationDate, 
			DateTime maturityDate, 
			double optionPrice, 
			double subscriptionRatio, 
			double volatility) : base(
				optionType, 
				underlyingPrice, 
				strikePrice, 
				riskFreeInterest, 
				calculationDate, 
				maturityDate, 
				optionPrice, 
				subscriptionRatio, 
				volatility) {
			// Only this constructor takes the foreign rate. The others leave it at 0, which
			// reduces the formula to a plain no-yield option.
			this.riskFreeInterestForeignCountry = riskFreeInterestForeignCountry;
		}

		#region members
		/// <summary>
		/// Stored in percent like the domestic rate, and divided by 100 in CalculateFairValue.
		/// </summary>
		protected double riskFreeInterestForeignCountry = 0;
		#endregion

		#region properties
		/// <summary>
		/// get/set riskFreeInterestForeignCountry (needed for fair value calculation)
		/// </summary>
		public double RiskFreeInterestForeignCountry {
			get { return riskFreeInterestForeignCountry; }
			set { 
				if (value == riskFreeInterestForeignCountry) return ;
				riskFreeInterestForeignCountry = value;
				// The implied volatility is also marked stale because it depends on the same
				// pricing formula.
				this.CalculateFairValueRequired = true;
				// also the impl.vola. has to be recalculated if something changes
				this.calculateImpliedVolatilityRequired = true;
			}
		}
		protected override bool FairValueInputValid {
			get {
				// NaN is rejected by throwing, not by returning false. The exception carries the
				// domestic-rate label together with the foreign value.
				if (double.IsNaN(this.riskFreeInterestForeignCountry)) {
					throw new InvalidCalculationInputException("RiskFreeInterestRate", this.riskFreeInterestForeignCountry);
				}
				return base.FairValueInputValid;
			}
		}
		#endregion
		// methods
		/// <summary>
		/// calculates fair value of a standard option
		/// </summary>
		protected override bool CalculateFairValue() {
			//input validation
			if (!this.FairValueInputValid) {
				// A false return leaves the previous fairValue in place, because the NaN reset
				// comes after this check.
				return false;
			}
			// Reset first so that a failure partway through cannot leave a stale price looking
			// current.
			fairValue = double.NaN;

			double S = underlyingPrice;
			double X = strikePrice;
			double r = riskFreeInterestRate / 100;
			double rf = riskFreeInterestForeignCountry / 100;
			// The local name says "Eight", but this holds the square root of T.
			double T = this.MaturityYears;		// timetolive in years
			double sigma = volatility / 100;
			// help values not to recalculate the roots all the time
			double rootEightT = Math.Sqrt(T);
			double temp_sigmaRootT = sigma * rootEightT;

			// expositions for integrations
			double d1 = this.CalculateD1(S, X, r, rf, sigma, T);
			double d2 = this.CalculateD2(d1, sigma, T);
			// results of the integrations
			double integerationNormalizedGaussDistribution_d1 = IntegralNormalizedGaussDistribution.Calculate(d1);
			double integerationNormalizedGaussDistribution_d2 = IntegralNormalizedGaussDistribution.Calculate(d2);
			// The interim results record r, 0 in the next slot, and the root values, so that
			// callers can reuse them without recomputing.
			this.fairValueInterimResults = new FairValueInterimResults(
				d1,
				d2,
				integerationNormalizedGaussDistribution_d1,
				integerationNormalizedGaussDistribution_d2,
				r,
				0,
				rootEightT,
				temp_sigmaRootT);

			// formula to determine if it is a call or put
			if (this.optionType == OptionType.Call) {
				// Any option type other than Call is priced as a put.
				fairValue = this.CalculateCallPrice(S, rf, T, d1, X, r, d2);
			}
			else {
				fairValue = this.CalculatePutPrice(X, r, T, d2, S, rf, d1);
			}
			// we calculate the fair value therefore we set the flag to false
			this.CalculateFairValueRequired = false;
			return true;
		}

		/// <summary>
		/// The parameter order differs from CalculatePutPrice, so callers must match each signature
		/// exactly.
		/// </summary>
		private double CalculateCallPrice(
			double S,
			double rf,
			double T,
			double d1,
			double X,
			double r,
			double d2) {
			double callPrice = double.NaN;
			double part1OfCall = double.NaN; //S*e(-rf*T) * N(d1)
			double part2OfCall = double.NaN; //X*e(-r*T)  * N(d2)
			// ***** formula for call optioon *****
			// calculate part1OfCall
			part1OfCall = S;
			part1OfCall *= Math.Exp(-1 * rf * T);
			part1OfCall *= IntegralNormalizedGaussDistribution.Calculate(d1);
			// calculate part2OfCall
			part2OfCall = X;
			part2OfCall *= Math.Exp(-1 * r * T);
			part2OfCall *= IntegralNormalizedGaussDistribution.Calculate(d2);
			//fair value:
			callPrice = part1OfCall - part2OfCall;
			// *******************************

			return callPrice;
		}

		private double CalculatePutPrice(
			double X,
			double r,
			double T,
			double d2,
			double S,
			double rf,
			double d1) {
			double putPrice = double.NaN;
			double part1OfPut = double.NaN; //X*e(-r*T)  * N(-d2)
			double part2OfPut = double.NaN; //S*e(-rf*T) * N(-d1)
			// ***** formula for put optioon *****
			// calculate part1OfPut
			part1OfPut = X;
			part1OfPut *= Math.Exp(-1 * r * T);
			// The put uses N(-d2) and N(-d1), which is the put-call symmetric form of the call
			// formula.
			part1OfPut *= IntegralNormalizedGaussDistribution.Calculate(-1 * d2);
			// calculate part2OfPut
			part2OfPut = S;
			part2OfPut *= Math.Exp(-1 * rf * T);
			part2OfPut *= IntegralNormalizedGaussDistribution.Calculate(-1 * d1);
			//fair value:
			putPrice = part1OfPut - part2OfPut;
			// *******************************

			return putPrice;
		}
		/// <summary>
		/// Builds d1 step by step. A zero sigma or zero T divides by zero and yields Infinity or
		/// NaN.
		/// </summary>
		private double CalculateD1(double S, double X, double r, double rf, double sigma, double T) {
			double erg = double.NaN;
			// *******************************
			// returns d1 = (ln(Pu/Pe)+(r-rf+(sigma^2/2))*T)/(sigma*SqrRt(T))
			erg = r - rf;
			erg += Math.Pow(sigma, 2) / 2;
			erg *= T;
			erg += Math.Log(S / X);
			erg /= sigma * Math.Sqrt(T);
			// *******************************
			return erg;
		}

		private double CalculateD2(double d1, double sigma, double T) {
			// *******************************
			// returns d2 = d1 - sigma * Math.Sqrt(T)
			return d1 - sigma * Math.Sqrt(T);
			// *******************************
		}
		/// <summary>
		/// The foreign rate is passed through the constructor. Only the two flags shown are copied
		/// afterwards.
		/// </summary>
		public override OptionAnalyticsInvalid_JustCurrencyBase Clone() {
			CurrencyOptionAnalytics optionAnalytics = new CurrencyOptionAnalytics(
				this.optionType,
				this.underlyingPrice,
				this.strikePrice,
				this.riskFreeInterestRate,
				this.riskFreeInterestForeignCountry,
				this.calculationDate,
				this.maturityDate,
				this.optionPrice,
				this.subscriptionRatio,
				this.volatility);
			optionAnalytics.CalculateImpliedVolatilityRequired = this.calculateImpliedVolatilityRequired;
			optionAnalytics.CalculateFairValue_WithZeroVolaRequired = this.calculateFairValue_WithZeroVolaRequired;
			return optionAnalytics;
		}
	}
}
