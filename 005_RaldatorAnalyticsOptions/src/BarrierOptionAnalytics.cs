/*
 * Prices single-barrier options with a rebate, in closed form, on top of the inherited
 * OptionAnalytics inputs. Setting BarrierOptionType, Barrier or PredeterminedCashPayOff marks the
 * classic figures and the fair value for recalculation. CalculateFairValue picks one of eight
 * variant methods by option type and barrier type. Each variant compares spot with barrier, then
 * strike with barrier, and sums a subset of the terms A to F. All terms read the same inherited
 * fields, with rates and volatility given in percent, and take phi (+1 call, -1 put) and ny (+1
 * down, -1 up) as sign switches.
 */
using System;
using System.Diagnostics;

using Raldator.Analytics;
using Raldator.Analytics.Options;

namespace Raldator.Analytics.Options {
	public class BarrierOptionAnalytics : OptionAnalytics, IAnalytics, ICloneable {
		#region "members"
		/// <summary>
		/// Starts as None. With None, CalculateFairValue matches no case and returns false.
		/// </summary>
		protected BarrierOptionType barrierOptionType = BarrierOptionType.None;
		/// <summary>
		/// NaN until it is set. Every comparison with NaN is false, so a barrier variant falls
		/// through to its else branch until Barrier is assigned.
		/// </summary>
		protected double barrier = double.NaN;
		/// <summary>
		/// The rebate R used by terms E and F. It is also taken as the whole fair value when the
		/// underlying of a knock-out is already on the far side of the barrier.
		/// </summary>
		private double predeterminedCashPayOff = 0.0;

		#endregion
		#region "constructors"
		// default constructor (nothing necessary)
		public BarrierOptionAnalytics() : base() {
		}
		/// <summary>
		/// Assigns every argument again through its property after the base call, so each setter
		/// runs its change check and raises the recalculation flags where the value differs. A
		/// BarrierOptionType of None equals the field default and is skipped.
		/// </summary>
		public BarrierOptionAnalytics(
			OptionType optionType,
			BarrierOptionType barrierOptionType,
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
			this.OptionType = optionType;
			this.BarrierOptionType = barrierOptionType;
			this.UnderlyingPrice = underlyingPrice;
			this.StrikePrice = strikePrice;
			this.CalculationDate = calculationDate;
			this.MaturityDate = maturityDate;
			this.OptionPrice = optionPrice;
			this.SubscriptionRatio = subscriptionRatio;
		}
		/// <summary>
		/// Passes the rate and volatility to the base and sets only the barrier type, so Barrier
		/// stays NaN and the rebate stays 0 until they are assigned.
		/// </summary>
		public BarrierOptionAnalytics(
			OptionType optionType,
			BarrierOptionType barrierOptionType,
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
			this.BarrierOptionType = barrierOptionType;
		}
		#endregion
		#region "get / set"
		public BarrierOptionType BarrierOptionType {
			get { return barrierOptionType; }
			set {
				// The early return leaves both flags untouched when the value does not change.
				if (value == barrierOptionType) return;
				barrierOptionType = value;
				calculateClassicFiguresRequired = true;
				this.CalculateFairValueRequired = true;
			}
		}
		public double Barrier {
			get { return barrier; }
			set {
				// NaN never equals NaN, so assigning NaN passes this check and still raises both
				// flags.
				if (value == barrier) return;
				barrier = value;
				calculateClassicFiguresRequired = true;
				this.CalculateFairValueRequired = true;
			}
		}

		public double PredeterminedCashPayOff {
			get { return predeterminedCashPayOff; }
			set {
				if (value == predeterminedCashPayOff) return;
				predeterminedCashPayOff = value;
				calculateClassicFiguresRequired = true;
				this.CalculateFairValueRequired = true;
			}
		}

