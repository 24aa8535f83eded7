using System.Collections.Generic;
using System.IO;

using MarketManager.Core.Util.MscDataCore;

namespace MarketManager.Core
{
    /// <summary>
    /// The user agent strings by key, from Properties/UserAgents.xml beside the program. The
    /// current one is the MscDataCore's when that is enabled, else the one whose key the setting
    /// USER_AGENT names (DEFAULT without it).
    /// </summary>
    public class UserAgents : Dictionary<string, string>
    {
        private const string settingsKey = "USER_AGENT";
        private Settings settings;

        internal UserAgents(Settings settings, string directory)
        {
            this.settings = settings;
            SettingsBase.ReadFile(Path.Combine(directory, "UserAgents.xml"), this);
        }

        private static bool MscDataCoreIsEnabled
        {
            get { bool enabled; return MscDataCoreHelper.GetIsEnabled(out enabled) && enabled; }
        }

        public string CurrentUserAgentKey
        {
            get { return settings.GetString(settingsKey, "DEFAULT"); }
            set { settings[settingsKey] = value; }
        }

        public string CurrentUserAgent
        {
            get
            {
                string userAgent;

                if (MscDataCoreIsEnabled && MscDataCoreHelper.GetUserAgent(out userAgent))
                {
                    return userAgent;
                }

                return TryGetValue(CurrentUserAgentKey, out userAgent) ? userAgent : null;
            }
        }

        /// <summary>
        /// Outside MscDataCore mode the user agent can always be chosen.
        /// </summary>
        public bool CanEditCurrentUserAgent(bool canEditMscDataCoreSettings)
        {
            return MscDataCoreIsEnabled ? canEditMscDataCoreSettings : true;
        }
    }
}
