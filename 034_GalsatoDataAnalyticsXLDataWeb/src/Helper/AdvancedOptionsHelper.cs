using System;

namespace Galsato.DataAnalyticsXL.Data.Web.Helper
{
    /// <summary>
    /// Helper class for Advanced Options
    /// </summary>
    public static class AdvancedOptionsHelper
    {
        /// <summary>
        /// Prefixes are matched case-sensitively, so "clear:{" in lower case is not found.
        /// </summary>
        private static string CLEAR_START = "CLEAR:{";
        private static string LINEWISE_START = "LINEWISE:{";


        /// <summary>
        /// Indicates if IsClear property is set
        /// </summary>
        public static bool IsClearOption(string option)
        {
            string clearString = GetAdvancedOptionString(option, AdvancedOptionsHelper.CLEAR_START);
            // Only the exact text "TRUE" between the braces counts; "true" or " TRUE" give false.
            return !string.IsNullOrEmpty(clearString) && clearString.Equals(bool.TrueString.ToUpper());
        }

        /// <summary>
        /// Same rule as IsClearOption, for the LINEWISE:{...} section.
        /// </summary>
        public static bool IsLinewiseOption(string option)
        {
            string linewiseString = GetAdvancedOptionString(option, AdvancedOptionsHelper.LINEWISE_START);
            return !string.IsNullOrEmpty(linewiseString) && linewiseString.Equals(bool.TrueString.ToUpper());
        }

        /// <summary>
        /// Takes option string extracts advancedOptionString ******{[OPTIONSTRING]}****** and gets [OPTIONSTRING]
        /// If none of the "}":  ******{...some comment ... .****** then string.Empty is returned and no exception is thrown.
        /// If none of the option exists, string.Empty is returned.
        /// </summary>
        /// <returns></returns>
        private static string GetAdvancedOptionString(string option, string optionPrefix)
        {
            string optionStr = string.Empty;
            if (!string.IsNullOrEmpty(option))
            {
                int startIndex = option.IndexOf(optionPrefix);
                if (startIndex > -1)
                {
                    // Searches from the prefix start, so the first '}' after it closes the value;
                    // a value cannot contain '}'.
                    int endIndex = option.IndexOf('}', startIndex);
                    // With no closing brace, IndexOf gives -1 and the result stays empty. Example:
                    // "CLEAR:{TRUE}" has start 0 and end 11, giving the 4 characters "TRUE".
                    if (endIndex > startIndex)
                    {
                        optionStr = option.Substring(startIndex + optionPrefix.Length, endIndex - startIndex - optionPrefix.Length);
                    }
                }
            }
            return optionStr;
        }        
    }
}
