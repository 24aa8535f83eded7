/*
 * A settings page with a single numeric field, the fiscal rate used by the bond calculator. The
 * constructor loads the value from AppUtils.Settings into the editor, and Save writes the editor's
 * value back as a string under the same key.
 */
using System;
using System.Windows.Forms;
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	/// Summary description for UICalcBondSettings.
	/// </summary>
	public class CalcBondSettings : ConfigurationBaseControl
	{
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private MarketManager.Ui.Look.Controls.ThemeNumericEditor numericEditorFiscalRate;
        private MarketManager.Ui.Look.Controls.ThemeGroupBox themeGroupBox1;
        ///<summary>
        /// Required designer variable.
        ///</summary>
		private System.ComponentModel.Container components = null;

        #region Class Constructors

        /// <summary>
        /// Class Constructor.
        /// </summary>
        public CalcBondSettings(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
		{
            InitializeComponent();
            // Runs after InitializeComponent, because it writes into numericEditorFiscalRate,
            // which that method creates.
            initializeSettings();

            // translate all controls
            Translator.TranslateComponent(this);
		}

        #endregion

        #region Methods

        protected override void initializeSettings()
        {
            base.initializeSettings();

            // When the key is absent, the default of 25 is shown.
            numericEditorFiscalRate.Value = AppUtils.Settings.GetDouble("SETTING_BOND_CALC_FISCAL_RATE", 25);
        }

        public override void Save()
        {
            // Stored as the double's string form, which GetDouble reads back on the next load.
            AppUtils.Settings["SETTING_BOND_CALC_FISCAL_RATE"] = numericEditorFiscalRate.Value.ToString();
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only managed resources held in the designer container are released here.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.themeGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.numericEditorFiscalRate = new MarketManager.Ui.Look.Controls.ThemeNumericEditor();
			((System.ComponentModel.ISupportInitialize)(this.themeGroupBox1)).BeginInit();
			this.themeGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericEditorFiscalRate)).BeginInit();
			this.SuspendLayout();
			// 
			// themeGroupBox1
			// 
			this.themeGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Custom;
			this.themeGroupBox1.Controls.Add(this.ultraLabel1);
			this.themeGroupBox1.Controls.Add(this.numericEditorFiscalRate);
			this.themeGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.themeGroupBox1.Location = new System.Drawing.Point(5, 5);
			this.themeGroupBox1.Name = "themeGroupBox1";
			this.themeGroupBox1.Size = new System.Drawing.Size(604, 422);
			this.themeGroupBox1.TabIndex = 0;
			this.themeGroupBox1.Text = "ControlType.BondCalculator";
			this.themeGroupBox1.UseAppStyling = false;
			// 
			// ultraLabel1
			// 
			appearance1.TextHAlignAsString = "Right";
			appearance1.TextVAlignAsString = "Middle";
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.Location = new System.Drawing.Point(6, 22);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(150, 23);
			this.ultraLabel1.TabIndex = 1;
			this.ultraLabel1.Text = "SETTINGS.FISCALRATE";
			// 
			// numericEditorFiscalRate
			// 
			this.numericEditorFiscalRate.IsError = false;
			this.numericEditorFiscalRate.IsHighlighted = false;
			this.numericEditorFiscalRate.Location = new System.Drawing.Point(161, 22);
			this.numericEditorFiscalRate.MaskInput = "{double:9.4}";
			this.numericEditorFiscalRate.Name = "numericEditorFiscalRate";
			this.numericEditorFiscalRate.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.numericEditorFiscalRate.PromptChar = ' ';
			this.numericEditorFiscalRate.Size = new System.Drawing.Size(100, 21);
			this.numericEditorFiscalRate.TabIndex = 0;
			// 
			// CalcBondSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.themeGroupBox1);
			this.Name = "CalcBondSettings";
			((System.ComponentModel.ISupportInitialize)(this.themeGroupBox1)).EndInit();
			this.themeGroupBox1.ResumeLayout(false);
			this.themeGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericEditorFiscalRate)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion

	}
}
