using BRANODOR.Workspace;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// The worksheets of a workspace opened with lazy loading (USE_LAZY_LOADING, on by default):
    /// LoadApplication keeps each worksheet's saved data on it; its windows are created when its
    /// tab is first selected. And the settings dialog of the help menu.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// Creates the windows of the worksheet from the data LoadApplication kept on it, and
        /// drops that data, so that the worksheet is saved from its windows from then on. A
        /// worksheet that does not load (a later version) keeps it and is saved as it was read.
        /// </summary>
        private void LoadLazyWorksheet(Worksheet sheet)
        {
            if (sheet == null || sheet.GroupForm == null || string.IsNullOrEmpty(sheet.SerializationData))
            {
                return;
            }
            string controlData = sheet.SerializationData;
            sheet.SerializationData = null;
            if (LoadWorkSheet154(sheet, sheet.FileName, sheet.TabName, sheet.ControlFileName, sheet.DeserializeInfoList, controlData,
                sheet.UDMStream, sheet.WorkspaceVersion, sheet.BankOrdnerId, sheet.MaximizationStream) == null)
            {
                sheet.SerializationData = controlData;
                return;
            }
            sheet.UDMStream = null;
            sheet.MaximizationStream = null;
        }

        /// <summary>
        /// The settings dialog of the control creator, with all its pages.
        /// </summary>
        private void ShowSettingsForm()
        {
            using (ConfigurationBaseForm settingsForm = this.controlCreator.CreateSettingsForm())
            {
                ThemeDialog.ShowConfigControl(settingsForm, Translator.Translation("UNIVERSAL.Settings"));
            }
        }
    }
}
