/*
 * Runs a connection test against a URL typed by the user, using proxy settings obtained through
 * the owning settings form. The constructor restores the last tested URL from the application
 * settings. The test button stores the URL back, builds a fresh Proxy through the owning form,
 * turns it into a web proxy definition and shows running, succeeded or failed in the result
 * control. Messages are translated when translations are loaded; otherwise the German defaults are
 * shown.
 */
using System;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Ui.Look;
using MarketManager.Core;
using MarketManager.Core.Web;

namespace MarketManager.Ui.Settings.Controls
{
    /// <summary>
    /// Control für die Proxy-Test-Seite.
    /// </summary>
    public partial class ProxyTest : ConfigurationBaseControl
    {
        /// <summary>
        /// Each text serves both as the displayed default and as the key passed with the
        /// translation prefix to Translator.Translation.
        /// </summary>
        private const string messageTestFailed = "Der Proxytest ist fehlgeschlagen_Einstellungen prüfen";
        private const string messageTestSucceeded = "Der Proxytest war erfolgreich";
        private const string messageTestRunning = "Proxytest läuft";
        private const string messageTestFailed2 = "Der Proxytest ist aus unbekanntem Grund fehlgeschlagen";

        private const string translationPrefix = "PROXYSETTING_TEST_";

        /// <summary>
        /// Replaced by a new Proxy on each test run.
        /// </summary>
        private Proxy proxy = null;

        #region Properties

        /// <summary>
        /// Holt/Setzt die Appearance
        /// </summary>
        internal DialogConfigAppearance Appearance
        {
            get { return this.labelTestResult.Appearance; }
            set { this.labelTestResult.Appearance = value; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Instanziert ein neues Proxy-Test-Control.
        /// </summary>
        /// <param name="configName">Name des Einstellungseintrags</param>
        /// <param name="owningForm">Die Einstellungsform in der das Control angezeigt wird</param>
        public ProxyTest(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            InitializeComponent();
            // Overrides the border setting made in InitializeComponent.
            this.labelTestResult.PaintBorder = false;
            this.Appearance = MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<DialogConfigAppearance>();

            // Restores the last tested URL, leaving the box empty when none was stored.
            if (AppUtils.Settings != null)
                this.txtTextURL.Text = AppUtils.Settings.GetString("PROXY_TEST_URI", "");

            Translator.TranslateTextControls(this.Controls, this.TranslationPrefix);
        }
        #endregion

        /// <summary>
        /// Liest die URL aus den anzeigeelementen
        /// </summary>
        protected string Url
        {
            get { return this.txtTextURL.Text; }
        }
        private void ultraButton1_Click(object sender, EventArgs e)
        {
            // Only a non-empty URL is stored under PROXY_TEST_URI; the chained assignment writes
            // the same text back into the box.
            if (AppUtils.Settings != null && !string.IsNullOrEmpty(this.txtTextURL.Text))
                this.txtTextURL.Text = AppUtils.Settings["PROXY_TEST_URI"] = this.txtTextURL.Text;

            string testRunningMessage = messageTestRunning;
            string testSucceededMessage = messageTestSucceeded;
            string testFailedMessage = messageTestFailed;
            string testFailedMessage2 = messageTestFailed2;
            // Without loaded translations the constants are shown as they are.
            if (AppUtils.Translations != null)
            {
                testRunningMessage = Translator.Translation(messageTestRunning, this.TranslationPrefix);
                testSucceededMessage = Translator.Translation(messageTestSucceeded, this.TranslationPrefix);
                testFailedMessage = Translator.Translation(messageTestFailed, this.TranslationPrefix);
                testFailedMessage2 = Translator.Translation(messageTestFailed2, this.TranslationPrefix);
            }
            try
            {
                // If any of these is null the test does not run and the result display keeps its
                // previous state.
                if (AppUtils.Settings != null &&
                    AppUtils.UrlManager != null &&
                    SettingsObject.Instance != null)
                {
                    this.labelTestResult.CurrentStatus = ProxyTestResultDisplayControl.Status.Running;
                    this.labelTestResult.HeaderText = testRunningMessage;

                    // Repaints now so the running state is visible before the synchronous test
                    // call below blocks this handler.
                    this.Refresh();

                    this.proxy = new Proxy();
                    // A fresh Proxy is passed by reference to the owning form's SetProxy; without
                    // an owning form it is tested as newly constructed.
                    if(OwningForm != null) OwningForm.SetProxy(ref this.proxy);
                    WebProxyDefinition currentProxyDefinition = this.proxy.GetCurrentWebProxyDefinition();

                    // A false result is shown with the check-the-settings message, while
                    // exceptions reach the catch below and get a different text.
                    if (!AppUtils.TestWebProxy(currentProxyDefinition, this.Url, this.proxy.UserAgentKey))
                    {
                        this.labelTestResult.CurrentStatus = ProxyTestResultDisplayControl.Status.Failed;
                        this.labelTestResult.HeaderText = testFailedMessage;
                    }
                    else
                    {
                        this.labelTestResult.CurrentStatus = ProxyTestResultDisplayControl.Status.Succeeded;
                        this.labelTestResult.HeaderText = testSucceededMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the test steps is logged at info level and shown as a failure
                // with the unknown-reason message.
                AppUtils.Logger.Info(string.Format("{0}: Fehler: {1}", this.GetType().FullName, ex.ToString()));
                this.labelTestResult.CurrentStatus = ProxyTestResultDisplayControl.Status.Failed;
                this.labelTestResult.HeaderText = testFailedMessage2;
            }
        }
    }
}
