/*
 * Date helpers for bond analytics: they parse and format digit-only date strings, step dates by
 * months under a rolling rule, and count days under several day-count conventions. CountDays is
 * the counting entry point. For each convention, and for the numerator or the other role, it picks
 * one of the private counters CountDaysActual, CountDays360, CountDays360ToMaturityDate or
 * CountDays365. The 30/360 counters walk day slots month by month, treating every month as 30
 * slots. The walking counters return -1 when the start is after the end, and a failed parse
 * returns the shared NotADate sentinel instead of throwing.
 */
using System;
using System.Globalization;
using System.Diagnostics;

namespace Raldator.Analytics.Bonds
{
	public class DateUtils
    {
        /// <summary>
        /// Digit-only patterns of 14, 12, 8, 6 and 4 characters; ParseExact accepts input matching
        /// any one of them, and the two write helpers below produce the 8- and 12-character forms.
        /// </summary>
        private static string[] isoFormats = {"yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd", "HHmmss", "HHmm"};
        private static CultureInfo isoFormatProvider = new CultureInfo("de-DE", true);
        /// <summary>
        /// Zero-tick sentinel that parseISO8601 returns on failure, so callers compare against it.
        /// </summary>
        public static DateTime NotADate = new DateTime(0);
        /// <summary>
        /// The same sentinel converted once to an OLE Automation double, for comparisons with
        /// values held in that form.
        /// </summary>
        public static double NotADateOA = DateUtils.NotADate.ToOADate();

        public static DateTime parseISO8601(string isoDateTime)
		{
			// A three-digit time such as "930" gets a leading zero to become "0930", matching
			// HHmm. Length is read before the try and before any whitespace is trimmed, so a null
			// input throws here.
			if(isoDateTime.Length == 3){
				isoDateTime = "0" + isoDateTime;
			}else if(isoDateTime.Length == 11){
				// Eleven characters are read as eight date digits plus a three-digit time; the
				// zero goes in at index 8, so date digits followed by "930" become date digits
				// followed by "0930", matching yyyyMMddHHmm.
				isoDateTime = isoDateTime.Substring(0, 8) + "0" + isoDateTime.Substring(8);
			}

			try{
				DateTime tmpDateTime = DateTime.ParseExact(isoDateTime, DateUtils.isoFormats, DateUtils.isoFormatProvider, DateTimeStyles.AllowWhiteSpaces);
				return tmpDateTime;
			}catch(Exception e){
				Trace.WriteLine("Cannot parse string: " + isoDateTime + "\n" + e.ToString());
				return DateUtils.NotADate;
			}
		}
		
		public static string getISO8601DateString(DateTime date)
		{
			return date.ToString("yyyyMMdd");
		}
		
		public static string getISO8601DateTimeString(DateTime date)
		{
			// Minute precision, matching the 12-character pattern; seconds are dropped.
			return date.ToString("yyyyMMddHHmm");
		}
		
		public static DateTime EndOfToday
		{
			get{ 
				// Returns local midnight at the start of tomorrow, not a time late today.
				DateTime now = DateTime.Now;
				DateTime tomorrow = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
				tomorrow = tomorrow.AddDays(1);
				return tomorrow;
			}
		}
		
		public static DateTime AddMonthsToDate(DateTime date, int monthsToAdd, RollingRule rollingRule)
		{			 
			DateTime newDate = date;

			switch (rollingRule) {
				case RollingRule.ISMA99_ULTIMO:
					DateTime preliminaryDate = date.AddMonths (monthsToAdd);
					// Only when the source date is the last day of its own month is the result
					// pinned to the last day of the target month: from 30 April, one month gives
					// AddMonths' 30 May, pinned to 31 May. Otherwise AddMonths clamps, for example
					// a 31st to the 30th of a 30-day month.
					if (DateTime.DaysInMonth (date.Year, date.Month) == date.Day) {
						newDate = new DateTime (preliminaryDate.Year, preliminaryDate.Month, DateTime.DaysInMonth (preliminaryDate.Year, preliminaryDate.Month));
					}else
						newDate = preliminaryDate;
					break;
				default:
					newDate = date.AddMonths (monthsToAdd);
					break;
			}
			
			return newDate;
		}
		
