/*
 * Builds and applies regular expressions that parse a text time-range parameter. The parameter has
 * a start (an eight-digit date, a numeric offset with a period letter, or three characters from
 * the relative-start set) and an end (an eight-digit date, NOW or TODAY, or a two-character
 * current period optionally followed by a minus sign, a count and a period letter). An optional
 * single-digit mode follows, and historic requests may also carry a two-letter tick type.
 * TryParseParameter splits a match into raw group strings, TryParseRelativEnd splits the end part
 * further, and GetRequestedTickType maps the tick-type text to an enum member.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace MarketManager.Data.Fields
{
    public class TimeParameterUtils
    {
        private const string regExDateFrom = "(?<dateFrom>[0-9]{8})";
        private const string regExOffsetFrom = "(?<offset>([0-9]{1,3}[Y,Q,M,W,D]{1}))";
        private const string regExRelativeFrom = "(?<relativStart>([YTD,QTD,MTD,WTD,DDT]{3})";
        private const string regExFrom = "((?<from>((?<dateFrom>[0-9]{8})|(?<offset>([0-9]{1,3}[Y,Q,M,W,D]{1}))|(?<relativStart>([YTD,QTD,MTD,WTD,DDT]{3}))))";
        private const string regExDateTo = "(?<dateTo>[0-9]{8})";
        private const string regExCurrent = "(?<current>NOW{1}|TODAY{1})";
        private const string regExEndRelative = "(?<relativEnd>((?<actualPeriod>[AD,AW,AM,AQ,AY]{2})(?<minus>[-]{1})(?<dif>[0-9]{1,3})(?<period>[Y,Q,M,W,D]{1}))|(?<actualPeriod>[AD,AW,AM,AQ,AY]{2}))";
        private const string regExTo = "(?<to>((?<dateTo>[0-9]{8})|(?<current>NOW{1}|TODAY{1})|(?<relativEnd>((?<actualPeriod>[AD,AW,AM,AQ,AY]{2})(?<minus>[-]{1})(?<dif>[0-9]{1,3})(?<period>[Y,Q,M,W,D]{1}))|(?<actualPeriod>[AD,AW,AM,AQ,AY]{2}))))|(?<from>(?<dateFrom>[0-9]{8})))";
        private const string regExMode = "(?<mode> [0-7]{1})?";
        private const string regExTickType = "( (?<tickType>[a-zA-Z]{2}))?";


        /// <summary>
        /// Returns the full pattern. The non-historic form accepts a start and end separated by one
        /// space, or a lone eight-digit date, then an optional space and mode digit. The historic
        /// form also accepts a start alone or an end alone, and allows a space and two letters
        /// after the mode. Neither form is anchored, so a match may begin anywhere in the input and
        /// trailing text is ignored.
        /// </summary>
        internal static string GetRegexParameterString(bool isHistoric)
        {
            string regExParameter;
            if (isHistoric)
            {
                // The outermost group closes only after the second alternative, so the mode and
                // tick-type suffixes may follow either branch.
                regExParameter = "(((?<from>((?<dateFrom>[0-9]{8})|(?<offset>([0-9]{1,3}[Y,Q,M,W,D]{1}))|(?<relativStart>([YTD,QTD,MTD,WTD,DDT]{3})))) (?<to>((?<dateTo>[0-9]{8})|(?<current>NOW{1}|TODAY{1})|(?<relativEnd>((?<actualPeriod>[AD,AW,AM,AQ,AY]{2})(?<minus>[-]{1})(?<dif>[0-9]{1,3})(?<period>[Y,Q,M,W,D]{1}))|(?<actualPeriod>[AD,AW,AM,AQ,AY]{2}))))|(?<from>(?<dateFrom>[0-9]{8})))"
                                + "|"
                                + "((?<from>((?<dateFrom>[0-9]{8})|(?<offset>([0-9]{1,3}[Y,Q,M,W,D]{1}))|(?<relativStart>([YTD,QTD,MTD,WTD,DDT]{3}))))|(?<to>((?<dateTo>[0-9]{8})|(?<current>NOW{1}|TODAY{1})|(?<relativEnd>((?<actualPeriod>[AD,AW,AM,AQ,AY]{2})(?<minus>[-]{1})(?<dif>[0-9]{1,3})(?<period>[Y,Q,M,W,D]{1}))|(?<actualPeriod>[AD,AW,AM,AQ,AY]{2}))))|(?<from>(?<dateFrom>[0-9]{8}))))"
                    + "(?<mode> [0-7]{1})?"
                    + "( (?<tickType>[a-zA-Z]{2}))?";
            }
            else
            {
                regExParameter = "((?<from>((?<dateFrom>[0-9]{8})|(?<offset>([0-9]{1,3}[Y,Q,M,W,D]{1}))|(?<relativStart>([YTD,QTD,MTD,WTD,DDT]{3})))) (?<to>((?<dateTo>[0-9]{8})|(?<current>NOW{1}|TODAY{1})|(?<relativEnd>((?<actualPeriod>[AD,AW,AM,AQ,AY]{2})(?<minus>[-]{1})(?<dif>[0-9]{1,3})(?<period>[Y,Q,M,W,D]{1}))|(?<actualPeriod>[AD,AW,AM,AQ,AY]{2}))))|(?<from>(?<dateFrom>[0-9]{8})))"
                    + "(?<mode> [0-7]{1})?";
            }

            return regExParameter;
        }


        /// <summary>
        /// Matches the input once and copies each named group's text into the outputs. Groups that
        /// did not take part yield empty strings, so callers tell the start and end kinds apart by
        /// which output is non-empty. Example: "5D NOW 3" gives offset "5D", current "NOW" and mode
        /// 3, and dateFrom, dateTo, relativStart and relativEnd are all empty.
        /// </summary>
        internal static bool TryParseParameter(string parameterString, bool isHistoric, out string dateFrom, out string dateTo, out string offset, out string relativStart, out string current, out string relativEnd, out int mode)
        {
            Regex regExpectedCompleteParameter = new Regex(GetRegexParameterString(isHistoric));
            Match completeParameterMatch = regExpectedCompleteParameter.Match(parameterString);

            if (completeParameterMatch.Success)
            {
                dateFrom = completeParameterMatch.Groups["dateFrom"].Value;
                dateTo = completeParameterMatch.Groups["dateTo"].Value;
                offset = completeParameterMatch.Groups["offset"].Value;
                relativStart = completeParameterMatch.Groups["relativStart"].Value;
                current = completeParameterMatch.Groups["current"].Value;
                relativEnd = completeParameterMatch.Groups["relativEnd"].Value;
                // The mode pattern allows one digit from 0 to 7, so int.Parse cannot fail here;
                // without a mode the result is 0.
                mode = completeParameterMatch.Groups["mode"].Success ? int.Parse(completeParameterMatch.Groups["mode"].Value) : 0;
                if (completeParameterMatch.Groups["tickType"].Success)
                {
                    var tickType = completeParameterMatch.Groups["tickType"].Value;
                }
            }
            else
            {
                // When there is no match, every output is reset to empty or zero, since out
                // parameters must be assigned.
                dateFrom = "";
                dateTo = "";
                offset = "";
                current = "";
                relativEnd = "";
                relativStart = "";
                mode = 0;
            }
            return completeParameterMatch.Success;
        }


        private static Regex regExRelativEnd = new Regex(regExEndRelative);
        /// <summary>
        /// Splits an end value such as "AM-2M" into actualPeriod "AM", dif 2 and period "M". A bare
        /// "AM" matches through the second alternative and gives dif 0 and an empty period. The
        /// pattern is unanchored, so it also succeeds on text that only contains such a value.
        /// </summary>
        internal static bool TryParseRelativEnd(string endString, out string actualPeriod, out int dif, out string period)
        {

            Match completParameterMatch = regExRelativEnd.Match(endString);

            if (completParameterMatch.Success)
            {
                actualPeriod = completParameterMatch.Groups["actualPeriod"].Value;
                dif = completParameterMatch.Groups["dif"].Value != "" ? int.Parse(completParameterMatch.Groups["dif"].Value) : 0;
                period = completParameterMatch.Groups["period"].Value;
                return true;
            }

            actualPeriod = "";
            dif = 0;
            period = "";
            return false;
        }


        /// <summary>
        /// Reruns the full pattern just to read the tick type. A successful match with no tick-type
        /// group falls back to the description "C"; this includes every non-historic match, because
        /// that pattern has no such group. A failed match returns Default directly.
        /// </summary>
        public static TimeParameter.AvailableTickTypes GetRequestedTickType(string parameterString, bool isHistoric)
        {
            Regex regExpectedCompleteParameter = new Regex(GetRegexParameterString(isHistoric));
            Match completeParameterMatch = regExpectedCompleteParameter.Match(parameterString);

            if (completeParameterMatch.Success)
            {
                return ParseTickType(completeParameterMatch.Groups["tickType"].Success ? completeParameterMatch.Groups["tickType"].Value : "C");
            }
            else
            {
                return TimeParameter.AvailableTickTypes.Default;
            }
        }

        /// <summary>
        /// Scans the enum's public fields for one whose Description attribute text equals the input
        /// exactly, case included, and reads that member's value through reflection. Fields without
        /// the attribute are skipped, and text with no match yields Default.
        /// </summary>
        private static TimeParameter.AvailableTickTypes ParseTickType(string tickType)
        {
            var retVal = TimeParameter.AvailableTickTypes.Default;
            var tickTypeInfo = typeof(TimeParameter.AvailableTickTypes).GetFields().Select(x => new { Field = x, DescriptionAttribute = x.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).Cast<System.ComponentModel.DescriptionAttribute>().FirstOrDefault() })
                .FirstOrDefault(x => x.DescriptionAttribute != null && x.DescriptionAttribute.Description == tickType);
            if (tickTypeInfo != null)
            {
                retVal = (TimeParameter.AvailableTickTypes)tickTypeInfo.Field.GetValue(null);
            }

            return retVal;
        }
    }
}
