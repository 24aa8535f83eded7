/*
 * Holds the proxy and user-agent choices for a settings page as flat flags and strings, and
 * converts them to and from the WebProxyDefinition kept by AppUtils.UrlManager. ReadSettings
 * clears every field, then sets at most one connection flag and one authentication flag from the
 * stored definition's Type and Authentication, decrypting the password when it is marked
 * encrypted. GetCurrentWebProxyDefinition goes the other way and builds a fresh definition from
 * the flags. SaveSettings hands that definition and the user-agent key back to the core, but only
 * when CanEditValues allows it. Until ReadSettings runs, the fields hold plain defaults: null
 * strings and false flags.
 */
using System;
using Infragistics.Win.UltraWinTree;
using System.Windows.Forms;
using Microsoft.Win32;
using MarketManager.Core;
using MarketManager.Core.Web;


namespace MarketManager.Ui.Settings.Classes
{
    /// <summary>
    /// Implements ISetting, whose ReadSettings and SaveSettings pair is the whole contract this
    /// class fulfils.
    /// </summary>
    public class Proxy : ISetting
    {
	
        #region Members
        /// <summary>
        /// Connection mode flags: useProxyFromIE, useManualProxy and useProxyScript map to
        /// ProxyType System, Custom and Script. ReadSettings sets at most one of them, and if
        /// several are true, GetCurrentWebProxyDefinition lets the later check win.
        /// </summary>
        private bool useProxyFromIE;
        private bool useManualProxy;
		private string manualProxyHTTP;
        /// <summary>
        /// The port is kept as text for editing and is parsed to an int only when a definition is
        /// built.
        /// </summary>
        private string manualProxyPort;
        private bool useProxyScript;
        private string proxyScriptURL;	
        /// <summary>
        /// Authentication flags map to AuthenticationType Custom (this one), Ntlm, System
        /// (useCurrentLoginAsAutentication) and None (noProxyAuthentication). As with the
        /// connection flags, a read sets at most one of them.
        /// </summary>
        private bool useProxyAuthentication;
		private string proxyAuthenticationUserName;
		private string proxyAuthenticationPassword;
        private bool noProxyAuthentication;
		private bool noProxy;
        private bool useNTLMAuthentication;
		private string nTLMAuthenticationUserName;
		private string nTLMAuthenticationPassword;
		private string nTLMAuthenticationDomain;
        private bool useCurrentLoginAsAutentication;
        private string userAgentKey;
        private bool automaticProxyIgnoreLocal;
        private bool manualProxyIgnoreLocal;
        /// <summary>
        /// Holds the last definition built by GetCurrentWebProxyDefinition; each call replaces it
        /// with a new instance instead of updating the old one.
        /// </summary>
        private WebProxyDefinition currentWebProxyDefinition;
        #endregion
   #region Properties

        public bool UseProxyFromIE
        {
            get { return useProxyFromIE; }
            set { useProxyFromIE = value; }
        }

        public bool UseManualProxy
        {
            get { return useManualProxy; }
            set { useManualProxy = value; }
        }
        public bool NoProxyAuthentication
        {
            get { return noProxyAuthentication; }
            set { noProxyAuthentication = value; }
        }

        public bool NoProxy
        {
            get { return noProxy; }
            set { noProxy = value; }
        }

        public string ManualProxyPort
        {
            get { return manualProxyPort; }
            set { manualProxyPort = value; }
        }

        public string ManualProxyHTTP
        {
            get { return manualProxyHTTP; }
            set { manualProxyHTTP = value; }
        }

        public string ProxyScriptURL
        {
            get { return proxyScriptURL; }
            set { proxyScriptURL = value; }
        }


        public bool UseProxyScript
        {
            get { return useProxyScript; }
            set { useProxyScript = value; }
        }

        public bool UseProxyAuthentication
        {
            get { return useProxyAuthentication; }
            set { useProxyAuthentication = value; }
        }
		
		public string ProxyAuthenticationUserName
        {
            get { return proxyAuthenticationUserName; }
            set { proxyAuthenticationUserName = value; }
        }

        public string ProxyAuthenticationPassword
        {
            get { return proxyAuthenticationPassword; }
            set { proxyAuthenticationPassword = value; }
        }

        public bool UseNTLMAuthentication
        {
            get { return useNTLMAuthentication; }
            set { useNTLMAuthentication = value; }
        }
		
		public string NTLMAuthenticationUserName
        {
            get { return nTLMAuthenticationUserName; }
            set { nTLMAuthenticationUserName = value; }
        }