		#endregion
		#region "functions"
		/// <summary>
		/// Explicit interface member that forwards to the typed Clone, so callers through
		/// ICloneable get the same copy.
		/// </summary>
		object ICloneable.Clone() {
			return this.Clone();
		}
		/// <summary>
		/// The copy is built from the fields through the long constructor, and only the flags,
		/// dividend yield, barrier and rebate listed below are carried across.
		/// </summary>
		public BarrierOptionAnalytics Clone() {
			BarrierOptionAnalytics optionAnalytics = new BarrierOptionAnalytics(
				this.optionType,
				this.barrierOptionType,
				this.underlyingPrice,
				this.strikePrice,
				this.riskFreeInterestRate,
				this.calculationDate,
				this.maturityDate,
				this.optionPrice,
				this.subscriptionRatio,
				this.volatility);
			// These flags are set through their properties after construction, so they overwrite
			// whatever the constructor left in the copy.
			optionAnalytics.CalculateImpliedVolatilityRequired = this.calculateImpliedVolatilityRequired;
			optionAnalytics.CalculateFairValue_WithZeroVolaRequired = this.calculateFairValue_WithZeroVolaRequired;
			optionAnalytics.DividendYield = this.dividendYield;
			// Assigning Barrier and the rebate here raises the copy's fair-value flag whenever
			// either differs from its default. A NaN barrier counts as different.
			optionAnalytics.Barrier = this.barrier;
			optionAnalytics.PredeterminedCashPayOff = this.predeterminedCashPayOff;
			return optionAnalytics;
		}

