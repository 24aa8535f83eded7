/*
 * Static facade over an IMscDataCoreHelper implementation found at runtime. On access, Helper
 * looks for a plug-in assembly beside this one and instantiates its first exported type that
 * implements the interface. Each wrapper then delegates to that instance, or returns false with a
 * default out value when there is none. Passwords pass through EncryptPassword on the way in and
 * DecryptPassword on the way out. A proxy is stored as a string, written from
 * WebProxyDefinition.ToString and read back through WebProxyDefinition.TryFromString.
 */
using MarketManager.Core.Util.Text;
using MarketManager.Core.Web;
using System;
using System.IO;
using System.Reflection;

namespace MarketManager.Core.Util.MscDataCore
{
    public class MscDataCoreHelper
    {
        /// <summary>
        /// Plug-in instance cached for every wrapper; once non-null it is returned without
        /// searching again.
        /// </summary>
        private static IMscDataCoreHelper helper = null;

        /// <summary>
        /// The plug-in is looked for only on Windows NT and under Mono (which emulates the registry),
        /// next to this assembly; when it is not
        /// found, the search runs again on every access.
        /// </summary>
        private static IMscDataCoreHelper Helper
        {
            get
            {
                if (helper == null)
                {
                    string assemblyFile = null;

                    if (Environment.OSVersion.Platform == PlatformID.Win32NT || Type.GetType("Mono.Runtime") != null)
                    {
                        assemblyFile = Assembly.GetExecutingAssembly().CodeBase;

                        if (assemblyFile.StartsWith("file:"))
                        {
                            assemblyFile = new Uri(assemblyFile).LocalPath;
                        }

                        assemblyFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(assemblyFile), "MarketManager.Core.WinReg.dll");
                    }

                    // On other platforms assemblyFile stays null, and a missing file also skips
                    // loading; Helper then returns null and the wrappers return false.
                    if (!String.IsNullOrEmpty(assemblyFile) && File.Exists(assemblyFile))
                    {
                        Assembly asm = Assembly.LoadFile(assemblyFile);

                        Type typeInterface = typeof(IMscDataCoreHelper);

                        // Only the first exported type assignable to the interface is created,
                        // through its public parameterless constructor.
                        foreach (Type type in asm.GetExportedTypes())
                        {
                            if (typeInterface.IsAssignableFrom(type))
                            {
                                helper = (IMscDataCoreHelper)asm.CreateInstance(type.FullName);

                                break;
                            }
                        }
                    }
                }

                return helper;
            }
        }

        /// <summary>
        /// Each wrapper follows this pattern: preset the out value to a default so it is defined
        /// without a plug-in, then return the plug-in's result, or false when none is loaded.
        /// </summary>
        public static bool GetIsEnabled(out bool value)
        {
            value = false;

            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.GetIsEnabled(out value);
            }

            return false;
        }

        public static bool SetIsEnabled(bool value)
        {
            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.SetIsEnabled(value);
            }

            return false;
        }

        public static bool GetUserId(out string value)
        {
            value = null;

            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.GetUserId(out value);
            }

            return false;
        }

        public static bool SetUserId(string value)
        {
            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.SetUserId(value);
            }

            return false;
        }

        /// <summary>
        /// On a successful read the stored string is passed through DecryptPassword before it is
        /// returned; a failed read leaves value null.
        /// </summary>
        public static bool GetPassword(out string value)
        {
            value = null;

            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                string temp;

                if (helper.GetPassword(out temp))
                {
                    value = temp.DecryptPassword();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When isEncoded is true the value is stored as given; when false it goes through
        /// EncryptPassword first. Without a plug-in neither happens and false is returned.
        /// </summary>
        public static bool SetPassword(string value, bool isEncoded)
        {
            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                if (!isEncoded)
                {
                    value = value.EncryptPassword();
                }

                return helper.SetPassword(value);
            }

            return false;
        }

        public static bool GetPort(out int value)
        {
            value = 0;

            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.GetPort(out value);
            }

            return false;
        }

        public static bool SetPort(int value)
        {
            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.SetPort(value);
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the read succeeds and TryFromString parses the string; because of
        /// &amp;&amp;, parsing is not attempted when the read fails.
        /// </summary>
        public static bool GetProxy(out WebProxyDefinition value)
        {
            value = default(WebProxyDefinition);

            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                string tmp;

                if (helper.GetProxy(out tmp) && WebProxyDefinition.TryFromString(tmp, out value))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool SetProxy(WebProxyDefinition value)
        {
            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                // EnsurePasswordEncryption runs before ToString, so the string passed to the
                // plug-in is built after it has been applied.
                value.EnsurePasswordEncryption();

                return helper.SetProxy(value.ToString());
            }

            return false;
        }

        public static bool GetUserAgent(out string value)
        {
            value = null;

            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.GetUserAgent(out value);
            }

            return false;
        }

        public static bool SetUserAgent(string value)
        {
            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.SetUserAgent(value);
            }

            return false;
        }

        public static bool GetConfigPath(out string value)
        {
            value = null;

            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.GetConfigPath(out value);
            }

            return false;
        }

        public static bool SetConfigPath(string value)
        {
            IMscDataCoreHelper helper = Helper;

            if (helper != null)
            {
                return helper.SetConfigPath(value);
            }

            return false;
        }
    }
}