        public string NTLMAuthenticationPassword
        {
            get { return nTLMAuthenticationPassword; }
            set { nTLMAuthenticationPassword = value; }
        }

        public string NTLMAuthenticationDomain
        {
            get { return nTLMAuthenticationDomain; }
            set { nTLMAuthenticationDomain = value; }
        }

        public bool UseCurrentLoginAsAuthentication
        {
            get { return useCurrentLoginAsAutentication; }
            set { useCurrentLoginAsAutentication = value; }
        }

        public string UserAgentKey
        {
            get { return userAgentKey; }
            set { userAgentKey = value; }
        }

        public bool AutomaticProxyIgnoreLocal
        {
            get { return automaticProxyIgnoreLocal; }
            set { automaticProxyIgnoreLocal = value; }
        }

        public bool ManualProxyIgnoreLocal
        {
            get { return manualProxyIgnoreLocal; }
            set { manualProxyIgnoreLocal = value; }
        }

        /// <summary>
        /// True only when both the user default web proxy and the current user agent may be edited,
        /// with each check given the same SettingsObject.CanEditMscDataCoreSettings flag. When this
        /// is false, SaveSettings writes nothing.
        /// </summary>
        public bool CanEditValues
        {
            get
            {
                return MarketManager.Core.AppUtils.UrlManager.CanEditUserDefaultWebProxy(SettingsObject.CanEditMscDataCoreSettings)
                    && MarketManager.Core.AppUtils.Settings.UserAgents.CanEditCurrentUserAgent(SettingsObject.CanEditMscDataCoreSettings);
            }
        }
        #endregion
        #region load&save
        public void ReadSettings()
        {
            // Clearing first matters because ReadSettings only turns flags on. Without it, a
            // second read after the stored type changed could leave two mode flags true, and the
            // last-wins order in GetCurrentWebProxyDefinition would pick the wrong one.
            ResetSettings();

            // With no UrlManager, the proxy fields stay at their reset values: every flag false
            // and every string empty.
            if (MarketManager.Core.AppUtils.UrlManager != null)
            {
                WebProxyDefinition wpDef = MarketManager.Core.AppUtils.UrlManager.UserDefaultWebProxy;

                // An unrecognised Type reaches the default branch and leaves all three mode flags
                // false.
                switch (wpDef.Type)
                {
                    case ProxyType.System:
                        UseProxyFromIE = true;
                        break;
                    case ProxyType.Custom:
                        UseManualProxy = true;
                        ManualProxyHTTP = wpDef.Url;
                        // The numeric port becomes text, e.g. 8080 becomes "8080"; Url and
                        // BypassLocal are copied as stored.
                        ManualProxyPort = wpDef.Port.ToString();
                        ManualProxyIgnoreLocal = wpDef.BypassLocal;
                        break;
                    case ProxyType.Script:
                        UseProxyScript = true;
                        // Script mode reuses the same Url field for the script address, and
                        // BypassLocal feeds the automatic-mode checkbox instead of the manual one.
                        ProxyScriptURL = wpDef.Url;
                        AutomaticProxyIgnoreLocal = wpDef.BypassLocal;
                        break;
                    default: break;
                }

                switch (wpDef.Authentication)
                {
                    case AuthenticationType.System:
                        UseCurrentLoginAsAuthentication = true;
                        break;
                    case AuthenticationType.Custom:
                        UseProxyAuthentication = true;
                        ProxyAuthenticationUserName = wpDef.User;
                        ProxyAuthenticationPassword = wpDef.Pass;
                        // The property set above stores the raw value. When PassEncrypted is true,
                        // the backing field is overwritten with the decrypted text, so this branch
                        // leaves plain text in the field.
                        if (wpDef.PassEncrypted == true)
                            proxyAuthenticationPassword = MarketManager.Core.Util.Text.TextUtil.DecryptPassword(proxyAuthenticationPassword);
                        break;
                    case AuthenticationType.Ntlm:
                        UseNTLMAuthentication = true;
                        NTLMAuthenticationUserName = wpDef.User;
                        NTLMAuthenticationPassword = wpDef.Pass;
                        NTLMAuthenticationDomain = wpDef.Domain;
                        // The same decryption step is applied to the NTLM password; user and
                        // domain are copied unchanged.
                        if (wpDef.PassEncrypted == true)
                            nTLMAuthenticationPassword = MarketManager.Core.Util.Text.TextUtil.DecryptPassword(nTLMAuthenticationPassword);
                        break;
                    case AuthenticationType.None:
                        NoProxyAuthentication = true;
                        break;
                    default: break;
                }
            }

            // The user-agent key comes from a separate settings object and stays empty when that
            // object is null.
            if (MarketManager.Core.AppUtils.Settings != null)
            {
                userAgentKey = MarketManager.Core.AppUtils.Settings.UserAgents.CurrentUserAgentKey;
            }
        }

