/*
 * Loads the proxy authentication settings from the shared SettingsObject singleton into a
 * four-choice option set and its text fields, keeps only the fields of the chosen choice enabled,
 * and writes everything back on Save. The ValueChanged handler is registered before
 * initializeSettings runs, so the index chosen while loading can also set which fields are
 * enabled. Save hands the cached Proxy to SetProxy and then persists it.
 */
using System;
using System.Windows.Forms;

namespace MarketManager.Ui.Settings.Controls
{
    using MarketManager.Ui.Settings.Classes;
    
    public partial class ProxyAuthentication : ConfigurationBaseControl, ISetProxy
    {
        /// <summary>
        /// Stays null when SettingsObject.Instance is null, and Save then does nothing.
        /// </summary>
        private Proxy proxy = null;

        public ProxyAuthentication(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            InitializeComponent();

            // register events
            optionSetAuthentication.ValueChanged += new EventHandler(optionSetAuthentication_ValueChanged);

            initializeSettings();
            Translator.TranslateTextControls(this.Controls, TranslationPrefix);
        }

        /// <summary>
        /// The flags are tested in order, so the first true one wins: if both
        /// UseProxyAuthentication and UseNTLMAuthentication are true, index 0 is chosen and the
        /// NTLM fields stay empty. Only the fields of the chosen mode are filled from the stored
        /// values.
        /// </summary>
        protected override void initializeSettings()
        {
            if (SettingsObject.Instance != null)
            {
                SettingsObject.Instance.ApplicationSettings.Proxy.ReadSettings();
                proxy = SettingsObject.Instance.ApplicationSettings.Proxy;

                if (proxy.UseProxyAuthentication)
                {
                    this.optionSetAuthentication.CheckedIndex = 0;
                    this.txtProxyUserName.Text = proxy.ProxyAuthenticationUserName;
                    this.txtProxyPasswort.Text = proxy.ProxyAuthenticationPassword;
                }
                else if (proxy.UseNTLMAuthentication)
                {
                    this.optionSetAuthentication.CheckedIndex = 1;
                    this.txtNTLMUsername.Text = proxy.NTLMAuthenticationUserName;
                    this.txtNTLMPasswort.Text = proxy.NTLMAuthenticationPassword;
                    this.txtNTLMDomain.Text = proxy.NTLMAuthenticationDomain;
                }
                else if (proxy.UseCurrentLoginAsAuthentication)
                {
                    this.optionSetAuthentication.CheckedIndex = 2;
                }
                else
                {
                    this.optionSetAuthentication.CheckedIndex = 3;
                }

                // When the settings are not editable, the whole control is disabled.
                Enabled = SettingsObject.Instance.ApplicationSettings.Proxy.CanEditValues;
            }
        }

        /// <summary>
        /// Index 0 enables only the proxy fields and index 1 only the NTLM fields; indexes 2 and 3
        /// disable both groups.
        /// </summary>
        void optionSetAuthentication_ValueChanged(object sender, EventArgs e)
        {
            var sndr = sender as Infragistics.Win.UltraWinEditors.UltraOptionSet;
            if(sndr != null)
            {
                labelProxyUserName.Enabled = sndr.CheckedIndex == 0;
                txtProxyUserName.Enabled = sndr.CheckedIndex == 0;
                labelProxyKennwort.Enabled = sndr.CheckedIndex == 0;
                txtProxyPasswort.Enabled = sndr.CheckedIndex == 0;
                labelNTMLKennwort.Enabled = sndr.CheckedIndex == 1;
                txtNTLMPasswort.Enabled = sndr.CheckedIndex == 1;
                labelNTLMUserName.Enabled = sndr.CheckedIndex == 1;
                txtNTLMUsername.Enabled = sndr.CheckedIndex == 1;
                labelNTLMDomain.Enabled = sndr.CheckedIndex == 1;
                txtNTLMDomain.Enabled = sndr.CheckedIndex == 1;
            }
        }

        public override void Save()
        {
            if (proxy == null) return;

            SetProxy(ref proxy);
            proxy.SaveSettings();
        }

        public void SetProxy(ref Proxy proxy)
        {
            // Every text field is written whatever the mode, so text left in disabled fields is
            // stored too. Each flag is true only for its own index, so an index of -1 sets all
            // four flags to false.
            proxy.UseProxyAuthentication = this.optionSetAuthentication.CheckedIndex == 0;
            proxy.ProxyAuthenticationUserName = this.txtProxyUserName.Text;
            proxy.ProxyAuthenticationPassword = this.txtProxyPasswort.Text;

            proxy.UseNTLMAuthentication = this.optionSetAuthentication.CheckedIndex == 1;
            proxy.NTLMAuthenticationUserName = this.txtNTLMUsername.Text;
            proxy.NTLMAuthenticationPassword = this.txtNTLMPasswort.Text;
            proxy.NTLMAuthenticationDomain = this.txtNTLMDomain.Text;

            proxy.UseCurrentLoginAsAuthentication = this.optionSetAuthentication.CheckedIndex == 2;
            proxy.NoProxyAuthentication = this.optionSetAuthentication.CheckedIndex == 3;
        }
    }
}
