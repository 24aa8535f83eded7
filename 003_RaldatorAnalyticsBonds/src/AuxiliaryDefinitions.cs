using System;

namespace Raldator.Analytics.Bonds
{
	/// <summary>
	/// Defines the interest type of a bond.
	/// </summary>
	public enum InterestType
	{
		/// <summary>
		/// Means that it is a Zero Bond, i.e. that there are no coupons
		/// payed; the interest is calculated out of the difference
		/// between bond price at value date and key date.
		/// </summary>
		ZeroBond = 0,

		/// <summary>
		/// Indicates the simplest possible interest type, every n days/months/years
		/// a payment is due, deterministic.
		/// </summary>
		FixedInterest = 1,

		/// <summary>
		/// Indiactes a bond with non-constant interest payments, i.e. the interest
		/// is calculated using another interest index's value, e.g. EURIBOR 3-Month
		/// may be used as index to calculate interests for a loan. In this case, the
		/// interest index value changes on each key date; so the coupon varies on
		/// each coupon date.
		/// </summary>
		Floater = 2,

		/// <summary>
		/// Indicates an undefined interest type.
		/// </summary>
		None = 3
	}

	/// <summary>
	/// Enum to define day count convention.
	/// </summary>
	[Serializable()]
	public enum DayCountConvention
	{
		/// <summary>
		/// Definition of Day Count Convention ISMA Methode(30/360). See ISMA-Website for
		/// the [30/360]-convention. Word 'macro': YEARFRAC(settlement,maturity,3).
		/// </summary>
		ISMA_30_360 = 6,

		/// <summary>
		/// Definition of Day Count Convention ICMA Methode (act/act).
		/// </summary>
		ISMA_act_act = 9,

		/// <summary>
		/// Act/act as defined in ISDA. Word 'macro':YEARFRAC(...,1)
		/// </summary>
		ISDA_act_act = 10,

		/// <summary>
		/// Act/365 European method.
		/// Word 'macro': YEARFRAC(settlementDate,maturityDate,0)
		/// </summary>
		English_act_365_366 = 2,

		/// <summary>
		/// Act/360 French method.
		/// Word 'macro': YEARFRAC(settlementDate,maturityDate,2)
		/// </summary>
		French_act_360 = 3,

		/// <summary>
		/// Act/365 English method.
		/// Word 'macro':YEARFRAC(settlementDate,maturityDate,3).
		/// </summary>
		English_act_365 = 7,

		/// <summary>
		/// The 30/360 E (ISMA) convention.
		/// c * (korigiertesErsatzkupontagDifferenz/360), often showed as c*30/360.
		/// Word 'macro': YEARFRAC(settlementDate,maturityDate,4).
		/// </summary>
		German_30_360 = 1,

		/// <summary>
		/// The 30/365 method (Euro method).
		/// </summary>
		German_30_365 = 99,

		/// <summary>
		/// 30/360 (ISDA) Methode (a 30 d/y).
		/// YEARFRAC(date1,date2,4)
		/// </summary>
		US_30_360 = 100,

		/// <summary>
		/// Indicates a not-defined dcc
		/// </summary>
		None = -1
	}

	/// <summary>
	/// Defines the calculation method for bond yield.
	/// </summary>
	[Serializable()]
	public enum CalculationMethod
	{
		/// <summary>
		/// ISMA calculation method, most exact one.
		/// </summary>
		ISMA = 0,
		
		/// <summary>
		/// Moosmueller calculation method, Swiss yield unit.
		/// </summary>
		Moosmueller = 1,

		/// <summary>
		/// Not yet implemented.
		/// </summary>
		SIA = 2,

		/// <summary>
		/// American method for bond yield calculation.
		/// </summary>
		UsTreasury = 3,

		/// <summary>
		/// Method originated from Braess/Fangmeyer, the so-called 'Mitte-Jahr-Methode'.
		/// </summary>
		BraessFangmeyer = 4,

		/// <summary>
		/// Indicates a not-defined value.
		/// </summary>
		None = 5
	}

	/// <summary>
	/// Defines the result of an calculation
	/// </summary>
	public enum CalculationResult
	{
		/// <summary>
		/// Idle, Initialized and FailedToInitialize describe setup states; the remaining values
		/// describe how a calculation ended.
		/// </summary>
		Idle = 0,

		Initialized = 1,

		FailedToInitialize = 2,

		Success = 3,

		FailedNoConvergence = 4,

		/// <summary>
		/// The main value was calculated, but the net yield was not.
		/// </summary>
		Success_FailedToCalculateNetYield = 5,

		/// <summary>
		/// None marks an unset result, not a failure.
		/// </summary>
		None = 6
	}

	/// <summary>
	/// Nominal coupon frequency per year during the term of a coupon bond.
	/// </summary>
	public enum CouponFrequency
	{
		/// <summary>
		/// Month, i.e. 12 interest payments a year.
		/// </summary>
		Monthly = 1,

		/// <summary>
		/// Defines an odd interval of two months, i.e. six interest payments a year.
		/// </summary>
		TwoMonthInterval = 2,

		/// <summary>
		/// Quarterly, i.e. four interest payments a year.
		/// </summary>
		Quarterly = 3,

		/// <summary>
		/// Defines an odd interval of four months, i.e. three interest payments a year.
		/// </summary>
		FourMonthInterval = 4,