        /// <summary>
        /// Rebuilds a definition from the current fields without touching the core. The checks run
        /// in a fixed order and each overwrites what the earlier ones set: for the type, Script
        /// beats Custom beats System; for authentication, None beats System beats Ntlm beats
        /// Custom.
        /// </summary>
        public WebProxyDefinition GetCurrentWebProxyDefinition()
        {
            currentWebProxyDefinition = new WebProxyDefinition();

            if (UseProxyFromIE)
            {
                currentWebProxyDefinition.Type = ProxyType.System;
            }
            // If this branch is skipped, Url, Port and BypassLocal keep whatever a new
            // WebProxyDefinition holds, unless the script branch sets Url and BypassLocal.
            if (UseManualProxy)
            {
                currentWebProxyDefinition.Type = ProxyType.Custom;
                currentWebProxyDefinition.Url = ManualProxyHTTP;
                int temp;
                // The TryParse result is ignored. A port such as "8080" becomes 8080, while empty
                // or non-numeric text like "80a" leaves temp at 0, which is then stored.
                Int32.TryParse(ManualProxyPort, out temp);
                currentWebProxyDefinition.Port = temp;
                currentWebProxyDefinition.BypassLocal = ManualProxyIgnoreLocal;
            }
            if (UseProxyScript)
            {
                currentWebProxyDefinition.Type = ProxyType.Script;
                currentWebProxyDefinition.Url = ProxyScriptURL;
                currentWebProxyDefinition.BypassLocal = AutomaticProxyIgnoreLocal;
            }
            // Passwords are written as held in the fields, which ReadSettings left decrypted; this
            // method sets no PassEncrypted value.
            if (UseProxyAuthentication)
            {
                currentWebProxyDefinition.Authentication = AuthenticationType.Custom;
                currentWebProxyDefinition.User = ProxyAuthenticationUserName;
                currentWebProxyDefinition.Pass = ProxyAuthenticationPassword;
            }
            if (UseNTLMAuthentication)
            {
                currentWebProxyDefinition.Authentication = AuthenticationType.Ntlm;
                currentWebProxyDefinition.User = NTLMAuthenticationUserName;
                currentWebProxyDefinition.Pass = NTLMAuthenticationPassword;
                currentWebProxyDefinition.Domain = NTLMAuthenticationDomain;
            }
            if (UseCurrentLoginAsAuthentication)
            {
                currentWebProxyDefinition.Authentication = AuthenticationType.System;
            }
            if (NoProxyAuthentication)
            {
                currentWebProxyDefinition.Authentication = AuthenticationType.None;
            }


            return currentWebProxyDefinition;
        }

        /// <summary>
        /// Pushes the built definition to UrlManager and the user-agent key to UserAgents only when
        /// CanEditValues is true. It returns true in every case, so the result does not tell
        /// whether anything was written.
        /// </summary>
        public bool SaveSettings()
        {
            if (CanEditValues)
            {
                MarketManager.Core.AppUtils.UrlManager.UserDefaultWebProxy = GetCurrentWebProxyDefinition();
                MarketManager.Core.AppUtils.Settings.UserAgents.CurrentUserAgentKey = UserAgentKey;
            }
            return true;
        }

        /// <summary>
        /// Puts every field that ReadSettings can fill back to false or an empty string, so values
        /// from a previous read cannot leak into the next one.
        /// </summary>
        private void ResetSettings()
        {
            useProxyFromIE = false;
            useManualProxy = false;
            manualProxyHTTP = string.Empty;
            manualProxyPort = string.Empty;
            useProxyScript = false;
            proxyScriptURL = string.Empty;
            useProxyAuthentication = false;
            proxyAuthenticationUserName = string.Empty;
            proxyAuthenticationPassword = string.Empty;
            useNTLMAuthentication = false;
            nTLMAuthenticationUserName = string.Empty;
            nTLMAuthenticationPassword = string.Empty;
            nTLMAuthenticationDomain = string.Empty;
            useCurrentLoginAsAutentication = false;
            noProxyAuthentication = false;
            userAgentKey = string.Empty;
            automaticProxyIgnoreLocal = false;
            manualProxyIgnoreLocal = false;
        }

        #endregion

    }
}
