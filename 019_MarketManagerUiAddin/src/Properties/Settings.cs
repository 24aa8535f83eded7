/*
 * Exposes read-only, application-scoped settings through one shared instance: five folder names
 * and a list of file names. Values come from the application's configuration, and a setting absent
 * there falls back to its DefaultSettingValue.
 */
namespace MarketManager.Ui.Addin.Properties
{
    /// <summary>
    /// The add-in's application settings: the folders (below the add-in's folder) whose files are
    /// copied into each user's folder when the add-in is installed for all users, and single files
    /// to copy.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so it can be used from several threads, and every caller
        /// shares this one object through Default.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// There is no setter, so code can read these values but cannot change them.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("Config")]
        public string AppConfigDirName
        {
            get { return (string)this["AppConfigDirName"]; }
        }

        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("Logger")]
        public string LoggerDirName
        {
            get { return (string)this["LoggerDirName"]; }
        }

        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("Properties")]
        public string PropertiesDirName
        {
            get { return (string)this["PropertiesDirName"]; }
        }

        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("Contribution")]
        public string ContributionDirName
        {
            get { return (string)this["ContributionDirName"]; }
        }

        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("Pridanor")]
        public string PridanorDirName
        {
            get { return (string)this["PridanorDirName"]; }
        }

        /// <summary>
        /// The default is a serialized empty string array, so when nothing is configured
        /// FilesToCopy returns an empty collection rather than null.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public System.Collections.Specialized.StringCollection FilesToCopy
        {
            get { return (System.Collections.Specialized.StringCollection)this["FilesToCopy"]; }
        }
    }
}
