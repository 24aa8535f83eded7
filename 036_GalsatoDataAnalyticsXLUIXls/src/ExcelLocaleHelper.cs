using System.Runtime.InteropServices;
using System.Globalization;

namespace Galsato.DataAnalyticsXL.UI.Xls
{
    /// <summary>
    /// Provides helper methods to for getting locale-specific infos.
    /// </summary>
    public class ExcelLocaleHelper
    {
        /// <summary>
        /// Gets the current user's list separator for arguments and array items in Xl formulas.
        /// </summary>
        public static string ListSeparator
        {
            // Read on each access from the current user's default LCID, so changes to the regional
            // settings show up without a restart.
            get { return CultureInfo.GetCultureInfo(ExcelLocaleHelper.GetSystemLCID()).TextInfo.ListSeparator; }
        }

        /// <summary>
        /// Gets the syste's default LCID (Locale ID).
        /// </summary>
        /// <returns>The default LCID.</returns>
        [DllImport("kernel32.dll")]
        public static extern uint GetUserDefaultLCID();

        /// <summary>
        /// Gets the system's default datetime format.
        /// </summary>
        /// <returns>The system's default datetime format.</returns>
        public static string GetDefaultDateTimeFormatLocal()
        {
            // Always includes the AM/PM designator.
            return ExcelLocaleHelper.GetDateTimeFormatLocal(true);
        }

        /// <summary>
        /// Gets the system's datetime format.
        /// </summary>
        /// <param name="useAmPm">Indicates whether the AM/PM string should be appended to the time format.</param>
        /// <returns>The local datetime format.</returns>
        public static string GetDateTimeFormatLocal(bool useAmPm)
        {
            // Date and time parts are joined by a single space.
            return ExcelLocaleHelper.GetDateFormatLocal() + " " + ExcelLocaleHelper.GetTimeFormatLocal(useAmPm);
        }

        /// <summary>
        /// Gets the system's date format.
        /// </summary>
        /// <returns>The local date format.</returns>
        public static string GetDateFormatLocal()
        {
            int lCID = ExcelLocaleHelper.GetSystemLCID();
            return CultureInfo.GetCultureInfo(lCID).DateTimeFormat.ShortDatePattern;
        }

        /// <summary>
        /// Gets the system's time format.
        /// </summary>
        /// <param name="useAmPm">Indicates whether the AM/PM string should be appended to the time format.</param>
        /// <returns>The local time format.</returns>
        public static string GetTimeFormatLocal(bool useAmPm)
        {
            // get the user's separator
            int lCID = ExcelLocaleHelper.GetSystemLCID();
            // Hours are always the 24-hour "HH" whatever the culture; only the separator comes
            // from the user's locale, for example "HH:mm:ss".
            string str = "HH" + CultureInfo.GetCultureInfo(lCID).DateTimeFormat.TimeSeparator + "mm" + CultureInfo.GetCultureInfo(lCID).DateTimeFormat.TimeSeparator + "ss";
            if (useAmPm)
            {
                // With useAmPm the designator is appended even though "HH" is already 24-hour.
                str = str + " " + ExcelLocaleHelper.GetAmPmDesignator();
            }
            return str;
        }

        /// <summary>
        /// Gets the system's designator for AM/PM format.
        /// </summary>
        /// <returns>The string combination AM/PM string designator</returns>
        public static string GetAmPmDesignator()
        {
            int lCID = ExcelLocaleHelper.GetSystemLCID();
            string aMDesignator = CultureInfo.GetCultureInfo(lCID).DateTimeFormat.AMDesignator;
            string pMDesignator = CultureInfo.GetCultureInfo(lCID).DateTimeFormat.PMDesignator;
            string result = "";
            // Cultures lacking either designator yield an empty string, which leaves a trailing
            // space in the time format when useAmPm is true.
            if (!string.IsNullOrEmpty(aMDesignator) && !string.IsNullOrEmpty(pMDesignator))
            {
                // For example "AM" and "PM" give "AM/PM".
                result = aMDesignator + "/" + pMDesignator;
            }
            return result;
        }

        /// <summary>
        /// Gets the system's current user LCID.
        /// </summary>
        /// <returns>The system's current user LCID</returns>
        public static int GetSystemLCID()
        {
            // Cast from the native unsigned value; LCIDs fit in an int.
            return (int)ExcelLocaleHelper.GetUserDefaultLCID();
        }
    }
}
