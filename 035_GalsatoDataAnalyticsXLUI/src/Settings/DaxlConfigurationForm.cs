/*
 * Builds the add-in's settings dialog by filling the inherited options tree with configuration
 * pages, each created with its localized title and a reference back to this form. Display and
 * common settings pages are always added and kept in fields that the two read-only properties
 * expose. Login and a grouped set of proxy pages are added only outside terminal mode. Tree
 * expansion and selection run last, after every node has been added.
 */
using System.ComponentModel;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Controls;
using Galsato.DataAnalyticsXL.UI.Translations;

namespace Galsato.DataAnalyticsXL.UI.Settings
{
    public class DaxlConfigurationForm : ConfigurationBaseForm
    {
        #region private vars

        private DisplaySettings _displaySettings;
        private CommonSettings _commonSettings;
        private IContainer components;
        /// <summary>
        /// Resolves localized captions by key from the Translations resources; most keys serve as
        /// both tree node text and page title.
        /// </summary>
        private ComponentResourceManager translations = new ComponentResourceManager(typeof(Translations.Translations));
        #endregion

        #region constructors + initializing

        public DaxlConfigurationForm() : base(false)
        {
            ApplicationName = "galsato data analytics XL";

            if (!ExcelAddin.Instance.IsTerminalMode)
            {
                string loginNodeName = translations.GetString("CONFIGURATIONFORM_LOGIN");
                ConfigurationTreeNode loginNode = new ConfigurationTreeNode(loginNodeName,
                    new LoginSetting(loginNodeName, this));
                AddConfigItem(loginNode);
            }

            // Created before their tree nodes so the pages shown in the tree are the same
            // instances returned by the DisplaySettings and CommonSettings properties.
            _displaySettings = new DisplaySettings(translations.GetString("CONFIGURATIONFORM_DISPLAY_SETTINGS"), this);
            _commonSettings = new CommonSettings(translations.GetString("CONFIGURATIONFORM_COMMON_SETTINGS"), this);

            AddConfigItem(new ConfigurationTreeNode(translations.GetString("CONFIGURATIONFORM_DISPLAY_SETTINGS"), _displaySettings));
            AddConfigItem(new ConfigurationTreeNode(translations.GetString("CONFIGURATIONFORM_COMMON_SETTINGS"), _commonSettings));

            if (!ExcelAddin.Instance.IsTerminalMode)
            {
                string pProxyNodeName = translations.GetString("CONFIGURATIONFORM_PROXY_PROXY");
                // A plain tree node rather than a ConfigurationTreeNode, so it only groups the
                // four proxy pages and carries no page of its own.
                UltraTreeNode parentProxyNode = new UltraTreeNode(pProxyNodeName);
                parentProxyNode.Nodes.Add(new ConfigurationTreeNode(translations.GetString("CONFIGURATIONFORM_PROXY_CONNECTION"), new ProxyConnection(translations.GetString("CONFIGURATIONFORM_PROXY_CONNECTION"), this)));
                parentProxyNode.Nodes.Add(new ConfigurationTreeNode(translations.GetString("CONFIGURATIONFORM_PROXY_AUTHENTICATION"), new ProxyAuthentication(translations.GetString("DAXLCONFIGURATIONFORM_PROXY_AUTHENTICATION"), this)));
                parentProxyNode.Nodes.Add(new ConfigurationTreeNode(translations.GetString("CONFIGURATIONFORM_PROXY_TEST"), new ProxyTest(translations.GetString("CONFIGURATIONFORM_PROXY_TEST"), this)));
                parentProxyNode.Nodes.Add(new ConfigurationTreeNode(translations.GetString("CONFIGURATIONFORM_PROXY_BROWSER"), new ProxyUserAgent(translations.GetString("CONFIGURATIONFORM_PROXY_BROWSER"), this)));
                parentProxyNode.Tag = pProxyNodeName;
                // Runs after all children are added, giving each one the parent's caption as its
                // Tag.
                foreach (UltraTreeNode child in parentProxyNode.Nodes) child.Tag = parentProxyNode.Tag;
                AddConfigItem(parentProxyNode);
            }

            OptionsTreeView.ExpandAll();

            // Keeps the selected node highlighted when focus moves into the page area.
            OptionsTreeView.HideSelection = false;
            OptionsTreeView.Nodes[0].Selected = true;
        }

        public DisplaySettings DisplaySettings
        {
            get { return _displaySettings; }
        }

        public CommonSettings CommonSettings
        {
            get { return _commonSettings; }
        }

        protected override void Dispose(bool disposing)
        {
            // components is set only in InitializeComponent, so it stays null until that method
            // runs.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
