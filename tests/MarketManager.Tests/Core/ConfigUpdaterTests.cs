/*
 * Checks the configuration updater in two cases. Without Databases/UpdateConfiguration.xml,
 * UpdateFiles returns false and Mandator stays null. In that case the Config folder keeps only its
 * Urls.xml and the log names the missing file. With that file naming a service path and the
 * mandator M1, the updater reads the mandator, reaches the service through StandIn, and reports
 * success with no changed files.
 */
using System.IO;
using MarketManager.Core;
using MarketManager.Tests.DataWeb;
using MarketManager.Data.Update;
using Xunit;

namespace MarketManager.Tests.Core
{
    [Collection("AppUtils")]
    public class ConfigUpdaterTests
    {
        [Fact]
        public void WithoutUpdateConfigurationTheUpdateIsOffAndSaysSo()
        {
            CoreFolders folders = new CoreFolders().Initialize();
            string config = Path.Combine(folders.App, "Config");
            CoreFolders.Write(config, "Urls.xml", "<Settings />");

            ConfigUpdater updater = new ConfigUpdater();

            Assert.False(updater.UpdateFiles("anna", folders.App, "Config"));
            Assert.Null(updater.Mandator);
            // The only file in Config is the Urls.xml written above, so nothing was added or
            // replaced.
            Assert.Equal(new[] { Path.Combine(config, "Urls.xml") }, Directory.GetFiles(config));
            Assert.Contains("ConfigUpdater: could not read config file: " + Path.Combine(folders.App, "Databases", "UpdateConfiguration.xml"), CoreFolders.Log);
        }

        [Fact]
        public void WithUpdateConfigurationTheServiceIsAskedAndNothingChanges()
        {
            using (StandIn standIn = new StandIn())
            {
                // The databases folder is taken from the settings, creating it if needed, so the
                // file lands where the updater reads it. The app folder is its parent.
                string databases = AppUtils.Settings.GetDirectory(Settings.Directory.Databases, true);
                CoreFolders.Write(databases, "UpdateConfiguration.xml",
                    "<Config xmlns=\"http://tempuri.org/UpdateConfiguration.xsd\"><Url>update/MmfConfigService.asmx</Url><Mandator>M1</Mandator></Config>");
                string app = Path.GetDirectoryName(databases);
                CoreFolders.Write(app, "Config/Urls.xml", "<Settings />");

                ConfigUpdater updater = new ConfigUpdater();

                // Mandator is already set straight after construction, before any update runs.
                Assert.Equal("M1", updater.Mandator);
                Assert.True(updater.UpdateFiles("anna", app, "Config"));
                // The service answered without changes, so the log counts zero changed files.
                Assert.Contains("Count changed files: 0", CoreFolders.Log);
            }
        }
    }
}
