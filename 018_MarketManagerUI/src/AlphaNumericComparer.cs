/*
 * Orders strings numerically when both parse as numbers, and otherwise by the default
 * culture-aware string comparison; a pair that is not two strings compares as equal. The number
 * format sits in a static field that every constructor overwrites, so the last instance built sets
 * the format for all instances.
 */
using System;
using System.Collections;
using System.Globalization;

namespace MarketManager.Ui {

    public class AlphaNumericComparer : IComparer {

        private static NumberStyles numberStyle = NumberStyles.Number;
        private static IFormatProvider numberFormat;

        public AlphaNumericComparer(IFormatProvider numberFormat) {
            if (numberFormat == null) {
                CultureInfo ci = CultureInfo.CurrentUICulture;
                // A neutral culture such as "de" carries no number format, so a specific culture
                // such as "de-DE" is derived from it first.
                if (ci.IsNeutralCulture) ci = CultureInfo.CreateSpecificCulture(ci.Name);
                AlphaNumericComparer.numberFormat = ci.NumberFormat;
            }
            else {
                AlphaNumericComparer.numberFormat = numberFormat;
            }
        }

        public int Compare(object x, object y) {
            if (x is string && y is string) {
                string s1 = x as string;
                string s2 = y as string;

                Double xVal = double.NaN;
                Double yVal = double.NaN;

                // Both strings must parse. "10" against "9" compares 10 with 9, so "10" sorts
                // after "9", while "10" against "abc" falls back to string order.
                if (Double.TryParse(s1, numberStyle, numberFormat, out xVal) &&
                    Double.TryParse(s2, numberStyle, numberFormat, out yVal)) {
                    return Comparer.Default.Compare(xVal, yVal);
                }
                else {
                    return Comparer.Default.Compare(x, y);
                }
            }
            else {
                return 0;
            }
        }
    }
}