		public static int CountDays(DateTime startDate, DateTime endDate, DayCountConvention dayCountConvention, DateTime maturityDate, bool isNumerator){
			// Every branch, the defaults included, overwrites this start value.
			int res = int.MinValue;
			if(isNumerator)
				switch (dayCountConvention) {
					case DayCountConvention.English_act_365_366:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					case DayCountConvention.English_act_365:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					case DayCountConvention.French_act_360:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					case DayCountConvention.German_30_360:
						// Equals compares full DateTime values with their times, so only an end
						// exactly equal to maturityDate selects the maturity counter.
						if(endDate.Equals(maturityDate))
							res = DateUtils.CountDays360ToMaturityDate(startDate, endDate);
						else
							res = DateUtils.CountDays360(startDate, endDate);
						break;
					case DayCountConvention.German_30_365:
						// German_30_365 counts this side with the 30/360 walk; the other branch
						// uses CountDays365.
						res = DateUtils.CountDays360(startDate, endDate);
						break;
					case DayCountConvention.ISDA_act_act:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					case DayCountConvention.ISMA_act_act:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					default:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
				}
			else
				switch (dayCountConvention) {
					case DayCountConvention.English_act_365_366:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					case DayCountConvention.English_act_365:
						// Both 365 variants here drop each 29 February between the dates from the
						// actual count.
						res = DateUtils.CountDays365(startDate, endDate);
						break;
					case DayCountConvention.French_act_360:
						res = DateUtils.CountDays360(startDate, endDate);
						break;
					case DayCountConvention.German_30_360:
						res = DateUtils.CountDays360(startDate, endDate);
						break;
					case DayCountConvention.German_30_365:
						res = DateUtils.CountDays365(startDate, endDate);
						break;
					case DayCountConvention.ISDA_act_act:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					case DayCountConvention.ISMA_act_act:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
					default:
						res = DateUtils.CountDaysActual(startDate, endDate);
						break;
				}

			return res;

		}
		
		/// <summary>
		/// Same computation as CountDaysActual.
		/// </summary>
		private static int CountDaysISMA_act_act(DateTime startDate, DateTime endDate)
		{
			return (new TimeSpan(endDate.Date.Ticks - startDate.Date.Ticks)).Days;
		}
		
		/// <summary>
		/// Slot walk like CountDays360ToMaturityDate, but the count starts at 0 and a start on
		/// February's last day begins at slot 30. Every slot from start through end is counted, so
		/// the 15th to the 15th of the next month gives 31.
		/// </summary>
		private static int CountDaysGerman_30_360(DateTime startDate, DateTime endDate)
		{
			int res = int.MinValue;

			if (startDate > endDate) {
				Trace.WriteLine ("Start-date is later than end-date");
				return -1;
			} else {
				bool startDateEquals31 = startDate.Day == 31;
				bool endDateEquals31 = endDate.Day == 31;
				bool startDateEqualsLastDayInFeb = startDate.Month == 2 && startDate.Day == DateTime.DaysInMonth (startDate.Year, 2);
	
				DateTime adjustedStartDate = startDate;
				DateTime adjustedEndDate = endDate;
	
				if (startDateEquals31) {
					adjustedStartDate = new DateTime (startDate.Year, startDate.Month, 30);
				}
				
				if (endDateEquals31) {
					adjustedEndDate = new DateTime (endDate.Year, endDate.Month, 30);
				}

				int numberOfYearsByDate = 0;
				int numberOfMonthsByDate = 0;
				int numberOfDaysBy30_360Rule = 0;

				int actualLoopYear = adjustedStartDate.Year;
				int actualLoopMonth = adjustedStartDate.Month;
				int actualLoopDay;
				
				if (startDateEqualsLastDayInFeb)
					actualLoopDay = 30;
				else
					actualLoopDay = adjustedStartDate.Day;

				for(DateTime loopDate = startDate; loopDate < adjustedEndDate && actualLoopYear <= adjustedEndDate.Year; actualLoopYear++){
					// Despite its name, day holds the year being walked (start year plus completed
					// years) and feeds the February tests.
					int day = adjustedStartDate.Year + numberOfYearsByDate;
						for(; loopDate < adjustedEndDate && actualLoopMonth <= 12; actualLoopMonth++)
						{
							for(; loopDate < adjustedEndDate && actualLoopDay <= 30; actualLoopDay++)
							{
							if(actualLoopMonth == 2 && actualLoopDay == DateTime.DaysInMonth(day, 2)){
									if(DateTime.IsLeapYear(day))
										numberOfDaysBy30_360Rule += 2;
									else
										numberOfDaysBy30_360Rule += 3;

									loopDate = new DateTime(actualLoopYear, actualLoopMonth, actualLoopDay);
									
									break;
								}else{
									numberOfDaysBy30_360Rule += 1;

									if(actualLoopMonth == 2 && actualLoopDay > DateTime.DaysInMonth(actualLoopYear, actualLoopMonth))
										loopDate = new DateTime(actualLoopYear, actualLoopMonth, DateTime.DaysInMonth(actualLoopYear, actualLoopMonth));
									else
										loopDate = new DateTime(actualLoopYear, actualLoopMonth, actualLoopDay);
								}
							} // end: for -- day loop

							actualLoopDay = 1;

							numberOfMonthsByDate += 1;
						} // end: for -- month loop

					actualLoopMonth = 1;

					numberOfYearsByDate += 1;
				} // end: for -- year loop
				res = numberOfDaysBy30_360Rule;
				return res;
			}
		}
		
