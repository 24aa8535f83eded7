using System;
using System.Collections.Generic;
using System.IO;

namespace MarketManager.Core
{
    /// <summary>
    /// The user's settings: defaults from Properties/Settings.xml beside the program, overridden
    /// by the user's Properties/Settings.xml, which Save writes. Also names the directories of the
    /// application (below applicationPath) and of the user (below userPath).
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
        }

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

            userAgents = new UserAgents(GetDirectory(Directory.DefaultProperties, false));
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
                case Directory.Application: path = applicationPath; break;
                case Directory.DefaultProperties: path = Path.Combine(applicationPath, "Properties"); break;
                case Directory.AllUsers: path = Path.Combine(applicationPath, "Properties"); break;
                case Directory.Translations: path = Path.Combine(applicationPath, "Translations"); break;
                case Directory.Databases: path = Path.Combine(applicationPath, "Databases"); break;
                case Directory.Config: path = Path.Combine(applicationPath, "Config"); break;
                case Directory.UserProperties: path = Path.Combine(userPath, "Properties"); break;
                case Directory.Log: path = Path.Combine(userPath, "Log"); break;
                case Directory.Cache: path = Path.Combine(userPath, "Cache"); break;
                case Directory.Workspace: path = Path.Combine(userPath, "Workspace"); break;
                default: path = userPath; break;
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
