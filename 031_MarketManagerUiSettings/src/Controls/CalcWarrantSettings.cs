/*
 * A settings page with a single checkbox, the subscription-ratio option of the warrant calculator.
 * The constructor reads the flag from AppUtils.Settings into the checkbox, and Save writes the
 * checkbox state back under the same key as a string.
 */
using System.Windows.Forms;
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	/// Summary description for UICalcWarrantSettings.
	/// </summary>
	public class CalcWarrantSettings : ConfigurationBaseControl
	{
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkWarrantSubscriptionRatio;
        private MarketManager.Ui.Look.Controls.ThemeGroupBox ultraGroupBox1;
        ///<summary>
        /// Required designer variable.
        ///</summary>
		private System.ComponentModel.Container components = null;

        #region Class Constructors

        /// <summary>
        /// Class Constructor.
        /// </summary>
        public CalcWarrantSettings(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
		{
            InitializeComponent();
            // Runs after InitializeComponent, because it sets checkWarrantSubscriptionRatio, which
            // that method creates.
            initializeSettings();

            // translate all controls
            Translator.TranslateComponent(this);
		}

        #endregion

        #region Methods

        protected override void initializeSettings()
        {
            base.initializeSettings();

            // When the key is absent, the box starts unchecked.
            checkWarrantSubscriptionRatio.Checked = AppUtils.Settings.GetBool("SETTING_WARRANT_CALC_SUBSCRIPTION_RATIO", false);
        }

        public override void Save()
        {
            // Stored as bool.ToString() text, which GetBool reads back on the next load.
            AppUtils.Settings["SETTING_WARRANT_CALC_SUBSCRIPTION_RATIO"] = checkWarrantSubscriptionRatio.Checked.ToString();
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
            this.checkWarrantSubscriptionRatio = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.checkWarrantSubscriptionRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkWarrantSubscriptionRatio
            // 
            this.checkWarrantSubscriptionRatio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkWarrantSubscriptionRatio.Location = new System.Drawing.Point(17, 22);
            this.checkWarrantSubscriptionRatio.Name = "checkWarrantSubscriptionRatio";
            this.checkWarrantSubscriptionRatio.Size = new System.Drawing.Size(554, 20);
            this.checkWarrantSubscriptionRatio.TabIndex = 0;
            this.checkWarrantSubscriptionRatio.Text = "SETTING_WARRANT_CALC_SUBSCRIPTION_RATIO";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Custom;
            this.ultraGroupBox1.ContentPadding.Bottom = 17;
            this.ultraGroupBox1.ContentPadding.Left = 11;
            this.ultraGroupBox1.ContentPadding.Right = 11;
            this.ultraGroupBox1.ContentPadding.Top = 3;
            this.ultraGroupBox1.Controls.Add(this.checkWarrantSubscriptionRatio);
            this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox1.Location = new System.Drawing.Point(5, 5);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(604, 422);
            this.ultraGroupBox1.TabIndex = 1;
            this.ultraGroupBox1.Text = "ControlType.WarrantCalculator";
            this.ultraGroupBox1.UseAppStyling = false;
            // 
            // CalcWarrantSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "CalcWarrantSettings";
            ((System.ComponentModel.ISupportInitialize)(this.checkWarrantSubscriptionRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion
	}
}
