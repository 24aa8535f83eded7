/*
 * Holds the inputs of one bond (dates, coupon schedule settings, interest type and rate,
 * redemption price, taxation) and derives its figures from them on demand. Every property setter
 * raises isCalculationRequired when the value changes, and the setters that shape the coupon
 * schedule also reset the Coupons list; result getters call Calculate while that flag is raised.
 * Calculate clears old results, validates the inputs, builds the coupon list and an untaxed
 * cashflow, then either solves for the yield from a given clean price or prices the bond from a
 * given yield, depending on the target. It then rebuilds the cashflow with tax on a per-100 basis
 * to solve a net yield, restores the untaxed cashflow, derives the gross yield, and computes
 * duration, convexity and price value per basis point. Static helpers turn code strings into a
 * frequency, day, months and anomaly, and derive a first coupon date from them for
 * InitializeCouponsWithWmData.
 */
using System;
using System.Diagnostics;
using Raldator.Analytics;
using System.Collections.Generic;

namespace Raldator.Analytics.Bonds {
	/// <summary>
	/// A stateful calculator for a single bond: callers set inputs through properties, then read
	/// results, which Calculate computes on demand and keeps until an input changes. Besides its
	/// own fields it relies on a Coupons list built from this instance and a DayCountFractions
	/// helper over that list, so both must stay in step with the bond's current settings.
	/// </summary>
	public class BondAnalytics : ICloneable, IAnalytics {

		#region Members

		/// <summary>
		/// Starts as None, which CheckInputData reports as missing, so Calculate ends with
		/// FailedToInitialize until a method is set; CalculateDiscountedCashflowBalance and
		/// CalculateCleanPrice dispatch on this value.
		/// </summary>
		protected CalculationMethod calculationMethod = CalculationMethod.None;
		/// <summary>
		/// Starts as None and is likewise reported as missing by CheckInputData; it also picks the
		/// day base in CalculateYearsTillMaturity and is passed to DateUtils.CountDays for the day
		/// counts.
		/// </summary>
		protected DayCountConvention dayCountConvention = DayCountConvention.None;

		/// <summary>
		/// Decides which of yield and clean price is solved for: with Yield the clean price is the
		/// input, with CleanPrice the yield is. The CleanPrice and Yield setters switch it to the
		/// other side automatically.
		/// </summary>
		protected TargetValueType targetValue = TargetValueType.Yield;
		/// <summary>
		/// DateTime.MinValue serves as the unset marker for the date fields. CheckInputData lists
		/// only the value date and maturity date as missing; the issue date is required by
		/// InitializeCouponsWithWmData and is compared against in the date checks.
		/// </summary>
		protected DateTime issueDate = DateTime.MinValue;
		protected DateTime maturityDate = DateTime.MinValue;
		/// <summary>
		/// Output in years; its initial double.MinValue is replaced with NaN by ResetResultValues
		/// at the start of each calculation.
		/// </summary>
		protected double maturity = double.MinValue;
		protected int maturityInDays = int.MinValue;
		protected CouponFrequency couponFrequency = CouponFrequency.None;
		/// <summary>
		/// The four coupon-date overrides stay at MinValue when unused; CheckInputData validates
		/// the first and last coupon dates only when they differ from MinValue, and each change
		/// through a setter resets the coupon list.
		/// </summary>
		protected DateTime firstCouponDate = DateTime.MinValue;
		protected DateTime previousCouponDate = DateTime.MinValue;
		protected DateTime nextCouponDate = DateTime.MinValue;
		protected DateTime lastCouponDate = DateTime.MinValue;
		protected CouponDatePattern couponDatePattern = null;
		/// <summary>
		/// Selects which branch the GetFirstCoupon_* helpers take; None falls to their default
		/// branches.
		/// </summary>
		protected InterestRunAnomaly interestRunAnomaly = InterestRunAnomaly.None;
		protected RollingRule rollingRule = RollingRule.ISMA99_ULTIMO;
		/// <summary>
		/// Money amount the percentage prices are applied to: cashflow values are percent times
		/// nominalVolume / 100, e.g. a dirty price of 101.5 on 100000 gives an outflow of -101500.
		/// </summary>
		protected double nominalVolume = 100000.0;
		/// <summary>
		/// NaN means not set; CheckInputData reports RedemptionPrice as missing while it is NaN.
		/// </summary>
		protected double redemptionPrice = double.NaN;
		protected DateTime valueDate = DateTime.MinValue;
		protected InterestType interestType = InterestType.None;
		/// <summary>
		/// Annual coupon rate in percent; NaN counts as missing, and setting InterestType to
		/// ZeroBond writes 0.0 here.
		/// </summary>
		protected double interestRate = double.NaN;
		/// <summary>
		/// Per-coupon rates for floaters, read from the third cashflow item onward at index i - 2
		/// in CalculateCashflow; an empty array leaves every coupon at interestRate.
		/// </summary>
		protected double[] estimatedInterestRates = new double[0];
		protected DateTime dateInterestValidTo = DateTime.MinValue;
		/// <summary>
		/// Chooses between the two tax formulas in the taxed cashflow that CalculateNetYield
		/// builds.
		/// </summary>
		protected TaxationMethod taxationMethod = TaxationMethod.Abgeltungssteuer;
		/// <summary>
		/// Percent, kept in [0, 100) by the setter; 0.0 makes the net and gross yields equal.
		/// </summary>
		protected double marginalTaxRate = 0.0;
		/// <summary>
		/// Result fields start as NaN (int.MinValue for day counts) and ResetResultValues puts them
		/// back before every calculation, so a failed run leaves them unset rather than stale.
		/// </summary>
		protected double netYield = double.NaN;
		protected double grossYield = double.NaN;
		protected double yield = double.NaN;
		protected double accruedInterest = double.NaN;
		protected int accruedInterestDays = int.MinValue;
		protected double cleanPrice = double.NaN;
		protected double dirtyPrice = double.NaN;
		protected double duration = double.NaN;
		protected double modifiedDuration = double.NaN;
		protected double convexity = double.NaN;
		protected double deductedConvexity = double.NaN;
		protected double priceValueBasisPoints = double.NaN;
		/// <summary>
		/// Created once in the constructor; schedule setters reset it and Calculate re-initializes
		/// it when it reports itself uninitialized.
		/// </summary>
		protected Coupons coupons = null;
		protected DayCountFractions dayCountFractions = null;
		/// <summary>
		/// Rebuilt by every CalculateCashflow call; after the net-yield pass Calculate replaces it
		/// with a copy of the untaxed items, so readers see gross values.
		/// </summary>
		protected CashflowItems cashflowItems = new CashflowItems();
		
		/// <summary>
		/// Dirty flag raised by every setter on a change; Calculate lowers it in a finally block
		/// whether it succeeds or not.
		/// </summary>
		protected bool isCalculationRequired = true;
		/// <summary>
		/// Idle until the first calculation; afterwards holds the outcome of the latest Calculate,
		/// including failures set by CheckInputData, CalculateYield and CalculateNetYield.
		/// </summary>
		protected CalculationResult calculationResult = CalculationResult.Idle;
		/// <summary>
		/// Names of absent inputs from the last CheckInputData run; refilled on each run and left
		/// empty when the price/yield check fails first.
		/// </summary>
		protected string[] missingInputValues = new string[0];

		/// <summary>
		/// Absolute tolerance on the discounted cashflow balance, which is in money units scaled by
		/// nominalVolume, so a larger nominal makes the same tolerance relatively stricter. Being
		/// static, it applies to every instance.
		/// </summary>
		public static double EPSILON = 0.000001;
		/// <summary>
		/// Iteration cap for the yield search; reaching it is treated as non-convergence.
		/// </summary>
		public static int MAX_YIELD_CALC_ITERATIONS = 100;
		/// <summary>
		/// Yields below this value in percent are treated as a failed result; shared by all
		/// instances.
		/// </summary>
		public static double LOWER_LIMIT_FOR_YIELD = -1.0;

		#endregion

		#region Constructors

