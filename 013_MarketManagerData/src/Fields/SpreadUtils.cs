/*
 * Recognises spread instruments ending in .SPREAD.MMF and splits each into the two instruments
 * whose spread is wanted. GetSpreadType takes the type code just before the suffix and maps it
 * through spreadTypeDict; SpreadUtilsParser.GetSpreadTypeParser then returns the shared parser for
 * that type. The benchmark-bond parser, the only one present, matches a name such as
 * DEUS.10Y.XETR.BMB.SPREAD.MMF and builds one BenchmarkBond per country. Failures come back as a
 * false result with error text, not as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MarketManager.Data.Fields
{
    class SpreadUtils
		{
			/// <summary>
			/// Unanchored, so it finds the run of 3 to 10 capitals directly before .SPREAD.MMF. In
			/// DEUS.10Y.XETR.BMB.SPREAD.MMF that run is BMB, because neither DEUS nor XETR is
			/// followed by the suffix.
			/// </summary>
			private static Regex primeRegEx = new Regex(@"(?<spread>[A-Z]{3,10})\.SPREAD\.MMF");

			/// <summary>
			/// A code missing from this table gives SpreadType.Undefined, which has no parser.
			/// </summary>
			private static Dictionary<string, SpreadType> spreadTypeDict = new Dictionary<string, SpreadType>() { { "BMB", SpreadType.BenchmarkBond } };

			private const string SpreadSuffix = @"\.SPREAD\.MMF";

			internal static bool TryParseRequestedInstrument(string requestedInstrument, out ISpreadInstrument instrument1, out ISpreadInstrument instrument2, out string errorString)
			{
				bool returnCode = false;
				instrument1 = null;
				instrument2 = null;
				errorString = "";
				SpreadUtils.ISpreadUtilsParser parser = GetSpreadTypeParser(requestedInstrument);
				if (parser != null)
				{
					returnCode = parser.TryParseRequestedInstrument(requestedInstrument, out instrument1, out instrument2, out errorString);
				}
				else
				{
					// Reached both for a null instrument and for an unknown spread code.
					errorString = string.Format(@"Für das Instrument ""{0}"" konnte keine Spreadermittlung definiert werden.", requestedInstrument);
				}
				return returnCode;
			}

			internal static bool IsSpreadInstrument(string instrument)
			{
				SpreadUtils.ISpreadUtilsParser parser = GetSpreadTypeParser(instrument);
				return (parser != null) && parser.IsSpreadInstrument(instrument);
			}

			private static SpreadType GetSpreadType(string instrument)
			{
				SpreadType returnValue = SpreadType.Undefined;
				Match match = primeRegEx.Match(instrument);
				// On a miss, TryGetValue sets returnValue to the enum default, so Undefined is
				// returned explicitly.
				if (match.Success && spreadTypeDict.TryGetValue(match.Groups["spread"].Value, out returnValue))
				{
					return returnValue;
				}
				return SpreadType.Undefined;
			}

			private static SpreadUtils.ISpreadUtilsParser GetSpreadTypeParser(string instrument)
			{
				SpreadUtils.ISpreadUtilsParser parser = null;
				if (null != instrument)
				{
					parser = SpreadUtils.SpreadUtilsParser.GetSpreadTypeParser(SpreadUtils.GetSpreadType(instrument));
				}
				return parser;
			}

			internal class BenchmarkBondSpreadParser : SpreadUtils.SpreadUtilsParser
			{
				private static Regex regEx = new Regex(BuildBenchmarkBondRegExString());

				internal static SpreadUtils.BenchmarkBondSpreadParser Instance
				{
					get
					{
						return SpreadUtils.BenchmarkBondSpreadParser.Creator.Instance;
					}
				}

				public override bool TryParseRequestedInstrument(string requestedInstrument, out ISpreadInstrument instrument1, out ISpreadInstrument instrument2, out string errorString)
				{
					instrument1 = null;
					instrument2 = null;
					errorString = "";
					bool status;
					Match match = regEx.Match(requestedInstrument);
					// The regex has no anchors, so this length check rejects longer names that
					// merely contain a valid pattern.
					if (match.Success && (match.Value == requestedInstrument))
					{
						// For DEUS.10Y.XETR.BMB.SPREAD.MMF this yields DE, US, 10Y and XETR; a
						// missing exchange gives an empty string.
						string country1 = match.Groups["iso1"].Value;
						string country2 = match.Groups["iso2"].Value;
						string period = match.Groups["period"].Value;
						string exchange = match.Groups["exchange"].Value;
						status = true;
						if (status && !TryGetBenchmarkBondInstrument(country1, period, exchange, out instrument1, out errorString))
						{
							status = false;
						}
						// The second lookup runs only if the first succeeded. On a first failure,
						// instrument2 stays null and errorString describes the first country. On
						// success, the helper leaves errorString null.
						if (status && !TryGetBenchmarkBondInstrument(country2, period, exchange, out instrument2, out errorString))
						{
							status = false;
						}
					}
					else
					{
						errorString = "BMB: No RegEx Match";
						status = false;
					}
					return status;
				}

				private static bool TryGetBenchmarkBondInstrument(string country, string period, string exchange, out ISpreadInstrument instrument, out string errorString)
				{
					bool status = false;
					errorString = null;
					Fields.Providers.Spread.BenchmarkBond.BenchmarkBond benchmarkBondInstrument = new Fields.Providers.Spread.BenchmarkBond.BenchmarkBond(country, period, exchange);
					// BenchmarkBond decides validity itself. An invalid one is dropped, and the
					// country, period and exchange go into the error text.
					if (benchmarkBondInstrument.IsValid)
					{
						instrument = benchmarkBondInstrument;
						status = true;
					}
					else
					{
						instrument = null;
						errorString = String.Format(@"BMB: Das Instrument für das Land ""{0}"" mit der Laufzeit ""{1}"" konnte für den Börsenplatz {2} nicht ermittelt werden.", country, period, exchange);
					}
					return status;
				}

				public override bool IsSpreadInstrument(string instrument)
				{
					// IsMatch accepts the pattern anywhere in the string, which is looser than the
					// whole-name comparison used when parsing.
					return (null != instrument) && regEx.IsMatch(instrument);
				}

				private static string BuildBenchmarkBondRegExString()
				{
					string country1Group = @"(?<iso1>[A-Z]{2})";
					string country2Group = @"(?<iso2>[A-Z]{2})";
					string periodGroup = @"(?<period>[0-9]{2}[Y,M])";
					// The group is optional, but the dots on both sides stay required, so a name
					// without an exchange reads like 10Y..BMB.
					string exchangeGroup = @"(?<exchange>[A-Z]{2,10})?";
					return country1Group +
						   country2Group + @"\." +
						   periodGroup + @"\." +
						   exchangeGroup + @"\.BMB" + 
						   SpreadSuffix;
				}

				/// <summary>
				/// Keeps one parser in a static readonly field, so every caller of Instance shares
				/// it.
				/// </summary>
				private class Creator
				{
					internal static readonly SpreadUtils.BenchmarkBondSpreadParser Instance = new SpreadUtils.BenchmarkBondSpreadParser();
				}
			}

			internal abstract class SpreadUtilsParser : SpreadUtils.ISpreadUtilsParser
			{
				internal const string DefaultExchange = "DEF";

				internal static SpreadUtils.ISpreadUtilsParser GetSpreadTypeParser(SpreadType spreadType)
				{
					SpreadUtils.ISpreadUtilsParser parser = null;
					// Only BenchmarkBond maps to a parser. Any other type gives null, which the
					// callers above treat as not a spread instrument.
					if (spreadType == SpreadType.BenchmarkBond)
					{
						parser = SpreadUtils.BenchmarkBondSpreadParser.Instance;
					}
					return parser;
				}

				public abstract bool IsSpreadInstrument(string instrument);

				public abstract bool TryParseRequestedInstrument(string requestedInstrument, out ISpreadInstrument instrument1, out ISpreadInstrument instrument2, out string errorString);
			}

			internal interface ISpreadUtilsParser
			{
				bool IsSpreadInstrument(string instrument);

				bool TryParseRequestedInstrument(string requestedInstrument, out ISpreadInstrument instrument1, out ISpreadInstrument instrument2, out string errorString);
			}
		}

}
