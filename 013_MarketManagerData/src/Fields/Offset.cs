/*
 * Holds a backward offset made of a count and a period (day, week, month, quarter or year),
 * usually set from a key such as 3M. Years, Months, Weeks and Days split the offset into calendar
 * units, counting quarters as months and weeks as days. ApplyOffset subtracts the offset from a
 * date.
 */
using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Fields
{
	public class Offset
	{
		private const string TimePeriodDayKey = "D";

		private const string TimePeriodMonthKey = "M";

		private const string TimePeriodWeekKey = "W";

		private const string TimePeriodQuarterKey = "Q";

		private const string TimePeriodYearKey = "Y";

		/// <summary>
		/// Defaults to 1, so a period set through SetPeriod with no count means one unit.
		/// </summary>
		private int value = 1;

		private TimePeriod period;

		private string key;

		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
				// The field is stored before parsing, so a key with a non-numeric prefix makes the
				// setter throw yet stays assigned.
				ParseOffsetKey(key);
			}
		}

		public int Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		public TimePeriod Period
		{
			get
			{
				return period;
			}
			set
			{
				period = value;
			}
		}

		public int Years
		{
			get
			{
				TimePeriod timePeriod = period;
				if (timePeriod == TimePeriod.Year)
				{
					return value;
				}
				return 0;
			}
		}

		public int Months
		{
			get
			{
				switch (period)
				{
				case TimePeriod.Month:
					return value;
				case TimePeriod.Quarter:
					return value * 3;
				default:
					return 0;
				}
			}
		}

		public int Weeks
		{
			get
			{
				TimePeriod timePeriod = period;
				if (timePeriod == TimePeriod.Week)
				{
					// Week is folded into Days, so it is not counted here as well.
					return 0;
				}
				return 0;
			}
		}

		public int Days
		{
			get
			{
				switch (period)
				{
				case TimePeriod.Day:
					return value;
				case TimePeriod.Week:
					return value * 7;
				default:
					return 0;
				}
			}
		}

		[XmlIgnore]
		public bool IsOffset => !string.IsNullOrEmpty(key);

		public void SetPeriod(string periodKey)
		{
			ParsePeriod(periodKey);
		}

		public string GetPeriodToString()
		{
			return period switch
			{
				TimePeriod.Day => "D", 
				TimePeriod.Month => "M", 
				TimePeriod.Quarter => "Q", 
				TimePeriod.Week => "W", 
				TimePeriod.Year => "Y", 
				_ => string.Empty, 
			};
		}

		public DateTime ApplyOffset(DateTime date)
		{
            int amount;
			DateTime result = date;
			// When period is the enum's zero value, the date comes back unchanged. Otherwise the
			// count is negated, so Value 2 with Quarter calls AddMonths(-6).
			if (period != 0)
			{
				amount = value * -1;
				switch (period)
				{
				case TimePeriod.Day:
					result = date.AddDays(amount);
					break;
				case TimePeriod.Month:
					result = date.AddMonths(amount);
					break;
				case TimePeriod.Week:
					result = date.AddDays(amount * 7);
					break;
				case TimePeriod.Year:
					result = date.AddYears(amount);
					break;
				case TimePeriod.Quarter:
					result = date.AddMonths(amount * 3);
					break;
				}
			}
			return result;
		}

		private void ParseOffsetKey(string offsetKey)
		{
			// Period is reset first, so an empty key leaves None. A key ending in an unlisted
			// letter also leaves None, though its count is still stored. For 12M, int.Parse reads
			// 12 from every character but the last.
			period = TimePeriod.None;
			if (IsOffset)
			{
				value = int.Parse(offsetKey.Substring(0, offsetKey.Length - 1));
				if (offsetKey.EndsWith("M"))
				{
					period = TimePeriod.Month;
				}
				if (offsetKey.EndsWith("Y"))
				{
					period = TimePeriod.Year;
				}
				if (offsetKey.EndsWith("D") && !offsetKey.Equals("YTD"))
				{
					period = TimePeriod.Day;
				}
				if (offsetKey.EndsWith("W"))
				{
					period = TimePeriod.Week;
				}
				if (offsetKey.EndsWith("Q"))
				{
					period = TimePeriod.Quarter;
				}
			}
		}

		private void ParsePeriod(string period)
		{
			// Letters other than Q, Y, W, D and M leave Period unchanged, and Key is never
			// touched.
			switch (period)
			{
			case "Q":
				Period = TimePeriod.Quarter;
				break;
			case "Y":
				Period = TimePeriod.Year;
				break;
			case "W":
				Period = TimePeriod.Week;
				break;
			case "D":
				Period = TimePeriod.Day;
				break;
			case "M":
				Period = TimePeriod.Month;
				break;
			}
		}
	}
}
