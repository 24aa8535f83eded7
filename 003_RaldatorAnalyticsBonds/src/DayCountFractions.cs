using System;
using System.Diagnostics;

namespace Raldator.Analytics.Bonds
{
	/// <summary>
	/// Class to administrate the day count fractions of a bond.
	/// </summary>
	public class DayCountFractions
	{
		/// <summary>
		/// Enum that represents the possible attributes of a period.
		/// </summary>
		protected enum PeriodAttribute
		{
			Specified = 0,
			Complemented = 1,
			Left = 2,
			Right = 3
		}

		/// <summary>
		/// Both references are set once in the constructor; the coupon reference can be swapped
		/// through the Coupons property, but bondAnalytics keeps pointing to the bond of the
		/// original coupons object.
		/// </summary>
		protected BondAnalytics bondAnalytics = null;
		protected Coupons coupons = null;

		// Temporary values.
		protected DateTime previousRegularCouponDate = DateTime.MinValue;
		/// <summary>
		/// Holds the regular coupon dates found by the latest mid-period calculation; each public
		/// method overwrites them before use, so they carry no state between calls.
		/// </summary>
		protected DateTime nextRegularCouponDate = DateTime.MinValue;

		/// <summary>
		/// Assigns the coupons and the pertained bond.
		/// </summary>
		/// <param name="coupons_">The object that describes the assigned coupons.</param>
		internal DayCountFractions( Coupons coupons_ )
		{
			// The coupons object must not be null, because its BondAnalytics is read right away.
			coupons = coupons_;
			bondAnalytics = coupons.BondAnalytics;
		}

		/// <summary>
		/// Reference to coupons data object that is used to calculate DCFs.
		/// </summary>
		public Coupons Coupons
		{
			get { return coupons; }
			set { coupons = value; }
		}

		/// <summary>
		/// Checks if dates used in the coupons object are valid.
		/// E.g. If first coupon date is between issue date and maturity date or is equal
		/// to one or both of them (idempotent case).
		/// </summary>
		/// <returns>True, if requirements are met.</returns>
		public bool CheckRequirements()
		{
			// Returns false and writes a trace line rather than throwing, so callers must check
			// the result before calculating.
			if ( !coupons.CheckDates() )
			{
				System.Diagnostics.Trace.WriteLine( "Error: A error was found in the assigned coupon dates.");
				return false;
			}

			// Everything is okay.
			return true;
		}

