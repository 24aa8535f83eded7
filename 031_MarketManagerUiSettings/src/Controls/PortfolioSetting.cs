/*
 * Shows one checkbox that decides whether buy and sell entries start with a filled-in rate, and
 * stores it in the shared Portfolio settings. The constructor builds the controls, translates
 * them, and then calls the overridden initializeSettings, which rereads the Portfolio settings and
 * copies the stored flag into the checkbox. Save reads the checkbox directly, writes the flag back
 * and saves, but only when that load found a Portfolio object.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings.Classes;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Settings.Controls
{
    public class PortfolioSetting : ConfigurationBaseControl
    {
        private UltraCheckEditor SetInitialRateCheckBox;
        private ThemeGroupBox BuySellGroupBox;

        public PortfolioSetting(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            InitializeComponent();
            Translator.TranslateTextControls(this.Controls, TranslationPrefix);

            // Runs after the prefix-based pass, so when translations are loaded this full-key
            // lookup replaces any text that pass gave the checkbox.
            if (AppUtils.Translations != null)
                this.SetInitialRateCheckBox.Text = AppUtils.Translations["SETTINGS.PORTFOLIO_INITIALIZE_RATE"];
            initializeSettings();
        }

        #region private properties
        private Portfolio portfolio;

        private Portfolio Portfolio
        {
            get { return this.portfolio; }
            set { this.portfolio = value; }
        }
        #endregion

        #region protected methods
        protected override void initializeSettings()
        {
            base.initializeSettings();

            // Load config
            if (SettingsObject.Instance != null)
            {
                // The settings are reread from storage before the object is kept, so the checkbox
                // shows the stored value rather than earlier in-memory changes.
                SettingsObject.Instance.ApplicationSettings.Portfolio.ReadSettings();
                this.Portfolio = SettingsObject.Instance.ApplicationSettings.Portfolio;

                if (Portfolio != null)
                {
                    SetInitialRateCheckBox.Checked = Portfolio.FillRateOnBuySellInitial;
                }
            }
        }

        public override void Save()
        {
            // Portfolio is null when SettingsObject.Instance was missing at construction, and then
            // nothing is written.
            if (this.Portfolio != null)
            {
                this.Portfolio.FillRateOnBuySellInitial = SetInitialRateCheckBox.Checked;
                this.Portfolio.SaveSettings();
            }
        }
        #endregion

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.BuySellGroupBox = new ThemeGroupBox();
            this.SetInitialRateCheckBox = new UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.BuySellGroupBox)).BeginInit();
            this.BuySellGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SetInitialRateCheckBox)).BeginInit();
            this.SuspendLayout();
            // 
            // BuySellGroupBox
            // 
            this.BuySellGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.BuySellGroupBox.Border = GroupBoxBorder.Top;
            this.BuySellGroupBox.ContentPadding.Bottom = 17;
            this.BuySellGroupBox.ContentPadding.Left = 11;
            this.BuySellGroupBox.ContentPadding.Right = 11;
            this.BuySellGroupBox.ContentPadding.Top = 6;
            this.BuySellGroupBox.Controls.Add(this.SetInitialRateCheckBox);
            this.BuySellGroupBox.Location = new Point(5, 5);
            this.BuySellGroupBox.Name = "BuySellGroupBox";
            this.BuySellGroupBox.Size = new Size(604, 419);
            this.BuySellGroupBox.TabIndex = 0;
            this.BuySellGroupBox.Text = "PORTFOLIO_KAUF_VERKAUF";
            this.BuySellGroupBox.UseAppStyling = false;
            // 
            // SetInitialRateCheckBox
            // 
            this.SetInitialRateCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            appearance1.BackColor = SystemColors.Control;
            this.SetInitialRateCheckBox.Appearance = appearance1;
            this.SetInitialRateCheckBox.BackColor = SystemColors.Control;
            this.SetInitialRateCheckBox.BackColorInternal = SystemColors.Control;
            this.SetInitialRateCheckBox.Location = new Point(17, 25);
            this.SetInitialRateCheckBox.Name = "SetInitialRateCheckBox";
            this.SetInitialRateCheckBox.Size = new Size(546, 20);
            this.SetInitialRateCheckBox.TabIndex = 0;
            this.SetInitialRateCheckBox.Text = "PORTFOLIO_INITIALIZE_RATE";
            // 
            // PortfolioSetting
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.BuySellGroupBox);
            this.Margin = new Padding(13);
            this.Name = "PortfolioSetting";
            ((System.ComponentModel.ISupportInitialize)(this.BuySellGroupBox)).EndInit();
            this.BuySellGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SetInitialRateCheckBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