		/// <summary>
		/// Defines an odd interval of five months, i.e. 2.4 interest payments per year.
		/// </summary>
		FiveMonthInterval = 5,

		/// <summary>
		/// Semi annually, i.e. two interest payments a year.
		/// </summary>
		SemiAnnually = 6,

		/// <summary>
		/// Defines an odd interval of seven months, i.e. 1.71 interest payments per year.
		/// </summary>
		SevenMonthInterval = 7,
		
		/// <summary>
		/// Defines an odd interval of eight months, i.e. 1.5 interest payments per year.
		/// </summary>
		EightMonthInterval = 8,

		/// <summary>
		/// Defines an odd interval of nine months, i.e. 1.33 interest payments per year.
		/// </summary>
		NineMonthInterval = 9,

		/// <summary>
		/// Defines an odd interval of ten months, i.e. 1.2 interest payments per year.
		/// </summary>
		TenMonthInterval = 10,

		/// <summary>
		/// Defines an odd interval of eleven months, i.e. 1.09 interest payments per year.
		/// </summary>
		ElevenMonthInterval = 11,

		/// <summary>
		/// Annually, i.e. one interest payment a year.
		/// </summary>
		Annually = 12,

		/// <summary>
		/// Defines an odd interval of two years, i.e. 0.5 interest payments per year.
		/// </summary>
		TwoYearInterval = 24,

		/// <summary>
		/// Defines an odd interval of three years, i.e. 0.33 interest payments per year.
		/// </summary>
		ThreeYearInterval = 36,

		/// <summary>
		/// Defines an odd interval of four years, i.e. 0.25 interest payments per year.
		/// </summary>
		FourYearInterval = 48,

		/// <summary>
		/// Defines an odd interval of five years, i.e. 0.2 interest payments per year.
		/// </summary>
		FiveYearInterval = 60,

		/// <summary>
		/// Alternative name for 'Never'.
		/// </summary>
		OnceAtMaturity = 0,

		/// <summary>
		/// Alternative name for 'OnceAtMaturity'.
		/// </summary>
		Never = 0,

		/// <summary>
		/// Indicates an undefined coupon frequency.
		/// </summary>
		None = -1
	}

	/// <summary>
	/// Rolling day convention for dealing with coupon dates. Use in combination with
	/// BusinessCalendar class.
	/// </summary>
	public enum RollingRule
	{
		/// <summary>
		/// Indicates no rolling rule has to be used for business days.
		/// </summary>
		None = 0,

		/// <summary>
		/// Indicates the special ISMA-99 Rolling Convention is to be used for business days.
		/// </summary>
		ISMA99 = 1,

		/// <summary>
		/// Indicates the special ISMA-99-Ultimo Rolling Convention is to be used for business days.
		/// </summary>
		ISMA99_ULTIMO = 2
	}

	/// <summary>
	/// Classifies anomalies in interest run.
	/// </summary>
	[Serializable()]
	public enum InterestRunAnomaly
	{
		/// <summary>
		/// First accrual period starts later that issue date.
		/// </summary>
		FractionalFirst = 0,

		/// <summary>
		/// Last accrual period ends earlier than maturity date.
		/// </summary>
		FractionalLast = 1,

		/// <summary>
		/// First full accrual period end earlier than first regular coupon date.
		/// </summary>
		FrontStubPeriod = 2,

		/// <summary>
		/// Last full accrual period ends later than last regular coupon date.
		/// </summary>
		BackStubPeriod = 3,

		/// <summary>
		/// First accrual period starts later than issue date and last accrual period
		/// ends earlier that maturity date.
		/// </summary>
		FractionalFirstFractionalLast = 4,

		/// <summary>
		/// First accrual period starts later than issue date and last full accrual
		/// period ends later than last regular coupon date.
		/// </summary>
		FractionalFirstBackStubPeriod = 5,

		/// <summary>
		/// First full accrual period ends earlier than first regular coupon date and 
		/// last accrual period ends earlier that maturity date.
		/// </summary>
		FrontStubPeriodFractionalLast = 6,

		/// <summary>
		/// First full accrual period ends earlier than first regular coupon date and
		/// last full accrual period ends later than last regular coupon date.
		/// </summary>
		FrontStubPeriodBackStubPeriod = 7,

		/// <summary>
		/// First accrual period ends earlier than first regular coupon date and there
		/// is only one coupon.
		/// </summary>
		FrontStubPeriodOnlyOneCoupon = 8,

		/// <summary>
		/// No anomalies in interest run.
		/// </summary>
		None = 9
	}

	/// <summary>
	/// Enum that describes, which value shall be derived.
	/// </summary>
	[Serializable()]
	public enum TargetValueType
	{
		/// <summary>
		/// Internal rate of return.
		/// </summary>
		Yield = 0,
		
		/// <summary>
		/// Clean price.
		/// </summary>
		CleanPrice = 1
	}

	/// <summary>
	/// Describes taxation methods.
	/// </summary>
	[Serializable()]
	public enum TaxationMethod
	{
		/// <summary>
		/// Indicates taxation method "Abgeltungssteuer".
		/// </summary>
		Abgeltungssteuer = 0,
		
		/// <summary>
		/// Must be taken if passive method is wished.
		/// </summary>
		Other = 1,

		/// <summary>
		/// Indicates an undefined taxation method.
		/// </summary>
		None = 2
	}
}
