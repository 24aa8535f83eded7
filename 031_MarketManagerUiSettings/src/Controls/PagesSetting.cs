/*
 * Shows one checkbox for the extended page search option and stores it in the shared application
 * settings. The constructor builds the controls, loads the stored value and translates the control
 * only when MainUi.Instance exists. The change handler mirrors the checkbox into a field, and Save
 * writes that field to the Pages settings and saves it.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings.Classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Settings.Controls
{
    public class PagesSetting : ConfigurationBaseControl
    {
        private Classes.Pages pages;
        private ThemeGroupBox ultraGroupBox1;
        private UltraCheckEditor checkExtendedPageSearch;
        private bool extendedPageSearch = false;

        public PagesSetting(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            InitializeComponent();
            InitializeSettings();

            #region Translation
            if (MainUi.Instance != null)
                Translator.TranslateComponent(this);
            #endregion
        }

        private void InitializeSettings()
        {
            initializeSettings();

            if (SettingsObject.Instance != null)
            {
                SettingsObject.Instance.ApplicationSettings.Search.ReadSettings();
                pages = SettingsObject.Instance.ApplicationSettings.Pages;

                // Without a Pages object the checkbox keeps its designer default, and Save does
                // nothing.
                if (pages != null)
                {
                    // Setting Checked raises CheckedChanged when the value changes, which copies
                    // it into extendedPageSearch; a stored false fires nothing but already matches
                    // the field's default.
                    checkExtendedPageSearch.Checked = pages.ExtendetPageSearch;
                }
            }
        }

        private void checkExtendedPageSearch_CheckedChanged(object sender, EventArgs e)
        {
            this.extendedPageSearch = checkExtendedPageSearch.Checked;
        }

        public override void Save()
        {
            if (this.pages != null)
            {
                this.pages.ExtendetPageSearch = extendedPageSearch;
                this.pages.SaveSettings();
            }
        }

        private void InitializeComponent()
        {
            this.ultraGroupBox1 = new ThemeGroupBox();
            this.checkExtendedPageSearch = new UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkExtendedPageSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Border = GroupBoxBorder.Top;
            this.ultraGroupBox1.ContentPadding.Bottom = 17;
            this.ultraGroupBox1.ContentPadding.Left = 11;
            this.ultraGroupBox1.ContentPadding.Right = 11;
            this.ultraGroupBox1.ContentPadding.Top = 6;
            this.ultraGroupBox1.Controls.Add(this.checkExtendedPageSearch);
            this.ultraGroupBox1.Dock = DockStyle.Fill;
            this.ultraGroupBox1.Location = new Point(5, 5);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new Size(604, 422);
            this.ultraGroupBox1.TabIndex = 8;
            this.ultraGroupBox1.Text = "ControlType.GalsatoPages";
            this.ultraGroupBox1.UseAppStyling = false;
            // 
            // checkExtendedPageSearch
            // 
            this.checkExtendedPageSearch.Location = new Point(17, 25);
            this.checkExtendedPageSearch.Name = "checkExtendedPageSearch";
            this.checkExtendedPageSearch.Size = new Size(365, 20);
            this.checkExtendedPageSearch.TabIndex = 1;
            this.checkExtendedPageSearch.Text = "SETTINGS.PAGE_SEARCH_EXTENDED_SETTINGS";
            this.checkExtendedPageSearch.CheckedChanged += new EventHandler(this.checkExtendedPageSearch_CheckedChanged);
            // 
            // PagesSetting
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "PagesSetting";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkExtendedPageSearch)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
