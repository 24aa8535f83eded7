/*
 * Turns the date token from an instrument name into a RequestValutaInfo. The result is either
 * absolute, holding a date parsed as ddMMyy, or relative, holding a key listed in
 * ValutaInterpolationFieldProvider.CommonValutaKeys; any other token gives null. Relative keys can
 * also be converted to day counts on a 360-day basis.
 */
using System;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
	#region RequestValutaInfo 
	internal class RequestValutaInfo
	{
		private bool isRelative;
		public bool IsRelative
		{
			get { return isRelative; }
			set { isRelative = value; }
		}

		private DateTime requestDate = DateTime.MinValue;
		public DateTime RequestDate
		{
			get { return requestDate; }
			set { requestDate = value; }
		}

		private string valutaKey = "";
		public string ValutaKey
		{
			get { return valutaKey; }
			set { valutaKey = value; }
		}

		public RequestValutaInfo()
		{
		}

		/// <summary>
		/// A failed TryParseExact leaves MinValue, and that is what selects the relative branch. A
		/// six-digit token such as 150324 parses as day 15 and month 03, while "3M" fails to parse
		/// and is then looked up among the common keys.
		/// </summary>
		internal static RequestValutaInfo CreateValutaInfo(string inputToProcess)
		{
			DateTime requestDate = DateTime.MinValue;

			System.Globalization.DateTimeFormatInfo dtfi = new System.Globalization.DateTimeFormatInfo();
			dtfi.ShortDatePattern = "ddMMyy";
			DateTime.TryParseExact(inputToProcess, "ddMMyy", dtfi, System.Globalization.DateTimeStyles.None, out requestDate);

			if (requestDate == DateTime.MinValue)
			{
				if (ValutaInterpolationFieldProvider.CommonValutaKeys.Contains(inputToProcess))
				{
					//Relative Valuta|z.B. 1W
					return new RequestValutaInfo()
					{
						IsRelative = true,
						RequestDate = DateTime.MinValue,
						ValutaKey = inputToProcess
					};
				}
				else
				{
					// Datum nicht erkannt
					return null;
				}
			}
			else
			{
				//Absolutes Delivery
				return new RequestValutaInfo()
				{
					IsRelative = false,
					RequestDate = requestDate,
					ValutaKey = ""
				};
			}
		}

		/// <summary>
		/// Returns -1 unless the base is 360 and the info is relative.
		/// </summary>
		public int GetCountDaysFor360DayYear(int interpolationBase)
		{
			if (interpolationBase == 360 && isRelative)
				return GetCountDaysFor360DayYear(valutaKey);
			return -1;
		}

		/// <summary>
		/// Multiplies the number before the unit letter: 2W gives 14, 3M gives 90 and 2Y gives 720.
		/// SW, ON and TN fall through to -1, and a non-numeric prefix makes Int32.Parse throw.
		/// </summary>
		public static int GetCountDaysFor360DayYear(string key)
		{
			if (key.EndsWith("W") && !key.Equals("SW"))
				return Int32.Parse(key.Substring(0, key.Length - 1)) * 7;

			else if (key.EndsWith("M"))
				return Int32.Parse(key.Substring(0, key.Length - 1)) * 30;

			else if (key.EndsWith("Y"))
				return Int32.Parse(key.Substring(0, key.Length - 1)) * 360;
			return -1;
		}

		#endregion
	}
}
