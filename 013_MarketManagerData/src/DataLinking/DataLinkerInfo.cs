/*
 * Describes what a data link reads: a single-tick aggregation, then either a period (with an
 * optional period aggregation and a moving flag) or a time range with an optional end, plus a
 * filter collection. ToString writes these as seven '!'-separated fields, with periods as
 * "type%value" and timestamps as fourteen digits. FromString rebuilds an instance from that text.
 * It picks the constructor by whether the second field parses as a period, so an empty period
 * field selects the time-range form. The instance owns its filters and disposes them.
 */
using System;
using System.Text;
using MarketManager.Data.Common;
using Raldator.Common.Data;
using MarketManager.Core.Xml.Filter;

namespace MarketManager.Data.DataLinking
{
	public class DataLinkerInfo : IDisposable
	{
		const char mainSeparator = '!';
		const char periodSeparator = '%';
		const string dateTimeFormat = "yyyyMMddHHmmss";

		private Period aggregation;
		private Period? period;
		private Period? periodAggregation;
		private bool movingPeriod;
		private DateTime? timeStampFrom;
		private DateTime? timeStampTo;

		private FilterCollection filters = new FilterCollection();

		/// <summary>
		/// ToString does not write this field and FromString does not read it; it is set only
		/// through the internal Fields property.
		/// </summary>
		private DataLinker.DataLinkerFields fields;

		#region Constructors

		/// <summary>
		/// Both public constructors chain here, so every instance has a one-tick aggregation. Any
		/// other aggregation throws, and this also happens inside FromString after the text has
		/// parsed.
		/// </summary>
		private DataLinkerInfo(Period aggregation)
		{
			this.aggregation = aggregation;
			if ((this.aggregation.Type != TimeUnit.Tick) ||
				(this.aggregation.Value != 1))
			{
				throw new System.NotSupportedException("Only single tick aggregation supported.");
			}
		}

		public DataLinkerInfo(Period aggregation, Period period, Period? periodAggregation, bool movingPeriod)
			: this(aggregation)
		{
			this.period = period;
			this.periodAggregation = periodAggregation;
			this.movingPeriod = movingPeriod;
		}

		public DataLinkerInfo(Period aggregation, DateTime timeStampFrom, DateTime? timeStampTo)
			: this(aggregation)
		{
			this.timeStampFrom = timeStampFrom;
			this.timeStampTo = timeStampTo;
		}

		#endregion

		#region Properties

		public Period Aggregation
		{
			get { return this.aggregation; }
		}

		public Period? Period
		{
			get { return this.period; }
		}

		public Period? PeriodAggregation
		{
			get { return this.periodAggregation; }
		}

		public bool MovingPeriod
		{
			get { return this.movingPeriod; }
		}

		public DateTime? TimeStampFrom
		{
			get { return this.timeStampFrom; }
		}

		public DateTime? TimeStampTo
		{
			get { return this.timeStampTo; }
		}

		public FilterCollection Filters
		{
			get { return this.filters; }
		}

		internal DataLinker.DataLinkerFields Fields
		{
			get { return this.fields; }
			set { this.fields = value; }
		}

		#endregion

		/// <summary>
		/// Writes the enum's integer value, then '%', then the count, so a type of 3 with a value
		/// of 5 gives "3%5".
		/// </summary>
		private static string GetText(Period period)
		{
			return ((int)period.Type).ToString() + periodSeparator + period.Value.ToString();
		}

		/// <summary>
		/// Needs exactly two integer parts, so an empty field splits into one part and returns
		/// false; this is how an absent period reads back. The type integer is cast without a range
		/// check. If the Period constructor throws, the method also returns false with a default
		/// period.
		/// </summary>
		private static bool TryFromText(string periodAsText, out Period period)
		{
			period = new Period();
			bool periodParsed = false;

			string[] textParts = periodAsText.Split(new char[] { periodSeparator });
			int intValue;
			if (textParts.Length == 2 &&
				int.TryParse(textParts[0], out intValue))
			{
				TimeUnit timeUnitType = (TimeUnit)intValue;
				if (int.TryParse(textParts[1], out intValue))
				{
					try
					{
						period = new Period(timeUnitType, intValue);
						periodParsed = true;
					}
					catch { }
				}
			}

			return periodParsed;
		}

		private static string GetText(DateTime timeStamp)
		{
			return timeStamp.ToString(dateTimeFormat);
		}

		/// <summary>
		/// Finds the field from the first and last position of patternKey in the format. For
		/// example, "M" spans indexes 4 to 5, so two characters from index 4 are parsed. Text that
		/// is too short or not numeric gives 0 and false.
		/// </summary>
		private static bool TryGetDateTimeSingleValue(string timeStampAsText, string patternKey, out int value)
		{
			int indexOfPart = dateTimeFormat.IndexOf(patternKey);
			int partLength = (dateTimeFormat.LastIndexOf(patternKey) - indexOfPart) + 1;
			if ((indexOfPart < 0) ||
				(timeStampAsText.Length < indexOfPart + partLength) ||
				(!Int32.TryParse(timeStampAsText.Substring(indexOfPart, partLength), out value)))
			{
				value = 0;
				return false;
			}

			return true;
		}