		private static int CountDaysActual(DateTime startDate, DateTime endDate)
		{
			// Only date parts count: 23:00 to 01:00 the next day gives 1, and an end before the
			// start gives a negative result.
			return (new TimeSpan(endDate.Date.Ticks - startDate.Date.Ticks)).Days;
		}
		
		private static int CountDays360(DateTime startDate, DateTime endDate)
		{
			int res = int.MinValue;
			
			if(startDate > endDate)
			{
				System.Diagnostics.Trace.WriteLine("Start date is later than end date.");
				return -1;
			}
			else 
			{
				// This check compares dates, while the test above compares full values, so the
				// same day with different times gives 0.
				if(startDate.Date.Equals(endDate.Date)){
						return 0;
				}else{
					bool startDateEquals31 = startDate.Day == 31;
					bool endDateEquals31 = endDate.Day == 31;
					// A start on February's last day is moved to slot 30, so it counts one slot to
					// reach 1 March.
					bool startDateEqualsLastDayInFeb = startDate.Month == 2 && startDate.Day == DateTime.DaysInMonth(startDate.Year, 2);
	
					DateTime adjustedStartDate = startDate;
					DateTime adjustedEndDate = endDate;
	
					// A 31st becomes the 30th on both ends, so a 31st is never a slot of its own.
					if (startDateEquals31) {
						adjustedStartDate = new DateTime (startDate.Year, startDate.Month, 30);
					}
				
					if (endDateEquals31) {
						adjustedEndDate = new DateTime (endDate.Year, endDate.Month, 30);
					}
					
					int numberOfYearsByDate = 0;
					int numberOfMonthsByDate = 0;
					int numberOfDaysBy30_360Rule = 0;
					
					int actualLoopYear = adjustedStartDate.Year;
					int actualLoopMonth = adjustedStartDate.Month;
					
					// Each counted slot moves currentDateValue to the next calendar day, and the
					// loops stop once it reaches the adjusted end, so the end slot itself is not
					// counted.
					DateTime currentDateValue = startDate;

					int actualLoopDay = 0;

					if (startDateEqualsLastDayInFeb)
						actualLoopDay = 30;
					else
						actualLoopDay = adjustedStartDate.Day;
				
					for(; currentDateValue < adjustedEndDate && actualLoopYear <= adjustedEndDate.Year; actualLoopYear++){
						int day = adjustedStartDate.Year + numberOfYearsByDate;

						for(; currentDateValue < adjustedEndDate && actualLoopMonth <= 12; actualLoopMonth++)
						{	
							for(; currentDateValue < adjustedEndDate && actualLoopDay <= 30; actualLoopDay++){

								// The real last day of February is counted together with the
								// missing slots in one step, 2 in a leap year or 3 otherwise, and
								// the walk moves to 1 March. This keeps February at 30 counted days.
								if(actualLoopMonth == 2 && actualLoopDay == DateTime.DaysInMonth(day, 2)){
									if(DateTime.IsLeapYear(day))
										numberOfDaysBy30_360Rule += 2;
									else
										numberOfDaysBy30_360Rule += 3;
									currentDateValue = new DateTime(actualLoopYear, 3, 1);
									break;
								}else{
									numberOfDaysBy30_360Rule += 1;
								
									// From the 15th to the 15th of the next month, slots 15 to 30
									// add 16, slot 30 jumps to the 1st, and slots 1 to 14 add 14,
									// for a total of 30. Slot 30 of a 31-day month also jumps,
									// which skips the 31st.
									if(actualLoopDay < DateTime.DaysInMonth(actualLoopYear, actualLoopMonth) && actualLoopDay < 30)
										currentDateValue = new DateTime(actualLoopYear, actualLoopMonth, actualLoopDay + 1);
								
									else if(actualLoopMonth < 12)
										currentDateValue = new DateTime(actualLoopYear, actualLoopMonth + 1, 1);  
								
									else 
										currentDateValue = new DateTime(actualLoopYear + 1, 1, 1); 
								}
							}
							
							// Months after the first start at slot 1.
							actualLoopDay = 1;
							
							numberOfMonthsByDate += 1;
						}
						
						// After December the walk restarts at January of the next year; day
						// follows because numberOfYearsByDate grows here.
						actualLoopMonth = 1;
					  
						numberOfYearsByDate += 1;
					}

					res = numberOfDaysBy30_360Rule;
					return res;
				}
			}
		}
		
