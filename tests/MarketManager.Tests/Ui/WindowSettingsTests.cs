using System;
using System.IO;
using System.Windows.Forms;
using MarketManager.Tests.Core;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Ui
{
    [Collection("AppUtils")]
    public class WindowSettingsTests
    {
        /// <summary>A window whose settings are its theme appearances, as SerializationHelper builds it.</summary>
        public class SavedWindow : Control, ISerializableControl
        {
            public SavedWindow(DevControlThemeSerializableProperties properties)
            {
                SerializableProperties = properties;
            }

            // Typed as the window's own settings: SerializationHelper reads them by this type.
            public DevControlThemeSerializableProperties SerializableProperties { get; private set; }

            ISerializableProperties ISerializableControl.SerializableProperties { get { return SerializableProperties; } }
        }

        [Fact]
        public void WindowSettingsAreSavedInTheWindowTypesFolderAndReadBack()
        {
            var folders = new CoreFolders();
            CoreFolders.Write(folders.App, "Properties/ControlFileInfos.xml", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Properties", "ControlFileInfos.xml")));
            folders.Initialize();
            var theme = new MMF3Theme();
            var themeManager = new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme));

            ControlFileInfo info = new ControlFileInfos()[ControlType.WatchList];
            Assert.Equal(Path.Combine(folders.App, "Layouts", "WatchList"), info.FileDirectory.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(info.FileDirectory);
            string file = Path.Combine(info.FileDirectory, "Mine." + info.FileExtension);

            var window = new SavedWindow(new DevControlThemeSerializableProperties());
            Assert.True(SerializationHelper.SerializeControl(themeManager.AppearanceManager, window, file));
            var read = (SavedWindow)SerializationHelper.DeserializeControlFromFile(themeManager.AppearanceManager, typeof(SavedWindow), file);
            ISerializablePropertiesWithAppearances properties = read.SerializableProperties;
            Assert.False(properties.WasDeserializedWithoutAppearances);
            // The appearances are those of the active theme again.
            Assert.Equal("MMF3", properties.Appearances.ThemeName);

            // Settings saved before windows had appearances are marked for the migration from
            // their style.
            var old = (SavedWindow)SerializationHelper.DeserializeControl(themeManager.AppearanceManager, typeof(SavedWindow), "<DevControlTheme />");
            Assert.True(((ISerializablePropertiesWithAppearances)old.SerializableProperties).WasDeserializedWithoutAppearances);
        }

        // The standard styles set by the user (one in the type's style folder, kept by its name,
        // one elsewhere, kept by its path) are read back after the file defaults are saved.
        [Fact]
        public void StandardStylesAreKeptWhenTheFileDefaultsAreSaved()
        {
            var folders = new CoreFolders();
            // The shipped ControlFileInfos.xml (style files end in ".style"), its folders in this
            // system's form, so a style in the type's folder is kept by its name.
            CoreFolders.Write(folders.App, "Properties/ControlFileInfos.xml", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Properties", "ControlFileInfos.xml")).Replace('\\', Path.DirectorySeparatorChar));
            folders.Initialize();
            ControlFileInfos infos = new ControlFileInfos();
            string listStyle = Path.Combine(infos[ControlType.WatchList].StyleDirectory, "Mine.style");
            string searchStyle = Path.Combine(folders.User, "Mine.style");
            infos[ControlType.WatchList].DefaultStyle = listStyle;
            infos[ControlType.Search].DefaultStyle = searchStyle;

            infos.SaveFileDefaults();

            ControlFileInfos read = new ControlFileInfos();
            Assert.Equal(listStyle, read[ControlType.WatchList].DefaultStyleFileName);
            Assert.Equal(searchStyle, read[ControlType.Search].DefaultStyleFileName);
        }
    }
}
