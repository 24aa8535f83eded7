/*
 * Parses and builds currency option instrument codes made of a currency pair, a valuta date, a
 * strike and C or P, ending in the ".CO.MMF" suffix. All parsing goes through one shared static
 * regex. TryParseInstrument also resolves the currency codes through AppUtils.Currencies and the
 * date through RequestValutaInfo. InstrumentId, GetOptionType, StrikeDefAndFix and
 * IsCurrencyOptionInstrument each reuse that regex for a narrower answer. Strikes carry "_" where
 * a decimal separator would be, and the two converters at the end swap it with the current thread
 * culture's separator.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Raldator.Analytics.Options;
using MarketManager.Core;
using MarketManager.Data.Fields;
using GALSATO.MarketServer.Subscriber;

namespace MarketManager.Data.Fields
{
    public class CurrencyOptionUtils
    {
        private const string CurrencyOptionSuffix = ".CO.MMF";

        private static readonly string[] crossRateFieldIds = new string[] { "80" };
        private static readonly string[] volaBidFieldIds = new string[] { "30" };
        private static readonly string[] volaAskFieldIds = new string[] { "28" };
        private static readonly string[] depositeRateFieldIds = new string[] { "80", "122" };
        /// <summary>
        /// Groups: "from" and "to" are three capital letters each. "date" is six digits, one or two
        /// digits plus a unit letter, or ON, TN or SN. "strike" is DEF, a signed number with an
        /// optional "_" fraction, or DEF followed by such a number. Example:
        /// "EURUSD.1M.DEF+1_5.C.CO.MMF" gives from EUR, to USD, date 1M, defStrike DEF, fixStrike
        /// +1_5 and optionType C.
        /// </summary>
        private static Regex regEx = new Regex(
            @"(?<from>[A-Z]{3})(?<to>[A-Z]{3})" +
            @".(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})" +
            @".(?<strike>(?<defStrike>(DEF{1}))((?<fixStrike>[+]{0,1}[-]{0,1}[0-9]{1,20}[_]{0,1}[0-9]{0,20}))|(?<defStrike>(DEF{1}))|(?<fixStrike>[+]{0,1}[-]{0,1}[0-9]{1,20}[_]{0,1}[0-9]{0,20}))" + 
            @".(?<optionType>[C]{1}|[P]{1})" + CurrencyOptionSuffix);

        
        /// <summary>
        /// Outputs are filled from the groups before the null check. So when a currency or the
        /// valuta info can't be resolved, the method returns false while strike and optionType
        /// already hold parsed values. The strike comes back with "_" converted, e.g. "DEF+1,5"
        /// under a comma culture.
        /// </summary>
        internal static bool TryParseInstrument(string instrument, out Currency fromCurrency, out Currency toCurrency, out RequestValutaInfo valutaInfo, out string strike, out string optionType)
        {
            var match = regEx.Match(instrument);
            
            if (match.Success)
            {
                fromCurrency = AppUtils.Currencies.GetCurrency(match.Groups["from"].Value);
                toCurrency = AppUtils.Currencies.GetCurrency(match.Groups["to"].Value);
                optionType = match.Groups["optionType"].Value;
                strike = GetDecimalValueWithUnderlineToString(match.Groups["strike"].Value);
                valutaInfo = RequestValutaInfo.CreateValutaInfo(match.Groups["date"].Value);

                if ((fromCurrency == null) || (toCurrency == null) || (valutaInfo == null))
                {
                    return false;
                }   

                return true;
            }
            fromCurrency = null;
            toCurrency = null;
            valutaInfo = null;
            strike = "";
            optionType = "";

            return false;
        }

        /// <summary>
        /// Only reports whether the parse succeeds; all parsed outputs are discarded.
        /// </summary>
        internal static bool TryParseInstrument(string instrument)
        {
            Currency fromCurrency, toCurrency;
            RequestValutaInfo valutaInfo;
            string strike;
            string optionType;
            return TryParseInstrument(instrument, out fromCurrency, out toCurrency, out valutaInfo, out strike, out optionType);
        }

        /// <summary>
        /// Joins the parts with "." in the order the regex expects, without checking them. The
        /// strike must already use "_" (see SetDecimalValueToStringWithUnterline) for the result to
        /// match again.
        /// </summary>
        public static string GetCurrencyOptionInstrument(string fromCurrency, string toCurrency, string date, string strike, string optionType)
        {
            return fromCurrency + toCurrency + "." +
                   date + "." +
                   strike + "." +
                   optionType + CurrencyOptionSuffix;
        }

        /// <summary>
        /// Returns true on a regex match alone, without resolving currencies. defStrike is "DEF" or
        /// empty, and fixStrike is the numeric part with "_" converted, or empty for a DEF-only
        /// strike.
        /// </summary>
        internal static bool StrikeDefAndFix(string instrument, out string strike, out string defStrike, out string fixStrike)
        {
            strike = "";
            defStrike = "";
            fixStrike = "";
            
            if (instrument != null)
            {
                var match = regEx.Match(instrument);

                if (match.Success)
                {
                    strike = GetDecimalValueWithUnderlineToString(match.Groups["strike"].Value);
                    defStrike = match.Groups["defStrike"].Value;
                    fixStrike = GetDecimalValueWithUnderlineToString(match.Groups["fixStrike"].Value);

                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Gives a prefix such as "EURUSD.1M." for a relative valuta, or the pair plus the request
        /// date in CurrencyOptionConstants.DateTimeTitleFormat otherwise. Returns empty when
        /// TryParseInstrument fails.
        /// </summary>
        internal static string InstrumentId(string instrument)
        {
            Currency fromCurrency, toCurrency;
            RequestValutaInfo valutaInfo;
            string strike;
            string optionType;
            
            if (TryParseInstrument(instrument, out fromCurrency, out toCurrency, out valutaInfo, out strike, out optionType))
            {
                if (valutaInfo.IsRelative)
                {
                    return fromCurrency.Name + toCurrency.Name + "." + valutaInfo.ValutaKey + ".";
                }
                else
                {
                    return fromCurrency.Name + toCurrency.Name + "." + valutaInfo.RequestDate.ToString(CurrencyOptionConstants.DateTimeTitleFormat) + ".";
                }
            }
            return "";
        }

        internal static OptionType GetOptionType(string instrument)
        {
            if (instrument != null)
            {
                var match = regEx.Match(instrument);

                // Groups of a failed match have an empty Value, so a non-matching instrument ends
                // at OptionType.None.
                var optionTypeString = match.Groups["optionType"].Value;
                    
                if (optionTypeString == "C")
                {
                    return OptionType.Call;
                }
                if (optionTypeString == "P")
                {
                    return OptionType.Put;
                }
            }

            return OptionType.None;
        }

        internal static bool IsCurrencyOptionInstrument(string instrument)
        {
            return instrument != null && regEx.IsMatch(instrument);
        }
        
        /// <summary>
        /// The result depends on the calling thread's culture, so conversion and parsing must use
        /// the same culture to round-trip.
        /// </summary>
        public static string GetDecimalValueWithUnderlineToString(string value)
        {
            return value.Replace("_", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }
        
        public static string SetDecimalValueToStringWithUnterline(string value)
        {
            return value.Replace(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, "_");
        }
    }
}
