using System.Configuration;

namespace MarketManager.Core
{
    /// <summary>
    /// The appSettings of the program's configuration file (MarketManager.exe.config); readable
    /// before Initialize.
    /// </summary>
    public class ApplicationSettings : SettingsBase
    {
        public ApplicationSettings()
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                values[key] = ConfigurationManager.AppSettings[key];
            }
        }
    }
}
