/*
 * Extracts the parameter from a dynamic field id made of the prefix "100999", a space and the
 * parameter text.
 */
using System.Text.RegularExpressions;

namespace MarketManager.Data.Fields
{
    public class HistoricFieldUtils
    {
        public static string CurrentString = "TODAY";
        public static string DynamicFieldIdPrefix = "100999";

        private const string fieldIdString = @"(?<prefix>(100999{1}))";
        private const string parameterRegexString = @"(?<parameter>([0-9a-zA-Z_\- .]*))";
        
        /// <summary>
        /// Example: "100999 TODAY" yields "TODAY", and "100999 " matches with an empty parameter.
        /// With no match, parameterString stays empty and the method returns false.
        /// </summary>
        internal static bool TryParseParameterFromFieldId(string fieldId, out string parameterString)
        {
            var regEx = new Regex(fieldIdString + " " + parameterRegexString);
            var match = regEx.Match(fieldId);

            parameterString = "";

            if (match.Success)
            {
                parameterString = match.Groups["parameter"].Value;
                return true;
            }
            return false;
        }
    }
}
