/*
 * Links the login fields (user, password, "show next time") to the Login object held by
 * AppUtils.Settings. ReadSettings copies them in, and SaveSettings writes them back only when the
 * user may edit these values.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Classes
{
    public class Login : ISetting
    {
        private string userName;

        private string password;

        private bool showNextTime = false;

        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    userName = value;
                }
            }
        }

        public string Password
        {
            get { return this.password; }
            set
            {
                if (password != value)
                {
                    password = value;
                }
            }
        }

        public bool ShowNextTime
        {
            get { return showNextTime; }
            set { showNextTime = value; }
        }


        public bool CanEditValues
        {
            // Permission is checked through the Login object's CanEdit with the
            // CanEditMscDataCoreSettings flag.
            get { return AppUtils.Settings.Login.CanEdit(SettingsObject.CanEditMscDataCoreSettings); }
        }

        public Login()
        {
        }

        #region ISettings implementation
        /// <summary>
        /// Unlike the other settings classes, this does not check AppUtils.Settings for null before
        /// reading the Login object.
        /// </summary>
        public void ReadSettings()
        {
            Core.Login login = AppUtils.Settings.Login;
            userName = login.UserId;
            password = login.Password;
            ShowNextTime = login.ShowNextTime;
        }
        /// <summary>
        /// Returns true whether or not the values were written. Without edit rights, the changes
        /// are discarded.
        /// </summary>
        public bool SaveSettings()
        {
            if (CanEditValues)
            {
                Core.Login login = AppUtils.Settings.Login;
                login.UserId = userName;
                login.Password = password;
                login.ShowNextTime = showNextTime;
                login.Save();
            }
            return true;
        }
        #endregion
    }
}
