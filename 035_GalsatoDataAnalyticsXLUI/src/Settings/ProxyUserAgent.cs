/*
 * Shows one drop-down list of user-agent keys and writes the chosen key back to the application's
 * proxy settings. The constructor adds the list and fills it from the proxy settings as read at
 * that moment. Save later stores the selection through the proxy object that initialisation kept.
 */
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Ui.Settings.Controls;

namespace Galsato.DataAnalyticsXL.UI.Settings
{
    /// <summary>
    /// The browser page of the proxy settings (DaxlConfigurationForm): the user agent the web
    /// requests name, one of AppUtils.Settings.UserAgents, kept as the proxy's UserAgentKey and
    /// saved with the proxy.
    /// </summary>
    public class ProxyUserAgent : ConfigurationBaseControl
    {
        private readonly ComboBox comboUserAgent = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private Proxy proxy;

        public ProxyUserAgent(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            this.Controls.Add(this.comboUserAgent);
            this.initializeSettings();
        }

        protected override void initializeSettings()
        {
            if (SettingsObject.Instance != null)
            {
                SettingsObject.Instance.ApplicationSettings.Proxy.ReadSettings();
                this.proxy = SettingsObject.Instance.ApplicationSettings.Proxy;
                this.comboUserAgent.Items.Clear();
                foreach (string key in AppUtils.Settings.UserAgents.Keys)
                {
                    this.comboUserAgent.Items.Add(key);
                }
                // If UserAgentKey is not among the listed keys, no item ends up selected, and Save
                // then writes nothing.
                this.comboUserAgent.SelectedItem = this.proxy.UserAgentKey;
                // The whole page is read-only when the proxy forbids editing.
                this.Enabled = this.proxy.CanEditValues;
            }
        }

        public override void Save()
        {
            // Nothing is saved when SettingsObject.Instance was null during initialisation, so no
            // proxy was kept, or when no entry is selected.
            if (this.proxy == null || this.comboUserAgent.SelectedItem == null)
            {
                return;
            }
            this.proxy.UserAgentKey = (string)this.comboUserAgent.SelectedItem;
            this.proxy.SaveSettings();
        }
    }
}