		/// <summary>
		/// Same checks as CountDays360, but without the February-end start adjustment. Here
		/// loopDate is set to the slot just counted rather than to the next day, so the end slot is
		/// counted.
		/// </summary>
		private static int CountDays360ToMaturityDate(DateTime startDate, DateTime endDate)
		{
			int res = int.MinValue;
			
			if(startDate > endDate)
			{
				System.Diagnostics.Trace.WriteLine("Start-date is later than end-date.");
				return -1;
			}
			else 
			{
				if(startDate.Date.Equals(endDate.Date)){
						return 0;
				}else{
					bool startDateEquals31 = startDate.Day == 31;
					bool endDateEquals31 = endDate.Day == 31;
			
					DateTime adjustedStartDate = startDate;
					DateTime adjustedEndDate = endDate;
	
					if (startDateEquals31) {
						adjustedStartDate = new DateTime (startDate.Year, startDate.Month, 30);
					}
					if (endDateEquals31) {
						adjustedEndDate = new DateTime (endDate.Year, endDate.Month, 30);
					}
					
					int numberOfYearsByDate = 0;
					int numberOfMonthsByDate = 0;
					// Starting at -1 offsets counting the end slot itself: the 15th to the 15th of
					// the next month gives 30.
					int numberOfDaysBy30_360Rule = -1;

					int actualLoopYear = adjustedStartDate.Year;
					int actualLoopMonth = adjustedStartDate.Month;
					int actualLoopDay = adjustedStartDate.Day;
				
					for(DateTime loopDate = startDate; loopDate < adjustedEndDate && actualLoopYear <= adjustedEndDate.Year; actualLoopYear++){
						int day = adjustedStartDate.Year + numberOfYearsByDate;
					
							for(; loopDate < adjustedEndDate && actualLoopMonth <= 12; actualLoopMonth++)
							{
								for(; loopDate < adjustedEndDate && actualLoopDay <= 30; actualLoopDay++)
							{
								// Here the February fill can be the final step. With a start on 1
								// February and an end on its last day in a non-leap year, slots 1
								// to 27 give 26 after the offset and the fill adds 3, total 29,
								// where CountDays360 gives 27.
								if(actualLoopMonth == 2 && actualLoopDay == DateTime.DaysInMonth(day, 2)){
									if(DateTime.IsLeapYear(day))
										numberOfDaysBy30_360Rule += 2;
									else
										numberOfDaysBy30_360Rule += 3;
																		
									loopDate = new DateTime(actualLoopYear, actualLoopMonth, actualLoopDay);
									
									break;
								}else{
									numberOfDaysBy30_360Rule += 1;

									if(actualLoopMonth == 2 && actualLoopDay > DateTime.DaysInMonth(actualLoopYear, actualLoopMonth))
										loopDate = new DateTime(actualLoopYear, actualLoopMonth, DateTime.DaysInMonth(actualLoopYear, actualLoopMonth));
									else
										loopDate = new DateTime(actualLoopYear, actualLoopMonth, actualLoopDay);							
								}
							}
							
							actualLoopDay = 1;
							
							numberOfMonthsByDate += 1;
						}

						actualLoopMonth = 1;

						numberOfYearsByDate += 1;
					}
					res = numberOfDaysBy30_360Rule;
					return res;
				}
			}
		}
		
		/// <summary>
		/// Counts actual days, then subtracts each 29 February met while stepping a day at a time
		/// from the start, time of day kept, until the end is reached. A span of 366 actual days
		/// that includes one 29 February returns 365.
		/// </summary>
		private static int CountDays365(DateTime startDate, DateTime endDate)
		{
			int res = int.MinValue;

			if(startDate > endDate)
			{
				System.Diagnostics.Trace.WriteLine("Start-date is later than end-date");
				return -1;
			}
			else
			{
				int leapDays = 0;
				DateTime day = startDate;

				while(day < endDate){
					if(day.Month == 2 && day.Day == 29){
						leapDays += 1;
					}
					day = day.AddDays(1);
				}

				TimeSpan timeSpan = new TimeSpan(endDate.Date.Ticks - startDate.Date.Ticks);
				
				res = timeSpan.Days - leapDays;
				
				return res;
			}
			
		}
	}
}
