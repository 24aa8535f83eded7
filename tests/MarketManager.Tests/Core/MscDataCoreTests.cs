/*
 * Exercises the registry-backed settings helper. Each setter writes a value under the current
 * user's key, and each getter reads it back. Once the helper is enabled, a new Login takes its
 * user and password from the registry, and Save writes the changed password back there. The key
 * tree is removed at the end so that later tests start without it.
 */
using MarketManager.Core;
using MarketManager.Core.Util.MscDataCore;
using Microsoft.Win32;
using Xunit;

namespace MarketManager.Tests.Core
{
    [Collection("AppUtils")]
    public class MscDataCoreTests
    {
        [Fact]
        public void SettingsGoThroughTheRegistryPlugInAndFeedTheLogin()
        {
            new CoreFolders().Initialize();
            // Makes sure the Software key exists before the setters write beneath it.
            Registry.CurrentUser.CreateSubKey("Software").Close();
            try
            {
                Assert.True(MscDataCoreHelper.SetUserId("bert"));
                Assert.True(MscDataCoreHelper.SetPassword("abc", false));
                Assert.True(MscDataCoreHelper.SetPort(8443));
                Assert.True(MscDataCoreHelper.SetIsEnabled(true));

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\galsato group\galsato data core"))
                {
                    Assert.Equal("mno", key.GetValue("Password")); // stored XOR 12
                    // The enabled flag is stored as the integer 1, not as a string.
                    Assert.Equal(1, key.GetValue("Enabled"));
                }

                string password;
                int port;
                Assert.True(MscDataCoreHelper.GetPassword(out password));
                Assert.Equal("abc", password);
                Assert.True(MscDataCoreHelper.GetPort(out port));
                Assert.Equal(8443, port);
                string proxy;
                // No user agent was ever set, so the getter reports failure.
                Assert.False(MscDataCoreHelper.GetUserAgent(out proxy));

                // Enabled, the login is taken from the registry and saved there.
                Login login = new Login();
                Assert.Equal("bert", login.UserId);
                Assert.Equal("abc", login.Password);
                // With the registry source enabled, the test expects the login not to be editable.
                Assert.False(login.CanEdit(false));
                login.Password = "xyz";
                login.Save();
                Assert.True(MscDataCoreHelper.GetPassword(out password));
                Assert.Equal("xyz", password);
            }
            finally
            {
                // Passing false deletes the whole tree without throwing if it is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\galsato group", false);
            }
        }
    }
}
