/*
 * Builds a settings page where the user picks a screen theme and a print theme from the theme
 * manager's list, sees a preview of each, and sets two on/off flags. The constructor fills both
 * combos, selects the current themes and loads the flags from the settings store. Picking a combo
 * item only refreshes the matching preview. Save writes the flags back and assigns any changed
 * theme to the theme manager.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Controls
{
    public partial class ThemeSettings : ConfigurationBaseControl
    {
        public ThemeSettings()
        {
            InitializeComponent();
            // The callback passed here is empty, so the helper is used only to reach the
            // appearance and theme managers.
            themeManagerHelper = new Look.ThemeManagerHelper(ApplyAppearanceChanges);
            
            //Translator
            Translator.TranslateComponent(this);
            // Runs after translation so that a {0} in the translated text becomes a line break.
            ultraLabelExplanation.Text = string.Format(ultraLabelExplanation.Text, Environment.NewLine);

            // DropDownList limits both combos to the listed themes, whose item values are the
            // Theme objects added below.
            comboBoxThemes.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            comboBoxPrintThemes.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            foreach (var theme in themeManagerHelper.AppearanceManager.ThemeManager.All)
            {
                comboBoxThemes.Items.Add(theme, theme.DisplayName);
                comboBoxPrintThemes.Items.Add(theme, theme.DisplayName);
            }

            comboBoxThemes.Value = themeManagerHelper.AppearanceManager.ThemeManager.ActiveTheme;
            comboBoxPrintThemes.Value = themeManagerHelper.AppearanceManager.ThemeManager.PrintTheme;
            // In terminal mode the value-backgrounds box is disabled and shown unchecked, and Save
            // skips writing it, so the stored setting keeps its earlier value.
            if (AppUtils.Settings.TerminalMode)
            {
                ultraCheckEditorValueBackgrounds.Enabled = false;
                ultraCheckEditorValueBackgrounds.Checked = false;
            }
            else
            {
                ultraCheckEditorValueBackgrounds.Checked = AppUtils.Settings.GetBool("PRIMARY_AS_BACKGROUND", false);
            }

            ultraCheckEditorInstanceAppearanceEdit.Checked = AppUtils.Settings.GetBool("INSTANCE_APPEARANCE_EDIT", false);
            // Calls the handler directly to draw the screen preview for the initial selection.
            comboBoxThemes_ItemSelected(comboBoxThemes, EventArgs.Empty);
        }
        
        private void ApplyAppearanceChanges(Look.ThemeManagerHelper helper)
        {
        }

        public override void Save()
        {
            base.Save();
            if (!AppUtils.Settings.TerminalMode)
                AppUtils.Settings["PRIMARY_AS_BACKGROUND"] = ultraCheckEditorValueBackgrounds.Checked.ToString();
            AppUtils.Settings["INSTANCE_APPEARANCE_EDIT"] = ultraCheckEditorInstanceAppearanceEdit.Checked.ToString();

            // A theme is assigned only when the selection differs from the current one, so an
            // unchanged combo leaves the manager's property untouched.
            if (themeManagerHelper.AppearanceManager.ThemeManager.ActiveTheme != (Look.Theme)comboBoxThemes.SelectedItem.Value)
            {
                themeManagerHelper.AppearanceManager.ThemeManager.ActiveTheme = (Look.Theme)comboBoxThemes.SelectedItem.Value;
            }
            
            if (themeManagerHelper.AppearanceManager.ThemeManager.PrintTheme != (Look.Theme)comboBoxPrintThemes.SelectedItem.Value)
            {
                themeManagerHelper.AppearanceManager.ThemeManager.PrintTheme = ((Look.Theme)comboBoxPrintThemes.SelectedItem.Value);
            }
        }

        /// <summary>
        /// A null item, or an item whose value is not a Theme, passes null to SetTheme.
        /// </summary>
        private static void UpdatePreview(Look.Controls.ThemePreviewControl control, Look.Controls.ThemeComboItem item)
        {
            Look.Theme theme = null;
            if (item !=null && item.Value is Look.Theme)
            {
                theme = (Look.Theme)item.Value;
            }
            control.SetTheme(theme);
        }

        private void comboBoxThemes_ItemSelected(object sender, EventArgs e)
        {
            UpdatePreview(themePreview, comboBoxThemes.SelectedItem);
        }

        private void comboBoxPrintThemes_ItemSelected(object sender, EventArgs e)
        {
            UpdatePreview(themePreviewPrint, comboBoxPrintThemes.SelectedItem);
        }
    }
}
