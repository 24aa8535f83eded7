using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// The start of the main window that its constructor and its first activation call: the data
    /// core and config update, the thread and language, the file dialogs, the splash status, the
    /// login and the standard workspace; and the click dispatcher of IMainUi.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// Runs on the first activation of the splash screen: shows the login dialog while no user
        /// and password are kept (or the user asked to see it next time) and logs on with them.
        /// The login status handler goes on from there (InitializeOnLogon) or ends the program.
        /// </summary>
        private void Initialize()
        {
            Login login = SettingsObject.Instance.Login;
            if (string.IsNullOrEmpty(login.UserName) || string.IsNullOrEmpty(login.Password) || login.ShowNextTime)
            {
                ConfigurationBaseForm loginDialog = this.controlCreator.CreateLoginDialog();
                DialogResult result = ThemeDialog.ShowConfigControl(loginDialog, Translator.Translation("UNIVERSAL.Settings"));
                loginDialog.Dispose();
                if (result != DialogResult.OK)
                {
                    Application.Exit();
                    return;
                }
            }

            this.userId = login.UserName;
            this.password = login.Password;
            if (!this.InitializeDataCore(this.userId, this.password))
            {
                AppUtils.Logger.Info("MainForm: market server not started for user " + this.userId);
            }
        }

        /// <summary>
        /// Creates the config updater and the data core. With configUpdate the update service
        /// brings the user's files up to date first (it stays off without its configuration).
        /// </summary>
        private void InitializeDataCore(bool configUpdate)
        {
            string userPath = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User);
            this.configUpdater = new MarketManager.Data.Update.ConfigUpdater();
            if (configUpdate)
            {
                this.configUpdater.UpdateFiles(SettingsObject.Instance.Login.UserName, userPath, "Properties");
            }
            this.dataCore = new DataCore(Application.StartupPath, userPath);
            this.dataCore.InitializeAfterConfigUpdate();
        }

        /// <summary>
        /// Names the UI thread and logs what its handlers do not catch.
        /// </summary>
        private void InitializeThread()
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "MainForm";
            }
            Application.ThreadException += (sender, e) => AppUtils.Logger.Info(e.Exception);
        }

        /// <summary>
        /// The user's culture (setting CULTURE) for formats and translations.
        /// </summary>
        private void InitializeLanguageOnStartup()
        {
            string culture = AppUtils.Settings.CultureString;
            if (!string.IsNullOrEmpty(culture))
            {
                CultureInfo cultureInfo = new CultureInfo(culture);
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }
        }

        /// <summary>
        /// Workspace (.wss) and worksheet layout (.wsl) dialogs start in their folders.
        /// </summary>
        private void InitializeFileDialogs()
        {
            string workspaces = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace);
            this.OPEN_DIALOG.DefaultExt = "wss";
            this.OPEN_DIALOG.InitialDirectory = workspaces;
            this.SAVE_DIALOG.DefaultExt = "wss";
            this.SAVE_DIALOG.InitialDirectory = workspaces;
            this.OPEN_DIALOG_LAYOUT.DefaultExt = "wsl";
            this.OPEN_DIALOG_LAYOUT.Filter = @"Worksheet Layout|*.wsl";
            this.OPEN_DIALOG_LAYOUT.InitialDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Layouts);
        }

        /// <summary>
        /// Shows the translated text on the splash screen while it is there.
        /// </summary>
        private void SetSplashScreenStatus(string text)
        {
            if (this.splashScreen != null)
            {
                this.splashScreen.Status = AppUtils.Translations[text];
                Application.DoEvents();
            }
        }

        /// <summary>
        /// As SetSplashScreenStatus(text), handing back the text it replaces.
        /// </summary>
        private void SetSplashScreenStatus(string text, out string lastState)
        {
            lastState = this.splashScreen != null ? this.splashScreen.Status : string.Empty;
            this.SetSplashScreenStatus(text);
        }

        /// <summary>
        /// Opens the standard workspace (setting STANDARD_WORKSPACE) when it names a file.
        /// </summary>
        private void LoadDefaultWorkspace()
        {
            string fileName = AppUtils.Settings["STANDARD_WORKSPACE"];
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                this.LoadApplication(fileName);
            }
        }

        /// <summary>
        /// A tool click that the popup's control left unhandled: the window of the tool's control
        /// type is shown, or the main window's command runs.
        /// </summary>
        public void HandleToolClick(Control popupControl, ToolbarsHelper.ToolClickEventArgs eventargs, DataObject dataObject)
        {
            if (!eventargs.Handled)
            {
                this.TryShowControl(eventargs, dataObject);
            }
        }
    }
}