		/// <summary>
		/// Coupons receives this instance, and DayCountFractions is bound to the same coupon list;
		/// Calculate rebinds it before each use.
		/// </summary>
		public BondAnalytics() {
			this.coupons = new Coupons(this);
			this.dayCountFractions = new DayCountFractions(this.coupons);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the target value type. For further calculation of bond figures it is recommended to define the target value.
		/// </summary>
		public TargetValueType TargetValue {
			get {
				return this.targetValue;
			}
			set {
				// Only a real change raises the flag, so assigning the same value again keeps
				// cached results.
				if(this.targetValue != value) {
					this.targetValue = value;
					this.isCalculationRequired = true;
				} 
			}
		}

		/// <summary>
		/// Gets or sets the value date of the bond transaction.
		/// </summary>
		public DateTime ValueDate {
			get {
				return this.valueDate;
			}
			set {
				// The raw value, possibly with a time part, is compared but only its date is
				// stored, so assigning a time other than midnight counts as a change even on the
				// stored day and forces recalculation.
				if(this.valueDate != value) {
					this.valueDate = value.Date;
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the nominal volume (value of 100 can be different of the total volume) regarding the value-date.
		/// Note: If NominalVolume is not set to 100.0, you may need to set CleanPrice after every NominalVolume change!
		/// </summary>
		public double NominalVolume {
			get {
				return this.nominalVolume;
			}
			set {
				// Unlike the schedule setters this leaves the coupon list alone; only the money
				// amounts of the cashflow depend on it.
				if(this.nominalVolume != value) {
					this.nominalVolume = value;
					
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the calculation method to use in bunching the cashflow of a bond. ISMA is used by default if not specified.
		/// </summary>
		public CalculationMethod CalculationMethod {
			get {
				return this.calculationMethod;
			}
			set {
				if(this.calculationMethod != value) {
					this.calculationMethod = value;
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the day count convention to use in calculation of the bond figures. ISMA_30_360 is used by default if not specified.
		/// </summary>
		public DayCountConvention DayCountConvention {
			get {
				return this.dayCountConvention;
			}
			set {
				if(this.dayCountConvention != value) {
					this.dayCountConvention = value;
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the issue date of the bond.
		/// </summary>
		public DateTime IssueDate {
			get {
				return this.issueDate;
			}
			set {
				if(this.issueDate != value) {
					// Stored without its time part and followed by a coupon reset, because the
					// coupon schedule depends on the issue date.
					this.issueDate = value.Date;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the maturity date of the bond.
		/// </summary>
		public DateTime MaturityDate {
			get {
				return this.maturityDate;
			}        
			set {
				if(this.maturityDate != value) {
					// Maturity bounds the cashflow and the coupon schedule, so the coupon list is
					// reset here as well.
					this.maturityDate = value.Date;
					
					this.coupons.Reset();
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the coupon frequency.
		/// </summary>
		public CouponFrequency CouponFrequency {
			get {
				return this.couponFrequency;
			}
			set {
				if(this.couponFrequency != value) {
					this.couponFrequency = value;
					// Frequency changes the coupon spacing, so the schedule must be rebuilt.
					this.coupons.Reset();
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the date of the first coupon.
		/// </summary>
		/// <remarks>
		/// This property cannot be combined with any other date properties describing the coupon-dates.
		/// Use this property only to set the very first coupon in the calculation of the bond data.
		/// </remarks>
		public DateTime FirstCouponDate {
			set {
				if(this.firstCouponDate != value) {
					// Stored as given, time part included, unlike IssueDate and MaturityDate,
					// which are truncated to the date.
					this.firstCouponDate = value;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				}
			}
			get {
				return this.firstCouponDate;
			}

		}

		/// <summary>
		/// Gets or sets the date of the last coupon imported from the previous session.
		/// </summary>
		/// <remarks>
		/// This property cannot be combined with other date properties describing coupon-dates. 
		/// You may only use this property to set the date of the last coupon.
		/// </remarks>
		public DateTime PreviousCouponDate {
			set {
				if(this.previousCouponDate != value) {
					this.previousCouponDate = value;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				} 
			}
			get {
				return this.previousCouponDate;
			}
		}

		/// <summary>
		/// Gets or sets the future date of the first coupon, if the first coupon is already overdue.
		/// </summary>
		/// <remarks>
		/// This property cannot be combined with other date properties describing coupon-dates. 
		/// This property may only used to set the date of the first coupon, in case the first coupon date is already overdue.
		/// </remarks>
		public DateTime NextCouponDate {
			set {
				if(this.nextCouponDate != value) {
					this.nextCouponDate = value;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				} 
			}
			get {
				return this.nextCouponDate;
			}
		}

		/// <summary>
		/// Gets or sets the date of the last coupon.
		/// </summary>
		/// <remarks>
		/// This property cannot be combined with other date properties describing coupon-dates. 
		/// You may only use this property to set the very last coupon in the calculation of the bond data.
		/// </remarks>
		public DateTime LastCouponDate {
			set {
				if(this.lastCouponDate != value) {
					this.lastCouponDate = value;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				}
			}
			get {
				return this.lastCouponDate;
			}
		}

		/// <summary>
		/// Gets or sets the coupon-date pattern for irregular coupons.
		/// </summary>
		public CouponDatePattern CouponDatePattern {
			set {
				if(this.couponDatePattern != value) {
					this.couponDatePattern = value;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				}
			}
			get {
				return this.couponDatePattern;
			}
		}

		/// <summary>
		/// Gets or sets the structure of the interest run anomalies.
		/// </summary>
		public InterestRunAnomaly InterestRunAnomaly {
			get {
				return this.interestRunAnomaly;
			}
			set {
				if(this.interestRunAnomaly != value) {
					this.interestRunAnomaly = value;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the rolling rule. Tells if or how the date of a holiday should be shifted forward to another date.
		/// </summary>
		public RollingRule RollingRule {
			get {
				return this.rollingRule;
			}
			set {
				if(this.rollingRule != value) {
					// The rolling rule can move coupon dates, so a change rebuilds the schedule.
					this.rollingRule = value;
					this.coupons.Reset();
					this.isCalculationRequired = true;
				} 
			}
		}

		/// <summary>
		/// Gets or sets the redemption price at maturity.
		/// </summary>
		public double RedemptionPrice {
			get {
				return this.redemptionPrice;
			}
			set {
				if(this.redemptionPrice != value) {
					this.redemptionPrice = value;
					this.isCalculationRequired = true;
				} 
			}
		}

		/// <summary>
		/// Gets or sets the interest type of the bond.
		/// </summary>
		public InterestType InterestType {
			get {
				return this.interestType;
			}
			set {
				if(this.interestType != value) {
					this.interestType = value;
					this.isCalculationRequired = true;
					// Zero bonds get a rate of 0.0 so CheckInputData's NaN check passes without a
					// separate InterestRate call; switching to another type later keeps that 0.0
					// until a rate is set.
					if(this.interestType == InterestType.ZeroBond) {
						this.interestRate = 0.0;
					}
				} 
			}
		}

		/// <summary>
		/// Gets or sets the rate of the regular coupons of the bond. Use this property in case of InterestType.FixedInterest and in case of InterestType.ZeroBond.
		/// In case of InterestType.ZeroBond the coupon rate is automatically set to zero by the BondAnalytics object.
		/// </summary>
		public double InterestRate {
			get {
				return this.interestRate;
			}
			set {
				if(this.interestRate != value) {
					// A rate assigned after InterestType.ZeroBond replaces the 0.0 written by that
					// setter.
					this.interestRate = value;
					this.isCalculationRequired = true;
				} 
			}
		}

		/// <summary>
		/// Gets or sets an array of coupon rates. Every array item corresponds with a coupon of the bond and must be sorted in ascending order by the date of the corresponding coupons. Use this property only in case of InterestType.Floater.
		/// </summary>
		public double[] EstimatedInterestRates {
			get {
				return this.estimatedInterestRates;
			}
			set {
				// The caller's array is stored by reference, so later edits to its elements change
				// the rates without raising the flag; assigning a new array forces the comparison
				// and a recalculation.
				if(this.estimatedInterestRates.Length != value.Length) {
					// array length has changed so set the new one
					this.estimatedInterestRates = value;
					this.isCalculationRequired = true;
				} else {
					// array length has not changed so check every item and watch for changed values
					bool estimatedInterestRatesChanged = false;
					// Stops at the first differing element. NaN compares unequal to itself, so an
					// array holding NaN is treated as changed on every assignment.
					for(int i = 0; i < this.estimatedInterestRates.Length && !estimatedInterestRatesChanged; i++) {
						if(this.estimatedInterestRates[i] != value[i]) {
							estimatedInterestRatesChanged = true;
						}
					}
					if(estimatedInterestRatesChanged) {
						this.estimatedInterestRates = value;
						this.isCalculationRequired = true;
					}
				} 
			}
		}

		/// <summary>
		/// Gets or sets the date since when an interest rate is valid. It equals to the date of the last contractual interest rate adjustment.
		/// </summary>
		public DateTime DateInterestValidTo {
			get {
				return this.dateInterestValidTo;
			}
			set {
				if(this.dateInterestValidTo != value) {
					this.dateInterestValidTo = value;
					this.isCalculationRequired = true;
				} 
			}
		}
		
		/// <summary>
		/// Gets or sets the taxation method. You use a different method of taxation in case of calculating the net yield of a german Pfandbrief from that in case of a special government bond or anything else.
		/// </summary>
		public TaxationMethod TaxationMethod {
			get {
				return this.taxationMethod;
			}
			set {
				if(this.taxationMethod != value) {
					this.taxationMethod = value;
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the marginal tax rate.
		/// </summary>
		public double MarginalTaxRate {
			get {
				return this.marginalTaxRate;
			}
			set {
				if(this.marginalTaxRate != value) {
					// Rates are in percent: 25.0 is accepted as 25 %, while 100.0 or -5.0 is
					// replaced by 0.0 and logged.
					if(value >= 0.0 && value < 100.0) {
						this.marginalTaxRate = value;
					} else {
						Trace.WriteLine("Warning: MarginalTaxRate set to an invalid value. Assuming MarginalTaxRate == 0.0");
						this.marginalTaxRate = 0.0;
					}
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets the clean price.
		/// </summary>
		public double CleanPrice {
			get {
				// With target Yield the clean price is an input and is returned as set without
				// calculating; only with target CleanPrice does a raised flag trigger Calculate.
				if(this.targetValue == TargetValueType.CleanPrice && this.isCalculationRequired) {
					this.Calculate();
				}
				return this.cleanPrice;
			}
			set {
				if(this.cleanPrice != value) {
					this.cleanPrice = value;
					// Setting a clean price makes it the input and the yield the target, e.g.
					// setting 99.5 and then reading Yield solves for the yield at that price.
					this.targetValue = TargetValueType.Yield;
					this.isCalculationRequired = true;
				} 
			}
		}

		/// <summary>
		/// Gets or sets the yield.
		/// </summary>
		public double Yield {
			get {
				// Mirror of CleanPrice: with target CleanPrice the yield is an input and is
				// returned unchanged. After a failed solve this returns double.NegativeInfinity
				// rather than NaN.
				if(this.targetValue == TargetValueType.Yield && this.isCalculationRequired) {
					this.Calculate();
				}
				return this.yield;
			}
			set {
				if(this.yield != value) {
					this.yield = value;
					// Setting a yield makes it the input and the clean price the target.
					this.targetValue = TargetValueType.CleanPrice;
					this.isCalculationRequired = true;
				}
			}
		}

		/// <summary>
		/// Gets the after-tax yield.
		/// </summary>
		public double NetYield {
			get {
				// The remaining result getters follow this pattern: calculate when flagged, then
				// return the cached field, which stays NaN or int.MinValue if the run failed.
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.netYield;
			}
		}

		/// <summary>
		/// Gets the before-tax yield.
		/// </summary>
		public double GrossYield {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.grossYield;
			}
		}

		/// <summary>
		/// Gets the residual maturity in years calculated from the value-date up to the maturity-date of the bond. 
		/// </summary>
		public double Maturity {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.maturity;
			}
		}

		/// <summary>
		/// Gets the residual maturity in days counted from the value-date up to the maturity date of the bond. 
		/// </summary>
		public int MaturityInDays {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.maturityInDays;
			}
		}

		/// <summary>
		/// Gets the coupons. Only the regular coupons are contained in the returned Coupons instance.
		/// </summary>
		public Coupons Coupons {
			get {
				if(this.isCalculationRequired) {
					// Calculates only if the list is not yet initialized, so once coupons exist
					// they are returned even while other figures are stale.
					if(!this.coupons.IsInitialized) {
						this.Calculate();
					}
				}
				return this.coupons;
			}
		}

		/// <summary>
		/// Gets the cashflow items that have been used to calculate the bond figures. This does include all cashflow items of the bond, including the additional non-regular coupon items.
		/// </summary>
		public CashflowItems Cashflow {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				// Returns the same collection object as CalculatedCashflowItems; a later Calculate
				// replaces the field, so a held reference keeps the older items.
				return this.cashflowItems;
			}
		}

		/// <summary>
		/// Gets the accrued interest rate in percent regarding the value-date.
		/// </summary>
		public double AccruedInterest {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.accruedInterest;
			}
		}

		/// <summary>
		/// Gets the residual maturity-time of the accrued interest rate in number of days regarding the value-date.
		/// </summary>
		public int AccruedInterestDays {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.accruedInterestDays;
			}
		}

		/// <summary>
		/// Gets the dirty price. Dirty-price is the sum of the clean-price and the accrued interest rate, both regarding to the value-date.
		/// </summary>
		public double DirtyPrice {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.dirtyPrice;
			}
		}

		/// <summary>
		/// Gets the net duration of the bond. Normally it is calculated of the nominal value.
		/// </summary>
		public double Duration {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.duration;
			}
		}

		/// <summary>
		/// Gets the modified duration of the bond. Normally it is calculated of the nominal value of the bond.
		/// </summary>
		public double ModifiedDuration {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.modifiedDuration;
			}
		}

		/// <summary>
		/// Gets the convexity of the bond.
		/// </summary>
		public double Convexity {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.convexity;
			}
		}

		/// <summary>
		/// Gets the convexity-deducted.
		/// </summary>
		public double DeductedConvexity {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.deductedConvexity;
			}
		}

		/// <summary>
		/// Gets the price-value per basis-point.
		/// </summary>
		public double PriceValueBasisPoints {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.priceValueBasisPoints;
			}
		}

		/// <summary>
		/// Gets the next regular coupon.
		/// </summary>
		public Coupon NextCoupon {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				// Looks up the regular coupon relative to the current value date in the list
				// Calculate has just built.
				return this.coupons.GetNextRegularCoupon(this.valueDate);
			}
		}

		/// <summary>
		/// Gets the previous regular coupon.
		/// </summary>
		public Coupon PreviousCoupon {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.coupons.GetPreviousRegularCoupon(this.valueDate);
			}
		}

		/// <summary>
		/// Gets the calculated CashflowItems.
		/// </summary>
		public CashflowItems CalculatedCashflowItems {
			get {
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.cashflowItems;
			}
		}

		/// <summary>
		/// Gets the result of the calculation.
		/// </summary>
		public CalculationResult CalculationResult {
			get {
				// Reading the state also runs a pending calculation, so it always reflects the
				// current inputs.
				if(this.isCalculationRequired) {
					this.Calculate();
				}
				return this.calculationResult;
			}
		}

		#endregion

		#region Methods

		public bool InitializeCoupons(DateTime firstCouponDate) {
			// Writes the field directly, bypassing the setter, so neither the coupon reset nor the
			// recalculation flag happens before Coupons.Initialize runs.
			this.firstCouponDate = firstCouponDate;
			return this.coupons.Initialize();
		}

		public bool InitializeCouponsWithWmData(string wmGd811, string wmGd812, string wmGd813) {
			// Passing String.Empty skips step 5, so interestRunAnomaly keeps its current value.
			return this.InitializeCouponsWithWmData(wmGd811, wmGd812, wmGd813, String.Empty);
		}

		/// <summary>
		/// Derives the first coupon date from the three or four codes and builds the coupon list.
		/// Returns false at the first code that cannot be resolved, when the issue date is unset,
		/// when the derived date is not after the issue date, or when coupon initialization fails.
		/// Fields are written directly, so the recalculation flag is not raised here.
		/// </summary>
		public bool InitializeCouponsWithWmData(string wmGd811, string wmGd812, string wmGd813, string wmGd321) {
			
			// 1. CouponFrequency
			CouponFrequency couponFrequency = BondAnalytics.ResolveCouponFrequency(wmGd811);
			// Stored before the None check, so an unresolvable frequency code still overwrites the
			// current frequency with None.
			this.couponFrequency = couponFrequency;
			if(couponFrequency == CouponFrequency.None) {
				return false;
			}

			// 2. Day Number
			int dayNumber = BondAnalytics.ResolveDayNumber(wmGd812);
			// 0 is what ResolveDayNumber returns for text that does not parse.
			if(dayNumber == 0) {
				return false;
			}

			// 3. Month Numbers
			int[] monthNumbers = BondAnalytics.ResolveMonthNumber(wmGd813);
			// An empty array is what ResolveMonthNumber returns for unknown codes and for the
			// fixed-interval codes that assign no months.
			if(monthNumbers.Length == 0) {
				return false;
			}

			// 4. Adapt Day Number for M30S
			if(wmGd813.Equals("M30S") && wmGd812.Equals("31")) {
				// For M30S a day code of 31 is lowered to 30 so the September date can be built;
				// step 7 raises a March first coupon back to the 31st.
				dayNumber = 30;
			}

			// 5. InterestRunAnomaly
			if(wmGd321.Length > 0) {
				// Only a non-empty code replaces the anomaly; an unknown code resolves to None.
				this.interestRunAnomaly = BondAnalytics.ResolveInterestRunAnomaly(wmGd321);
			}

			// 6. Calculate First Coupon Date depending on Issue Date
			if(this.issueDate == DateTime.MinValue) {
				Trace.WriteLine("Error: No IssueDate has been set, which is neccessary for calculation of first coupon-date.");
				return false;
			}

			// Returns DateTime.MinValue when the frequency, month count or anomaly combination is
			// not handled or the date cannot be built; the issue-date check after step 7 then
			// rejects it.
			this.firstCouponDate = BondAnalytics.GetFirstCouponDate(this.issueDate, this.maturityDate, couponFrequency, dayNumber, monthNumbers, this.interestRunAnomaly);
			
			// 7. Adapt First Coupon Date for Month End Rule
			switch (wmGd813) {
				
				// Raises the first coupon to the 31st when it falls in the named month; e.g. M30S
				// with months 3 and 9 and day 30 gives 30 March, moved to 31 March, while a
				// September first coupon stays on the 30th.
				case "A31O" /* Every year on 31. October */:
					if(this.firstCouponDate.Month == 10) {
						this.firstCouponDate = new DateTime(this.firstCouponDate.Year, this.firstCouponDate.Month, 31);
					}
					break;
				
				case "F31A" /* Every year on 31. August */:
					if(this.firstCouponDate.Month == 8) {
						this.firstCouponDate = new DateTime(this.firstCouponDate.Year, this.firstCouponDate.Month, 31);
					}
					break;
				
				case "J31D" /* Every year on 31. December */:
					if(this.firstCouponDate.Month == 12) {
						this.firstCouponDate = new DateTime(this.firstCouponDate.Year, this.firstCouponDate.Month, 31);
					}
					break;

				case "M30N" /* Every year on 31. May */:
					if(this.firstCouponDate.Month == 5) {
						this.firstCouponDate = new DateTime(this.firstCouponDate.Year, this.firstCouponDate.Month, 31);
					}
					break;
				
				case "M30S" /* Every year on 31. March */:
					if(this.firstCouponDate.Month == 3) {
						this.firstCouponDate = new DateTime(this.firstCouponDate.Year, this.firstCouponDate.Month, 31);
					}
					break;

			}

			// in special cases of bonds the first coupon may not be set automatically, thus you have to set it manually

			if (this.firstCouponDate <= this.issueDate) {
				// Also catches the MinValue returned for unsupported inputs, since MinValue is
				// never after a set issue date.
				return false;
			}

			// The coupon list is initialized only once the first coupon date is settled; a failure
			// there is passed on as false.
			if(!this.coupons.Initialize()) {
				return false;
			}

			return true;
		}

		#region --- The Calculation Core ---

		/// <summary>
		/// This is the core calculation method of the BondAnalytics object which uses all necessary information set by you and calculates all other bond figures.
		/// </summary>
		protected void Calculate() {

			// The flag is raised for the run and lowered in finally even after an early return, so
			// a failed calculation is not retried by later getters until some input changes; e.g.
			// without a redemption price, Yield keeps returning NaN.
			this.isCalculationRequired = true;

			try {
				// Results are cleared first so that any early return leaves NaN values instead of
				// figures from earlier inputs.
				this.ResetResultValues();

				if(!this.CheckInputData()) {
					Trace.WriteLine("BondAnalytics.Calculate - Failed to initialize because of missing input values.");
					// missingInputValues names the absent inputs when the failure came from the
					// mandatory-field checks.
					this.calculationResult = CalculationResult.FailedToInitialize;
					return;
				}

				// ResetResultValues has just reset the coupon list, so this rebuilds it from the
				// current schedule settings whenever it reports uninitialized.
				if(!this.coupons.IsInitialized) {
					this.coupons.Initialize();
					if(!this.coupons.IsInitialized) {
						Trace.WriteLine("BondAnalytics.Calculate - Failed to initialize the list of coupon dates.");
						this.calculationResult = CalculationResult.FailedToInitialize;
						return;
					}
				}

				// DayCountFractions must work on the same coupon list that was just built before
				// its requirements are checked.
				this.dayCountFractions.Coupons = this.coupons;

				if(!this.dayCountFractions.CheckRequirements()) {
					Trace.WriteLine("BondAnalytics.Calculate - Error: Not all requirements to calculate the dayCountFraction are met!");
					this.calculationResult = CalculationResult.FailedToInitialize;
					return;
				}

				// Intermediate state: it remains if the cashflow step returns early; later steps
				// overwrite it with Success or a failure value.
				this.calculationResult = CalculationResult.Initialized;

				// Accrued interest comes before the cashflow because CalculateCashflow uses it for
				// the dirty price and for the value-date item.
				this.accruedInterest = this.CalculateAccruedInterest(this.valueDate);

				// Untaxed cashflow; the taxed variant is built later by CalculateNetYield.
				if(!this.CalculateCashflow(false)) {
					Trace.WriteLine("BondAnalytics.Calculate - Error: Calculation of bond cashflow failed!");
					return;
				}
				
				if(this.targetValue == TargetValueType.Yield) {
					// Searches between 0 and 12 percent; on failure the yield field keeps
					// double.NegativeInfinity and the remaining figures stay NaN.
					this.yield = this.CalculateYield(0, 12);
					if(this.yield == double.NegativeInfinity) {
						return;
					}
				} else if(this.targetValue == TargetValueType.CleanPrice) {
					// In this mode the value-date item carries no outflow, so discounting at the
					// given yield gives the value of the future flows from which the clean price
					// is taken; the dirty price and the outflow are filled in afterwards.
					this.cleanPrice = this.CalculateCleanPrice();
					if(!this.CalculateCashflow_MissingValues(this.calculationMethod)) {
						Trace.WriteLine("BondAnalytics.Calculate - Error: Calculation of the missing values resulting from the calculated clean-price failed!");
						return;
					}
				}

				// copy non-net-calculated values to a new CashflowItems automatically
				CashflowItems grossCashflowItems = new CashflowItems();
				// CalculateNetYield clears and refills cashflowItems with taxed per-100 values, so
				// the untaxed items are copied first and restored after it returns. The gross
				// yield is then net / (1 - rate / 100), e.g. a net yield of 3.0 at a 25 % rate
				// gives 4.0; a failed net yield gives negative infinity for both.
				for(int i = 0; i < this.cashflowItems.Count; i++) {
					grossCashflowItems.Add(this.cashflowItems[i]);
				}

				// now calculate net yield and the corresponding cashflow
				this.netYield = this.CalculateNetYield();

				// assign gross cashflow values to model property
				this.cashflowItems = grossCashflowItems;

				// calculate gross yield
				this.grossYield = this.netYield / (1.0 - (this.marginalTaxRate / 100.0));

				// Uses the restored untaxed cashflow and the yield field, not the net yield.
				this.CalculateCharacteristicValues();

				// Only overwrites the state when no non-convergence or net-yield failure was
				// recorded during this run.
				if(this.calculationResult != CalculationResult.FailedNoConvergence &&
					this.calculationResult != CalculationResult.Success_FailedToCalculateNetYield) {
					this.calculationResult = CalculationResult.Success;
				}
			}
			finally {
				this.isCalculationRequired = false;
			}
		}

		/// <summary>
		/// Checks required input values, sets boolean flags and sets the collection of missing input data.
		/// </summary>
		/// <returns></returns>
		protected bool CheckInputData() {
			// Cleared first so a run that fails early does not report names left from an earlier
			// run.
			this.missingInputValues = new string[0];
			// This rejects a missing counterpart to the target when it holds NaN or
			// double.MinValue. The fields start as NaN.
			if(this.targetValue == TargetValueType.CleanPrice && (this.yield == double.MinValue || double.IsNaN(this.yield))) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the clean price is defined as target value and the mandatory input value of the yield is not set.");
				this.calculationResult = CalculationResult.FailedToInitialize;
				return false;
			} else if(this.targetValue == TargetValueType.Yield && (this.cleanPrice == double.MinValue || double.IsNaN(this.cleanPrice))) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the yield is defined as the target value and the mandatory input value of the clean price is not set.");
				this.calculationResult = CalculationResult.FailedToInitialize;
				return false;
			}

			// now store the missing input values sothat the user can determine which input values were missing after initialization of the object

			List<string> missingInputValueList = new List<string>();

			// Every field below is checked before returning, so missingInputValues lists all
			// absent inputs at once, e.g. both CalculationMethod and RedemptionPrice.
			if(this.calculationMethod == CalculationMethod.None) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the calculation method is not set.");
				missingInputValueList.Add("CalculationMethod");
			}

			if(this.dayCountConvention == DayCountConvention.None) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the day count convention is not set.");
				missingInputValueList.Add("DayCountConvention");
			}

			if(this.valueDate.Equals(DateTime.MinValue)) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the value date is not set.");
				missingInputValueList.Add("ValueDate");
			}

			if(this.maturityDate.Equals(DateTime.MinValue)) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the maturity date is not set.");
				missingInputValueList.Add("MaturityDate");
			}

			if(this.interestType == InterestType.None) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the interest type is not set.");
				missingInputValueList.Add("InterestType");
			}

			// A zero bond passes because its InterestType setter wrote 0.0.
			if(Double.IsNaN(this.interestRate)) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the interest rate is not set.");
				missingInputValueList.Add("InterestRate");
			}

			if(this.couponFrequency == CouponFrequency.None) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the coupon frequency is not set.");
				missingInputValueList.Add("CouponFrequency");
			}

			// nominalVolume starts at 100000.0, so this only fires if NaN was assigned explicitly.
			if(Double.IsNaN(this.nominalVolume)) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the nominal value is not set.");
				missingInputValueList.Add("NominalValue");
			}

			if(Double.IsNaN(this.redemptionPrice)) {
				Trace.WriteLine("Error: Failed to initialize bond figures calculation, because the redemption price is not set.");
				missingInputValueList.Add("RedemptionPrice");
			}

			if(missingInputValueList.Count > 0) {
				this.calculationResult = CalculationResult.FailedToInitialize;
				this.missingInputValues = missingInputValueList.ToArray();
				return false;
			}

			// no missing values found -> continue

			// Basic checking of dates.
			bool datesAreValid = true;
			string dateErrors = String.Empty;

			// CompareTo > 0 demands a strictly later date; a first coupon on the issue date fails.
			if(!this.firstCouponDate.Equals(DateTime.MinValue)) {
				if(!(this.firstCouponDate.CompareTo(this.issueDate) >  0)) 
				{datesAreValid = false; dateErrors += "First coupon date '" + this.firstCouponDate.ToString("dd.MM.yyyy") + "' is earlier than the issue date '" + this.issueDate.ToString("dd.MM.yyyy") + "'. ";}
			}

			if(!this.lastCouponDate.Equals(DateTime.MinValue)) {
				if(!(this.lastCouponDate.CompareTo(this.issueDate) >  0)) 
				{datesAreValid = false; dateErrors += "Last coupon date '" + this.lastCouponDate.ToString("dd.MM.yyyy") + "' is earlier than the issue date '" + this.issueDate.ToString("dd.MM.yyyy") + "'. ";}
				// A set last coupon must also be strictly after the first coupon date; an unset
				// first coupon (MinValue) passes.
				if(!(this.lastCouponDate.CompareTo(this.firstCouponDate) > 0)) 
				{datesAreValid = false; dateErrors += "Last coupon date '" + this.lastCouponDate.ToString("dd.MM.yyyy") + "' is earlier than the first coupon date '" + this.firstCouponDate.ToString("dd.MM.yyyy") + "'. ";}
			}
			// Maturity must be strictly after issue; an unset issue date (MinValue) passes this
			// check.
			if(!(this.maturityDate.CompareTo(this.issueDate) > 0)) 
			{datesAreValid = false; dateErrors += "Maturity date '" + this.maturityDate.ToString("dd.MM.yyyy") + "' is earlier than the issue date '" + this.issueDate.ToString("dd.MM.yyyy") + "'. ";}
			// Equality is allowed, so a first coupon on the maturity date, as
			// FrontStubPeriodOnlyOneCoupon produces, is valid; an unset first coupon passes.
			if(this.maturityDate.CompareTo(this.firstCouponDate) < 0) 
			{datesAreValid = false; dateErrors += "Maturity date '" + this.maturityDate.ToString("dd.MM.yyyy") + "' is earlier than the first coupon date '" + this.firstCouponDate.ToString("dd.MM.yyyy") + "'. ";}
			// An unset last coupon date passes; a set one must be strictly before maturity.
			if(!(this.maturityDate.CompareTo(this.lastCouponDate) > 0)) 
			{datesAreValid = false; dateErrors += "Maturity date '" + this.maturityDate.ToString("dd.MM.yyyy") + "' is earlier than the last coupon date '" + this.lastCouponDate.ToString("dd.MM.yyyy") + "'. ";}

			// The value date must lie in [issue date, maturity date): on the issue date is
			// allowed, on the maturity date is not.
			if(this.valueDate.CompareTo(this.issueDate) < 0) 
			{datesAreValid = false; dateErrors += "Value date '" + this.valueDate.ToString("dd.MM.yyyy") + "' is earlier than the issue date '" + this.issueDate.ToString("dd.MM.yyyy") + "'. ";} 
			else if(!(this.valueDate.CompareTo(this.maturityDate) < 0)) 
			{datesAreValid = false; dateErrors += "Value date '" + this.valueDate.ToString("dd.MM.yyyy") + "' is later than the maturity date '" + this.maturityDate.ToString("dd.MM.yyyy") + "'. ";}

			// Date failures return false without adding to missingInputValues; Calculate then
			// reports FailedToInitialize.
			return datesAreValid;
		}

		/// <summary>
		/// Resets all result values of the object to their initial values.
		/// </summary>
		protected void ResetResultValues() {
			// NOTE: You may NOT reset input values like CalculationMethod, ValueDate, Day count... and so on.
			this.maturity = double.NaN;
			this.maturityInDays = int.MinValue;
			this.accruedInterest = double.NaN;
			this.accruedInterestDays = int.MinValue;
			this.dirtyPrice = double.NaN;
			this.netYield = double.NaN;
			this.grossYield = double.NaN;
			this.duration = double.NaN;
			this.modifiedDuration = double.NaN;
			this.convexity = double.NaN;
			this.deductedConvexity = double.NaN;
			this.priceValueBasisPoints = double.NaN;
			// Resetting the coupon list makes Calculate rebuild it from the current settings.
			this.coupons.Reset();
			this.cashflowItems.Clear();
			// must be set to NaN if cannot be calculated!
			if(this.targetValue == TargetValueType.Yield) {
				// Only the side being solved for is cleared; the other side is the caller's input
				// and must survive.
				this.yield = double.NaN;
			} else if(this.targetValue == TargetValueType.CleanPrice) {
				this.cleanPrice = double.NaN;
			}
		}

		/// <summary>
		/// Calculates the accrued interest regarding to a valueDate given as a parameter.
		/// </summary>
		/// <param name="valueDate"></param>
		/// <returns></returns>
		protected double CalculateAccruedInterest(DateTime valueDate) {
			// Zero bonds accrue nothing; this branch returns without touching the accruedInterest
			// field, which Calculate assigns from the return value.
			if(this.interestType == InterestType.ZeroBond) {
				return 0.0;
			} else {
				double accruedInterest = 0.0;

				double dayCountFractionForAccruedInterest = 0.0;
				// The fraction takes no date argument; the valueDate parameter is used only for
				// the adapted frequency below.
				dayCountFractionForAccruedInterest = this.dayCountFractions.CalculateDayCountFractionForAccruedInterest();
				// A negative fraction marks a failed day count and leads to NaN.
				if(dayCountFractionForAccruedInterest >= 0.0) {
					double adaptedCouponFrequency = this.dayCountFractions.CalculateAdaptedCouponFrequency(valueDate);
					// Per-period rate times elapsed fraction, e.g. a 6 % rate, adapted frequency 2
					// and fraction 0.5 give 6 / 2 * 0.5 = 1.5 percent of nominal.
					accruedInterest = this.interestRate / adaptedCouponFrequency * dayCountFractionForAccruedInterest;
				} else {
					Trace.WriteLine("Error: DayCountFraction calculation failed.");
					accruedInterest = Double.NaN;
				}
				
				// Also written to the field, so callers that ignore the return value still see it.
				this.accruedInterest = accruedInterest;
				return this.accruedInterest;
			}
		}

		/// <summary>
		/// Calculates the bond cashflow and stores it into this.CashflowItems.
		/// </summary>
		protected bool CalculateCashflow(bool isTaxed) {
			
			// Items are rebuilt from scratch on each call: value date first, coupon dates in list
			// order, maturity last.
			this.cashflowItems.Clear();

			// add CashflowItem for valueDate
			CashflowItem cashflowItemVD = new CashflowItem();
			cashflowItemVD.Date = this.valueDate;
			this.cashflowItems.Add(cashflowItemVD);
			// add coupons if present
			CashflowItem cashflowItemCp = null;
			for(int i = 0; i < this.coupons.Count; i++) {
				// Only coupons strictly between value date and maturity become items; the maturity
				// item is added separately. E.g. value date 1 Mar 2020 with coupons 15 Jun 2020
				// and 15 Jun 2021 at maturity gives three items; value date 1 Mar 2021 gives two.
				if(this.coupons[i].PeriodMaturityDate > this.valueDate && this.coupons[i].PeriodMaturityDate < this.maturityDate) {
					cashflowItemCp = new CashflowItem();
					cashflowItemCp.Date = this.coupons[i].PeriodMaturityDate;
					this.cashflowItems.Add(cashflowItemCp);
				}
			}
			// add CashflowItem for maturityDate
			CashflowItem cashflowItemMD = new CashflowItem();
			cashflowItemMD.Date = this.maturityDate;
			this.cashflowItems.Add(cashflowItemMD);
			// calculate initial cashflow (presentValue)
			if(this.targetValue == TargetValueType.Yield) {
				// In CleanPrice mode the dirty price is not known yet;
				// CalculateCashflow_MissingValues sets it once the clean price is found.
				this.dirtyPrice = this.cleanPrice + this.accruedInterest;
			}
			double couponRate = Double.NaN;
			// Frequency splits the annual rate into a per-period rate, e.g. 6 with Frequency 2
			// gives 3 per coupon.
			double couponFrequency = this.coupons.Frequency;

			if (  this.interestType == InterestType.ZeroBond) {
				couponRate = 0.0;
			} else {
				couponRate = this.interestRate / couponFrequency;
			}

			// Each item uses the factor computed from the previous item's date, so it starts at
			// 1.0 and is updated after each item.
			double couponMultiplier = 1.0;

			switch(this.cashflowItems.Count) {
				// Two items mean no coupon falls between value date and maturity: a single inflow
				// holds redemption plus the final coupon.
				case 2: // usually the case!
					this.cashflowItems[0].TimePeriod = 0;
					if(this.targetValue == TargetValueType.Yield) {
						// Purchase outflow, negative so the discounted balance is zero at the
						// solved yield; e.g. nominal 100000 and dirty price 101.5 give -101500.
						this.cashflowItems[0].PresentValue = (-1) * this.nominalVolume * this.dirtyPrice / 100.0;
					} else if(this.targetValue == TargetValueType.CleanPrice) {
						// Zero in CleanPrice mode, so discounting the inflows alone gives the
						// bond's present value.
						this.cashflowItems[0].PresentValue = 0.0;
					}
					couponMultiplier = this.dayCountFractions.CalculateCouponMultiplier(this.cashflowItems[0].Date, this.interestType);
					// CouponMultiplier depends on CashflowItem.Date, not on CouponRate
					double vdDcf = this.dayCountFractions.CalculateDayCountFraction(this.valueDate);
					// Time of the single inflow: the fraction from the value date divided by the
					// frequency, e.g. 0.5 / 2 = 0.25.
					this.cashflowItems[1].TimePeriod = vdDcf / this.coupons.Frequency;
					if(isTaxed) {
						// The cash value kept here is the coupon after tax; the present value
						// below depends on the taxation method.
						this.cashflowItems[1].CashValue = couponRate*(1-(this.marginalTaxRate/100));

						if(this.taxationMethod == TaxationMethod.Abgeltungssteuer) {
							// Abgeltungssteuer
							double v = (this.redemptionPrice + couponRate * couponMultiplier - this.dirtyPrice) * (1.0 - (this.marginalTaxRate / 100.0));
							// Taxes only the gain over the purchase price: redemption 100, coupon
							// 3 with factor 1, dirty price 99 and 25 % give (100 + 3 - 99) * 0.75
							// = 3, plus 99 back = 102 per 100 nominal.
							this.cashflowItems[1].PresentValue = this.nominalVolume * (v + this.dirtyPrice) / 100.0;
						} else if(this.taxationMethod == TaxationMethod.Other) {
							// Taxes redemption and coupon together: with the same numbers (100 +
							// 3) * 0.75 = 77.25 per 100 nominal.
							this.cashflowItems[1].PresentValue = this.nominalVolume * ((this.redemptionPrice + couponRate * couponMultiplier) * (1.0 - (this.marginalTaxRate / 100.0))) / 100.0;
						}
					} else {
						this.cashflowItems[1].CashValue = couponRate;
						// Untaxed: redemption plus the scaled coupon, e.g. (100 + 3 * 1.0) *
						// 100000 / 100 = 103000.
						this.cashflowItems[1].PresentValue = this.nominalVolume * (this.redemptionPrice + (couponRate * couponMultiplier)) / 100.0;
					}
					break;
				default: // includes irregular coupon cases
					// adapt CashflowItem for valueDate
					cashflowItemVD.TimePeriod = 0;
					// The value-date item records the accrued interest and the starting factor
					// 1.0; only its PresentValue enters the discounting.
					cashflowItemVD.CashValue = this.accruedInterest;
					cashflowItemVD.CouponFactor = couponMultiplier;
					if(this.targetValue == TargetValueType.Yield) {
						cashflowItemVD.PresentValue = (-1) * this.nominalVolume * this.dirtyPrice / 100.0;
					} else if(this.targetValue == TargetValueType.CleanPrice) {
						cashflowItemVD.PresentValue = 0.0;
					}
					// Factor for the first coupon, computed from the value date.
					couponMultiplier = this.dayCountFractions.CalculateCouponMultiplier(cashflowItemVD.Date, this.interestType);
					// adapt CashflowItems for (ongoing) coupons
					for(int i = 1; i < this.cashflowItems.Count; i++) {
						// Three kinds of item follow: the first coupon (coupon only, timed from
						// the value date), intermediate coupons (coupon only), and the last item
						// (redemption plus coupon). Times accumulate: each later item's TimePeriod
						// is the previous one plus the fraction starting at the previous item's
						// date divided by the frequency.
						if(i == 1) {
							// calculate the time-period till the next coupon-payment
							this.cashflowItems[i].TimePeriod = this.dayCountFractions.CalculateDayCountFraction(this.valueDate) / this.coupons.Frequency;  
							this.cashflowItems[i].CouponFactor = couponMultiplier;
							if(isTaxed) {
								this.cashflowItems[i].CashValue = couponRate*(1-(this.marginalTaxRate/100));
								if(this.taxationMethod == TaxationMethod.Abgeltungssteuer) {
									
										// Intermediate and first coupons are taxed the same way
										// under both methods.
										this.cashflowItems[i].PresentValue = this.nominalVolume * couponRate * couponMultiplier / 100.0 * (1.0 - (this.marginalTaxRate / 100.0));
									
								} else if(this.taxationMethod == TaxationMethod.Other) {

									// Aktienhandel, Zertifikate, ....

									this.cashflowItems[i].PresentValue = this.nominalVolume * couponRate * couponMultiplier / 100.0 * (1.0 - (this.marginalTaxRate / 100.0));
								}
							} else {
								this.cashflowItems[i].CashValue = couponRate;
								this.cashflowItems[i].PresentValue = this.nominalVolume * couponRate * couponMultiplier / 100.0;
							}
						} else if(i == this.cashflowItems.Count - 1) {
							// floaters use the estimated interest rates for the following coupons
							if(this.interestType == InterestType.Floater) {
								// Floaters take estimatedInterestRates[i - 2] from the second
								// coupon on, while the first coupon uses interestRate. With items
								// VD, c1, c2, M: c1 uses interestRate, c2 index 0, M index 1. If
								// the array runs out, the last rate assigned is reused.
								if(i - 2 < this.estimatedInterestRates.Length) {
									couponRate = this.estimatedInterestRates[i - 2] / couponFrequency;
								}
							}
							// calculate the time-period till the next coupon-payment
							this.cashflowItems[i].TimePeriod = this.cashflowItems[i - 1].TimePeriod + this.dayCountFractions.CalculateDayCountFraction(this.cashflowItems[i - 1].Date) / this.coupons.Frequency;
							// CouponFactor stores the factor computed from the previous item's
							// date.
							this.cashflowItems[i].CouponFactor = couponMultiplier;
							if(isTaxed) {
								// CashValue is the after-tax coupon; under Other the maturity
								// value adds this net coupon to an untaxed redemption, unlike the
								// Other formula of the two-item case.
								this.cashflowItems[i].CashValue = couponRate*(1.0-(this.marginalTaxRate/100.0));
								if(this.taxationMethod == TaxationMethod.Abgeltungssteuer) {
									
									// Same gain-based formula as the two-item case, with the dirty
									// price as purchase cost.
									double z = (this.redemptionPrice + couponRate * couponMultiplier - this.dirtyPrice) * (1.0 - (this.marginalTaxRate / 100.0));
									this.cashflowItems[i].PresentValue = this.nominalVolume * (z + this.dirtyPrice) / 100.0;
								} else if(this.taxationMethod == TaxationMethod.Other) {
									// Aktienhandel, Zertifikate, ....
									// Wertsteigerungsinteressant
									this.cashflowItems[i].PresentValue = this.nominalVolume * (this.redemptionPrice + this.cashflowItems[i].CashValue * couponMultiplier) / 100.0;
								}
							} else {
								this.cashflowItems[i].CashValue = couponRate;
								// Untaxed maturity flow: redemption plus the last coupon.
								this.cashflowItems[i].PresentValue = this.nominalVolume * (this.redemptionPrice + couponRate * couponMultiplier) / 100.0;
							}
						} else {
							// floaters use the estimated interest rates for the following coupons
							if(this.interestType == InterestType.Floater) {
								if(i - 2 < this.estimatedInterestRates.Length) {
									couponRate = this.estimatedInterestRates[i - 2] / couponFrequency;
								}
							}

							// calculate the time-period till the next coupon-payment
							this.cashflowItems[i].TimePeriod = this.cashflowItems[i - 1].TimePeriod + this.dayCountFractions.CalculateDayCountFraction(this.cashflowItems[i - 1].Date) / this.coupons.Frequency;
							this.cashflowItems[i].CouponFactor = couponMultiplier;
							if(isTaxed) {
								this.cashflowItems[i].CashValue = couponRate*(1.0-(this.marginalTaxRate/100.0));
								if(this.taxationMethod == TaxationMethod.Abgeltungssteuer) {
									// Same per-coupon tax formula as the first coupon; the
									// redemption appears only in the last item.
									this.cashflowItems[i].PresentValue = this.nominalVolume * couponRate * couponMultiplier / 100.0 * (1.0 - (this.marginalTaxRate / 100.0));
								} else if(this.taxationMethod == TaxationMethod.Other) {

									// Aktienhandel, Zertifikate, ....

									this.cashflowItems[i].PresentValue = this.nominalVolume * couponRate * couponMultiplier / 100.0 * (1.0 - (this.marginalTaxRate / 100.0));
								}
							} else {
								this.cashflowItems[i].CashValue = couponRate;
								// Untaxed intermediate coupon in money units, e.g. 3 * 1.0 *
								// 100000 / 100 = 3000.
								this.cashflowItems[i].PresentValue = this.nominalVolume * couponRate * couponMultiplier / 100.0;
							}
						}
						// Computes the factor that the next item will use, from this item's date.
						couponMultiplier = this.dayCountFractions.CalculateCouponMultiplier(this.cashflowItems[i].Date, this.interestType);
					} // for (CashflowItems)
					break;
			} // switch ItemCount

			return true;
		}
		
		/// <summary>
		/// Completes the cashflow in CleanPrice mode once the clean price is known, by deriving the
		/// dirty price and the purchase outflow.
		/// </summary>
		protected bool CalculateCashflow_MissingValues(CalculationMethod calculationMethod) {
			// NetYield-Berechnung im Clean-Price-Modus: Der aktuelle Kurs ist von aussen vorgegeben, eine Yield wird gesucht. D.h. 
			// es muss ein positiver cashValue berechnet werden
			if(cleanPrice != 0.0) {
				// A clean price of exactly 0.0 leaves dirtyPrice as it was.
				this.dirtyPrice = this.cleanPrice + this.accruedInterest;
			}
			// CalculateCashflow adds at least a value-date and a maturity item, so the 0 and 1
			// cases guard only against an empty or cleared list.
			switch(cashflowItems.Count) {
				case 0:
				case 1:
					Trace.WriteLine("Error: CashflowItems have less than two items. Cannot calculate cashflow.");
					return false;
				case 2: // usually the case!
					// Sets the purchase outflow from the freshly derived dirty price, e.g. 100.5
					// on 100000 gives -100500.
					cashflowItems[0].PresentValue = this.dirtyPrice * (-1) * (this.nominalVolume / 100.0);
					break;
				default: // irregular cases
					cashflowItems[0].PresentValue = this.dirtyPrice * (-1) * (this.nominalVolume / 100.0);
					break;
			}
			return true;
		}

		/// <summary>
		/// Returns the yield in percent, or double.NegativeInfinity on failure; the two borders
		/// bracket the search for coupon bonds.
		/// </summary>
		private double CalculateYield(double lowerBorder, double upperBorder) {

			if(this.interestType == InterestType.ZeroBond) {
				// analytical solution for zero-bonds
				double yearsTillMaturity   = this.CalculateYearsTillMaturity(this.valueDate); 
				// Closed form for a single inflow: 100 * ((last PV / -first PV)^(1 / years) - 1),
				// e.g. -80000 now and 100000 in 2 years give 100 * (1.25^0.5 - 1) ≈ 11.80.
				double yield = 100 * (Math.Pow(((this.cashflowItems.LastCashflowItem.PresentValue / this.cashflowItems.FirstCashflowItem.PresentValue) * (-1)), (1 / yearsTillMaturity)) - 1);
				// A result below the limit returns negative infinity without setting
				// FailedNoConvergence.
				if(yield < LOWER_LIMIT_FOR_YIELD) {
					return double.NegativeInfinity;
				}
				return yield;
			} else {
			
				int maxIterationsCalcForYield = MAX_YIELD_CALC_ITERATIONS;
				int iterationCount = 0;
				double result = 0.0;
				do {
					iterationCount++;
					double lowerBalance = this.CalculateDiscountedCashflowBalance(lowerBorder);
					double upperBalance = this.CalculateDiscountedCashflowBalance(upperBorder);
					// Secant step between the borders: balances 5000 at 0 and -15000 at 12 give 0
					// - 5000 * (0 - 12) / (5000 + 15000) = 3.
					result = lowerBorder - (lowerBalance * (lowerBorder - upperBorder)) / (lowerBalance - upperBalance);
					// Opposite signs mean the root lies between the lower border and the new
					// point, so the upper border moves there (12 becomes 3 above); otherwise the
					// lower border moves.
					if(lowerBalance * upperBalance < 0) {
						upperBorder = result;
					} else {
						lowerBorder = result;
					}
				} while(Math.Abs(this.CalculateDiscountedCashflowBalance(result)) >= BondAnalytics.EPSILON && iterationCount < maxIterationsCalcForYield);
			
				// at this point the calculation is done, let's see if it's convergent or not

				if(iterationCount >= maxIterationsCalcForYield || result < BondAnalytics.LOWER_LIMIT_FOR_YIELD) {
					// Reaching the cap counts as failure even if the last iteration met the
					// tolerance, because iterationCount then equals the cap.
					this.calculationResult = CalculationResult.FailedNoConvergence;
					return double.NegativeInfinity; // tells the rest of the system, that the yield has not been calculated but a failed attempt
				}
				return result;
			}
		}

		/// <summary>
		/// Discounts the cashflow at the input yield, then removes accrued interest and converts
		/// the result to percent of nominal.
		/// </summary>
		private double CalculateCleanPrice() {
			
			double cleanPrice = Double.NaN;
			double cashflowBalanceDiscounted = 0.0;

			switch(calculationMethod) {
				case CalculationMethod.ISMA:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByIsmaMethod(this.yield);
					break;
				case CalculationMethod.BraessFangmeyer:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByBraessFangmeyerMethod(this.yield);
					break;
				case CalculationMethod.Moosmueller:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByMoosmuellerMethod(this.yield);
					break;
				case CalculationMethod.SIA:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedBySiaMethod(this.yield);
					break;
				case CalculationMethod.UsTreasury:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByUsTreasuryMethod(this.yield);
					break;
				default:
					// An unhandled method returns 0.0, not NaN.
					return cashflowBalanceDiscounted;
			}
			// Accrued interest is in percent, so it is converted to money first: 102000 - 1.5 /
			// 100 * 100000 = 100500.
			cleanPrice = cashflowBalanceDiscounted - ((this.accruedInterest / 100.0) * this.nominalVolume);
			if(nominalVolume != 0.0) {
				// Back to percent of nominal: 100500 / 100000 * 100 = 100.5; a zero nominal leaves
				// the money value.
				cleanPrice = (cleanPrice / nominalVolume) * 100;
			}
			return cleanPrice;
		}

		/// <summary>
		/// Balance of the current cashflow discounted at the given rate in percent under the
		/// selected convention; the yield search looks for its zero. Unhandled methods give 0.0.
		/// </summary>
		protected double CalculateDiscountedCashflowBalance(double interestRate) {

			double cashflowBalanceDiscounted = 0.0;
			switch (calculationMethod){
				case CalculationMethod.ISMA:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByIsmaMethod (interestRate);
					return cashflowBalanceDiscounted;
				case CalculationMethod.BraessFangmeyer:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByBraessFangmeyerMethod (interestRate);
					return cashflowBalanceDiscounted;
				case CalculationMethod.Moosmueller:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByMoosmuellerMethod (interestRate);
					return cashflowBalanceDiscounted;
				case CalculationMethod.SIA:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedBySiaMethod (interestRate);
					return cashflowBalanceDiscounted;
				case CalculationMethod.UsTreasury:
					cashflowBalanceDiscounted = this.CalculateCashflowBalanceDiscountedByUsTreasuryMethod (interestRate);
					return cashflowBalanceDiscounted;
				default:
					return cashflowBalanceDiscounted;
			}
		}

		/// <summary>
		/// Calculates the after-tax yield (=NetYield) using the given CalculationMethod and the present values of the regular 
		/// and non-regular coupons.
		/// </summary>
		protected double CalculateNetYield() {
			double grossYield = 0.0;

			// Save gross values
			double grossRedemptionPrice = this.redemptionPrice;
			// Inputs overwritten below are saved so the gross setup can be restored afterwards.
			double grossAccruedInterest = this.accruedInterest;
			double grossNominalVolume = this.nominalVolume;
			TargetValueType grossTargetValue = this.targetValue;

			// Change values for net yield calculation
			this.redemptionPrice = 100.0;
			// The taxed cashflow is computed per 100 nominal with redemption at 100, whatever the
			// bond's actual redemption price and volume.
			this.nominalVolume = 100.0;
			// Forcing Yield makes CalculateCashflow derive the dirty price from the clean price,
			// which in CleanPrice mode was just computed, and put the purchase outflow on the
			// first item.
			this.targetValue = TargetValueType.Yield;
			this.accruedInterest = this.CalculateAccruedInterest(this.valueDate);
			// Overwrites cashflowItems with taxed values; Calculate replaces them with its untaxed
			// copy afterwards.
			this.CalculateCashflow(true);
			grossYield = this.CalculateYield(0, 12);
			// For a coupon bond CalculateYield has already set FailedNoConvergence; it is replaced
			// here with Success_FailedToCalculateNetYield so the gross figures still count.
			if(grossYield == double.NegativeInfinity) {
				this.calculationResult = CalculationResult.Success_FailedToCalculateNetYield;
			}

			// Set to gross values
			this.redemptionPrice = grossRedemptionPrice;
			this.nominalVolume = grossNominalVolume;
			this.accruedInterest = this.CalculateAccruedInterest(this.valueDate);
			// Restores the caller's target so later steps and getters behave as before.
			this.targetValue = grossTargetValue;

			return grossYield;
		}

		/// <summary>
		/// Calculates characteristical values. Calculation is done depending on calculation mode being used.
		/// </summary>
		protected bool CalculateCharacteristicValues() {
			// Zero bonds use closed forms for duration and convexity; coupon bonds discount each
			// cashflow item at the yield.
			if(this.interestType == InterestType.ZeroBond) {
				return this.CalculateCharacteristicValues_ZeroBond();
			} else {

				DateTime accruedInterestFrom = DateTime.MinValue;
				// Accrual runs from the issue date before the first coupon, otherwise from the
				// previous regular coupon.
				if(this.valueDate.Date < this.coupons.FirstCoupon.PeriodMaturityDate) {
					// valueDate is before first coupon-date
					accruedInterestFrom = this.issueDate.Date;
				} else {
					// valueDate is after first coupon-date
					accruedInterestFrom = this.coupons.GetPreviousRegularCoupon(this.valueDate).PeriodMaturityDate;
				}
				this.accruedInterestDays = DateUtils.CountDays(accruedInterestFrom, this.valueDate, this.dayCountConvention, this.maturityDate, true);
				this.maturityInDays = DateUtils.CountDays(this.valueDate, this.maturityDate, this.dayCountConvention, this.maturityDate, true);
				// Residual maturity in years is the time of the last cashflow item, the maturity
				// date.
				this.maturity = this.cashflowItems.LastCashflowItem.TimePeriod;
				if(this.cashflowItems.Count < 2) {
					Trace.WriteLine("Error: Cannot calculate characteristical values because no cashflow is present!");
					return false;
				}
				DateTime pvDate = this.valueDate.Date;
				// Uses the yield field: the solved yield in Yield mode, the input yield in
				// CleanPrice mode.
				double pvFactor = 1.0 + (this.yield / 100.0);
				// the sum of the present values regarding to the valueDate (present at index 0) is built by absolute value
				double sumOfPresentValues = Math.Abs(this.cashflowItems[0].PresentValue);
				double surrogate = 0.0;
				double convexitySurrogate = 0.0;
				double t = 0.0;
				for (int i = 1; i < this.cashflowItems.Count; i++) {
					t = (double) this.cashflowItems[i].TimePeriod;
					// Time-weighted discounted flows for duration, t(t + 1)-weighted ones for
					// convexity. E.g. one flow of 110250 at t = 2 with a 5 % yield and price
					// 100000 gives duration 2, modified duration 2 / 1.05 ≈ 1.905 and convexity 2
					// * 3 * 100000 / (100000 * 1.1025) ≈ 5.44.
					surrogate += t * (cashflowItems[i].PresentValue / (Math.Pow(pvFactor, t)));
					convexitySurrogate += (t * (t + 1) * this.cashflowItems[i].PresentValue) / Math.Pow(pvFactor, t);			
				}
				// The price divisor is the absolute purchase outflow rather than a discounted sum;
				// both agree when the yield solves the cashflow.
				this.duration = 0.0;
				// The guards leave zero rather than NaN when the price is zero or the duration is
				// not positive.
				if(sumOfPresentValues > 0.0) this.duration = surrogate / sumOfPresentValues;
				this.modifiedDuration = 0.0;
				if(this.duration > 0.0) this.modifiedDuration = (this.duration / pvFactor);
				this.convexity = 0.0;
				if(sumOfPresentValues > 0.0) this.convexity = (convexitySurrogate / (sumOfPresentValues * Math.Pow(pvFactor, 2)));
				this.priceValueBasisPoints = 0.0;
				if(this.modifiedDuration > 0.0) {
					// Price change for one basis point, negative for a price fall: 1.905 * 101.5 /
					// 10000 ≈ 0.0193, stored as -0.0193.
					this.priceValueBasisPoints = this.modifiedDuration * this.dirtyPrice / 10000.0 * -1;
				}
				return true;
			}
		}

		/// <summary>
		/// Calculates the years till maturity using the given DayCountConvention and regarding valueDate.
		/// </summary>
		/// <param name="valueDate"></param>
		/// <returns></returns>
		protected double CalculateYearsTillMaturity(DateTime valueDate) {
			// Walks every calendar day from the value date up to but excluding maturity, each day
			// adding 1 / base year.
			double sumOfYears = 0.0;
			int baseYear = int.MinValue;
			// A value date on or after maturity gives 0. E.g. 1 Jan 2021 to 1 Jan 2022 under
			// act/365 gives 365 / 365 = 1.0; under a 360 base the same 365 actual days give about
			// 1.014.
			for(DateTime currentDate = valueDate.Date; currentDate < maturityDate.Date; currentDate = currentDate.AddDays(1)) {
				switch(this.dayCountConvention) {
					case DayCountConvention.English_act_365_366:
					case DayCountConvention.ISMA_act_act:
					case DayCountConvention.ISDA_act_act:
						// The base follows the year of each day, so a span over a leap year mixes
						// 1/365 and 1/366 steps.
						if(DateTime.IsLeapYear(currentDate.Year)) {
							baseYear = 366;
						} else {
							baseYear = 365;
						}
						break;
					case DayCountConvention.German_30_360:
					case DayCountConvention.French_act_360:
					case DayCountConvention.ISMA_30_360:
						baseYear = 360;
						break;
					case DayCountConvention.English_act_365:
					case DayCountConvention.German_30_365:
						baseYear = 365;
						break;
				}
				// The loop costs one step per day, so long maturities take proportionally longer.
				sumOfYears = sumOfYears + 1.0 / baseYear;
			}	
			return sumOfYears;
		}
		
		/// <summary>
		/// Calculates the characteristical values of a zero bond.
		/// </summary>
		/// <returns></returns>
		private bool CalculateCharacteristicValues_ZeroBond () {
			// 1. Calculate the residual maturity of accrued interest in days
			this.accruedInterestDays = DateUtils.CountDays(this.issueDate.Date, this.valueDate, this.dayCountConvention, this.maturityDate, true);
			// 2. Calculate the residual maturity in days 
			this.maturityInDays = DateUtils.CountDays(this.valueDate, this.maturityDate, this.dayCountConvention, this.maturityDate, true);
			// Maturity comes from the day-count loop rather than from the cashflow times.
			this.maturity = this.CalculateYearsTillMaturity(this.valueDate);
			if(this.cashflowItems.Count < 2) {
				Trace.WriteLine("Error: Cannot calculate characteristical values because no cashflow is present!");
				return false;
			}
			DateTime pvDate = this.valueDate.Date; 
			double pvFactor = 1.0 + (this.yield / 100.0);
			// the sum of the present values regarding to the valueDate (present at index 0) is built by absolute value
			double sumOfPresentValues = Math.Abs(this.cashflowItems[0].PresentValue);
			double surrogate = 0.0;
			double convexitySurrogate = 0.0;
			double t = 0.0;
			for(int i = 1; i < this.cashflowItems.Count; i++) {
				t = (double)this.cashflowItems[i].TimePeriod;
				surrogate += t * (cashflowItems[i].PresentValue / (Math.Pow(pvFactor, t)));
				convexitySurrogate += (t * (t + 1) * this.cashflowItems[i].PresentValue) / Math.Pow(pvFactor, t);
			}
			// A zero bond's duration equals its residual maturity.
			this.duration = this.maturity;
			this.modifiedDuration = 0.0;
			if(this.duration > 0.0) this.modifiedDuration = (this.duration / pvFactor);
			this.convexity = 0.0;
			// Closed form T(T + 1) / (1 + y)^2, e.g. T = 2 and y = 5 give 6 / 1.1025 ≈ 5.44.
			this.convexity = this.maturity * (this.maturity + 1) / Math.Pow((1 + (this.yield / 100.0)), 2);
			this.priceValueBasisPoints = 0.0;
			if(modifiedDuration > 0.0) {
				this.priceValueBasisPoints = this.modifiedDuration * dirtyPrice / 10000.0 * -1; // price change needs to be divided by 10000
			}
			return true;
		}

		/// <summary>
		/// Calculates the discounted cashflow using the ISMA method.
		/// </summary>
		/// <param name="interestRate"></param>
		/// <returns></returns>
		private double CalculateCashflowBalanceDiscountedByIsmaMethod(double interestRate) {
			// Sum of PV * (1 + r / 100)^-t over all items; e.g. -100000 at t = 0 and 105000 at t =
			// 1 balance to zero at r = 5.
			double cashflowBalanceDiscountedByIsmaMethod = 0;
			for(int i = 0; i < this.cashflowItems.Count; i++) {
				double presentValue = this.cashflowItems[i].PresentValue;
				cashflowBalanceDiscountedByIsmaMethod += presentValue * Math.Pow(1 + interestRate / 100, -1 * this.cashflowItems[i].TimePeriod);
			}
			return cashflowBalanceDiscountedByIsmaMethod;
		}

		/// <summary>
		/// Calculates the discounted cashflow using the BraessFangmeyer method.
		/// </summary>
		/// <param name="interestRate"></param>
		/// <returns></returns>
		private double CalculateCashflowBalanceDiscountedByBraessFangmeyerMethod(double interestRate) {
			// The purchase outflow is compounded linearly to the first coupon: -100 with t1 = 0.5
			// and r = 4 gives -102. Indexing item 1 needs at least two items, which
			// CalculateCashflow provides.
			double cashflowBalanceDiscountedByBraessFangmeyerMethod = this.cashflowItems[0].PresentValue * (1 + interestRate / 100 * this.cashflowItems[1].TimePeriod);
			for(int i = 1; i < this.cashflowItems.Count; i++) {
				// Later flows are discounted from the first coupon date onward, so the first
				// coupon itself gets exponent 0.
				double t = this.cashflowItems[i].TimePeriod - this.cashflowItems[1].TimePeriod;
				cashflowBalanceDiscountedByBraessFangmeyerMethod = cashflowBalanceDiscountedByBraessFangmeyerMethod + this.cashflowItems[i].PresentValue * Math.Pow(1 + interestRate / 100, -1 * t);
			}
			return cashflowBalanceDiscountedByBraessFangmeyerMethod;
		}

		/// <summary>
		/// Calculates the discounted cashflow using the Moosmueller method.
		/// </summary>
		private double CalculateCashflowBalanceDiscountedByMoosmuellerMethod(double interestRate) {
			double couponFrequency = this.coupons.Frequency;
			// The value-date item's time is 0 as built by CalculateCashflow, so the first term is
			// the outflow undiscounted.
			double t_ab = this.cashflowItems[0].TimePeriod;
			double t_xx = this.cashflowItems[1].TimePeriod * couponFrequency;
			// Inside the first period simple interest applies at the per-period rate (1 + r /
			// 100)^(1 / f) - 1, e.g. r = 4 and f = 2 give about 0.0198.
			double cashflowBalanceDiscountedByMoosmuellerMethod = this.cashflowItems[0].PresentValue / (1 + t_ab * (Math.Pow(1 + interestRate / 100, 1 / couponFrequency) - 1));
			for (int i = 1; i < this.cashflowItems.Count; i++) {
				// Each flow is discounted by simple interest up to the first coupon and compounded
				// annually beyond it.
				cashflowBalanceDiscountedByMoosmuellerMethod += this.cashflowItems[i].PresentValue / (1 + t_xx * (Math.Pow(1 + interestRate / 100, 1 / couponFrequency) - 1)) / Math.Pow(1 + interestRate / 100, (this.cashflowItems[i].TimePeriod - this.cashflowItems[1].TimePeriod));
			}
			return cashflowBalanceDiscountedByMoosmuellerMethod;
		}

		/// <summary>
		/// Calculates the discounted cashflow using the SIA method.
		/// </summary>
		private double CalculateCashflowBalanceDiscountedBySiaMethod(double interestRate) {
			double cashflowBalanceDiscountedBySiaMethod = 0.0;
			double couponFrequency = this.coupons.Frequency;
			for(int i = 0; i < this.cashflowItems.Count; i++) {
				// Compounds per coupon period at r / f: r = 4, f = 2 and t = 1 give a divisor of
				// 1.02^2 = 1.0404.
				cashflowBalanceDiscountedBySiaMethod += this.cashflowItems[i].PresentValue / Math.Pow(1 + interestRate / 100 / couponFrequency, this.cashflowItems[i].TimePeriod * couponFrequency);
			}
			return cashflowBalanceDiscountedBySiaMethod;
		}

		/// <summary>
		/// Calculates the discounted cashflow using the US treasury method.
		/// </summary>
		private double CalculateCashflowBalanceDiscountedByUsTreasuryMethod(double interestRate) {
			double cashflowBalanceDiscountedByUsTreasuryMethod = 0;
			double couponFrequency = this.coupons.Frequency;
			double t_ab = this.cashflowItems[0].TimePeriod;
			double t_xx = this.cashflowItems[1].TimePeriod * couponFrequency;
			// Same shape as the Moosmueller method but with the plain per-period rate r / 100 / f,
			// e.g. 0.02 for r = 4 and f = 2, compounded per period after the first coupon.
			cashflowBalanceDiscountedByUsTreasuryMethod = this.cashflowItems[0].PresentValue / (1 + t_ab * (interestRate / 100 / couponFrequency));
			for(int i = 1; i < this.cashflowItems.Count; i++) {
				cashflowBalanceDiscountedByUsTreasuryMethod += this.cashflowItems[i].PresentValue / (1 + t_xx * (interestRate / 100 / couponFrequency)) / Math.Pow(1 + interestRate / 100 / couponFrequency, (this.cashflowItems[i].TimePeriod - this.cashflowItems[1].TimePeriod) * couponFrequency);
			}
			return cashflowBalanceDiscountedByUsTreasuryMethod;
		}

		#endregion

		#region --- Cloning ---

		/// <summary>
		/// Explicit interface member that forwards to the typed Clone.
		/// </summary>
		object ICloneable.Clone() {
			return this.Clone();
		}

		/// <summary>
		/// Copies inputs through the public setters, so the clone starts with its flag raised and a
		/// reset coupon list and computes its own results on first read; no results are copied.
		/// </summary>
		public virtual BondAnalytics Clone() {
			BondAnalytics clone = new BondAnalytics();
			// Each setter compares with the clone's fresh defaults, so a value equal to a default
			// is skipped but already matches.
			clone.ValueDate = this.valueDate;
			clone.NominalVolume = this.nominalVolume;
			clone.CalculationMethod = this.calculationMethod;
			clone.DayCountConvention = this.dayCountConvention;
			clone.RollingRule = this.rollingRule;
			clone.InterestType = this.interestType;
			clone.InterestRate = this.interestRate;
			clone.RedemptionPrice = this.redemptionPrice;
			clone.CouponFrequency = this.couponFrequency;
			clone.IssueDate = this.issueDate;
			clone.FirstCouponDate = this.firstCouponDate;
			clone.LastCouponDate = this.lastCouponDate;
			clone.MaturityDate = this.maturityDate;
			clone.CouponDatePattern = this.couponDatePattern;
			clone.InterestRunAnomaly = this.interestRunAnomaly;
			clone.PreviousCouponDate = this.previousCouponDate;
			clone.NextCouponDate = this.nextCouponDate;
			clone.TaxationMethod = this.taxationMethod;
			clone.MarginalTaxRate = this.marginalTaxRate;
			// A copy of the array, so the clone does not share later element edits with this
			// instance.
			clone.EstimatedInterestRates = (double[])this.estimatedInterestRates.Clone();
			// The input side of the price/yield pair goes through its setter, which also sets the
			// clone's target; since NaN is unequal to NaN, even an unset price is assigned and the
			// target switched.
			if(this.targetValue == TargetValueType.Yield) {
				clone.CleanPrice = this.cleanPrice;
			} else if(this.targetValue == TargetValueType.CleanPrice) {
				clone.Yield = this.yield;
			}

			return clone;
		}

		#endregion

		#region --- Static ---

		/// <summary>
		/// Frequencies without a case here, including TwoMonthInterval and FiveMonthInterval,
		/// return DateTime.MinValue.
		/// </summary>
		private static DateTime GetFirstCouponDate(DateTime issueDate, DateTime maturityDate, CouponFrequency frequency, int dayNumber, int[] monthNumbers, InterestRunAnomaly interestAnomaly) {
			DateTime calculatedFirstCouponDate = DateTime.MinValue;
			switch (frequency) {
				case CouponFrequency.Annually:
					calculatedFirstCouponDate = BondAnalytics.GetFirstCoupon_Annually(issueDate, maturityDate, dayNumber, monthNumbers, interestAnomaly);
					break;
				case CouponFrequency.SemiAnnually:
					calculatedFirstCouponDate = BondAnalytics.GetFirstCoupon_SemiAnnually(issueDate, maturityDate, dayNumber, monthNumbers, interestAnomaly);
					break;
				case CouponFrequency.FourMonthInterval:
					calculatedFirstCouponDate = BondAnalytics.GetFirstCoupon_FourMonthInterval(issueDate, maturityDate, dayNumber, monthNumbers, interestAnomaly);
					break;
				case CouponFrequency.Quarterly:
					calculatedFirstCouponDate = BondAnalytics.GetFirstCoupon_Quarterly(issueDate, maturityDate, dayNumber, monthNumbers, interestAnomaly);
					break;
				case CouponFrequency.Monthly:
					calculatedFirstCouponDate = BondAnalytics.GetFirstCoupon_Monthly(issueDate, maturityDate, dayNumber, interestAnomaly);
					break;
				case CouponFrequency.TwoMonthInterval:
					// nothing done so far for this case
					break;
				case CouponFrequency.FiveMonthInterval:
					// nothing done so far for this case
					break;
			}
			return calculatedFirstCouponDate;
		}

		private static DateTime GetFirstCoupon_Annually(DateTime issueDate, DateTime maturityDate, int dayNumber, int[] monthNumbers, InterestRunAnomaly interestAnomaly) {
			DateTime calculatedFirstCouponDate = DateTime.MinValue;
			// Only a single month fits an annual schedule; any other count returns MinValue.
			if(monthNumbers.Length == 1) {
				try {
				switch(interestAnomaly) {
					case InterestRunAnomaly.FractionalFirst:
					case InterestRunAnomaly.FractionalFirstFractionalLast:
					case InterestRunAnomaly.FractionalFirstBackStubPeriod:
						// Next occurrence of the coupon day and month strictly after issue: month
						// 6, day 15 and issue 10 Mar 2020 give 15 Jun 2020; issue 20 Jun 2020
						// gives 15 Jun 2021.
						if(issueDate.Month > monthNumbers[0]) {
							calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
						} else if(issueDate.Month < monthNumbers[0]) {
							calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
						} else {
							// month are equal
							if(issueDate.Day >= dayNumber) {
								calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
							} else {
								calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
							}
						}
						break;
					case InterestRunAnomaly.FrontStubPeriod:
					case InterestRunAnomaly.FrontStubPeriodFractionalLast:
					case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
						// One year later than the fractional case: issue 10 Mar 2020 gives 15 Jun
						// 2021, issue 20 Jun 2020 gives 15 Jun 2022.
						if(issueDate.Month < monthNumbers[0]) {
							calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
						} else if(issueDate.Month > monthNumbers[0]) {
							calculatedFirstCouponDate = new DateTime(issueDate.Year + 2, monthNumbers[0], dayNumber);
						} else {
							// month are equal
							if(issueDate.Day >= dayNumber) {
								calculatedFirstCouponDate = new DateTime(issueDate.Year + 2, monthNumbers[0], dayNumber);
							} else {
								calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
							}
						}
						break;
					case InterestRunAnomaly.FrontStubPeriodOnlyOneCoupon:
						// The single coupon falls on the maturity date.
						calculatedFirstCouponDate = maturityDate;
						break;
					default:
						// Without an anomaly a date is produced only when the issue date lies on
						// the coupon day and month, one year on; otherwise MinValue stays.
						if(issueDate.Day == dayNumber && issueDate.Month == monthNumbers[0]) {
							calculatedFirstCouponDate = issueDate.AddYears(1);
						}
						break;
				}
				} catch(Exception e) {
					// Invalid dates, such as day 31 in a 30-day month, throw from the DateTime
					// constructor and end here with MinValue.
					Trace.WriteLine("Exception when calculating first coupon-date for an Annual interval");
					Trace.WriteLine(e.ToString());
				}
			}
			return calculatedFirstCouponDate;
		}

		private static DateTime GetFirstCoupon_SemiAnnually(DateTime issueDate, DateTime maturityDate, int dayNumber, int[] monthNumbers, InterestRunAnomaly interestAnomaly) {
			DateTime calculatedFirstCouponDate = DateTime.MinValue;
			// Expects two months with the first in January to June; an issue month below 7 is
			// compared with the first, otherwise with the second.
			if(monthNumbers.Length == 2) {
				try {
					switch(interestAnomaly) {
						case InterestRunAnomaly.FractionalFirst:
						case InterestRunAnomaly.FractionalFirstFractionalLast:
						case InterestRunAnomaly.FractionalFirstBackStubPeriod:
							// Next coupon after issue: months 3 and 9, day 15 and issue 10 Feb
							// 2020 give 15 Mar 2020; 20 Apr 2020 gives 15 Sep 2020; 20 Oct 2020
							// gives 15 Mar 2021.
							if(issueDate.Month < 7) {
								if(issueDate.Month > monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else if(issueDate.Month < monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
									}
								}
							} else {
								if(issueDate.Month > monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else if(issueDate.Month < monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else {
									// month are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									}
								}
							}
							break;
						case InterestRunAnomaly.FrontStubPeriod:
						case InterestRunAnomaly.FrontStubPeriodFractionalLast:
						case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
							// One period later than the fractional case: the same issue dates give
							// 15 Sep 2020, 15 Mar 2021 and 15 Sep 2021.
							if(issueDate.Month < 7) {
								if(issueDate.Month > monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else if(issueDate.Month < monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else {
									// month are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									}
								}
							} else {
								if(issueDate.Month > monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[1], dayNumber);
								} else if(issueDate.Month < monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else {
									// month are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[1], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									}
								}
							}
							break;
						case InterestRunAnomaly.FrontStubPeriodOnlyOneCoupon:
							calculatedFirstCouponDate = maturityDate;
							break;
						default:
							// set first coupon to earlier coupon date
							if(issueDate.Month < 7) {
								// E.g. months 3 and 9 with issue 10 Feb 2020 give 15 Sep 2020, and
								// issue 10 Aug 2020 gives 15 Mar 2021.
								calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
							} else {
								calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
							}
							break;
					}
				} catch {
					
				}
			}
			// A date that cannot be built is dropped here without a trace message, unlike the
			// annual case, and MinValue is returned.
			return calculatedFirstCouponDate;
		}

		private static DateTime GetFirstCoupon_FourMonthInterval(DateTime issueDate, DateTime maturityDate, int dayNumber, int[] monthNumbers, InterestRunAnomaly interestAnomaly) {
			DateTime calculatedFirstCouponDate = DateTime.MinValue;
			// Expects three months four apart, the first in January to April; the issue month
			// falls into the bands below 5, below 9 and the rest, compared with months[0], [1] and
			// [2].
			if(monthNumbers.Length == 3) {
				try {
					switch(interestAnomaly) {
						case InterestRunAnomaly.FractionalFirst:
						case InterestRunAnomaly.FractionalFirstFractionalLast:
						case InterestRunAnomaly.FractionalFirstBackStubPeriod:
							// E.g. months 1, 5 and 9, day 1 and issue 15 Feb 2020: fractional
							// first gives 1 May 2020, a front stub 1 Sep 2020, and the default
							// branch 1 May 2020.
							if(issueDate.Month < 5) {
								if(issueDate.Month > monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else if(issueDate.Month < monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
									}
								}
							} else if(issueDate.Month < 9) {
								if(issueDate.Month > monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else if(issueDate.Month < monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									}
								}
							} else {
								if(issueDate.Month > monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else if(issueDate.Month < monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									}
								}
							}
							break;
						case InterestRunAnomaly.FrontStubPeriod:
						case InterestRunAnomaly.FrontStubPeriodFractionalLast:
						case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
							if(issueDate.Month < 5) {
								if(issueDate.Month > monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else if(issueDate.Month < monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									}
								}
							} else if(issueDate.Month < 9) {
								if(issueDate.Month > monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else if(issueDate.Month < monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									}
								}
							} else {
								if(issueDate.Month > monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[1], dayNumber);
								} else if(issueDate.Month < monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[1], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									}
								}
							}
							break;
						case InterestRunAnomaly.FrontStubPeriodOnlyOneCoupon:
							calculatedFirstCouponDate = maturityDate;
							break;
						default:
							// set first coupon to earlier coupon date
							if(issueDate.Month < 5) {
								calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
							} else if(issueDate.Month < 9) {
								calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
							} else {
								calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
							}
							break;
					}
				} catch(Exception e) {
					Trace.WriteLine("Exception when calculating first coupon-date for a FourMonthInterval");
					Trace.WriteLine(e.ToString());
				}
			}
			return calculatedFirstCouponDate;
		}

		private static DateTime GetFirstCoupon_Quarterly(DateTime issueDate, DateTime maturityDate, int dayNumber, int[] monthNumbers, InterestRunAnomaly interestAnomaly) {
			DateTime calculatedFirstCouponDate = DateTime.MinValue;
			// Four months three apart, with issue-month bands below 4, 7 and 10 matched to
			// months[0] to [3].
			if(monthNumbers.Length == 4) {
				try {
					switch(interestAnomaly) {
						case InterestRunAnomaly.FractionalFirst:
						case InterestRunAnomaly.FractionalFirstFractionalLast:
						case InterestRunAnomaly.FractionalFirstBackStubPeriod:
							// E.g. months 3, 6, 9 and 12, day 15 and issue 20 Mar 2020: the months
							// match and the day is past, so fractional first gives 15 Jun 2020 and
							// a front stub 15 Sep 2020.
							if(issueDate.Month < 4) {
								if(issueDate.Month > monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else if(issueDate.Month < monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[0], dayNumber);
									}
								}
							} else if(issueDate.Month < 7) {
								if(issueDate.Month > monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else if(issueDate.Month < monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									}
								}
							} else if(issueDate.Month < 10) {
								if(issueDate.Month > monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
								} else if(issueDate.Month < monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									}
								}
							} else {
								if(issueDate.Month > monthNumbers[3]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else if(issueDate.Month < monthNumbers[3]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
									}
								}
							}
							break;
						case InterestRunAnomaly.FrontStubPeriod:
						case InterestRunAnomaly.FrontStubPeriodFractionalLast:
						case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
							if(issueDate.Month < 4) {
								if(issueDate.Month > monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else if(issueDate.Month < monthNumbers[0]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
									}
								}
							} else if(issueDate.Month < 7) {
								if(issueDate.Month > monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
								} else if(issueDate.Month < monthNumbers[1]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
									}
								}
							} else if(issueDate.Month < 10) {
								if(issueDate.Month > monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else if(issueDate.Month < monthNumbers[2]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
									}
								}
							} else {
								if(issueDate.Month > monthNumbers[3]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[1], dayNumber);
								} else if(issueDate.Month < monthNumbers[3]) {
									calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
								} else {
									// months are equal
									if(issueDate.Day >= dayNumber) {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[1], dayNumber);
									} else {
										calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
									}
								}
							}
							break;
						case InterestRunAnomaly.FrontStubPeriodOnlyOneCoupon:
							calculatedFirstCouponDate = maturityDate;
							break;
						default:
							// set first coupon to earlier coupon date
							if(issueDate.Month < 4) {
								calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[1], dayNumber);
							} else if(issueDate.Month < 7) {
								calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[2], dayNumber);
							} else if(issueDate.Month < 10) {
								calculatedFirstCouponDate = new DateTime(issueDate.Year, monthNumbers[3], dayNumber);
							} else {
								calculatedFirstCouponDate = new DateTime(issueDate.Year + 1, monthNumbers[0], dayNumber);
							}
							break;
					}
				} catch {
					
				}
			}
			return calculatedFirstCouponDate;
		}

		private static DateTime GetFirstCoupon_Monthly(DateTime issueDate, DateTime maturityDate, int dayNumber, InterestRunAnomaly interestAnomaly) {
			DateTime calculatedFirstCouponDate = DateTime.MinValue;
			// Monthly schedules need no month list; only the day and the issue date are used.
			switch(interestAnomaly) {
				case InterestRunAnomaly.FractionalFirst:
				case InterestRunAnomaly.FractionalFirstFractionalLast:
				case InterestRunAnomaly.FractionalFirstBackStubPeriod:
					// Lands the first coupon one month after issue, or a month earlier if the
					// coupon day falls later in that month: issue 20 Jan 2020 with day 15 gives 15
					// Feb 2020, with day 25 gives 25 Jan 2020, since 25 Feb is past 20 Feb.
					calculatedFirstCouponDate = issueDate.AddMonths(1);
					try {
						calculatedFirstCouponDate = new DateTime(calculatedFirstCouponDate.Year, calculatedFirstCouponDate.Month, dayNumber);
						if (calculatedFirstCouponDate > issueDate.AddMonths(1))
							calculatedFirstCouponDate = calculatedFirstCouponDate.AddMonths(  -1);
					} catch(Exception e) {
						// A day that does not exist in the target month throws, and the issue date
						// plus one month assigned before the try is returned.
						Trace.WriteLine("Exception when calculating first coupon-date for a Monthly interval");
						Trace.WriteLine(e.ToString());
					}
					break;
				case InterestRunAnomaly.FrontStubPeriod:
				case InterestRunAnomaly.FrontStubPeriodFractionalLast:
				case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
					// Same rule two months after issue for a front stub.
					calculatedFirstCouponDate = issueDate.AddMonths(2);
					try {
						calculatedFirstCouponDate = new DateTime(calculatedFirstCouponDate.Year, calculatedFirstCouponDate.Month, dayNumber);
						if (calculatedFirstCouponDate > issueDate.AddMonths(2))
							calculatedFirstCouponDate = calculatedFirstCouponDate.AddMonths(  -1);
					} catch(Exception e) {
						Trace.WriteLine("Exception when calculating first coupon-date for a Monthly interval");
						Trace.WriteLine(e.ToString());
					}
					break;
				case InterestRunAnomaly.FrontStubPeriodOnlyOneCoupon:
					calculatedFirstCouponDate = maturityDate;
					break;
				default:
					// Without an anomaly the day code is ignored and the first coupon is exactly
					// one month after issue.
					calculatedFirstCouponDate = issueDate.AddMonths(1);
					break;
			}
			return calculatedFirstCouponDate;
		}

		/// <summary>
		/// Maps the one-character frequency codes listed below; G and any unknown code yield None,
		/// which makes InitializeCouponsWithWmData return false.
		/// </summary>
		private static CouponFrequency ResolveCouponFrequency(string wmGd811) {
			CouponFrequency resolvedCouponFrequency = CouponFrequency.None;
			switch(wmGd811) {
				case "0":
					resolvedCouponFrequency = CouponFrequency.Monthly;
					break;
				case "1":
					resolvedCouponFrequency = CouponFrequency.Annually;
					break;
				case "2":
					resolvedCouponFrequency = CouponFrequency.SemiAnnually;
					break;
				case "3":
					resolvedCouponFrequency = CouponFrequency.FourMonthInterval;
					break;
				case "4":
					resolvedCouponFrequency = CouponFrequency.Quarterly;
					break;
				case "5":
					resolvedCouponFrequency = CouponFrequency.NineMonthInterval;
					break;
				case "6":
					resolvedCouponFrequency = CouponFrequency.TwoMonthInterval;
					break;
				case "7":
					resolvedCouponFrequency = CouponFrequency.TwoYearInterval;
					break;
				case "8":
					// Both 8 and 9 map to OnceAtMaturity.
					resolvedCouponFrequency = CouponFrequency.OnceAtMaturity;
					break;
				case "9":
					resolvedCouponFrequency = CouponFrequency.OnceAtMaturity;
					break;
				case "A":
					resolvedCouponFrequency = CouponFrequency.FiveMonthInterval;
					break;
				case "B":
					resolvedCouponFrequency = CouponFrequency.SevenMonthInterval;
					break;
				case "C":
					resolvedCouponFrequency = CouponFrequency.EightMonthInterval;
					break;
				case "D":
					resolvedCouponFrequency = CouponFrequency.TenMonthInterval;
					break;
				case "E":
					resolvedCouponFrequency = CouponFrequency.ElevenMonthInterval;
					break;
				case "F":
					resolvedCouponFrequency = CouponFrequency.FiveYearInterval;
					break;
				case "G":
					resolvedCouponFrequency = CouponFrequency.None;
					break;
			}
			return resolvedCouponFrequency;
		}

		private static int ResolveDayNumber(string wmGd812) {
			int dayNumber = 0;
			try	{
				// int.Parse throws on null, non-numeric or out-of-range text; the empty catch
				// turns all of these into 0, which the caller rejects. Numbers too large for a
				// month pass here and fail later when a DateTime is built.
				dayNumber = int.Parse(wmGd812);
			} catch {
				
			}
			return dayNumber;
		}

		/// <summary>
		/// Returns an empty array for unknown codes, otherwise one to four months; the count must
		/// match the frequency, e.g. JJ (two months) with Quarterly makes GetFirstCoupon_Quarterly
		/// return MinValue.
		/// </summary>
		private static int[] ResolveMonthNumber(string wmGd813) {
			int[] resolvedMonthNumbers = new int[0];
			switch(wmGd813) {
				case "JAN":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "FEB":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "MRZ":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "APR":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "MAI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "JUNI":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "JULI":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "AUG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "SEPT":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "OKT":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "NOV":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "DEZ":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				case "JJ":
					resolvedMonthNumbers = new int[] { 1, 7 };
					break;
				case "FA":
					resolvedMonthNumbers = new int[] { 2, 8 };
					break;
				case "MS":
					resolvedMonthNumbers = new int[] { 3, 9 };
					break;
				case "AO":
					resolvedMonthNumbers = new int[] { 4, 10 };
					break;
				case "MN":
					resolvedMonthNumbers = new int[] { 5, 11 };
					break;
				case "JD":
					resolvedMonthNumbers = new int[] { 6, 12 };
					break;
				case "JMS":
					resolvedMonthNumbers = new int[] { 1, 5, 9 };
					break;
				case "FJO":
					resolvedMonthNumbers = new int[] { 2, 6, 10 };
					break;
				case "MJN":
					resolvedMonthNumbers = new int[] { 3, 7, 11 };
					break;
				case "AAD":
					resolvedMonthNumbers = new int[] { 4, 8, 12 };
					break;
				case "JAJO":
					resolvedMonthNumbers = new int[] { 1, 4, 7, 10 };
					break;
				case "FMAN":
					resolvedMonthNumbers = new int[] { 2, 5, 8, 11 };
					break;
				case "MJSD":
					resolvedMonthNumbers = new int[] { 3, 6, 9, 12 };
					break;
				// Each group of codes sharing a three-letter prefix maps its final letter to one
				// month in the order J, F, M, A, I, U, L, G, S, O, N, D = 1 to 12.
				case "AMTJ":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "AMTF":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "AMTM":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "AMTA":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "AMTI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "AMTU":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "AMTL":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "AMTG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "AMTS":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "AMTO":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "AMTN":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "AMTD":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				case "EMTJ":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "EMTF":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "EMTM":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "EMTA":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "EMTI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "EMTU":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "EMTL":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "EMTG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "EMTS":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "EMTO":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "EMTN":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "EMTD":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				case "FMTJ":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "FMTF":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "FMTM":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "FMTA":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "FMTI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "FMTU":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "FMTL":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "FMTG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "FMTS":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "FMTO":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "FMTN":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "FMTD":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				case "NMTJ":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "NMTF":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "NMTM":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "NMTA":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "NMTI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "NMTU":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "NMTL":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "NMTG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "NMTS":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "NMTO":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "NMTN":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "NMTD":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				case "SMTJ":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "SMTF":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "SMTM":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "SMTA":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "SMTI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "SMTU":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "SMTL":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "SMTG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "SMTS":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "SMTO":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "SMTN":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "SMTD":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				case "TMTJ":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "TMTF":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "TMTM":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "TMTA":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "TMTI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "TMTU":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "TMTL":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "TMTG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "TMTS":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "TMTO":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "TMTN":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "TMTD":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				case "ZMTJ":
					resolvedMonthNumbers = new int[] { 1 };
					break;
				case "ZMTF":
					resolvedMonthNumbers = new int[] { 2 };
					break;
				case "ZMTM":
					resolvedMonthNumbers = new int[] { 3 };
					break;
				case "ZMTA":
					resolvedMonthNumbers = new int[] { 4 };
					break;
				case "ZMTI":
					resolvedMonthNumbers = new int[] { 5 };
					break;
				case "ZMTU":
					resolvedMonthNumbers = new int[] { 6 };
					break;
				case "ZMTL":
					resolvedMonthNumbers = new int[] { 7 };
					break;
				case "ZMTG":
					resolvedMonthNumbers = new int[] { 8 };
					break;
				case "ZMTS":
					resolvedMonthNumbers = new int[] { 9 };
					break;
				case "ZMTO":
					resolvedMonthNumbers = new int[] { 10 };
					break;
				case "ZMTN":
					resolvedMonthNumbers = new int[] { 11 };
					break;
				case "ZMTD":
					resolvedMonthNumbers = new int[] { 12 };
					break;
				// MID_RUNNING_INTERVAL
				case "MTL":
					// A one-element array passes the emptiness check, but int.MinValue matches no
					// real month, so no first coupon date is produced and initialization fails.
					resolvedMonthNumbers = new int[] { int.MinValue };
					break;
				// FIXED_INTERVAL
				case "A31O": /* Every year on 31. October */
					// These codes supply two months; step 7 of InitializeCouponsWithWmData then
					// moves a first coupon in the matching month to the 31st.
					resolvedMonthNumbers = new int[] { 4, 10 };
					break;
				case "F16A": /* Every half year from 16.02. to 16.08. */
					// Codes with no array assigned return empty, so InitializeCouponsWithWmData
					// stops at step 3.
					break;
				case "F30A": /* Every half year from 30.01. to 30.07. */
					break;
				case "F31A": /* Every year on 31. August */
					resolvedMonthNumbers = new int[] { 2, 8 };
					break;
				case "J01J": /* Jaehrlich ab 01.01 */
					break;
				case "J31D": /* Every year on 31. December */
					resolvedMonthNumbers = new int[] { 6, 12 };
					break;
				case "M01N": /* Every year on 01. May & November */
					resolvedMonthNumbers = new int[] { 5, 11 };
					break;
				case "M30N": /* On 31. May (or 30. May in February) */
					resolvedMonthNumbers = new int[] { 5, 11 };
					break;
				case "M30S": /* On 31. March (or 30. March in February) */
					resolvedMonthNumbers = new int[] { 3, 9 };
					break;
			}
			return resolvedMonthNumbers;
		}

		/// <summary>
		/// Only the listed codes with an assignment change the result; the other listed codes and
		/// unknown ones yield None.
		/// </summary>
		private static InterestRunAnomaly ResolveInterestRunAnomaly(string wmGd321) {
			InterestRunAnomaly resolvedInterestRunAnomaly = InterestRunAnomaly.None;
			switch(wmGd321) {
				case "10":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FractionalFirst;
					break;
				case "11":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FractionalFirstFractionalLast;
					break;
				case "12":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FractionalFirstBackStubPeriod;
					break;
				case "13":
					break;
				case "14":
					break;
				case "15":
					break;
				case "16":
					break;
				case "17":
					break;
				case "18":
					break;
				case "19":
					break;
				case "20":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FrontStubPeriod;
					break;
				case "21":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FrontStubPeriodFractionalLast;
					break;
				case "22":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FrontStubPeriodBackStubPeriod;
					break;
				case "23":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FrontStubPeriodOnlyOneCoupon;
					break;
				case "24":
					break;
				case "25":
					break;
				case "26":
					break;
				case "27":
					break;
				case "28":
					break;
				case "29":
					break;
				case "30":
					break;
				case "31":
					resolvedInterestRunAnomaly = InterestRunAnomaly.FractionalLast;
					break;
				case "32":
					resolvedInterestRunAnomaly = InterestRunAnomaly.BackStubPeriod;
					break;
				case "33":
					break;
				case "34":
					break;
				case "35":
					break;
				case "36":
					break;
				case "40":
					break;
				case "99":
					break;
			}
			return resolvedInterestRunAnomaly;
		}

		/// <summary>
		/// Matches enum names exactly and case-sensitively; unmatched text, including
		/// FrontStubPeriodOnlyOneCoupon, gives None.
		/// </summary>
		public static InterestRunAnomaly ResolveStringToInterestRunAnomaly(string InterestRunAnomalyToResolve) {
			switch(InterestRunAnomalyToResolve) {
				case "FractionalFirst":
					return InterestRunAnomaly.FractionalFirst;
				case "FractionalLast":
					return InterestRunAnomaly.FractionalLast;
				case "FrontStubPeriod":
					return InterestRunAnomaly.FrontStubPeriod;
				case "BackStubPeriod":
					return InterestRunAnomaly.BackStubPeriod;
				case "FractionalFirstFractionalLast":
					return InterestRunAnomaly.FractionalFirstFractionalLast;
				case "FractionalFirstBackStubPeriod":
					return InterestRunAnomaly.FractionalFirstBackStubPeriod;
				case "FrontStubPeriodFractionalLast":
					return InterestRunAnomaly.FrontStubPeriodFractionalLast;
				case "FrontStubPeriodBackStubPeriod":
					return InterestRunAnomaly.FrontStubPeriodBackStubPeriod;
				case "None":
				default:
					return InterestRunAnomaly.None;
			}
		}

		/// <summary>
		/// Case-sensitive; unmatched text gives None, which CheckInputData reports as missing.
		/// </summary>
		public static InterestType ResolveStringToInterestType(string interestTypeToResolve) {
			switch(interestTypeToResolve) {
				case "ZeroBond":
					return InterestType.ZeroBond;
				case "FixedInterest":
					return InterestType.FixedInterest;
				case "Floater":
					return InterestType.Floater;
				default:
					return InterestType.None;
			}
		}

		/// <summary>
		/// Unmatched text gives None, not the ISMA99_ULTIMO value the field starts with.
		/// </summary>
		public static RollingRule ResolveStringToRollingRule(string rollingRuleToResolve) {
			switch(rollingRuleToResolve) {
				case "ISMA99":
					return RollingRule.ISMA99;
				case "ISMA99_ULTIMO":
					return RollingRule.ISMA99_ULTIMO;
				case "None":
				default:
					return RollingRule.None;
			}
		}

		/// <summary>
		/// Accepts the short codes Moos and UsTr; None and unmatched text give ISMA, so this never
		/// returns CalculationMethod.None, and BraessFangmeyer has no code here.
		/// </summary>
		public static CalculationMethod ResolveStringToCalculationMethod(string calculationMethodToResolve) {
			switch(calculationMethodToResolve) {
				case "ISMA":
					return CalculationMethod.ISMA;
				case "Moos":
					return CalculationMethod.Moosmueller;
				case "SIA":
					return CalculationMethod.SIA;
				case "UsTr":
					return CalculationMethod.UsTreasury;
				case "None":
				default:
					return CalculationMethod.ISMA;
			}
		}

		#endregion

		#endregion
	}
}
