/*
 * Wraps Microsoft.Win32 registry calls in static helpers that return false on failure instead of
 * throwing. Keys are opened with read-write access, and GetRegKey chains from a parent key. It
 * passes a null parent on, so a missing level anywhere in the chain yields null, and the value
 * getters and setters accept that null key and return false. Getters test the runtime type of the
 * stored object, so a value of another registry kind counts as failure and is logged, not
 * converted.
 */
using Microsoft.Win32;

namespace MarketManager.Core.WinReg
{
    public class WinReg
    {
        public static RegistryKey RegKeyUserSoftware
        {
            // Each read of this property opens a new handle to HKEY_CURRENT_USER Software with
            // write rights.
            get { return Registry.CurrentUser.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree); }
        }
        public static RegistryKey RegKeyMachineSoftware
        {
            get { return Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree); }
        }
        /// <summary>
        /// With create set, CreateSubKey opens an existing key or makes a new one; without it,
        /// OpenSubKey returns null for an absent key, which callers treat as not found.
        /// </summary>
        public static RegistryKey GetRegKey(RegistryKey @base, string name, bool create)
        {
            if (@base != null)
                if (create)
                    return @base.CreateSubKey(name, RegistryKeyPermissionCheck.ReadWriteSubTree);
                else
                    return @base.OpenSubKey(name, RegistryKeyPermissionCheck.ReadWriteSubTree);
            else
                return null;
        }
        public static bool GetStringValue(RegistryKey key, string name, out string value)
        {
            // The out parameter is set first because it must be assigned on every path, the catch
            // included.
            value = null;
            try
            {
                if (key != null)
                {
                    // GetValue returns null for a missing name, which fails the type test below
                    // and takes the logging branch.
                    var val = key.GetValue(name);
                    if (val is string)
                    {
                        value = (string)val;
                        return true;
                    }
                    else
                        AppUtils.Logger.Info("WinReg: Fehler in GetStringValue für '" + name + "': value ist nicht vom Typ String.");
                }
            }
            catch (System.Exception exp)
            {
                AppUtils.Logger.Info("WinReg: Fehler in GetStringValue: " + exp.Message + ".");
            }
            return false;
        }
        public static bool SetStringValue(RegistryKey key, string name, string value)
        {
            try
            {
                if (key != null)
                {
                    // SetValue picks the registry kind from the .NET type and stores a string as a
                    // string value; a null value makes it throw, and the catch turns that into
                    // false.
                    key.SetValue(name, value);
                    return true;
                }
            }
            catch (System.Exception exp)
            {
                AppUtils.Logger.Info("WinReg: Fehler in SetStringValue: " + exp.Message + ".");
            }
            return false;
        }
        public static bool GetIntValue(RegistryKey key, string name, out int value)
        {
            value = 0;
            try
            {
                if (key != null)
                {
                    var val = key.GetValue(name);
                    // Only a boxed int passes here; a QWORD comes back as long and a numeric
                    // string as string, and both fail.
                    if (val is int)
                    { 
                        value = (int)val;
                        return true;
                    }
                    else
                        AppUtils.Logger.Info("WinReg: Fehler in GetIntValue für '" + name + "': value ist nicht vom Typ String.");
                }
            }
            catch (System.Exception exp)
            {
                AppUtils.Logger.Info("WinReg: Fehler in GetIntValue: " + exp.Message + ".");
            }
            return false;
        }
        public static bool SetIntValue(RegistryKey key, string name, int value)
        {
            try
            {
                if (key != null)
                {
                    // An int is stored as a DWORD, the kind that GetIntValue expects when it reads
                    // the value back.
                    key.SetValue(name, value);
                    return true;
                }
            }
            catch (System.Exception exp)
            {
                AppUtils.Logger.Info("WinReg: Fehler in SetIntValue: " + exp.Message + ".");
            }
            return false;
        }
    }
}
