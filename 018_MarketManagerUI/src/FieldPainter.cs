using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;

using System.Collections.Generic;
using System.Text;

using Infragistics.Win;
using Infragistics.Win.UltraWinListView;

namespace MarketManager.Ui {
    public class FieldPainter {

        // FieldPainter isn't supposed to be initialized
        private FieldPainter() { }

        /// <summary>
        /// Built once and shared by all callers; entries rely on being enumerated largest first so
        /// the first matching threshold wins.
        /// </summary>
        private static Dictionary<double, string> numericAbbreviations = null;

        /// <summary>
        /// Returns a string value with the number abbreviations Mio, Mrd, Bil
        /// </summary>
        /// <param name="value">The value to shorten</param>
        /// <param name="digits">The number of decimal digits used for shortening</param>
        /// <param name="useDoubleFormatOverride">Whether double format override should be used to format double value</param>
        /// <param name="useSystemSettings">Whether to use system settings for formatting double value</param>
        /// <returns>value with abbreviation</returns>
        public static string GetShortenedString(double value, int digits, bool useDoubleFormatOverride, bool useSystemSettings) {
            InitializeNumericAbbreviations();

            foreach (KeyValuePair<double, string> kvp in numericAbbreviations) {
                if (System.Math.Abs(value) >= kvp.Key) {
                    // Example: 2,345,678,901 with 2 digits gives 2.35 with the billion label;
                    // rounding can yield 1000 of a unit, e.g. 999,999,999 becomes 1000 million.
                    double result = System.Math.Round(value / kvp.Key, digits);
                    return DoubleField.GetString(result, digits, useDoubleFormatOverride, useSystemSettings) + " " + kvp.Value;
                }
            }
            // Values below one million in magnitude return null; callers must handle that, as the
            // NumericField overload does.
            return null;
        }

        /// <summary>
        /// Gets the value locale format string with the number abbreviations Mio, Mrd, Bil
        /// </summary>
        /// <param name="value">The value to shorten</param>
        /// <param name="formatString">The formatstring for formatting value</param>
        /// <returns>value with abbreviation</returns>
        public static string GetShortenedString(double value, string formatString) {
            InitializeNumericAbbreviations();

            foreach (KeyValuePair<double, string> kvp in numericAbbreviations) {
                if (System.Math.Abs(value) >= kvp.Key) {
                    // This overload always rounds to two decimals before the format string is
                    // applied.
                    double result = System.Math.Round(value / kvp.Key, 2);
                    return DoubleField.GetString(result, formatString) + " " + kvp.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills the numericAbbreviations dictionary
        /// </summary>
        private static void InitializeNumericAbbreviations() {
            if (numericAbbreviations == null) {
                // Insertion order is trillion, billion, million; a plain Dictionary gives no
                // documented order guarantee, so a reordering would pick a smaller unit.
                numericAbbreviations = new Dictionary<double, string>();
                numericAbbreviations.Add(1000000000000, AppUtils.Translations["UI.FIELDPAINTER_Bil"]);
                numericAbbreviations.Add(1000000000, AppUtils.Translations["UI.FIELDPAINTER_Mrd"]);
                numericAbbreviations.Add(1000000, AppUtils.Translations["UI.FIELDPAINTER_Mio"]);
            }
        }

        /// <summary>
        /// Returns a string value with the number abbreviations Mio, Mrd, Bil
        /// </summary>
        /// <param name="value">The value to shorten</param>
        /// <returns>shortened value</returns>
        public static string GetShortenedString(double value) {
            return GetShortenedString(value, 2);
        }

        /// <summary>
        /// Returns a string value with the number abbreviations Mio, Mrd, Bil
        /// </summary>
        /// <returns>shortened value</returns>
        /// <param name="digits">The number of decimal digits used for shortening</param>
        public static string GetShortenedString(double value, int digits) {
            return GetShortenedString(value, digits, true, false);
        }

        /// <summary>
        /// Gets the shortened string for numericfields with size > 1000000
        /// else the normal field value
        /// </summary>
        /// <param name="field">numericfield</param>
        /// <returns>shortenedString</returns>
        public static string GetShortenedString(NumericField field) {
            // Null means below one million, so the field's own text is used instead.
            string result = GetShortenedString(field.NumericValue);
            if (result != null)
                return result;
            else
                return field.ToString();
        }
    }
}