		/// <summary>
		/// Calculates the Day Count Fraction between a given date and the pertained bond's
		/// value date. Checks left and right border of coupon dates first to relieve
		/// calculation.
		/// </summary>
		/// <param name="date">The date for which this method calculates the DCF.</param>
		/// <returns>The Day Count Fraction.</returns>
		public double CalculateDayCountFraction( DateTime date )
		{
			// An out-of-range date yields NaN rather than an exception, and NaN propagates through
			// any arithmetic the caller does with it.
			if ( !coupons.CheckDates(date) )
			{
				Trace.WriteLine("Error: Given date: " + date.ToString("dd.MM.yyyy") + " is not between issue date and maturity date of the bond.");
				return double.NaN;
			}

			// ZeroBond
			if ( bondAnalytics.InterestType == InterestType.ZeroBond )
			{
				// A zero bond has no coupon schedule, so a synthetic one-year reference period
				// ending at maturity is used for the actual methods.
				return CalculateDayCountFraction( 
					date,
					bondAnalytics.MaturityDate,
					bondAnalytics.MaturityDate.AddYears(-1),
					bondAnalytics.MaturityDate,
					bondAnalytics.ValueDate,
					bondAnalytics.MaturityDate,
					bondAnalytics.DayCountConvention );
			}

			// Left hand
			if ( date < coupons.FirstCoupon.PeriodMaturityDate )
			{
				// Left hand: the date lies before the first coupon date, so the reference period
				// depends on how the first period deviates from a regular one.
				switch ( coupons.TheoreticalInterestRunAnomaly )
				{
					case InterestRunAnomaly.FractionalFirst:
					case InterestRunAnomaly.FractionalFirstFractionalLast:
					case InterestRunAnomaly.FractionalFirstBackStubPeriod:
						return CalculateDayCountFraction( 
							date,
							coupons.FirstCoupon.PeriodMaturityDate,
							coupons.TheoreticalIssueDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
					case InterestRunAnomaly.FrontStubPeriod:
					case InterestRunAnomaly.FrontStubPeriodFractionalLast:
					case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
						// The date falls in the stub before the theoretical first coupon date; the
						// regular period after that date counts as one full period.
						if ( date <= coupons.TheoreticalFirstCouponDate )
						{
							double dcf = CalculateDayCountFraction(
								date,
								coupons.TheoreticalFirstCouponDate,
								coupons.TheoreticalIssueDate,
								coupons.TheoreticalFirstCouponDate,
								bondAnalytics.ValueDate,
								bondAnalytics.MaturityDate,
								bondAnalytics.DayCountConvention );

							// Adds the whole regular period between the theoretical first coupon
							// date and the first coupon date to the stub fraction.
							dcf += 1;

							return dcf;
						}
						
						// The date is past the theoretical first coupon date, so only the part up
						// to the first coupon date is measured against that regular period.
						return CalculateDayCountFraction(
							date,
							coupons.FirstCoupon.PeriodMaturityDate,
							coupons.TheoreticalFirstCouponDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
					default:
						// Here is a regular coupon. Therefore the middle coupon method can be used
						// to calculate the Day Count Fraction.
						return CalculateDayCountFraction( 
							date,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.IssueDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
				}
			}
            
			// Right hand
			if ( date >= coupons.LastCoupon.PeriodMaturityDate )
			{
				// Right hand: the date lies on or after the last coupon date, so the reference
				// period depends on how the final period deviates.
				switch ( coupons.TheoreticalInterestRunAnomaly )
				{
					case InterestRunAnomaly.FractionalLast:
					case InterestRunAnomaly.FractionalFirstFractionalLast:
					case InterestRunAnomaly.FrontStubPeriodFractionalLast:
						return CalculateDayCountFraction( 
							date,
							bondAnalytics.MaturityDate,
							coupons.LastCoupon.PeriodMaturityDate,
							coupons.TheoreticalMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
					case InterestRunAnomaly.BackStubPeriod:
					case InterestRunAnomaly.FractionalFirstBackStubPeriod:
					case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
						// Before the theoretical last coupon date, the remaining time is split in
						// two parts, each measured against its own reference period.
						if ( date <= coupons.TheoreticalLastCouponDate )
						{
							// dcf = [dcf to tlcd] + [dcf from tlcd to md]

							double dcf_bu = CalculateDayCountFraction(
								date,
								coupons.TheoreticalLastCouponDate,
								coupons.LastCoupon.PeriodMaturityDate,
								coupons.TheoreticalLastCouponDate,
								bondAnalytics.ValueDate,
								bondAnalytics.MaturityDate,
								bondAnalytics.DayCountConvention );

							double dcf_other_bu = CalculateDayCountFraction(
								coupons.TheoreticalLastCouponDate,
								bondAnalytics.MaturityDate,
								coupons.TheoreticalLastCouponDate,
								coupons.TheoreticalMaturityDate,
								bondAnalytics.ValueDate,
								bondAnalytics.MaturityDate,
								bondAnalytics.DayCountConvention);

							// The second part spans the theoretical last coupon date to maturity
							// and does not depend on the given date.
							return ( dcf_bu + dcf_other_bu );
						}
	
						return CalculateDayCountFraction(
							date,
							bondAnalytics.MaturityDate,
							coupons.TheoreticalLastCouponDate,
							coupons.TheoreticalMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
					default:
						return CalculateDayCountFraction( 
							date,
							bondAnalytics.MaturityDate,
							coupons.LastCoupon.PeriodMaturityDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
				}
			}

			// We are somewhere in between.
			previousRegularCouponDate = coupons.GetPreviousRegularCoupon( date ).PeriodMaturityDate;
			// Mid-period: the enclosing regular coupon dates form both the accrual end and the
			// reference period.
			nextRegularCouponDate = coupons.GetNextRegularCoupon( date ).PeriodMaturityDate;

			return CalculateDayCountFraction( 
				date,
				nextRegularCouponDate,
				previousRegularCouponDate,
				nextRegularCouponDate,
				bondAnalytics.ValueDate,
				bondAnalytics.MaturityDate,
				bondAnalytics.DayCountConvention );
		}

		/// <summary>
		/// Calculates the Day Count Fraction from beginning of accrued interest to value date.
		/// </summary>
		/// <returns>The day count fraction from accrued interest start to value date.</returns>
		public double CalculateDayCountFractionForAccruedInterest()
		{
			// A value date in a regular period accrues from the previous regular coupon date, so
			// the anomaly cases below do not apply.
			if ( coupons.FirstCoupon.PeriodMaturityDate <= bondAnalytics.ValueDate && bondAnalytics.ValueDate < coupons.LastCoupon.PeriodMaturityDate )
			{
				previousRegularCouponDate = coupons.GetPreviousRegularCoupon( bondAnalytics.ValueDate ).PeriodMaturityDate;
				nextRegularCouponDate = coupons.GetNextRegularCoupon( bondAnalytics.ValueDate ).PeriodMaturityDate;

				return CalculateDayCountFraction( 
					previousRegularCouponDate,
					bondAnalytics.ValueDate,
					previousRegularCouponDate,
					nextRegularCouponDate,
					bondAnalytics.ValueDate,
					bondAnalytics.MaturityDate,
					bondAnalytics.DayCountConvention );
			}
			

			// Left hand
			if ( bondAnalytics.ValueDate < coupons.FirstCoupon.PeriodMaturityDate )
			{
				// The value date lies before the first coupon date, so interest accrues from the
				// issue date.
				switch ( coupons.TheoreticalInterestRunAnomaly )
				{
					case InterestRunAnomaly.FractionalFirst:
					case InterestRunAnomaly.FractionalFirstFractionalLast:
					case InterestRunAnomaly.FractionalFirstBackStubPeriod:
						return CalculateDayCountFraction( 
							bondAnalytics.IssueDate,
							bondAnalytics.ValueDate,
							coupons.TheoreticalIssueDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
					case InterestRunAnomaly.FrontStubPeriod:
					case InterestRunAnomaly.FrontStubPeriodFractionalLast:
					case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
						// The value date lies inside the front stub; the stub is measured against
						// the theoretical period ending at the theoretical first coupon date.
						if ( bondAnalytics.ValueDate <= coupons.TheoreticalFirstCouponDate )
						{
							return CalculateDayCountFraction(
								bondAnalytics.IssueDate,
								bondAnalytics.ValueDate,
								coupons.TheoreticalIssueDate,
								coupons.TheoreticalFirstCouponDate,
								bondAnalytics.ValueDate,
								bondAnalytics.MaturityDate,
								bondAnalytics.DayCountConvention );
						}

						// Chained method.
						double first = CalculateDayCountFraction(
							bondAnalytics.IssueDate,
							coupons.TheoreticalFirstCouponDate,
							coupons.TheoreticalIssueDate,
							coupons.TheoreticalFirstCouponDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention);

						double second = CalculateDayCountFraction(
							coupons.TheoreticalFirstCouponDate,
							bondAnalytics.ValueDate,
							coupons.TheoreticalFirstCouponDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention);

						double result = first + second;

						return result;
					default:
						// Here is a regular coupon. Therefore the middle coupon method can be used
						// to calculate the Day Count Fraction.
						return CalculateDayCountFraction( 
							bondAnalytics.IssueDate,
							bondAnalytics.ValueDate,
							bondAnalytics.IssueDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
				}
			}
            
			// Right hand
			if ( bondAnalytics.ValueDate >= coupons.LastCoupon.PeriodMaturityDate )
			{
				switch ( coupons.TheoreticalInterestRunAnomaly )
				{
					case InterestRunAnomaly.FractionalLast:
					case InterestRunAnomaly.FractionalFirstFractionalLast:
					case InterestRunAnomaly.FrontStubPeriodFractionalLast:
						return CalculateDayCountFraction( 
							coupons.LastCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							coupons.LastCoupon.PeriodMaturityDate,
							coupons.TheoreticalMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
					case InterestRunAnomaly.BackStubPeriod:
					case InterestRunAnomaly.FractionalFirstBackStubPeriod:
					case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
						// The value date is still inside the first regular period after the last
						// coupon date.
						if ( bondAnalytics.ValueDate <= coupons.TheoreticalLastCouponDate )
						{
							return CalculateDayCountFraction(
								coupons.LastCoupon.PeriodMaturityDate,
								bondAnalytics.ValueDate,
								coupons.LastCoupon.PeriodMaturityDate,
								coupons.TheoreticalLastCouponDate,
								bondAnalytics.ValueDate,
								bondAnalytics.MaturityDate,
								bondAnalytics.DayCountConvention );
						}

						// The regular period from the last coupon date to the theoretical last
						// coupon date has fully accrued and counts as one full period.
						double dcf = 1.0 + CalculateDayCountFraction(
							coupons.TheoreticalLastCouponDate,
							bondAnalytics.ValueDate,
							coupons.TheoreticalLastCouponDate,
							coupons.TheoreticalMaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention);

						return dcf;
					default:
						return CalculateDayCountFraction( 
							coupons.LastCoupon.PeriodMaturityDate,
							bondAnalytics.ValueDate,
							coupons.LastCoupon.PeriodMaturityDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.ValueDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention );
				}
			}

			// Should never reach that point.
			return double.NaN;
		}

		/// <summary>
		/// Calculate day count fraction from period start date to period end date.
		/// </summary>
		/// <remarks>
		/// ISDA Definitions 2000, 4.16:
		/// "...The Fixed Rate Day Count Fraction or Floating Rate Day Count Fraction will be calculated by,
		/// dividing the number of days from...to but excluding the last day...(and) by the quotient of (x)
		/// the number of days in the Calculation Period and (y) the number of Calculation Periods that 
		/// would occur in one year if such periods of like duration ended on the Scheduled Period End Dates,
		/// † provided that where the term, “Compounding Date” is used term it shall be deemed to mean 
		/// “Scheduled Period End Date”.
		/// </remarks>
		/// <param name="accrualPeriodStart">The accrual period start date.</param>
		/// <param name="accrualPeriodEnd">The accrual end date.</param>
		/// <param name="regularCouponPeriodStart">The regular coupon period start date.</param>
		/// <param name="regularCouponPeriodEnd">The regular coupon period end date.</param>
		/// <param name="valueDate">The bonds value date.</param>
		/// <param name="dayCountConvention">Indicates which method is to be used.</param>
		/// <returns>The number of days between start and end.</returns>
		private double CalculateDayCountFraction( 
			DateTime accrualPeriodStart,
			DateTime accrualPeriodEnd,
			DateTime regularCouponPeriodStart,
			DateTime regularCouponPeriodEnd,
			DateTime valueDate,
			DateTime maturityDate,
			DayCountConvention dayCountConvention )
		{
			// Define out value.
			double dcf = double.NaN;

			// The 30/360 family ignores the reference period; only the actual family uses
			// regularCouponPeriodStart and regularCouponPeriodEnd.
			switch (dayCountConvention)
			{
				// 30/360-Methods: act(30). Mostly a orientate on a 360 day year or a 365
				// day year with constant month lengths of 30 days.
				case DayCountConvention.German_30_360:
				case DayCountConvention.ISMA_30_360:
				case DayCountConvention.US_30_360:
				case DayCountConvention.German_30_365:
					dcf = CalculateDayCountFraction_30_360_Method(
						accrualPeriodStart,
						accrualPeriodEnd,
						valueDate,
						maturityDate,
						dayCountConvention);
					break;

				// Here is the "act(x)"-family.
				case DayCountConvention.English_act_365_366:
				case DayCountConvention.French_act_360:
				case DayCountConvention.English_act_365:
				case DayCountConvention.ISMA_act_act:
				case DayCountConvention.ISDA_act_act:
					dcf = CalculateDayCountFraction_ActualMethod(
						accrualPeriodStart,
						accrualPeriodEnd,
						regularCouponPeriodStart,
						regularCouponPeriodEnd,
						valueDate,
						maturityDate,
						dayCountConvention);
					break;
				default:
					string msg = "No implementation for calculation of day count fraction according to day count convention '"
						+ dayCountConvention.ToString() + "'.";

					// An unsupported convention, including None, throws instead of returning NaN.
					throw new Exception(msg);
			}

			// Return the result.
			return dcf;
		}		 

		/// <summary>
		/// Some common rules for the calculation of interest of payment instrumens such as bonds.
		/// Compare: "Day-count-conventions" by David Shirreff.
		/// </summary>
		/// <param name="accrualPeriodStart">The accrual period start date.</param>
		/// <param name="accrualPeriodEnd">The accrual end date.</param>
		/// <param name="valueDate">The bonds value date.</param>
		/// <param name="dayCountConvention">Indicates which method is to be used.</param>
		/// <returns>The number of days between start and end.</returns>
		private double CalculateDayCountFraction_30_360_Method(
			DateTime accrualPeriodStart,
			DateTime accrualPeriodEnd,
			DateTime valueDate,
			DateTime maturityDate,
			DayCountConvention dayCountConvention)
		{
			int denominator = 0;

			int day1 = accrualPeriodStart.Day;
			int month1 = accrualPeriodStart.Month;
			int year1 = accrualPeriodStart.Year;
			
			int day2 = accrualPeriodEnd.Day;
			int month2 = accrualPeriodEnd.Month;
			int year2 = accrualPeriodEnd.Year;

			switch (dayCountConvention)
			{
				// 30/360-German-method (30E/360, 30/360(Annual), Euro Bond Basis):
				
				case DayCountConvention.German_30_360:
					// German 30/360 moves any month-end start day to 30, so Feb 28 in a common
					// year counts as day 30.
					if (day1 == DateTime.DaysInMonth(year1, month1))
					{
						day1 = 30;
					} 

					// A February month-end is kept as is only when it is the maturity date; every
					// other month-end end day becomes 30.
					if (day2 == DateTime.DaysInMonth(year2, month2) &&
						!(accrualPeriodEnd.Equals(maturityDate) && month2 == 2))
					{
						day2 = 30;
					}

					denominator = 360;
					break;

				// 30/360-ISMA-Method:
				case DayCountConvention.ISMA_30_360:
					if (day1 == 31)
					{
						day1 = 30;
					}

					if (day2 == 31)
					{
						day2 = 30;
					}

					denominator = 360;
					break;

					// 30/360-30/360 US basis Method:
				case DayCountConvention.US_30_360:
					// US 30/360 adjusts February month-ends only when the value date is also a
					// month-end. The end day is checked first, because the day1 rule below changes
					// the start day this check reads.
					if (valueDate.Day == DateTime.DaysInMonth(valueDate.Year, valueDate.Month)
						&& day1 == DateTime.DaysInMonth(year1, month1)
						&& month1 == 2
						&& day2 == DateTime.DaysInMonth(year2, month2)
						&& month2 == 2)
					{
						day2 = 30;
					} 
					
					if (valueDate.Day == DateTime.DaysInMonth(valueDate.Year, valueDate.Month)
						&& day1 == DateTime.DaysInMonth(year1, month1)
						&& month1 == 2)
					{
						day1 = 30;
					} 
					
					// Day1 is still unadjusted here, so both 30 and 31 must be tested; the order
					// of these two rules matters.
					if (day2 == 31 && (day1 == 30 || day1 == 31))
					{
						day2 = 30;
					} 
					
					if (day1 == 31)
					{
						day1 = 30;
					}

					denominator = 360;
					break;

				// 30/365-German-method:
				case DayCountConvention.German_30_365:
					if (day1 == DateTime.DaysInMonth(year1, month1))
					{
						day1 = 30;
					}

					// Unlike German 30/360, any February end day and the maturity date keep their
					// real day number.
					if (day2 == DateTime.DaysInMonth(year2, month2)
						&& !accrualPeriodEnd.Equals(maturityDate) && !(month2 == 2))
					{
						day2 = 30;
					}

					denominator = 365;
					break;

				default:
					string msg = "DayCountFractions.CalculateDayCountFraction_30_360_Method - " +
						"No implementation for calculation of day count fraction according to day count convention '"
						+ dayCountConvention.ToString() + "'.";

					throw new Exception(msg);
			}

			// Every case above either sets a non-zero denominator or throws, so this branch is
			// never taken.
			if (denominator == 0)
			{
				return double.NaN;
			}

			// Each month counts 30 days and each year 360. Example: Jan 31 to Jul 31 in German
			// 30/360 gives 30*6 + (30-30) = 180, and 180/360 = 0.5.
			int absSum = 360 * (year2 - year1) + 30 * (month2 - month1) + (day2 - day1);

			double result = (double)absSum / (double)denominator;

			// The year fraction is scaled to coupon periods; with a frequency of 2 the 0.5 above
			// becomes 1.0 period.
			result *= (double)coupons.Frequency;

			return result;
		}

		/// <summary>
		/// Calculates the day count fraction according to the actual methods.
		/// </summary>
		/// <param name="accrualPeriodStart">The accrual period start date.</param>
		/// <param name="accrualPeriodEnd">The accrual end date.</param>
		/// <param name="regularCouponPeriodStart">The regular coupon period start date.</param>
		/// <param name="regularCouponPeriodEnd">The regular coupon period end date.</param>
		/// <param name="valueDate">The bonds value date.</param>
		/// <param name="dayCountConvention">Indicates which method is to be used.</param>
		/// <returns>The day count fraction.</returns>
		private double CalculateDayCountFraction_ActualMethod( 
			DateTime accrualPeriodStart,
			DateTime accrualPeriodEnd,
			DateTime regularCouponPeriodStart,
			DateTime regularCouponPeriodEnd,
			DateTime valueDate,
			DateTime maturityDate,
			DayCountConvention dayCountConvention )
		{
			double val = double.NaN;

			switch (dayCountConvention)
			{
				case DayCountConvention.English_act_365_366:
				case DayCountConvention.French_act_360:
				case DayCountConvention.English_act_365:
				case DayCountConvention.ISMA_act_act:
					// 1. Fall: Kupontag...Kupontag,  alich zu Midlle-Coupon Format (bruns nr 144, emissionsrendite...),
					// nach ISMA: Compare http://www.isma.co.uk/training/ismaonlinetrainingcourse/english/lesson03/topic05/pg3.html#2
					// Wegen dieser Feststellung:
					// (From http://www.icma-group.org/Resource/DynamicModule/ICMA_SharedDocuments/ICMA_Deliverable/General/False/868_6457/)
					// ISMA Recommendation 126:
					// "In order to avoid the extra cost of a computer re-calculation of the entire stream..."
					// ergibt sich unter den Bedingunge ein anderes, sauberes Verfahren.
					if ( accrualPeriodStart.Equals( regularCouponPeriodStart ) && accrualPeriodEnd.Equals( regularCouponPeriodEnd ) )
					{
						val = 1;
					}
					else
					{
						val = 0;

						// 2. Fall: Beliebiger Wert wird dazwischen bewertet.
						// Hier nach der ACTUAL-Methode, also incl Schalttage zurechnen,z.B. French Treasury Notes
						// Compare: http://www.isma.co.uk/training/ismaonlinetrainingcourse/english/lesson03/topic05/pg4.html#5
						int denominator = Math.Abs(DateUtils.CountDays( 
							accrualPeriodStart,
							accrualPeriodEnd,
							dayCountConvention,
							maturityDate,
							true ));

						int numerator = Math.Abs(DateUtils.CountDays(
							regularCouponPeriodStart,
							regularCouponPeriodEnd,
							dayCountConvention,
							maturityDate,
							false ));

						// A zero-length reference period leaves the result at 0 instead of
						// dividing by zero.
						if ( numerator > 0 )
						{
							val = ( (double)denominator / (double)numerator );
						}
					}
					break;
				case DayCountConvention.ISDA_act_act:
					int days365 = 0;
					int days366 = 0;

					// ISDA act/act splits the days by calendar year, counting leap-year days over
					// 366 and the rest over 365. Example: Dec 1, 2023 to Mar 1, 2024 gives 31/365
					// + 60/366.
					for ( int year = accrualPeriodStart.Year; year <= accrualPeriodEnd.Year; year++ )
					{
						int duration = 0;

						if ( year == accrualPeriodStart.Year && year == accrualPeriodEnd.Year )
						{
							// Truncating to int drops any time of day, so dates with a time part
							// can lose a day.
							duration = ( int ) accrualPeriodEnd.Subtract( accrualPeriodStart ).TotalDays;
						}
						else if ( year == accrualPeriodStart.Year )
						{
							DateTime nextYear = new DateTime( year + 1 , 1 , 1 );
							duration = ( int ) nextYear.Subtract( accrualPeriodStart ).TotalDays;
						}
						else if ( year == accrualPeriodEnd.Year )
						{
							DateTime prevYear = new DateTime( year , 1 , 1 );
							TimeSpan finalPart = accrualPeriodEnd.Subtract( prevYear );
							duration += ( int ) finalPart.TotalDays;
						}
						else
						{
							if ( DateTime.IsLeapYear( year ) )
							{
								duration += 366;
							}
							else
							{
								duration += 365;
							}
						}

						if ( DateTime.IsLeapYear( year ) )
						{
							days366 += duration;
						}
						else
						{
							days365 += duration;
						}
					}

					// The year fraction is scaled by the coupon frequency, like the other branches.
					val = ( days365 / 365.0d + days366 / 366.0d ) * (double)coupons.Frequency;

					break;
				default:
					string msg = "No implementation for calculation of day count fraction according to day count convention '"
						+ dayCountConvention.ToString() + "'.";

					throw new Exception(msg);
			}

			// Return the result.
			return val;
		}

		/// <summary>
		/// Calculates the day count fraction times the coupon frequency per year. This is needed to calculate
		/// a bunch of stuff like yield or accrued interest.
		/// </summary>
		/// <param name="incomingDate">The incoming date for which the calculation shall be made.</param>
		/// <param name="interestType">Enum constant that indicates the interest type of the bond.</param>
		/// <returns>A multiplier for a coupon.</returns>
		public double CalculateCouponMultiplier(DateTime incomingDate, InterestType interestType)
		{
			int num = 0; 
			int denom = 1;

			// Out-of-range dates give 0 rather than NaN, unlike CalculateDayCountFraction.
			if ( incomingDate < bondAnalytics.IssueDate )
			{
				Trace.WriteLine("Error: incomingDate is before issueDate.");
				return 0;
			}

			if ( incomingDate > bondAnalytics.MaturityDate )
			{
				Trace.WriteLine("Error: incomingDate is after maturityDate.");
				return 0;
			}

			if ( interestType == InterestType.ZeroBond )
			{
				return 1;
			}

			// Inside the regular periods every coupon is a full one.
			if ( incomingDate >= coupons.FirstCoupon.PeriodMaturityDate && incomingDate < coupons.LastCoupon.PeriodMaturityDate )
			{
				return 1;
			}

			// Left hand
			if (incomingDate < coupons.FirstCoupon.PeriodMaturityDate)
			{
				switch ( coupons.TheoreticalInterestRunAnomaly )
				{
					case InterestRunAnomaly.FractionalFirst:
					case InterestRunAnomaly.FractionalFirstFractionalLast:
					case InterestRunAnomaly.FractionalFirstBackStubPeriod:

						// Fractional first coupon: the days from issue to the first coupon date
						// divided by the days in the full theoretical period, e.g. 91 of 182 days
						// gives 0.5.
						num = DateUtils.CountDays( 
							bondAnalytics.IssueDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							true );

						denom = DateUtils.CountDays(
							coupons.TheoreticalIssueDate,
							coupons.FirstCoupon.PeriodMaturityDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							false );

						// A non-positive period length falls back to a full coupon instead of
						// dividing by zero.
						if (denom > 0)
						{
							return ((double)num / (double)denom);
						}

						return 1;
					case InterestRunAnomaly.FrontStubPeriod:
					case InterestRunAnomaly.FrontStubPeriodFractionalLast:
					case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:

						num = DateUtils.CountDays( 
							bondAnalytics.IssueDate,
							coupons.TheoreticalFirstCouponDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							true );

						denom = DateUtils.CountDays( 
							coupons.TheoreticalIssueDate,
							coupons.TheoreticalFirstCouponDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							false );

						if (denom > 0)
						{
							// A front stub adds its fraction to the one full regular period that
							// follows the theoretical first coupon date.
							return 1.0 + ((double)num / (double)denom);
						}

						return 1;
					default:
						return 1;
				}
			}
            
			// Right hand
			if (incomingDate.Date >= coupons.LastCoupon.PeriodMaturityDate)
			{
				switch ( coupons.TheoreticalInterestRunAnomaly)
				{
					case InterestRunAnomaly.FractionalLast:
					case InterestRunAnomaly.FractionalFirstFractionalLast:
					case InterestRunAnomaly.FrontStubPeriodFractionalLast:

						num = DateUtils.CountDays(
							coupons.LastCoupon.PeriodMaturityDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							true );

						denom = DateUtils.CountDays(
							coupons.LastCoupon.PeriodMaturityDate,
							coupons.TheoreticalMaturityDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							false );

						if (denom > 0)
						{
							return ((double)num / (double)denom);
						}

						return 1;
					case InterestRunAnomaly.BackStubPeriod:
					case InterestRunAnomaly.FractionalFirstBackStubPeriod:
					case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:

						num = DateUtils.CountDays(
							coupons.TheoreticalLastCouponDate,
							bondAnalytics.MaturityDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							true );

						denom = DateUtils.CountDays(
							coupons.TheoreticalLastCouponDate,
							coupons.TheoreticalMaturityDate,
							bondAnalytics.DayCountConvention,
							bondAnalytics.MaturityDate,
							false );

						if (denom > 0)
						{
							// A back stub pays the full period up to the theoretical last coupon
							// date plus the fraction from there to maturity.
							return 1.0 + ((double)num / (double)denom);
						}

						return 1;
					default:
						return 1;
				}
			}

			// Seems to be inconsistent.
			Trace.WriteLine("Error: Period check not disjunctive.");
			// Reached only if none of the ranges matched, for example when the coupon dates are
			// inconsistent.
			return 0;
		}
 
		/// <summary>
		/// Calculates the coupon frequency according to bond Day Count Convention.
		/// CAUTION: The DAY COUNT METHOD here used by the particular bond must be equal
		/// to the DAY COUNT METHOD used to compute 'the day count fraction multiplier' (CalculateCouponMultiplier()).
		/// </summary>
		/// <param name="incomingDate">The date for which the coupon frequency will be adapted.</param>
		/// <returns>The adapted coupon frequency in relation to bond day count convention.</returns>
		public double CalculateAdaptedCouponFrequency( DateTime incomingDate )
		{
			DateTime start = DateTime.MinValue;
			DateTime end = DateTime.MinValue;
			double denominator = double.NaN;
			double coupFreq = double.NaN;

			// Only act/360 and act/365 adapt the frequency; all other conventions, including ISDA
			// and the 30/360 family, return the nominal frequency unchanged.
			switch(bondAnalytics.DayCountConvention)
			{
				// c * 360 / min[..]
				case DayCountConvention.French_act_360:
					denominator = 360;
					break;
				// c * 365 / number of days between kp dates
				case DayCountConvention.English_act_365:
					denominator = 365;
					break;
				// In case of ISMA and ISDA the coup freq needs no adaption.
				case DayCountConvention.ISMA_act_act:
					return coupons.Frequency;
				default:
					return coupons.Frequency;
			}
		
			// Check if incoming date is between issue date and first coupon date (left hand).
			if ( incomingDate <= coupons.FirstCoupon.PeriodMaturityDate && incomingDate >= bondAnalytics.IssueDate )
			{
				start = bondAnalytics.IssueDate;
				end = coupons.FirstCoupon.PeriodMaturityDate;
				coupFreq = DateUtils.CountDays( start, end, bondAnalytics.DayCountConvention,
					bondAnalytics.MaturityDate, true );
				// The frequency becomes the days-per-year basis divided by the actual period
				// length; a zero-day period divides by zero and gives infinity. Example: 360/90 =
				// 4.
				return ( denominator / coupFreq );
			}

			// Check if incoming date is between last regular coupon date and maturity date (right hand).
			if ( incomingDate >= coupons.LastCoupon.PeriodMaturityDate && incomingDate <= bondAnalytics.MaturityDate )
			{
				start = coupons.LastCoupon.PeriodMaturityDate;
				end = bondAnalytics.MaturityDate;
				coupFreq = DateUtils.CountDays( start, end, bondAnalytics.DayCountConvention,
					bondAnalytics.MaturityDate, true );
				return ( denominator / coupFreq );
			}
	
			// Mid Coupon Case.
			for ( int index = 0; index < coupons.Count; index++ )
			{
				start = coupons.GetPreviousRegularCoupon( coupons[ index ].PeriodMaturityDate ).PeriodMaturityDate;
				end = coupons.GetNextRegularCoupon( coupons[ index ].PeriodMaturityDate ).PeriodMaturityDate;

				if ( incomingDate.Date > start && incomingDate <= end )
				{
					coupFreq = DateUtils.CountDays( start, end, bondAnalytics.DayCountConvention,
						bondAnalytics.MaturityDate, true );
					return ( denominator / coupFreq );
				}
			}
			// A date outside every range, such as one before issue, yields NaN.
			return double.NaN;
		}
	}
}
