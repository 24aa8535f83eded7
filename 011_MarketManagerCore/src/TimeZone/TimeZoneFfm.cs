/*
 * Converts UTC DateTime values to local time for one time zone, held in a static
 * TIMEZONEINFORMATION and applied through kernel32 calls. The static constructor first tries to
 * fill that structure from the TIME_ZONE_FFM application setting, which holds the raw structure
 * bytes as Base64. When settings are unavailable, the key is empty, or marshalling fails, it
 * builds a fixed fallback zone at UTC+1 with daylight time. GetLocalTime converts the input to a
 * SYSTEMTIME, lets Windows apply the zone's bias and daylight rules, and converts the result back
 * to a DateTime.
 */
using MarketManager.Core.Util.Text;
using System;
using System.Text;
using System.Runtime.InteropServices;


/// <summary>
/// The following structures are declared in C++/CLI e.g.
/// 
///    /* Structures */
///    [StructLayoutAttribute(LayoutKind::Sequential)]
///    public value struct SYSTEMTIME
///    {
///      WORD wYear;
///      WORD wMonth;
///      WORD wDayOfWeek;
///      WORD wDay;
///      WORD wHour;
///      WORD wMinute;
///      WORD wSecond;
///      WORD wMilliseconds;
///    };
///    [StructLayoutAttribute(LayoutKind::Sequential, CharSet=CharSet::Unicode)]
///    public value struct TIME_ZONE_INFORMATION
///    {
///      Int32 Bias;
///      [MarshalAsAttribute(UnmanagedType::ByValTStr, SizeConst=32)]
///      String StandardName;
///      SYSTEMTIME StandardDate;
///      Int32 StandardBias;
///      [MarshalAsAttribute(UnmanagedType::ByValTStr, SizeConst=32)]
///      String DaylightName;
///      SYSTEMTIME DaylightDate;
///      Int32 DaylightBias;
///    };
///
/// </summary>

namespace MarketManager.Core.TimeZone
{
    public class TimeZoneFfm
    {
        private static string traceClassId = typeof(TimeZoneFfm).Name;


        #region native definitions

        private class Native
        {
            private const string dllNameKernel32 = "kernel32.dll";

