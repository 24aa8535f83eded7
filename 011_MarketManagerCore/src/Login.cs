/*
 * Loads and saves the user's login details from one of two stores, chosen at construction. When
 * the MscDataCore helper reports that it is enabled, the user id and password are read and written
 * through it. Otherwise Login.xml in the user directory holds the user name, the password, a
 * show-next-time flag and a flag that marks the stored password for decryption. Read failures are
 * only logged, and construction continues with fields left at their defaults.
 */
using System.IO;

using MarketManager.Core.Util.MscDataCore;
using MarketManager.Core.Util.Text;
using MarketManager.Core.Xml;
using Schemes = MarketManager.Core.Xml.Schemes;

namespace MarketManager.Core
{
    public class Login
    {
        private bool mscDataCoreIsEnabled;
        private const string loginFile = "Login.xml";
        private string userId;
        private string password;
        private bool showNextTime;

        public Login()
        {
            // A failed check is only logged; the branch below then depends on the value the helper
            // wrote to the out argument.
            if (!MscDataCoreHelper.GetIsEnabled(out mscDataCoreIsEnabled))
            {
                AppUtils.Logger.Info("Login: Verwendung eines MscDataCore konnte nicht ermittelt werden.");
            }

            if (mscDataCoreIsEnabled)
            {
                if (!MscDataCoreHelper.GetUserId(out userId))
                {
                    AppUtils.Logger.Info("Login: Lesen des UserIds aus dem MscDataCore fehlgeschlagen.");
                }

                if (!MscDataCoreHelper.GetPassword(out password))
                {
                    AppUtils.Logger.Info("Login: Lesen des Passwords aus dem MscDataCore fehlgeschlagen.");
                }
            }
            else
            {
                Schemes.Login login = new Schemes.Login();

                // A false return leaves every field at its default, and nothing is logged here.
                if (XmlSerializationHelper.LoadXmlFile(FileName, login, false))
                {
                    try
                    {
                        // Only the first LOGIN row is used; any further rows are ignored.
                        if (login.LOGIN.Count > 0)
                        {
                            Schemes.Login.LOGINRow loginRow = login.LOGIN[0];

                            userId = loginRow.UserName;
                            password = loginRow.Password;

                            // A null Translated value counts as false, and the password is then
                            // taken exactly as stored.
                            if (!loginRow.IsTranslatedNull() && loginRow.Translated)
                            {
                                password = TextUtil.DecryptPassword(password);
                            }

                            // Read only from the file, so showNextTime stays false in the
                            // MscDataCore branch.
                            showNextTime = loginRow.ShowNextTime;
                            AppUtils.Logger.Info("Login: UserId '" + userId + "' aus Logindatei gelesen.");
                        }
                        else
                        {
                            AppUtils.Logger.Info("Login: Logindatei enthält kein Login.");
                        }
                    }
                    catch (System.Exception e)
                    {
                        AppUtils.Logger.Info("Login: Lesen der Logininformationen fehlgeschlagen: " + e.Message + ".");
                    }
                }
            }
        }

        private string FileName
        {
            // Resolved on each access, so it follows the user directory currently held in
            // settings.
            get { return Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User), loginFile); }
        }

        public string UserId
        {
            get { return userId; }
            set { userId = value;}
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public bool ShowNextTime
        {
            get { return showNextTime; }
            set { showNextTime = value; }
        }

        public bool CanEdit(bool canEditMscDataCoreSettings)
        {
            // With MscDataCore, the caller's permission flag decides. With the file store, editing
            // is always allowed.
            if (mscDataCoreIsEnabled)
            {
                return canEditMscDataCoreSettings;
            }

            return true;
        }

        public void Save()
        {
            // Writes to the same store the constructor read from, because mscDataCoreIsEnabled is
            // set only at construction.
            if (mscDataCoreIsEnabled)
            {
                if (!MscDataCoreHelper.SetUserId(userId))
                {
                    AppUtils.Logger.Info("Login: Schreiben des UserIds für den MscDataCore fehlgeschlagen.");
                }

                if (!MscDataCoreHelper.SetPassword(password, false))
                {
                    AppUtils.Logger.Info("Login: Schreiben des Passwords für den MscDataCore fehlgeschlagen.");
                }
            }
            else
            {
                Schemes.Login login = new Schemes.Login();

                // Builds a new data set that holds only this row, with the password passed through
                // EncryptPassword before saving.
                login.LOGIN.AddLOGINRow(userId, TextUtil.EncryptPassword(password), showNextTime, true);

                // A failed save is only logged; the caller gets no indication of it.
                if (!XmlSerializationHelper.SaveXmlFile(FileName, login))
                {
                    AppUtils.Logger.Info("Login: Speichern des Logins fehlgeschlagen.");
                }
            }
        }
    }
}
