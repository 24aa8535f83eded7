/*
 * Shows the proxy settings page and keeps its fields in step with one shared Proxy settings
 * object. The constructor hooks the option set's change handler before loading, so setting the
 * stored mode while loading can already run the handler, which enables the fields of that mode and
 * writes the four mode flags into the Proxy. Save copies every field value into the same object
 * through SetProxy and then persists it, and SetProxy can also fill a Proxy handed in by another
 * caller. Option index 0 is the manual server, 1 the script, 2 the IE proxy and 3 no proxy.
 */
using MarketManager.Ui.Settings.Classes;
using Infragistics.Win.UltraWinEditors;
using System;

namespace MarketManager.Ui.Settings.Controls
{
    /// <summary>
    /// Control für die Proxy-Einstellungen-Seite.
    /// </summary>
    public partial class ProxyConnection : ConfigurationBaseControl, ISetProxy
    {
        /// <summary>
        /// Taken from the application settings in initializeSettings and shared with them; stays
        /// null when no settings instance exists, and then Save does nothing.
        /// </summary>
        private Proxy proxy = null;

        /// <summary>
        /// Instanziert ein neue Proxy Control
        /// </summary>
        /// <param name="configName">Der Name des Einstellungseintrags</param>
        /// <param name="owningForm">Die Einstellungsform in der das Control angezeigt wird</param>
        public ProxyConnection(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            InitializeComponent();
            // Attached before initializeSettings so that the CheckedIndex chosen there also
            // updates which fields are enabled.
            this.optionSetProxy.ValueChanged += new EventHandler(optionSetProxy_ValueChanged);
            this.initializeSettings();
            Translator.TranslateTextControls(this.Controls, this.TranslationPrefix);
        }

        /// <summary>
        /// Lädt die Proxy-Einstellungen.
        /// </summary>
        protected override void initializeSettings()
        {
            if (SettingsObject.Instance != null)
            {
                SettingsObject.Instance.ApplicationSettings.Proxy.ReadSettings();
                // Assigned before CheckedIndex is set below, because the change handler writes
                // into this object.
                this.proxy = SettingsObject.Instance.ApplicationSettings.Proxy;

                // Flags are checked in this order, so the first set flag wins: UseManualProxy and
                // UseProxyScript both true selects index 0, and no flag set selects index 3.
                if (this.proxy.UseManualProxy)
                    this.optionSetProxy.CheckedIndex = 0;
                else if (this.proxy.UseProxyScript)
                    this.optionSetProxy.CheckedIndex = 1;
                else if (this.proxy.UseProxyFromIE)
                    this.optionSetProxy.CheckedIndex = 2;
                else
                    this.optionSetProxy.CheckedIndex = 3;

                this.txtHTTPProxy.Text = this.proxy.ManualProxyHTTP;
                this.txtProxyPort.Text = this.proxy.ManualProxyPort;
                this.checkManualProxyIgnoreLocal.Checked = this.proxy.ManualProxyIgnoreLocal;
                this.txtProxyURL.Text = this.proxy.ProxyScriptURL;
                this.checkAutomaticProxyIgnoreLocal.Checked = this.proxy.AutomaticProxyIgnoreLocal;

                // When the settings forbid editing, the whole page is disabled rather than single
                // fields.
                this.Enabled = SettingsObject.Instance.ApplicationSettings.Proxy.CanEditValues;
            }
        }

        /// <summary>
        /// Wenn die optionSetProxy geändert wird diverse UI-Elemente Enabled bzw. Disabled.
        /// </summary>
        /// <param name="sender">Objekt dass das Event ausgelöst hat</param>
        /// <param name="e">Event-Argumente</param>
        private void optionSetProxy_ValueChanged(object sender, EventArgs e)
        {
            var os = sender as UltraOptionSet;

            if (os != null)
            {
                // Only the fields of the chosen mode stay enabled: index 0 enables server, port
                // and its bypass box, index 1 the script URL and its bypass box, and indexes 2 and
                // 3 leave all of them disabled.
                this.labelHTTPProxy.Enabled = os.CheckedIndex == 0;
                this.txtHTTPProxy.Enabled = os.CheckedIndex == 0;
                this.labelProxyPort.Enabled = os.CheckedIndex == 0;
                this.txtProxyPort.Enabled = os.CheckedIndex == 0;
                this.checkManualProxyIgnoreLocal.Enabled = os.CheckedIndex == 0;
                this.labelProxyUrl.Enabled = os.CheckedIndex == 1;
                this.txtProxyURL.Enabled = os.CheckedIndex == 1;
                this.checkAutomaticProxyIgnoreLocal.Enabled = os.CheckedIndex == 1;

                // For indexes 0 to 3 exactly one of the four flags ends up true.
                this.proxy.UseManualProxy = os.CheckedIndex == 0;
                this.proxy.UseProxyScript = os.CheckedIndex == 1;
                this.proxy.UseProxyFromIE = os.CheckedIndex == 2;
                this.proxy.NoProxy = os.CheckedIndex == 3;
            }
        }

        /// <summary>
        /// Speichert die Proxy-Settings
        /// </summary>
        public override void Save()
        {
            if(proxy == null) return;

            // Copies the current field values and mode flags into the shared object before it is
            // written.
            SetProxy(ref this.proxy);
            
            proxy.SaveSettings();
        }

        /// <summary>
        /// Überträgt die Proxy-Einstellungen auf ein Proxy-Settings-Objekt
        /// </summary>
        /// <param name="proxy">Proxy-Settings-Objekt</param>
        public void SetProxy(ref Proxy proxy)
        {
            // optionSet and this.optionSetProxy refer to the same control.
            var optionSet = this.optionSetProxy;

            proxy.UseManualProxy = this.optionSetProxy.CheckedIndex == 0;
            proxy.ManualProxyHTTP = this.txtHTTPProxy.Text;
            proxy.ManualProxyPort = this.txtProxyPort.Text;
            proxy.ManualProxyIgnoreLocal = this.checkManualProxyIgnoreLocal.Checked;
            proxy.UseProxyScript = this.optionSetProxy.CheckedIndex == 1;
            proxy.ProxyScriptURL = this.txtProxyURL.Text;
            proxy.AutomaticProxyIgnoreLocal = this.checkAutomaticProxyIgnoreLocal.Checked;
            proxy.UseProxyFromIE = this.optionSetProxy.CheckedIndex == 2;
            proxy.NoProxy = optionSet.CheckedIndex == 3;
        }
    }
}
