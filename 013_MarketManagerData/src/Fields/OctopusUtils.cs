/*
 * Builds, recognises and splits volume-info instrument names: an exchange code, a group letter and
 * a type letter, joined by dots, then the OCTOPUS.VI.MMF suffix. GetOctopusVolumeInfoInstrument
 * assembles such a name from its parts, and TryParseOctopusVolumeInfo breaks one back into the
 * exchange and the two enums through the letter-mapping helpers. Each check compares the match
 * with the whole input, because none of the regexes is anchored.
 */
using MarketManager.Core;
using System;
using System.Text.RegularExpressions;

namespace MarketManager.Data.Fields
{
	internal static class OctopusUtils
	{
		private const string traceClassId = "OctopusUtils";

		/// <summary>
		/// Built from the viPattern constants declared below; constants are fixed at compile time,
		/// so their later position does not matter.
		/// </summary>
		private static Regex volumeInfoRegEx = new Regex(viPattern);

		/// <summary>
		/// Holds the same three groups as viPattern but not the suffix; it checks the parts before
		/// the suffix is appended.
		/// </summary>
		private static Regex volumeInfoMarketGroupTypeRegex = new Regex("(?<exchange>(XLIF|XMAT|XMON|XBRD|XEUE|MFOX){1}).(?<group>(S|I|C|T){1}).(?<type>(T|B|U){1})");

		private const string viGroupIdExchange = "exchange";

		private const string viGroupIdGroup = "group";

		private const string viGroupIdType = "type";

		private const string viGroupExchange = "(?<" + viGroupIdExchange + ">(XLIF|XMAT|XMON|XBRD|XEUE|MFOX){1})";

		private const string viGroupGroup = "(?<" + viGroupIdGroup + ">(S|I|C|T){1})";

		private const string viGroupType = "(?<" + viGroupIdType + ">(T|B|U){1})";

		private const string viSuffix = "OCTOPUS.VI.MMF";

		private const string viPattern = viGroupExchange + "." + viGroupGroup + "." + viGroupType + "." + viSuffix;

		public static string GetOctopusVolumeInfoInstrument(string marketId, string group, string type)
		{
			string text = marketId + "." + group + "." + type;
			Match match = volumeInfoMarketGroupTypeRegex.Match(text);
			// The equality test turns the unanchored match into a whole-string match. For example,
			// XLIF, S and T give XLIF.S.T.OCTOPUS.VI.MMF, while an unlisted exchange gives null.
			if (match.Success && match.Value == text)
			{
				return text + "." + viSuffix;
			}
			return null;
		}

		public static bool IsOctopusInstrument(string instrument)
		{
			return IsOctopusVolumeInfo(instrument);
		}

		private static bool IsOctopusVolumeInfo(string instrument)
		{
			Match match = volumeInfoRegEx.Match(instrument);
			return match.Success && match.Value == instrument;
		}

		private static bool TryGetGroup(string groupText, out VolumeInfoGroup group)
		{
			switch (groupText)
			{
			case "S":
				group = VolumeInfoGroup.Stock;
				break;
			case "I":
				group = VolumeInfoGroup.Index;
				break;
			case "C":
				group = VolumeInfoGroup.Currency;
				break;
			case "T":
				group = VolumeInfoGroup.Total;
				break;
			// An unknown letter still assigns Unknown, so the out value is set on every path.
			default:
				group = VolumeInfoGroup.Unknown;
				return false;
			}
			return true;
		}

		private static bool TryGetType(string typeText, out VolumeInfoType type)
		{
			switch (typeText)
			{
			case "T":
				type = VolumeInfoType.Total;
				break;
			case "B":
				type = VolumeInfoType.BlockTrades;
				break;
			case "U":
				type = VolumeInfoType.Usual;
				break;
			default:
				type = VolumeInfoType.Unknown;
				return false;
			}
			return true;
		}

		internal static bool TryParseOctopusVolumeInfo(string instrument, out string exchange, out VolumeInfoGroup group, out VolumeInfoType type)
		{
			// The outputs are preset so that each false return leaves defined values. The exchange
			// may already be filled when the group or type step then fails.
			exchange = null;
			group = VolumeInfoGroup.Unknown;
			type = VolumeInfoType.Unknown;
			try
			{
				Match match = volumeInfoRegEx.Match(instrument);
				if (match.Success && match.Value == instrument)
				{
					exchange = match.Groups[viGroupIdExchange].Value;
					if (!TryGetGroup(match.Groups[viGroupIdGroup].Value, out group))
					{
						AppUtils.Logger.Error("Ungültige Group in '" + instrument + "'.");
						return false;
					}
					if (!TryGetType(match.Groups[viGroupIdType].Value, out type))
					{
						AppUtils.Logger.Error("Ungültiger Type in '" + instrument + "'.");
						return false;
					}
					return true;
				}
			}
			catch (Exception arg)
			{
				// A null instrument makes Regex.Match throw ArgumentNullException; it is logged
				// here and the method returns false.
				AppUtils.Logger.Error($"Parsing eines Octopus VolumeInfo Instrumentes fehlgeschlagen '{instrument}'. Exception: {arg}");
			}
			return false;
		}
	}
}
