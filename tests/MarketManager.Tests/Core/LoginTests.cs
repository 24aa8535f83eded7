/*
 * Checks that a login written to the user folder's Login.xml is read as it stands when it is
 * marked untranslated. It also checks that Save writes the password back XOR-translated with
 * Translated set to true, so that a second Login reads the same values again.
 */
using System.IO;
using System.Xml.Linq;
using MarketManager.Core;
using Xunit;

namespace MarketManager.Tests.Core
{
    [Collection("AppUtils")]
    public class LoginTests
    {
        [Fact]
        public void LoginFileIsReadPlainOrTranslatedAndSavedTranslated()
        {
            // Initialize supplies the user folder whose Login.xml the Login constructor reads.
            CoreFolders folders = new CoreFolders().Initialize();
            string file = Path.Combine(folders.User, "Login.xml");

            // With Translated set to false the password is taken as written, so abc comes back as
            // abc.
            File.WriteAllText(file, "<Login><LOGIN><UserName>anna</UserName><Password>abc</Password><ShowNextTime>true</ShowNextTime><Translated>false</Translated></LOGIN></Login>");
            Login login = new Login();
            Assert.Equal("anna", login.UserId);
            Assert.Equal("abc", login.Password);
            Assert.True(login.ShowNextTime);

            login.Password = "xyz";
            login.ShowNextTime = false;
            login.Save();

            // 'x' ^ 12 = 't', 'y' ^ 12 = 'u', 'z' ^ 12 = 'v'
            XElement row = XElement.Load(file).Element("LOGIN");
            Assert.Equal("tuv", (string)row.Element("Password"));
            Assert.Equal("true", (string)row.Element("Translated"));

            Login again = new Login();
            Assert.Equal("anna", again.UserId);
            Assert.Equal("xyz", again.Password);
            Assert.False(again.ShowNextTime);
        }
    }
}
