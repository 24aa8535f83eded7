using System.IO;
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
            Assert.Equal(new[] { Path.Combine(config, "Urls.xml") }, Directory.GetFiles(config));
            Assert.Contains("ConfigUpdater: could not read config file: " + Path.Combine(folders.App, "Databases", "UpdateConfiguration.xml"), CoreFolders.Log);
        }
    }
}
