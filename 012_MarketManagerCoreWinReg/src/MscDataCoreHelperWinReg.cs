/*
 * Stores and reads one product's settings as named values under a two-level key beneath the
 * current user's Software key, as an implementation of IMscDataCoreHelper. Each getter opens the
 * product key without creating it, so reading never adds keys, while each setter opens it with
 * create set and builds both levels when needed. Every method passes on the bool from the WinReg
 * helper, which is false when the key is absent, the value is missing or of another kind, or the
 * registry call throws; a getter then leaves its out value at its default.
 */
using System;
using Microsoft.Win32;
using MarketManager.Core.Util.MscDataCore;

namespace MarketManager.Core.WinReg
{
    public class MscDataCoreHelperWinReg : IMscDataCoreHelper
    {
        /// <summary>
        /// These two names form the path Software, then company, then product; the constants after
        /// them are value names inside the product key.
        /// </summary>
        const string keyCompany = "galsato group"; 
        const string keyProduct = "galsato data core"; 
        const string keyIsEnabled = "Enabled";
        const string keyUserId = "UserId";
        const string keyPassword = "Password";
        const string keyPort = "Port";
        const string keyProxy = "Proxy";
        const string keyUserAgent = "UserAgent";
        const string keyConfigPath = "ConfigPath";
        RegistryKey GetRegKeyCompany(bool create)
        {
            return WinReg.GetRegKey(WinReg.RegKeyUserSoftware, keyCompany, create);
        }
        /// <summary>
        /// The create flag is passed to both levels, so on a read a missing company key gives null
        /// here, and WinReg.GetRegKey returns null again instead of throwing.
        /// </summary>
        RegistryKey GetRegKeyProduct(bool create)
        {
            return WinReg.GetRegKey(GetRegKeyCompany(create), keyProduct, create);
        }
        public bool GetIsEnabled(out bool value)
        {
            // The flag is stored as an integer: any nonzero value reads as true, so 2 gives true
            // and 0 gives false, while SetIsEnabled writes 1 or 0.
            value = false;
            int val;
            if (WinReg.GetIntValue(GetRegKeyProduct(false), keyIsEnabled, out val))
            {
                value = Convert.ToBoolean(val);
                return true;
            }
            else return false;
        }
        public bool SetIsEnabled(bool value)
        {
            return WinReg.SetIntValue(GetRegKeyProduct(true), keyIsEnabled, Convert.ToInt32(value));
        }
        public bool GetUserId(out string value)
        {
            return WinReg.GetStringValue(GetRegKeyProduct(false), keyUserId, out value);
        }
        public bool SetUserId(string value)
        {
            return WinReg.SetStringValue(GetRegKeyProduct(true), keyUserId, value);
        }
        public bool GetPassword(out string value)
        {
            return WinReg.GetStringValue(GetRegKeyProduct(false), keyPassword, out value);
        }
        public bool SetPassword(string value)
        {
            return WinReg.SetStringValue(GetRegKeyProduct(true), keyPassword, value);
        }
        /// <summary>
        /// The port must be stored as an integer value, so a port saved as a string fails to read
        /// and leaves value at 0.
        /// </summary>
        public bool GetPort(out int value)
        {
            return WinReg.GetIntValue(GetRegKeyProduct(false), keyPort, out value);
        }
        public bool SetPort(int value)
        {
            return WinReg.SetIntValue(GetRegKeyProduct(true), keyPort, value);
        }
        public bool GetProxy(out string value)
        {
            return WinReg.GetStringValue(GetRegKeyProduct(false), keyProxy, out value);
        }
        public bool SetProxy(string value)
        {
            return WinReg.SetStringValue(GetRegKeyProduct(true), keyProxy, value);
        }
        public bool GetUserAgent(out string value)
        {
            return WinReg.GetStringValue(GetRegKeyProduct(false), keyUserAgent, out value);
        }
        public bool SetUserAgent(string value)
        {
            return WinReg.SetStringValue(GetRegKeyProduct(true), keyUserAgent, value);
        }
        public bool GetConfigPath(out string value)
        {
            return WinReg.GetStringValue(GetRegKeyProduct(false), keyConfigPath, out value);
        }
        public bool SetConfigPath(string value)
        {
            return WinReg.SetStringValue(GetRegKeyProduct(true), keyConfigPath, value);
        }
    }
}
