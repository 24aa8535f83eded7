using System;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Data;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Controls;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// The program's own control creator, which Program.Main hands to MainForm: the splash screen,
    /// about box and brand box of 018, the login, settings and settings dialogs as 031's
    /// ConfigurationBaseForm with its pages. It changes no control type: MainForm's own type map
    /// decides. There is no contact form in the build (NewContactForm), so none is created.
    /// </summary>
    public class ControlCreator : IControlCreator
    {
        public BrandControlBase CreateBrandControl()
        {
            return new BrandControlBase();
        }

        public NewContactForm CreateContactForm(DataObject dataObject, MarketManager.Data.DataCore dataCore, string mandator, string cultureString)
        {
            return null;
        }

        /// <summary>
        /// The settings dialog with every page, opened on the first (as the login dialog is).
        /// </summary>
        public ConfigurationBaseForm CreateSettingsForm()
        {
            ConfigurationBaseForm form = CreateSettingsDialog(ConfigNode.All);
            form.OptionsTreeView.ActiveNode = form.OptionsTreeView.Nodes[0];
            return form;
        }

        public SplashScreenBase CreateSplashScreen(Icon appIcon)
        {
            SplashScreenBase splashScreen = new SplashScreenBase();
            splashScreen.Icon = appIcon;
            return splashScreen;
        }

        public AboutBoxBase CreateAboutBox()
        {
            return new AboutBoxBase();
        }

        /// <summary>
        /// The settings dialog with the login page alone, opened on that page.
        /// </summary>
        public ConfigurationBaseForm CreateLoginDialog()
        {
            ConfigurationBaseForm form = CreateSettingsDialog(ConfigNode.Login);
            form.OptionsTreeView.ActiveNode = form.OptionsTreeView.Nodes[0];
            return form;
        }

        /// <summary>
        /// The pages of the nodes that configNode names; All names every page, Application adds
        /// the form's own application nodes.
        /// </summary>
        public ConfigurationBaseForm CreateSettingsDialog(ConfigNode configNode)
        {
            bool all = (configNode & ConfigNode.All) == ConfigNode.All;
            ConfigurationBaseForm form = new ConfigurationBaseForm(all || (configNode & ConfigNode.Application) == ConfigNode.Application);

            if (all || (configNode & ConfigNode.Login) == ConfigNode.Login)
            {
                form.AddConfigItem(new ConfigurationTreeNode("Login", new LoginSetting("Login", form)));
            }
            if (all || (configNode & ConfigNode.Proxy) == ConfigNode.Proxy)
            {
                form.AddConfigItem(new ConfigurationTreeNode("Proxy", new ProxyConnection("Proxy", form)));
                form.AddConfigItem(new ConfigurationTreeNode("Proxy authentication", new ProxyAuthentication("Proxy authentication", form)));
                form.AddConfigItem(new ConfigurationTreeNode("Proxy test", new ProxyTest("Proxy test", form)));
            }
            if (all || (configNode & ConfigNode.MscDataCore) == ConfigNode.MscDataCore)
            {
                form.AddConfigItem(new ConfigurationTreeNode("MSC", new MscDataCoreControl("MSC", form)));
            }
            return form;
        }

        /// <summary>
        /// A control of the given type, created by the main window's own type map.
        /// </summary>
        public Control CreateControl(ControlType controlType)
        {
            return MainUi.Instance.CreateControl(controlType, new DataObject());
        }

        /// <summary>
        /// The program keeps the main window's type names and assemblies.
        /// </summary>
        public bool TranslateControlTypeNameAndAssembly(ControlType controlType, ref string typeName, ref string assemblyName)
        {
            return false;
        }

        /// <summary>
        /// The program keeps the type the main window's type map chose.
        /// </summary>
        public void GetType(ControlType controlType, ref Type type)
        {
        }
    }
}
