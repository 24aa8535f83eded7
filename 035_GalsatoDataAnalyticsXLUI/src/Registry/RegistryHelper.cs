/*
 * Reads and writes named integer settings under one fixed subkey of the current user's registry
 * hive. Each public getter delegates to GetValue, which opens the key read-only and reports
 * whether a usable number was found. Setters go through SetValue, which creates the key when
 * needed and stores booleans as 1 or 0 and integers as DWORD values. ConfigPath alone is written
 * as a string.
 */
using Microsoft.Win32;

namespace Galsato.DataAnalyticsXL.UI.Registry
{
    /// <summary>
    /// The add-in's settings under HKEY_CURRENT_USER (Mono keeps them in its own registry store).
    /// A Get returns false and leaves 0 when the value is not there; a Set writes a DWORD.
    /// </summary>
    public class RegistryHelper
    {
        private const string KeyPath = @"Software\Galsato\DataAnalyticsXL";

        private static bool GetValue(string name, out int value)
        {
            value = 0;
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                // A missing key and a missing value both yield null here, so neither one throws,
                // and both return false.
                object stored = key == null ? null : key.GetValue(name);
                // Parsing the value's text accepts a DWORD and a numeric string alike. A failed
                // TryParse leaves value at 0, so false always comes with 0.
                if (stored == null || !int.TryParse(stored.ToString(), out value))
                {
                    return false;
                }
                return true;
            }
        }

        private static void SetValue(string name, object value, RegistryValueKind kind)
        {
            // CreateSubKey opens the key for writing and creates it first if it is absent, so the
            // first Set also creates the path.
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(name, value, kind);
            }
        }

        private static void SetValue(string name, int value)
        {
            SetValue(name, value, RegistryValueKind.DWord);
        }

        public bool GetEnabled(out int value) { return GetValue("Enabled", out value); }

        public bool GetAutoConnect(out int value) { return GetValue("AutoConnect", out value); }

        /// <summary>
        /// Stored as 1 or 0, which the matching getter hands back as an int rather than a bool.
        /// </summary>
        public void SetAutoConnect(bool value) { SetValue("AutoConnect", value ? 1 : 0); }

        public bool GetShowRequestStatus(out int value) { return GetValue("ShowRequestStatus", out value); }

        public void SetShowRequestStatus(bool value) { SetValue("ShowRequestStatus", value ? 1 : 0); }

        public bool GetUiLanguage(out int value) { return GetValue("UiLanguage", out value); }

        public void SetUiLanguage(int value) { SetValue("UiLanguage", value); }

        public bool GetContributionEnabled(out int value) { return GetValue("ContributionEnabled", out value); }

        public void SetContributionEnabled(bool value) { SetValue("ContributionEnabled", value ? 1 : 0); }

        public bool GetThrottle(out int value) { return GetValue("Throttle", out value); }

        public void SetThrottle(int value) { SetValue("Throttle", value); }

        public bool GetLowLatency(out int value) { return GetValue("LowLatency", out value); }

        public bool GetRTDTimerInterval(out int value) { return GetValue("RTDTimerInterval", out value); }

        public bool GetRTDLogging(out int value) { return GetValue("RTDLogging", out value); }

        public void SetConfigPath(string value) { SetValue("ConfigPath", value, RegistryValueKind.String); }
    }
}
