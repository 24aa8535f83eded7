/*
 * Recognises interpolation instrument names of the form currency.date.exchange followed by one of
 * four suffixes, and splits a matching name into those parts. The date part is a six-digit date,
 * one or two digits followed by Y, M or W, or ON, TN or SN. Currency is three capitals, or six for
 * the volatility form, and the exchange is 2 to 10 capitals, with DEF mapped to TFI. Each regex is
 * anchored only at the start, so text after the suffix still matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MarketManager.Data.Fields
{
	public class SimpleInterpolationUtils
	{
		const string DepositRateSuffix = @"\.DR\.MMF";
		const string InterestRateSuffix = @"\.IR\.MMF";
		const string VolatilityRateSuffix = @"\.VO\.MMF";
		const string FixingRateSuffix = @"\.DRIR\.MMF";

		const string defaultExchange = "DEF";

		internal static Regex depositRateRegEx = new Regex(@"^(?<currency>[A-Z]{3})\." + @"(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})" + @"\.(?<exchange>[A-Z]{2,10})" + DepositRateSuffix);
		internal static Regex interestRateRegEx = new Regex(@"^(?<currency>[A-Z]{3})\." + @"(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})" + @"\.(?<exchange>[A-Z]{2,10})" + InterestRateSuffix);
		internal static Regex volatilityRateRegEx = new Regex(@"^(?<currency>[A-Z]{6})\." + @"(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})" + @"\.(?<exchange>[A-Z]{2,10})" + VolatilityRateSuffix);
		internal static Regex fixingRateRegEx = new Regex(@"^(?<currency>[A-Z]{3})\." + @"(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})" + @"\.(?<exchange>[A-Z]{2,10})" + FixingRateSuffix);


		/// <summary>
		/// Classifies the name first, then re-matches it with that type's regex to read the groups.
		/// It returns false for an unrecognised name or for a date part that RequestValutaInfo
		/// rejects. Example: "EUR.3M.DEF.DR.MMF" gives currency EUR and exchange TFI, plus a
		/// relative key 3M if 3M is a common key. The ref outputs can be set even when false is
		/// returned: the type always, and currency and exchange once the match succeeds.
		/// </summary>
		internal static bool TryParseInstrument(string instrument, ref string currency, ref RequestValutaInfo valutaInfo, ref string exchange, ref SimpleInterpolationType simpleInterpolationType)
		{
			Match match = null;

			SimpleInterpolationType type = GetSimpleInterpolationType(instrument);
			simpleInterpolationType = type;

			switch (type)
			{
				case SimpleInterpolationType.None:
					return false;
				case SimpleInterpolationType.DepositRate:
					match = depositRateRegEx.Match(instrument);
					break;
				case SimpleInterpolationType.InterestRate:
					match = interestRateRegEx.Match(instrument);
					break;
				case SimpleInterpolationType.VolatilityRate:
					match = volatilityRateRegEx.Match(instrument);
					break;
				case SimpleInterpolationType.FixingRate:
					match = fixingRateRegEx.Match(instrument);
					break;
			}

			if (match != null && match.Success)
			{
				currency = match.Groups["currency"].Value;
				exchange = match.Groups["exchange"].Value;

				if (exchange == defaultExchange)
					exchange = "TFI";

				valutaInfo = RequestValutaInfo.CreateValutaInfo(match.Groups["date"].Value);

				if (valutaInfo == null)
					return false;

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Tries the patterns in the order deposit, interest, volatility, fixing and returns the
		/// first hit; null gives None.
		/// </summary>
		private static SimpleInterpolationType GetSimpleInterpolationType(string instrument)
		{
			if (instrument == null)
				return SimpleInterpolationType.None;

			if (depositRateRegEx.Match(instrument).Success)
				return SimpleInterpolationType.DepositRate;

			if (interestRateRegEx.Match(instrument).Success)
				return SimpleInterpolationType.InterestRate;

			if (volatilityRateRegEx.Match(instrument).Success)
				return SimpleInterpolationType.VolatilityRate;

			if (fixingRateRegEx.Match(instrument).Success)
				return SimpleInterpolationType.FixingRate;

			return SimpleInterpolationType.None;
		}

		/// <summary>
		/// Runs the same four tests as GetSimpleInterpolationType but only reports whether any
		/// matched; null gives false.
		/// </summary>
		internal static bool IsSimpleInterpolationInstrument(string instrument)
		{
			if (instrument == null)
				return false;
			if (depositRateRegEx.Match(instrument).Success ||
				interestRateRegEx.Match(instrument).Success ||
				volatilityRateRegEx.Match(instrument).Success ||
				fixingRateRegEx.Match(instrument).Success)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Rebuilds the list on every call and compares exactly and case-sensitively, so "1W" and
		/// "1Y" count as deposit valutas and "12M" or "2Y" do not.
		/// </summary>
		internal static bool IsDepositRateValuta(string valutaKey)
		{
			string depositRateValutas = "ON,TN,SN,1W,2W,3W,1M,2M,3M,4M,5M,6M,7M,8M,9M,10M,11M,1Y";
			List<string> depositValutaKeys = new List<string>();
			depositValutaKeys.AddRange(depositRateValutas.Split(new char[] { ',' }));

			return depositValutaKeys.Contains(valutaKey);
		}
	}
}
