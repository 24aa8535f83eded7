using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MarketManager.Core
{
    /// <summary>
    /// The user's settings: defaults from Properties/Settings.xml beside the program, overridden
    /// by the user's Properties/Settings.xml, which Save writes. Also names the directories of the
    /// application (below applicationPath) and of the user (below userPath, each in the folder of
    /// its name). Setting or removing a value raises Changed.
    /// </summary>
    public class Settings : SettingsBase
    {
        private const string settingsFile = "Settings.xml";

        public enum Directory
        {
            Application,
            DefaultProperties,
            AllUsers,
            Translations,
            Databases,
            Config,
            User,
            UserProperties,
            Log,
            Cache,
            Workspace,
            Xml,
            Images,
            Manifest,
            FieldMaps,
            Settings,
            Settings_FileDefaults,
            Portfolio,
            Worksheetlayout,
            Layouts,
            Export,
            Temp,
            TempWorkspace,
            Serialization,
            // Names 018 reads its window, heading and permission files under.
            LauncherDir,
            DefaultDir,
            FactorySettingStyleDir,
            General,
            UiPerso,
            // Names 025 and 027 read their page settings, reports and index pages under.
            ApplicationData, PersonalReports, DzTransferDirectory,
            // The layouts shipped with the program (031 reads ControlFileInfos.xml there).
            LayoutsInternal,
            // The quote list (026) exports its CSV files under this one.
            Variable,
        }

        /// <summary>
        /// Key names the setting that was set or removed.
        /// </summary>
        public class ChangedEventArgs : EventArgs
        {
            private readonly string key;

            public ChangedEventArgs(string key)
            {
                this.key = key;
            }

            public string Key
            {
                get { return key; }
            }
        }

        public event EventHandler<ChangedEventArgs> Changed;

        private string applicationPath;
        private string userPath;
        private Dictionary<string, string> defaults = new Dictionary<string, string>();
        private UserAgents userAgents;
        private Login login;

        /// <summary>
        /// Without userPath the user directory is MarketManager in the user's application data.
        /// </summary>
        public Settings(string applicationPath, string userPath)
        {
            this.applicationPath = applicationPath;
            this.userPath = userPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MarketManager");

            ReadFile(Path.Combine(GetDirectory(Directory.DefaultProperties, false), settingsFile), defaults);
            ReadFile(Path.Combine(GetDirectory(Directory.UserProperties, false), settingsFile), values);

            userAgents = new UserAgents(this, GetDirectory(Directory.DefaultProperties, false));
        }

        protected override void OnChanged(string key)
        {
            if (Changed != null)
            {
                Changed(this, new ChangedEventArgs(key));
            }
        }

        protected override bool TryGetValue(string key, out string value)
        {
            return values.TryGetValue(key, out value) || defaults.TryGetValue(key, out value);
        }

        public UserAgents UserAgents
        {
            get { return userAgents; }
        }

        public string CultureString
        {
            get { return GetString("CULTURE", "de"); }
        }

        /// <summary>
        /// A culture chosen in this session, stored as CULTURE when the program ends.
        /// </summary>
        public string TempCulture { get; set; }

        public bool TerminalMode
        {
            get { return GetBool("TERMINAL_MODE", false); }
        }

        /// <summary>
        /// False when the program's application settings fix the value, so the user may not set it.
        /// </summary>
        public bool ValueMayBeSet(string key)
        {
            return AppUtils.ApplicationSettings.GetString(key, null) == null;
        }

        public NumberFormatInfo NumberFormatInfo
        {
            get { return new CultureInfo(CultureString).NumberFormat; }
        }

        public DateTimeFormatInfo DateTimeFormatInfo
        {
            get { return new CultureInfo(CultureString).DateTimeFormat; }
        }

        public NumberFormatInfo SystemNumberFormatInfo
        {
            get { return CultureInfo.CurrentCulture.NumberFormat; }
        }

        public DateTimeFormatInfo SystemDateTimeFormatInfo
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat; }
        }

        public Login Login
        {
            get
            {
                if (login == null)
                {
                    login = new Login();
                }

                return login;
            }
        }

        public string GetDirectory(Directory directory)
        {
            return GetDirectory(directory, true);
        }

        /// <summary>
        /// With create, a missing directory is created.
        /// </summary>
        public string GetDirectory(Directory directory, bool create)
        {
            string path;

            switch (directory)
            {
                case Directory.Application:
                case Directory.LauncherDir: path = applicationPath; break;
                case Directory.DefaultProperties: path = Path.Combine(applicationPath, "Properties"); break;
                case Directory.AllUsers:
                case Directory.DefaultDir: path = Path.Combine(applicationPath, "Properties"); break;
                case Directory.Translations:
                case Directory.Databases:
                case Directory.Config:
                case Directory.Xml:
                case Directory.Images:
                case Directory.Manifest:
                case Directory.FieldMaps:
                case Directory.FactorySettingStyleDir:
                case Directory.LayoutsInternal:
                case Directory.General: path = Path.Combine(applicationPath, directory.ToString()); break;
                case Directory.UserProperties: path = Path.Combine(userPath, "Properties"); break;
                case Directory.User: path = userPath; break;
                case Directory.Settings_FileDefaults: path = Path.Combine(userPath, "Settings", "FileDefaults"); break;
                // The directories page (031) keeps the user's choice of these folders under these keys.
                case Directory.Portfolio: path = GetString("PORTFOLIO_DIRECTORY", ""); break;
                case Directory.Workspace: path = GetString("WORKSPACE_DIRECTORY", ""); break;
                case Directory.Worksheetlayout: path = GetString("WORKSHEET_LAYOUT_DIRECTORY", ""); break;
                default: path = Path.Combine(userPath, directory.ToString()); break;
            }

            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(userPath, directory.ToString());
            }

            if (create && !System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Writes the user's own values (not the defaults) to the user's settings file.
        /// </summary>
        public bool Save()
        {
            return WriteFile(Path.Combine(GetDirectory(Directory.UserProperties), settingsFile), values);
        }
    }
}
