/*
 * Gives the current local time and date as a DateTime and as text in the current culture's
 * formats, with TimeLong adding milliseconds and TimeStamp joining the short date to TimeLong.
 */
using System;

namespace GALSATO.MarketServer.Core
{
    public class TimeServer
    {

        /// <summary>
        /// Gets the current DateTime.
        /// </summary>

        public static DateTime TimeNow
        {
            get { return DateTime.Now; }
        }

        public static string DateShort
        {
            get { return DateTime.Now.ToShortDateString(); }
        }

        public static string TimeLong
        {
            // Milliseconds are padded to three digits, so 7 ms is written as "007"; TimeNow is
            // read twice, once for the time and once for the milliseconds.
            get { return TimeNow.ToLongTimeString() + "." + TimeNow.Millisecond.ToString("000"); }
        }

        public static string TimeShort
        {
            get { return DateTime.Now.ToShortTimeString(); }
        }


        public static string TimeStamp
        {
            get { return DateTime.Now.ToShortDateString() + " " + TimeLong; }
        }
    }
}
