/*
 * Checks the start-up path of AppUtils. After CoreFolders.Initialize, the settings, translations
 * and URL table are loaded and a start message is logged. The test then changes settings, saves
 * them and starts again, so the saved values override the defaults. A missing translation file for
 * the new culture is reported by InitializeAfterConfigUpdate.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MarketManager.Core;
using Xunit;

namespace MarketManager.Tests.Core
{
    [Collection("AppUtils")]
    public class StartupTests
    {
        [Fact]
        public void InitializeReadsSettingsTranslationsAndUrlsAndASavedSettingIsReadBack()
        {
            CoreFolders folders = new CoreFolders().Initialize();

            Assert.Equal("en", AppUtils.Settings.CultureString);
            Assert.Equal(300, AppUtils.Settings.GetInt("CHART_UPDATE_INTERVAL", 0));
            // An unknown key returns the default that was passed in.
            Assert.True(AppUtils.Settings.GetBool("UNKNOWN", true));
            Assert.Equal("US Dollar", AppUtils.Translations["MMF.Currencies.USD"]);
            // An unknown translation key returns the key itself.
            Assert.Equal("NO.TEXT", AppUtils.Translations["NO.TEXT"]);
            Assert.Equal("http://127.0.0.1:8181/base/xml/", AppUtils.UrlManager.GetUrl("XML_INTERFACE"));
            Assert.Equal("http://127.0.0.1:8282/help", AppUtils.UrlManager.GetUrl("HELP"));
            Assert.Contains("Log gestartet.", CoreFolders.Log);

            string changed = null;
            AppUtils.Settings.Changed += (sender, e) => changed += e.Key + ";";
            AppUtils.Settings.Add("CHART_UPDATE_INTERVAL", "300");
            // Re-adding 300, the value already in effect, raises no Changed event. Only the move
            // to 500 and the new culture do, which is why the key appears only once in the
            // expected string.
            AppUtils.Settings.Add("CHART_UPDATE_INTERVAL", "500");
            AppUtils.Settings.Add("CULTURE", "de");
            AppUtils.Settings.Save();
            Assert.Equal("CHART_UPDATE_INTERVAL;CULTURE;", changed);

            // Only the user's values are saved, beside the user's log configuration.
            XElement saved = XElement.Load(Path.Combine(folders.User, "Properties", "Settings.xml"));
            Assert.Equal(2, saved.Elements().Count());

            // Without Translations_de.xml the second start reports it, and the texts are the keys.
            Assert.True(AppUtils.Initialize(folders.App, folders.User));
            Assert.Equal(500, AppUtils.Settings.GetInt("CHART_UPDATE_INTERVAL", 0));
            Assert.Equal("de", AppUtils.Settings.CultureString);
            Assert.False(AppUtils.InitializeAfterConfigUpdate());
            Assert.Equal("MMF.Currencies.USD", AppUtils.Translations["MMF.Currencies.USD"]);

            AppUtils.Settings.Remove("CHART_UPDATE_INTERVAL");
            // Removing the user's value falls back to the default of 300 from the app folder.
            Assert.Equal(300, AppUtils.Settings.GetInt("CHART_UPDATE_INTERVAL", 0));
        }
    }
}