		/// <summary>
		/// Dispatches first on the option type, then on the barrier type. Any other pair, such as
		/// one with BarrierOptionType.None, falls out of both switches and returns false without
		/// touching fairValue.
		/// </summary>
		protected override bool CalculateFairValue() {
			if (this.optionType == OptionType.Call) {
				switch (barrierOptionType) {
					case BarrierOptionType.DownAndIn:
						return CalculateDownAndInCallFairValue();
					case BarrierOptionType.UpAndIn:
						return CalculateUpAndInCallFairValue();
					case BarrierOptionType.DownAndOut:
						return CalculateDownAndOutCallFairValue();
					case BarrierOptionType.UpAndOut:
						return CalculateUpAndOutCallFairValue();
					default:
						break;
				}
			} else if (this.optionType == OptionType.Put) {
				switch (barrierOptionType) {
					case BarrierOptionType.DownAndIn:
						return CalculateDownAndInPutFairValue();
					case BarrierOptionType.UpAndIn:
						return CalculateUpAndInPutFairValue();
					case BarrierOptionType.DownAndOut:
						return CalculateDownAndOutPutFairValue();
					case BarrierOptionType.UpAndOut:
						return CalculateUpAndOutPutFairValue();
					default:
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// In variants use an inclusive comparison, so with S = H = 100 the formula branch runs.
		/// The out variants use a strict comparison and return the rebate at S = H. Here a strike
		/// above the barrier gives C + E; otherwise the value is A - B + D + E.
		/// </summary>
		protected bool CalculateDownAndInCallFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice >= barrier) {
				// ***** formula for down and in call option *****
				if (this.strikePrice > barrier) {
					double C = CalculateC(1, 1);
					double E = CalculateE(1);
				// *******************************
					this.fairValue = C + E;
				} else {
					double A_ = CalculateA(1);
					double B_ = CalculateB(1);
					double D_ = CalculateD(1, 1);
					double E_ = CalculateE(1);
					// *******************************
					this.fairValue = A_ - B_ + D_ + E_;
				}
				// This returns true just as the else branch does, so a NaN from any term still
				// reports success.
				return true;
			} else {
				// barrier already reached: worth the vanilla option
				this.fairValue = CalculateA(1);
			}
			return true;
		}
		/// <summary>
		/// Mirrors the down-and-in call with ny = -1. A strike above the barrier gives A + E;
		/// otherwise the value is B - C + D + E.
		/// </summary>
		protected bool CalculateUpAndInCallFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice <= barrier) {
				// ***** formula for up and in call option *****
				if (this.strikePrice > barrier) {
					double A = CalculateA(1);
					double E = CalculateE(-1);
					// *******************************
					this.fairValue = A + E;
				} else {
					double B = CalculateB(1);
					double Cy = CalculateC(-1, 1);
					double Dy = CalculateD(-1, 1);
					double E = CalculateE(-1);
					// *******************************
					this.fairValue = B - Cy + Dy + E;
				}
				return true;
			} else {
				// barrier already reached: worth the vanilla option
				this.fairValue = CalculateA(1);
			}
			return true;
		}
		/// <summary>
		/// Put counterpart of the down-and-in call with phi = -1. A strike above the barrier gives
		/// B - C + D + E; otherwise the value is A + E.
		/// </summary>
		protected bool CalculateDownAndInPutFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice >= barrier) {
				// ***** formula for down and in put option *****
				if (this.strikePrice > barrier) {
					double By = CalculateB(-1);
					double Cy = CalculateC(1, -1);
					double Dy = CalculateD(1, -1);
					double E = CalculateE(1);
					// *******************************
					this.fairValue = By - Cy + Dy + E;
				} else {
					double A_ = CalculateA(-1);
					double E_ = CalculateE(1);
					// *******************************
					this.fairValue = A_ + E_;
				}
			} else {
				// barrier already reached: worth the vanilla option
				this.fairValue = CalculateA(-1);
			}
			return true;
		}

		/// <summary>
		/// A strike above the barrier gives A - B + D + E; otherwise the value is C + E. Every term
		/// uses ny = -1 and phi = -1.
		/// </summary>
		protected bool CalculateUpAndInPutFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice <= barrier) {
				// ***** formula for up and in put option *****
				if (this.strikePrice > barrier) {
					double Ay = CalculateA(-1);
					double B = CalculateB(-1);
					double D_ = CalculateD(-1, -1);
					double E = CalculateE(-1);
					// *******************************
					this.fairValue = Ay - B + D_ + E;
				} else {
					double C_ = CalculateC(-1, -1);
					double E_ = CalculateE(-1);
					// *******************************
					this.fairValue = C_ + E_;
				}
			} else {
				// barrier already reached: worth the vanilla option
				this.fairValue = CalculateA(-1);
			}
			return true;
		}

		/// <summary>
		/// A strike above the barrier gives A - C + F; otherwise the value is B - D + F. Term F
		/// adds the rebate with ny = 1.
		/// </summary>
		protected bool CalculateDownAndOutCallFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice > barrier) {
				// ***** formula for down and out call option *****
				if (this.strikePrice > barrier) {
					double A = CalculateA(1);
					double C = CalculateC(1, 1);
					double F = CalculateF(1);
					// *******************************
					this.fairValue = A - C + F;
				} else {
					double B = CalculateB(1);
					double D = CalculateD(1, 1);
					double F = CalculateF(1);
					// *******************************
					this.fairValue = B - D + F;
				}
				return true;
			} else {
				// precalculated cash pay off when barrier wasn't reached
				this.fairValue = this.predeterminedCashPayOff;
			}
			return true;
		}

		protected bool CalculateUpAndOutCallFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice < barrier) {
				// ***** formula for up and out call option *****
				if (this.strikePrice > barrier) {
					// With the strike above an up barrier, only the rebate term F remains, because
					// the call cannot finish in the money without first touching the barrier.
					double F = CalculateF(-1);
					// *******************************
					this.fairValue = F;
				} else {
					// A strike at or below the barrier needs the full five-term sum A - B + C - D
					// + F, with ny = -1.
					double A = CalculateA(1);
					double B = CalculateB(1);
					double Cy = CalculateC(-1, 1);
					double D = CalculateD(-1, 1);
					double F = CalculateF(-1);
					// *******************************
					this.fairValue = A - B + Cy - D + F;
				}
				return true;
			} else {
				// precalculated cash pay off when barrier wasn't reached
				this.fairValue = this.predeterminedCashPayOff;
			}
			return true;
		}

		protected bool CalculateDownAndOutPutFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice > barrier) {
				// ***** formula for down and out put option *****
				if (this.strikePrice > barrier) {
					// A strike above a down barrier gives A - B + C - D + F, with phi = -1 and ny
					// = 1.
					double Ay = CalculateA(-1);
					double By = CalculateB(-1);
					double Cy = CalculateC(1, -1);
					double Dy = CalculateD(1, -1);
					double F = CalculateF(1);
					// *******************************
					this.fairValue = Ay - By + Cy - Dy + F;
				} else {
					// With the strike at or below a down barrier, only F remains, because the put
					// cannot finish in the money without first touching the barrier.
					double F = CalculateF(1);
					// *******************************
					this.fairValue = F;
				}
				return true;
			} else {
				// precalculated cash pay off when barrier wasn't reached
				this.fairValue = this.predeterminedCashPayOff;
			}
			return true;
		}

		protected bool CalculateUpAndOutPutFairValue() {
			// check if barrier was reached
			if (this.underlyingPrice < barrier) {
				// ***** formula for up and out put option *****
				if (this.strikePrice > barrier) {
					// A strike above an up barrier gives B - D + F; otherwise the value is A - C +
					// F, with phi = -1 and ny = -1.
					double By = CalculateB(-1);
					double D_ = CalculateD(-1, -1);
					double F = CalculateF(-1);
					// *******************************
					this.fairValue = By - D_ + F;
				} else {
					double A = CalculateA(-1);
					double C = CalculateC(-1, -1);
					double F = CalculateF(-1);
					// *******************************
					this.fairValue = A - C + F;
				}
				return true;
			} else {
				// precalculated cash pay off when barrier wasn't reached
				this.fairValue = this.predeterminedCashPayOff;
			}
			return true;
		}

		/// <summary>
		/// Vanilla term: phi S e^((b-r)T) N(phi p) - phi X e^(-rT) N(phi p - phi sigma sqrt T),
		/// where p = ln(S/X)/(sigma sqrt T) + (1+mu) sigma sqrt T. The in variants also use it
		/// alone as the value when the spot is past the barrier.
		/// </summary>
		protected double CalculateA(int phi) {
			// *******************************
			// returns part 1 of barrier option calc.
			// *******************************
			double S = this.underlyingPrice;
			double T = this.maturityYears;
			double X = this.strikePrice;
			// Rates arrive in percent, so 5 becomes 0.05.
			double b = this.costOfCarryRate / 100;
			double r = this.riskFreeInterestRate / 100;
			double sigma = this.volatility / 100;
			// With b = 0.05 and sigma = 0.2, mu = (0.05 - 0.02) / 0.04 = 0.75. Double division
			// does not throw, so a sigma of 0 gives an infinite or NaN mu that flows into the
			// result instead of reaching the catch.
			double mu = (b - (Math.Pow(sigma, 2) / 2)) / (Math.Pow(sigma, 2));

			double A_ = double.NaN;
			try {
				double p = (Math.Log(S / X) / (sigma * Math.Sqrt(T))) + (1.0 + mu) * sigma * Math.Sqrt(T);

				A_ = phi * S * Math.Exp((b - r) * T) * IntegralNormalizedGaussDistribution.Calculate(phi * p);
				A_ -= phi * X * Math.Exp(-1 * r * T) * IntegralNormalizedGaussDistribution.Calculate((phi * p) - (phi * sigma * Math.Sqrt(T)));
			}
			catch (Exception ex) {
				// After an exception from a called routine, the message is traced under the Error
				// category and A_ is returned as it stands. That is NaN if the first assignment
				// never completed.
				string msg = "BarrierOptionAnalytics.CalculateA() - ";
				msg += "Exception when calculating first part of the barrier option's fair value: ";
				msg += ex.ToString();
				Trace.WriteLine(msg, "Error");
			}
			return A_;
		}

		/// <summary>
		/// Same shape as A, but the barrier H replaces X inside the logarithm. X still appears in
		/// the discounted second part.
		/// </summary>
		protected double CalculateB(int phi) {
			// *******************************
			// returns part 2 of barrier option calc.
			// *******************************
			double H = this.barrier;
			double S = this.underlyingPrice;
			double T = this.maturityYears;
			double X = this.strikePrice;
			double b = this.costOfCarryRate / 100;
			double r = this.riskFreeInterestRate / 100;
			double sigma = this.volatility / 100;
			double mu = (b - (Math.Pow(sigma, 2) / 2)) / (Math.Pow(sigma, 2));

			double B_ = double.NaN;
			try {
				double p = (Math.Log(S / H) / (sigma * Math.Sqrt(T))) + (1 + mu) * sigma * Math.Sqrt(T);
				B_ = phi * S * Math.Exp((b - r) * T) * IntegralNormalizedGaussDistribution.Calculate(phi * p);
				B_ -= phi * X * Math.Exp(-1 * r * T) * IntegralNormalizedGaussDistribution.Calculate((phi * p) - (phi * sigma * Math.Sqrt(T)));
			}
			catch (Exception ex) {
				string msg = "BarrierOptionAnalytics.CalculateB() - ";
				msg += "Exception when calculating second part of the barrier option's fair value: ";
				msg += ex.ToString();
				Trace.WriteLine(msg, "Error");
			}
			return B_;
		}

		/// <summary>
		/// Reflected term: q uses ln(H^2/(S X)), and the two parts are weighted by (H/S)^(2(mu+1))
		/// and (H/S)^(2mu). ny chooses the barrier side and phi the call or put sign.
		/// </summary>
		protected double CalculateC(int ny, int phi) {
			// *******************************
			// returns part 3 of barrier option calc.
			// *******************************
			double H = this.barrier;
			double S = this.underlyingPrice;
			double T = this.maturityYears;
			double X = this.strikePrice;
			double b = this.costOfCarryRate / 100;
			double r = this.riskFreeInterestRate / 100;
			double sigma = this.volatility / 100;
			double mu = (b - (Math.Pow(sigma, 2) / 2)) / (Math.Pow(sigma, 2));

			double C_ = double.NaN;
			try {
				double q = (Math.Log((Math.Pow(H, 2)) / (S * X)) / (sigma * Math.Sqrt(T))) + (1 + mu) * sigma * Math.Sqrt(T);
				C_ = phi * S * Math.Exp((b - r) * T) * Math.Pow((H / S), 2 * (mu + 1)) * IntegralNormalizedGaussDistribution.Calculate(ny * q);
				C_ -= phi * X * Math.Exp(-1 * r * T) * Math.Pow((H / S), 2 * mu) * IntegralNormalizedGaussDistribution.Calculate((ny * q) - (ny * sigma * Math.Sqrt(T)));
			}
			catch (Exception ex) {
				string msg = "BarrierOptionAnalytics.CalculateC() - ";
				msg += "Exception when calculating third part of the barrier option's fair value: ";
				msg += ex.ToString();
				Trace.WriteLine(msg, "Error");
			}
			return C_;
		}

		/// <summary>
		/// Like C, but q uses ln(H/S), so the strike enters only through the discounted second
		/// part.
		/// </summary>
		protected double CalculateD(int ny, int phi) {
			// *******************************
			// returns part 4 of barrier option calc.
			// *******************************
			double H = this.barrier;
			double S = this.underlyingPrice;
			double T = this.maturityYears;
			double X = this.strikePrice;
			double b = this.costOfCarryRate / 100;
			double r = this.riskFreeInterestRate / 100;
			double sigma = this.volatility / 100;
			double mu = (b - (Math.Pow(sigma, 2) / 2)) / (Math.Pow(sigma, 2));

			double D_ = double.NaN;
			try {
				double q = (Math.Log(H / S) / (sigma * Math.Sqrt(T))) + (1 + mu) * sigma * Math.Sqrt(T);
				D_ = phi * S * Math.Exp((b - r) * T) * Math.Pow((H / S), 2 * (mu + 1)) * IntegralNormalizedGaussDistribution.Calculate(ny * q);
				D_ -= phi * X * Math.Exp(-1 * r * T) * Math.Pow((H / S), 2 * mu) * IntegralNormalizedGaussDistribution.Calculate((ny * q) - (ny * sigma * Math.Sqrt(T)));
			}
			catch (Exception ex) {
				string msg = "BarrierOptionAnalytics.CalculateD() - ";
				msg += "Exception when calculating fourth part of the barrier option's fair value: ";
				msg += ex.ToString();
				Trace.WriteLine(msg, "Error");
			}
			return D_;
		}

		/// <summary>
		/// Rebate term for in options: R e^(-rT) times N at p1, built from ln(S/H), minus
		/// (H/S)^(2mu) times N at p2, built from ln(H/S). With the default R of 0, E is 0 whenever
		/// the other factors are finite.
		/// </summary>
		protected double CalculateE(int ny) {
			// *******************************
			// returns part 5 of barrier option calc.
			// *******************************
			double H = this.barrier;
			double R = this.predeterminedCashPayOff;
			double S = this.underlyingPrice;
			double T = this.maturityYears;
			double b = this.costOfCarryRate / 100;
			double r = this.riskFreeInterestRate / 100;
			double sigma = this.volatility / 100;
			double mu = (b - (Math.Pow(sigma, 2) / 2)) / (Math.Pow(sigma, 2));

			double E_ = double.NaN;
			try {
				double p1 = (Math.Log(S / H) / (sigma * Math.Sqrt(T))) + (1 + mu) * sigma * Math.Sqrt(T);
				double p2 = (Math.Log(H / S) / (sigma * Math.Sqrt(T))) + (1 + mu) * sigma * Math.Sqrt(T);
				E_ = R * Math.Exp(-1 * r * T) * IntegralNormalizedGaussDistribution.Calculate((ny * p1) - (ny * sigma * Math.Sqrt(T)));
				E_ -= R * Math.Exp(-1 * r * T) * Math.Pow((H / S), 2 * mu) * IntegralNormalizedGaussDistribution.Calculate((ny * p2) - (ny * sigma * Math.Sqrt(T)));
			}
			catch (Exception ex) {
				string msg = "BarrierOptionAnalytics.CalculateE() - ";
				msg += "Exception when calculating fifth part of the barrier option's fair value: ";
				msg += ex.ToString();
				Trace.WriteLine(msg, "Error");
			}
			return E_;
		}

		/// <summary>
		/// Rebate term for out options. R is weighted by powers of H/S built from mu and lambda
		/// rather than discounted by e^(-rT).
		/// </summary>
		protected double CalculateF(int ny) {
			// *******************************
			// returns part 6 of barrier option calc.
			// *******************************
			double H = this.barrier;
			double R = this.predeterminedCashPayOff;
			double S = this.underlyingPrice;
			double T = this.maturityYears;
			double b = this.costOfCarryRate / 100;
			double r = this.riskFreeInterestRate / 100;
			double sigma = this.volatility / 100;
			double mu = (b - (Math.Pow(sigma, 2) / 2)) / (Math.Pow(sigma, 2));
			// With mu = 0.75, r = 0.05 and sigma = 0.2, lambda = sqrt(0.5625 + 2.5) = 1.75, so the
			// exponents are mu + lambda = 2.5 and mu - lambda = -1.
			double lambda = Math.Sqrt(Math.Pow(mu, 2) + (2 * r) / Math.Pow(sigma, 2));

			double F_ = double.NaN;
			try {
				// z shifts ln(H/S)/(sigma sqrt T) by lambda sigma sqrt T. The second N argument
				// subtracts twice that shift, scaled by ny.
				double z = Math.Log(H / S) / (sigma * Math.Sqrt(T)) + lambda * sigma * Math.Sqrt(T);
				F_ = R * Math.Pow((H / S), mu + lambda) * IntegralNormalizedGaussDistribution.Calculate(ny * z);
				F_ += R * Math.Pow((H / S), mu - lambda) * IntegralNormalizedGaussDistribution.Calculate((ny * z) - (2 * ny * lambda * sigma * Math.Sqrt(T)));
			}
			catch (Exception ex) {
				string msg = "BarrierOptionAnalytics.CalculateF() - ";
				msg += "Exception when calculating sixth part of the barrier option's fair value: ";
				msg += ex.ToString();
				Trace.WriteLine(msg, "Error");
			}
			return F_;
		}
		#endregion
	}
}
