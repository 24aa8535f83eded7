/*
 * Builds the display page for the UI language, automatic formatting of historical and intraday
 * data, and manual sizing of the input window. Initialize copies values from ExcelAddin.Instance
 * and its Settings object into the controls, and Save copies them back. The formatting and
 * input-window options are shown and saved only while the add-in is connected. The language choice
 * is saved in every case, and the user is told that it needs a restart as soon as the selection
 * changes. ManualSizeInputWindowChanged fires from Save when that checkbox differs from its loaded
 * state.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Translations;

namespace Galsato.DataAnalyticsXL.UI.Settings {
    /// <summary>
    /// Configuration page for the display settings.
    /// </summary>
    public class DisplaySettings : ConfigurationBaseControl
    {
        /// <summary>
        /// Manual-size flag as loaded; Save compares the checkbox against it to decide whether to
        /// raise ManualSizeInputWindowChanged.
        /// </summary>
        private bool lastAutoSizeState;

        private System.ComponentModel.IContainer components;
        private ThemeGroupBox gbDisplaySettings;
        private UltraCheckEditor cbFormatIntradayData;
        private UltraCheckEditor cbFormatHistoricalData;
        private UltraCheckEditor cbManualSizeInputWindow;
        private ThemeGroupBox gbLanguage;
        private UltraOptionSet optionSetLanguage;
        private ThemeGroupBox gbFormate;
        private ThemeGroupBox gbInputWindow;
        private ScrollableUltraPanel ultraPanel2;
        private ScrollableUltraPanel ultraPanel1;
        public event EventHandler ManualSizeInputWindowChanged;
        /// <summary>
        /// Resource lookup for the restart message shown when the language selection changes.
        /// </summary>
        private ComponentResourceManager translations = new ComponentResourceManager(typeof(Translations.Translations));

        /// <summary>
        /// Configuration class that implements the parameters that are switchable via the Configuration dialog.
        /// </summary>
        public DisplaySettings(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            // All five visibility settings follow the connection state at the moment the page is
            // created.
            this.cbFormatHistoricalData.Visible = ExcelAddin.Instance.IsConnected();
            this.cbFormatIntradayData.Visible = ExcelAddin.Instance.IsConnected();
            this.cbManualSizeInputWindow.Visible = ExcelAddin.Instance.IsConnected();
            this.gbInputWindow.Visible = ExcelAddin.Instance.IsConnected();
            this.gbFormate.Visible = ExcelAddin.Instance.IsConnected();

            cbFormatHistoricalData.Checked = ExcelAddin.Instance.Settings.AutoFormatHistory;
            cbFormatIntradayData.Checked = ExcelAddin.Instance.Settings.AutoFormatIntraday;
            cbManualSizeInputWindow.Checked = ExcelAddin.Instance.Settings.manuallSizeInputWindow;
            lastAutoSizeState = ExcelAddin.Instance.Settings.manuallSizeInputWindow;

            // A stored language of 1031 selects the first option, and any other value selects the
            // second.
            optionSetLanguage.CheckedIndex = ExcelAddin.Instance.UiLanguage == 1031 ? 0 : 1;
            // Attached after CheckedIndex is set, so the initial selection does not show the
            // restart message.
            optionSetLanguage.ValueChanged += new EventHandler(optionSetLanguage_ValueChanged);
        }

        /// <summary>
        /// Shows the message on every change; nothing is stored until Save runs.
        /// </summary>
        private void optionSetLanguage_ValueChanged(object sender, EventArgs e)
        {
            MessageBox.Show(translations.GetString("LANGUAGE_CHANGE_REQUIRES_RESTART"), "galsato data analytics XL");
        }

        public override void Save()
        {
            // Stores the checked item's DataValue, either 1031 or 1033 from the designer, on the
            // add-in and through RegHelper.
            ExcelAddin.Instance.UiLanguage = (int)optionSetLanguage.CheckedItem.DataValue;
            ExcelAddin.Instance.RegHelper.SetUiLanguage((int)optionSetLanguage.CheckedItem.DataValue);

            // These settings are written only when connected, which is also when their controls
            // are visible.
            if (ExcelAddin.Instance.IsConnected())
            {
                ExcelAddin.Instance.Settings.AutoFormatHistory = cbFormatHistoricalData.Checked;
                ExcelAddin.Instance.Settings.AutoFormatIntraday = cbFormatIntradayData.Checked;
                ExcelAddin.Instance.Settings.manuallSizeInputWindow = cbManualSizeInputWindow.Checked;
                ExcelAddin.Instance.Settings.Write();

                // Fires only when a handler is attached and the checkbox changed, for example
                // loaded as true and now unchecked.
                if (ManualSizeInputWindowChanged != null &&
                    lastAutoSizeState != cbManualSizeInputWindow.Checked)
                {
                    ManualSizeInputWindowChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Release resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the language option set holds two items, with DataValue 1031 checked by
        /// default and 1033 second.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplaySettings));
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            this.ultraPanel2 = new MarketManager.Ui.Scrolling.ScrollableUltraPanel();
            this.ultraPanel1 = new MarketManager.Ui.Scrolling.ScrollableUltraPanel();
            this.gbDisplaySettings = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.gbInputWindow = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.cbManualSizeInputWindow = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.gbFormate = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.cbFormatHistoricalData = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbFormatIntradayData = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.gbLanguage = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.optionSetLanguage = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraPanel2.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbDisplaySettings)).BeginInit();
            this.gbDisplaySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbInputWindow)).BeginInit();
            this.gbInputWindow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbManualSizeInputWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbFormate)).BeginInit();
            this.gbFormate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbFormatHistoricalData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFormatIntradayData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbLanguage)).BeginInit();
            this.gbLanguage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetLanguage)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraPanel2
            // 
            resources.ApplyResources(this.ultraPanel2, "ultraPanel2");
            this.ultraPanel2.Name = "ultraPanel2";
            // 
            // ultraPanel1
            // 
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // gbDisplaySettings
            // 
            this.gbDisplaySettings.BodyHeight = 393;
            this.gbDisplaySettings.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Line;
            this.gbDisplaySettings.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoftBorders;
            this.gbDisplaySettings.ContentPadding.Bottom = 5;
            this.gbDisplaySettings.ContentPadding.Left = 5;
            this.gbDisplaySettings.ContentPadding.Right = 5;
            this.gbDisplaySettings.ContentPadding.Top = 5;
            this.gbDisplaySettings.Controls.Add(this.gbInputWindow);
            this.gbDisplaySettings.Controls.Add(this.ultraPanel2);
            this.gbDisplaySettings.Controls.Add(this.gbFormate);
            this.gbDisplaySettings.Controls.Add(this.ultraPanel1);
            this.gbDisplaySettings.Controls.Add(this.gbLanguage);
            resources.ApplyResources(this.gbDisplaySettings, "gbDisplaySettings");
            this.gbDisplaySettings.Name = "gbDisplaySettings";
            // 
            // gbInputWindow
            // 
            this.gbInputWindow.BodyHeight = 19;
            this.gbInputWindow.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Line;
            this.gbInputWindow.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoftBorders;
            this.gbInputWindow.ContentPadding.Bottom = 5;
            this.gbInputWindow.ContentPadding.Left = 5;
            this.gbInputWindow.ContentPadding.Right = 5;
            this.gbInputWindow.ContentPadding.Top = 5;
            this.gbInputWindow.Controls.Add(this.cbManualSizeInputWindow);
            resources.ApplyResources(this.gbInputWindow, "gbInputWindow");
            this.gbInputWindow.Name = "gbInputWindow";
            // 
            // cbManualSizeInputWindow
            // 
            resources.ApplyResources(this.cbManualSizeInputWindow, "cbManualSizeInputWindow");
            this.cbManualSizeInputWindow.Name = "cbManualSizeInputWindow";
            // 
            // gbFormate
            // 
            this.gbFormate.BodyHeight = 39;
            this.gbFormate.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Line;
            this.gbFormate.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoftBorders;
            this.gbFormate.ContentPadding.Bottom = 5;
            this.gbFormate.ContentPadding.Left = 5;
            this.gbFormate.ContentPadding.Right = 5;
            this.gbFormate.ContentPadding.Top = 5;
            this.gbFormate.Controls.Add(this.cbFormatHistoricalData);
            this.gbFormate.Controls.Add(this.cbFormatIntradayData);
            resources.ApplyResources(this.gbFormate, "gbFormate");
            this.gbFormate.Name = "gbFormate";
            // 
            // cbFormatHistoricalData
            // 
            resources.ApplyResources(this.cbFormatHistoricalData, "cbFormatHistoricalData");
            this.cbFormatHistoricalData.Name = "cbFormatHistoricalData";
            // 
            // cbFormatIntradayData
            // 
            resources.ApplyResources(this.cbFormatIntradayData, "cbFormatIntradayData");
            this.cbFormatIntradayData.Name = "cbFormatIntradayData";
            // 
            // gbLanguage
            // 
            this.gbLanguage.BodyHeight = 39;
            this.gbLanguage.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Line;
            this.gbLanguage.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoftBorders;
            this.gbLanguage.ContentPadding.Bottom = 5;
            this.gbLanguage.ContentPadding.Left = 5;
            this.gbLanguage.ContentPadding.Right = 5;
            this.gbLanguage.ContentPadding.Top = 5;
            this.gbLanguage.Controls.Add(this.optionSetLanguage);
            resources.ApplyResources(this.gbLanguage, "gbLanguage");
            this.gbLanguage.Name = "gbLanguage";
            // 
            // optionSetLanguage
            // 
            this.optionSetLanguage.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(this.optionSetLanguage, "optionSetLanguage");
            valueListItem3.CheckState = System.Windows.Forms.CheckState.Checked;
            valueListItem3.DataValue = 1031;
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            valueListItem4.DataValue = 1033;
            resources.ApplyResources(valueListItem4, "valueListItem4");
            valueListItem4.ForceApplyResources = "";
            this.optionSetLanguage.Items.AddRange(new Infragistics.Win.ValueListItem[] {
                valueListItem3,
                valueListItem4});
            this.optionSetLanguage.ItemSpacingVertical = 5;
            this.optionSetLanguage.Name = "optionSetLanguage";
            // 
            // DisplaySettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbDisplaySettings);
            this.Name = "DisplaySettings";
            this.ultraPanel2.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbDisplaySettings)).EndInit();
            this.gbDisplaySettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbInputWindow)).EndInit();
            this.gbInputWindow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbManualSizeInputWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbFormate)).EndInit();
            this.gbFormate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbFormatHistoricalData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFormatIntradayData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbLanguage)).EndInit();
            this.gbLanguage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optionSetLanguage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
