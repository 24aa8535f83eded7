using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MarketManager.Core;
using MarketManager.Ui.Look;
using Raldator.Util;

namespace MarketManager.Ui.Serialization
{
    /// <summary>
    /// The user's default appearances per theme: for each appearance id the values that differ
    /// from the theme. They are kept in Themes/Defaults.xml in the user's properties directory.
    /// </summary>
    public class Defaults
    {
        private const string fileName = "Defaults.xml";
        private const string directoryName = "Themes";

        // theme name -> appearance id -> raw data
        private readonly Dictionary<string, Dictionary<string, string>> user = new Dictionary<string, Dictionary<string, string>>();

        public Defaults()
        {
            string path = FilePath;
            if (path != null && File.Exists(path))
            {
                foreach (XElement theme in XDocument.Load(path).Root.Elements("Theme"))
                {
                    var appearances = GetThemeDefaults((string)theme.Attribute("Name"));
                    foreach (XElement appearance in theme.Elements("Appearance"))
                        appearances[(string)appearance.Attribute("Id")] = appearance.Value;
                }
            }
        }

        public event EventDelegate<Defaults, DefaultAppearanceChangedEventArgs> DefaultAppearanceChanging;
        public event EventDelegate<Defaults, DefaultAppearanceChangedEventArgs> DefaultAppearanceChanged;

        /// <summary>
        /// The theme whose defaults Set changes.
        /// </summary>
        public string ThemeName { get; set; }

        private static string FilePath
        {
            get
            {
                var settings = AppUtils.Settings;
                if (settings == null)
                    return null;
                return Path.Combine(settings.GetDirectory(Settings.Directory.UserProperties), directoryName, fileName);
            }
        }

        private Dictionary<string, string> GetThemeDefaults(string themeName)
        {
            Dictionary<string, string> appearances;
            if (!this.user.TryGetValue(themeName, out appearances))
            {
                appearances = new Dictionary<string, string>();
                this.user.Add(themeName, appearances);
            }
            return appearances;
        }

        /// <summary>
        /// Gets the saved default of an appearance for a theme; with ignoreUserDefaults only the
        /// factory defaults count, and there are none beside the theme itself.
        /// </summary>
        public bool TryGet(string themeName, string appearanceId, bool ignoreUserDefaults, out SerializableAppearance appearance)
        {
            appearance = null;
            Dictionary<string, string> appearances;
            string rawData;
            if (ignoreUserDefaults || !this.user.TryGetValue(themeName, out appearances) || !appearances.TryGetValue(appearanceId, out rawData))
                return false;
            appearance = new SerializableAppearance(rawData);
            return true;
        }

        public bool ContainsUserAppearance(string themeName, Type appearanceType)
        {
            SerializableAppearance appearance;
            return TryGet(themeName, AppearanceManager.GetAppearanceId(appearanceType), false, out appearance);
        }

        /// <summary>
        /// Sets the defaults of the given appearance types for the current theme; a null
        /// difference removes the saved default.
        /// </summary>
        public void Set(Type[] appearanceTypes, SerializableAppearance[] differences)
        {
            if (appearanceTypes == null)
                throw new ArgumentNullException("appearanceTypes");
            if (differences == null || differences.Length != appearanceTypes.Length)
                throw new ArgumentException("One difference for each appearance type expected.", "differences");
            if (string.IsNullOrEmpty(this.ThemeName))
                throw new InvalidOperationException("No theme set for the defaults.");

            var e = new DefaultAppearanceChangedEventArgs(this.ThemeName, appearanceTypes);
            var changing = this.DefaultAppearanceChanging;
            if (changing != null)
                changing(this, e);

            var appearances = GetThemeDefaults(this.ThemeName);
            for (int i = 0; i < appearanceTypes.Length; i++)
            {
                string id = AppearanceManager.GetAppearanceId(appearanceTypes[i]);
                if (differences[i] == null || differences[i].IsEmpty)
                    appearances.Remove(id);
                else
                    appearances[id] = differences[i].RawData;
            }

            var changed = this.DefaultAppearanceChanged;
            if (changed != null)
                changed(this, e);
        }

        public void Save()
        {
            string path = FilePath;
            if (path == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(new XElement("Defaults",
                from theme in this.user
                where theme.Value.Count != 0
                select new XElement("Theme", new XAttribute("Name", theme.Key),
                    from appearance in theme.Value
                    select new XElement("Appearance", new XAttribute("Id", appearance.Key), appearance.Value)))).Save(path);
        }

        /// <summary>
        /// Takes the default styles that the user chose per window type (the style files of the
        /// older versions, FileDefaults.xml's StyleDefault) into the defaults of the theme that
        /// supports old styles: for the content and config appearance of the type's saved
        /// settings, what the style sets that differs from the theme. An appearance that already
        /// holds a user default keeps it, so the import runs at every start without undoing later
        /// changes. A window type that cannot be created is only logged.
        /// </summary>
        public void ImportStyleDefaults(AppearanceManager appearanceManager, Theme theme, ControlFileInfos controlFileInfos)
        {
            string themeName = this.ThemeName;
            this.ThemeName = theme.Name;
            try
            {
                foreach (ControlType controlType in Enum.GetValues(typeof(ControlType)))
                {
                    ControlFileInfo info = controlFileInfos[controlType];
                    if (info == null || !info.HasDefaultStyle || !File.Exists(info.DefaultStyleFileName) || MainUi.Instance == null)
                        continue;
                    try
                    {
                        ISerializableControl control = Activator.CreateInstance(MainUi.Instance.GetType(controlType)) as ISerializableControl;
                        ISerializablePropertiesWithStyle properties = control == null ? null : control.SerializableProperties as ISerializablePropertiesWithStyle;
                        if (properties != null)
                        {
                            StyleHolder holder = new StyleHolder { Style = properties.Style };
                            SerializationHelper.DeserializeStyle(holder, File.ReadAllText(info.DefaultStyleFileName));
                            Type contentType = properties.Appearances.Content.GetType();
                            Type configType = properties.Appearances.Config.GetType();
                            SerializableAppearance content, config;
                            appearanceManager.GetDifferences(theme, holder.Style, contentType, configType, out content, out config);
                            if (content != null && !ContainsUserAppearance(theme.Name, contentType))
                                Set(new Type[] { contentType }, new SerializableAppearance[] { content });
                            if (config != null && !ContainsUserAppearance(theme.Name, configType))
                                Set(new Type[] { configType }, new SerializableAppearance[] { config });
                        }
                        if (control is IDisposable)
                            ((IDisposable)control).Dispose();
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info("Defaults: style of '" + controlType + "' not imported: " + ex.Message);
                    }
                }
            }
            finally
            {
                this.ThemeName = themeName;
            }
        }

        private class StyleHolder : MarketManager.Ui.Style.IStylable
        {
            public MarketManager.Ui.Style.IStyle Style { get; set; }
        }

        /// <summary>
        /// Writes the ids of the appearances that the user changed for the theme to the log.
        /// </summary>
        public void LogUserDefaults(Theme theme)
        {
            Dictionary<string, string> appearances;
            if (theme != null && this.user.TryGetValue(theme.Name, out appearances) && appearances.Count != 0 && AppUtils.Logger != null)
                AppUtils.Logger.Info("User defaults of theme '" + theme.Name + "': " + string.Join(", ", appearances.Keys.ToArray()));
        }
    }
}
