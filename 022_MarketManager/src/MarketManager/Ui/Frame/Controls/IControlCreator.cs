using System;
using System.Drawing;

using MarketManager.Data;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Settings;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// Interface to create the application's controls and dialogs.
    /// </summary>
    public interface IControlCreator
    {
        /// <summary>
        /// Create a Box that displays the brand
        /// </summary> 
        BrandControlBase CreateBrandControl();

        /// <summary>
        /// Create a complete form to create a contact
        /// </summary> 
        NewContactForm CreateContactForm(DataObject dataObject, MarketManager.Data.DataCore dataCore, string mandator, string cultureString);

        /// <summary>
        /// Create a complete dialog for settings.
        /// </summary>
        /// <returns>The dialog.</returns>
        ConfigurationBaseForm CreateSettingsForm();

        /// <summary>
        /// Create a splash screen.
        /// </summary>
        /// <returns>A splash screen.</returns>
        SplashScreenBase CreateSplashScreen(Icon appIcon);

        /// <summary>
        /// Create a about box.
        /// </summary>
        /// <returns>A about box.</returns>
        AboutBoxBase CreateAboutBox();
        /// <summary>
        /// Create a login dialog.
        /// </summary>
        /// <returns>A login dialog.</returns>
        ConfigurationBaseForm CreateLoginDialog();

        /// <summary>
        /// Create a dialog for settings which have to be passed to a config node.
        /// </summary>
        /// <param name="configNode">The config node where the returned settings should be passed to.</param>
        /// <returns>The dialog.</returns>
        ConfigurationBaseForm CreateSettingsDialog(MarketManager.Ui.Settings.ConfigNode configNode);

        /// <summary>
        /// This method is used to create a control for an given type.
        /// </summary>
        /// <param name="controlType">Type of the control that should be created.</param>
        /// <returns>The new control.</returns>
        System.Windows.Forms.Control CreateControl(ControlType controlType);

        /// <summary>
        /// This method is used to translate the control type to the assembly and typename;
        /// </summary>
        /// <param name="controlType">The control type.</param>
        /// <param name="typeName">The typename.</param>
        /// <param name="assemblyName">The assemblytype.</param>
        /// <returns>true if succeded.</returns>
        bool TranslateControlTypeNameAndAssembly(ControlType controlType, ref string typeName, ref string assemblyName);

        /// <summary>
        /// Get the type to an given control type.
        /// </summary>
        /// <param name="controlType">The control type.</param>
        /// <param name="type">Variable to store type in.</param>
        void GetType(ControlType controlType, ref Type type);
    }
}