		/// <summary>
		/// The results of the part reads are ignored, so an unreadable part becomes 0. A zero year,
		/// month or day makes the DateTime constructor throw, and the parse fails with MinValue; an
		/// empty field therefore reads as absent. A zero hour, minute or second is accepted.
		/// </summary>
		private static bool TryFromText(string timeStampAsText, out DateTime timeStamp)
		{
			int year;
			TryGetDateTimeSingleValue(timeStampAsText, "y", out year);
			int month;
			TryGetDateTimeSingleValue(timeStampAsText, "M", out month);
			int day;
			TryGetDateTimeSingleValue(timeStampAsText, "d", out day);

			int hour;
			TryGetDateTimeSingleValue(timeStampAsText, "H", out hour);
			int minute;
			TryGetDateTimeSingleValue(timeStampAsText, "m", out minute);
			int second;
			TryGetDateTimeSingleValue(timeStampAsText, "s", out second);

			try
			{
				timeStamp = new DateTime(year, month, day, hour, minute, second);
				return true;
			}
			catch { }
			timeStamp = DateTime.MinValue;
			return false;
		}

		/// <summary>
		/// A null optional value leaves its field empty, but every separator is still written, so
		/// FromString always sees seven fields.
		/// </summary>
		public override string ToString()
		{
			StringBuilder formatter = new StringBuilder();

			formatter.Append(GetText(this.aggregation));
			formatter.Append(mainSeparator);

			if (this.period != null)
			{
				formatter.Append(GetText((Period)this.period));
			}
			formatter.Append(mainSeparator);
			if (this.periodAggregation != null)
			{
				formatter.Append(GetText((Period)this.periodAggregation));
			}
			formatter.Append(mainSeparator);
			int movingPeriod = (this.movingPeriod) ? 1 : 0;
			formatter.Append(movingPeriod.ToString());

			formatter.Append(mainSeparator);
			if (this.timeStampFrom != null)
			{
				formatter.Append(GetText((DateTime)this.timeStampFrom));
			}
			formatter.Append(mainSeparator);
			if (this.timeStampTo != null)
			{
				formatter.Append(GetText((DateTime)this.timeStampTo));
			}

			formatter.Append(mainSeparator);
			formatter.Append(this.Filters.ToString());

			return formatter.ToString();
		}

		/// <summary>
		/// Returns null when the text does not split into exactly seven fields, or when neither the
		/// period nor the start timestamp parses.
		/// </summary>
		public static DataLinkerInfo FromString(string text, IDataValueMapping valueMapping)
		{
			DataLinkerInfo linkerInfo = null;
			string[] infoParts = text.Split(new char[] { mainSeparator });
			if (infoParts.Length == 7)
			{
				Period aggregation;
				if (TryFromText(infoParts[0], out aggregation))
				{
					Period period;
					if (TryFromText(infoParts[1], out period))
					{
						Period? periodAggregation = null;
						Period periodAggregationValue;
						// A period aggregation that cannot be parsed becomes null instead of
						// rejecting the text.
						if (TryFromText(infoParts[2], out periodAggregationValue))
						{
							periodAggregation = periodAggregationValue;
						}

						string movingPeriodText = infoParts[3];
						// Any text other than "0", including an empty field, reads as true.
						bool movingPeriod = (movingPeriodText == "0" ? false : true);

						linkerInfo = new DataLinkerInfo(aggregation, period, periodAggregation, movingPeriod);
					}
					else
					{
						DateTime timeStampFrom, timeStampTo;
						// Reached only when the period field fails; the period-aggregation and
						// moving fields are then ignored.
						if (TryFromText(infoParts[4], out timeStampFrom))
						{
							DateTime? timeStampToValue = null;
							if (TryFromText(infoParts[5], out timeStampTo))
							{
								timeStampToValue = timeStampTo;
							}
							linkerInfo = new DataLinkerInfo(aggregation, timeStampFrom, timeStampToValue);
						}
					}
				}

				// Filters are filled only after a constructor has succeeded, using the last field
				// and the supplied value mapping.
				if (linkerInfo != null)
				{
					linkerInfo.filters.Fill(infoParts[6], valueMapping);
				}
			}

			return linkerInfo;
		}

		/// <summary>
		/// Releases only the filters, which the instance created itself.
		/// </summary>
		public void Dispose()
		{
			if (this.filters != null)
			{
				this.filters.Dispose();
			}
		}
	}
}