            [DllImport(dllNameKernel32, SetLastError = false)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SystemTimeToFileTime([In] ref SYSTEMTIME systemTime, out System.Runtime.InteropServices.ComTypes.FILETIME fileTime);

            [DllImport(dllNameKernel32, SetLastError = false)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool FileTimeToSystemTime([In] ref System.Runtime.InteropServices.ComTypes.FILETIME fileTime, out SYSTEMTIME systemTime);

            /// <summary>
            /// Exposes the Win32 SystemTimeToTzSpecificLocalTime as UniversalTimeToLocalTime; it
            /// applies the supplied zone's bias and daylight rules to a UTC SYSTEMTIME.
            /// </summary>
            [DllImport(dllNameKernel32, EntryPoint = "SystemTimeToTzSpecificLocalTime", SetLastError = false)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool UniversalTimeToLocalTime([In] ref TIMEZONEINFORMATION timeZoneInformation, [In] ref SYSTEMTIME universalTime, out SYSTEMTIME localTime);

            [DllImport(dllNameKernel32, EntryPoint = "TzSpecificLocalTimeToSystemTime", SetLastError = false)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool LocalTimeToUniversalTime([In] ref TIMEZONEINFORMATION timeZoneInformation, [In] ref SYSTEMTIME localTime, out SYSTEMTIME universalTime);

            /// <summary>
            /// Reinterprets DateTime ticks directly as FILETIME ticks. Both count 100 ns intervals,
            /// but DateTime starts at year 1 and FILETIME at 1601, so the SYSTEMTIME year comes out
            /// 1600 higher (2024 becomes 3624), and GetDateTime removes the same offset. Because
            /// 1600 is a multiple of the 400-year Gregorian cycle, weekdays and leap years match,
            /// so "last Sunday" rules land on the same calendar dates.
            /// </summary>
            public static SYSTEMTIME GetSystemTime(DateTime dateTime)
            {
                SYSTEMTIME systemTime;

                System.Runtime.InteropServices.ComTypes.FILETIME fileTime = new System.Runtime.InteropServices.ComTypes.FILETIME();
                fileTime.dwHighDateTime = (int)(dateTime.Ticks >> 32);
                // In the default unchecked context the (int) casts keep the bit pattern of each
                // 32-bit half.
                fileTime.dwLowDateTime = (int)(dateTime.Ticks & 0xFFFFFFFF);

                FileTimeToSystemTime(ref fileTime, out systemTime);

                return systemTime;
            }

            public static DateTime GetDateTime(ref SYSTEMTIME systemTime)
            {
                System.Runtime.InteropServices.ComTypes.FILETIME fileTime = new System.Runtime.InteropServices.ComTypes.FILETIME();

                SystemTimeToFileTime(ref systemTime, out fileTime);

                // The low word is cast to uint so a negative int does not sign-extend over the
                // high 32 bits when the halves are recombined; the result has
                // DateTimeKind.Unspecified.
                return new DateTime(((long)fileTime.dwHighDateTime << 32) | (uint)fileTime.dwLowDateTime);
            }

            /// <summary>
            /// A C# struct without attributes gets sequential layout, so these eight ushort fields
            /// line up with the Win32 SYSTEMTIME.
            /// </summary>
            public struct SYSTEMTIME
            {
                public ushort Year;
                public ushort Month;
                public ushort DayOfWeek;
                public ushort Day;
                public ushort Hour;
                public ushort Minute;
                public ushort Second;
                public ushort Millisecond;
            }

            /// <summary>
            /// Field order and sizes must match Win32 TIME_ZONE_INFORMATION, both for the P/Invoke
            /// calls and because Initialize fills the structure by copying raw bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct TIMEZONEINFORMATION
            {
                [MarshalAs(UnmanagedType.I4)]
                public int Bias;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                public string StandardName;
                public SYSTEMTIME StandardDate;
                [MarshalAs(UnmanagedType.I4)]
                public int StandardBias;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                public string DaylightName;
                public SYSTEMTIME DaylightDate;
                [MarshalAs(UnmanagedType.I4)]
                public int DaylightBias;
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// Starts from an empty zone, lets Initialize replace it from settings, and builds the
        /// fixed fallback only when that fails.
        /// </summary>
        static TimeZoneFfm()
        {
            timeZoneInformation = new Native.TIMEZONEINFORMATION();

            if (!Initialize())
            {
                timeZoneInformation = new Native.TIMEZONEINFORMATION();

                // Windows computes UTC = local + bias, so -60 means UTC+1, and DaylightBias adds
                // another -60 in summer for UTC+2; for example, 12:00 UTC becomes 13:00 in January
                // and 14:00 in July.
                timeZoneInformation.Bias = -60; /* in minutes */

                timeZoneInformation.StandardBias = 0; /* in minutes */

                timeZoneInformation.DaylightBias = -60; /* in minutes */


                timeZoneInformation.StandardDate = new Native.SYSTEMTIME();

                // With Year 0 the date is a rule: Day 5 means the last occurrence in the month of
                // DayOfWeek, which is left at 0 for Sunday; standard time therefore begins on the
                // last Sunday of October at 03:00, and daylight time on the last Sunday of March
                // at 02:00.
                timeZoneInformation.StandardDate.Day = 5; /* Last weekday in month */
                timeZoneInformation.StandardDate.Hour = 03;
                timeZoneInformation.StandardDate.Month = 10;


                timeZoneInformation.DaylightDate = new Native.SYSTEMTIME();
                timeZoneInformation.DaylightDate.Day = 5; /* Last weekday in month */
                timeZoneInformation.DaylightDate.Hour = 02;
                timeZoneInformation.DaylightDate.Month = 3;
            }
        }

        static Native.TIMEZONEINFORMATION timeZoneInformation;

        const string appSettingsKey = "TIME_ZONE_FFM";

        /// <summary>
        /// Returns true only when the setting exists and its bytes were marshalled into
        /// timeZoneInformation; false leaves the fallback to the static constructor.
        /// </summary>
        static bool Initialize()
        {
            if (AppUtils.ApplicationSettings != null)
            {
                string data = AppUtils.ApplicationSettings.GetString(appSettingsKey, String.Empty);

                if (!String.IsNullOrEmpty(data))
                {
                    // Decoding runs before the try, so a FormatException from invalid Base64 is
                    // not caught here and propagates out of the static constructor.
                    byte[] bytes = Convert.FromBase64String(data);

                    // The array is pinned so it cannot move while PtrToStructure reads from its
                    // address; the finally frees the handle after both success and failure.
                    GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);

                    try
                    {
                        timeZoneInformation = (Native.TIMEZONEINFORMATION)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(Native.TIMEZONEINFORMATION));

                        return true;
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Error(String.Format("Zeitzoneninfo für FFM aus Appsettings konnte nicht interpretiert werden '{0}'. {1}", data, ex));
                    }
                    finally
                    {
                        handle.Free();
                    }
                }
            }

            return false;
        }

        #endregion

        #region public functions

        /// <summary>
        /// The input is treated as UTC whatever its Kind; it goes through FILETIME to SYSTEMTIME,
        /// then the native zone conversion, then back to a DateTime.
        /// </summary>
        public static DateTime GetLocalTime(DateTime utcDateTime)
        {
            Native.SYSTEMTIME utcTime = Native.GetSystemTime(utcDateTime);

            Native.SYSTEMTIME localTime;

            Native.UniversalTimeToLocalTime(ref timeZoneInformation, ref utcTime, out localTime);
            
            return Native.GetDateTime(ref localTime);
        }

        #endregion
    }
}
