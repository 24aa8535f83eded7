/*
 * Supplies the market server's version number, release status and build time as static properties
 * and formatted strings. The number parts are compile-time constants. The build date is read
 * lazily from the PE linker timestamp of the assembly file that defines this class, then cached in
 * a nullable field. The assembly and its version are likewise looked up on first access and
 * cached.
 */
using System;
using System.IO;
using System.Reflection;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
    /// Version information for market server
	/// </summary>
    public class MarketServerVersion
    {
        /// <summary>
        /// 4. Increment the 'MAJOR_VERSION' constant
        /// </summary>
        const int MAJOR_VERSION = 4;

        /// <summary>
        /// 5. Increment the 'MINOR_VERSION' constant
        /// </summary>
        const int MINOR_VERSION = 48;

        /// <summary>
        /// 6. Increment the 'SERVICE_VERSION' constant
        /// </summary>
        const int SERVICE_VERSION = 0;

        /// <summary>
        /// Appended straight after the service number in both formatted strings, with no separator.
        /// </summary>
        const string VERSION_SUFFIX = "-SNAPSHOT";

        /// <summary>
        /// 7. Update the 'RELEASE_STATUS' constant
        /// </summary>
        const string RELEASE_STATUS = "Debug";

        private static Assembly executingAssembly;
        private static Version executingAssemblyVersion;

        /// <summary>
        /// Null until CompileDate first runs; after that it holds the timestamp read from the file.
        /// </summary>
        private static DateTime? compileDate;

        /// <summary>
        /// The change in functionality we are denoting from the version from prior version
        /// </summary>
        public static long MajorVersion
        {
            get { return MAJOR_VERSION;}
        }

        /// <summary>
        /// The internal project number
        /// </summary>
        public static long MinorVersion
        {
            get { return MINOR_VERSION;}
        }
        
        /// <summary>
        /// The internal revision of the software
        /// </summary>
        public static long ServiceVersion
        {
            get { return SERVICE_VERSION;}
        }

        public static string ReleaseStatus
        {
            get { return RELEASE_STATUS;}
        }

        public static DateTime BuildDate
        {
            get { return CompileDate;}
        }

        public static string Version
        {
            get
            {
                // With the current constants this gives "v4.48.0-SNAPSHOT Debug". {1:00} pads the
                // minor part to two digits, so 5 would print as 05.
                return string.Format("v{0}.{1:00}.{2:0}{3} {4}",
                                     MajorVersion, MinorVersion, ServiceVersion, VERSION_SUFFIX, ReleaseStatus);
            }
        }
        
        public static string VersionString
        {
            get
            {
                // Adds the build date and time to the same version text, using the current
                // culture's short date and long time patterns.
                return string.Format("galsato market server v{0}.{1:00}.{2:0}{3} {4} (Build {5} {6})",
                                     MajorVersion, MinorVersion, ServiceVersion, VERSION_SUFFIX, ReleaseStatus,
                                     BuildDate.ToShortDateString(), BuildDate.ToLongTimeString());
            }
        }

        private static Assembly ExecutingAssembly
        {
            get
            {
                if (executingAssembly == null)
                {
                    // The instance exists only to call GetType, so the result is the assembly that
                    // defines this class.
                    executingAssembly = Assembly.GetAssembly(new MarketServerVersion().GetType());
                }

                return executingAssembly;
            }
        }

        public static Version ExecutingAssemblyVersion
        {
            get
            {
                if (executingAssemblyVersion == null)
                {
                    executingAssemblyVersion = ExecutingAssembly.GetName().Version;
                }

                return executingAssemblyVersion;
            }
        }

        public static DateTime CompileDate
        {
            get { 
                if (compileDate == null)
                    compileDate = RetrieveLinkerTimestamp(ExecutingAssembly.Location);
                // The assignment above always stores a value, so the default DateTime fallback is
                // not reached.
                return compileDate ?? default(DateTime);
            }
        }

        private static DateTime RetrieveLinkerTimestamp(string filePath)
        {
            // Offset 60 (0x3C) in the DOS header holds the file offset of the PE signature. The
            // COFF header's TimeDateStamp sits 8 bytes past that signature.
            var PeHeaderOffset = 60;
            var LinkageTimeStampOffset = 8;
            // Only the first 2048 bytes are read, so both offset lookups below must fall inside
            // that range.
            var Data = new byte[2048];
            FileStream Filestream = null;
            try
            {
                Filestream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                Filestream.Read(Data, 0, 2048);
            }
            finally
            {
                if (Filestream != null)
                    Filestream.Close();
            }

            int i = BitConverter.ToInt32(Data, PeHeaderOffset);
            var SecondsSince1970 =
                BitConverter.ToInt32(Data, i + LinkageTimeStampOffset);
            var Dt = new DateTime(1970, 1, 1, 0, 0, 0);
            // The stamp counts seconds since the Unix epoch in UTC; for example, 86400 gives 2
            // January 1970 00:00.
            Dt = Dt.AddSeconds(SecondsSince1970);
            var ts = TimeZone.CurrentTimeZone.GetUtcOffset(Dt);
            // Shifts the UTC time toward local time by the whole-hour part of the current zone's
            // offset at that date.
            Dt = Dt.AddHours(ts.Hours);
            return Dt;
        }
    }
}
