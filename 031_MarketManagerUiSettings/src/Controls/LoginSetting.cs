/*
 * Settings page that shows the stored login user name, password and the show-at-start flag, and
 * writes them back. The constructor builds the controls, then initializeSettings runs ReadSettings
 * on the Login section of the shared SettingsObject singleton and copies its values into the
 * editors. Save copies the editors back into that section and persists them. Both steps do nothing
 * when SettingsObject.Instance is null, and the page is locked when the Login section reports
 * CanEditValues as false.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.Misc;

using MarketManager.Data;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings.Classes;

namespace MarketManager.Ui.Settings.Controls
{
	public class LoginSetting : ConfigurationBaseControl
	{
        private ThemeGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPasswort;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtUsername;
        #region Designerfelder
		
		private UltraLabel ultraLabel2;
        private UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkShowNextTime;
		
		#endregion
        /// <summary>
        ///   Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        ///   Der Konstruktor.
        /// </summary>
        public LoginSetting(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            // required for Windows.Forms Class Composition Designer support
            InitializeComponent();
            // Must follow InitializeComponent, because it writes into the editors created there;
            // when settings exist, its values replace the designer's placeholder texts.
            initializeSettings();
            this.ultraLabel1.UseAppStyling = this.ultraLabel2.UseAppStyling = this.ultraGroupBox1.UseAppStyling = false;
            // Replaces the designer caption with a key before the translation pass on the next
            // line, so the caption is handled by that pass along with the other control texts.
            this.ultraGroupBox1.Text = "SETTINGS.Login";
            Translator.TranslateTextControls(Controls, TranslationPrefix);
        }


        protected override void initializeSettings()
        {
            base.initializeSettings();

            if (SettingsObject.Instance != null)
            {
                // ReadSettings runs before any value is copied, so the editors show what it has
                // just read.
                SettingsObject.Instance.Login.ReadSettings();
                this.txtUsername.Text = SettingsObject.Instance.Login.UserName;
                this.txtPasswort.Text = SettingsObject.Instance.Login.Password;
                this.checkShowNextTime.Checked = SettingsObject.Instance.Login.ShowNextTime;
                // Disabling the whole control greys out all three editors and the labels when the
                // values may not be edited.
                this.Enabled = SettingsObject.Instance.Login.CanEditValues;
            }
        }

		public override void Save()
		{
            base.Save();

			if (SettingsObject.Instance != null)
            {
            	// Without edit rights the stored values stay untouched, which matches the disabled
            	// control; SaveSettings runs only after all three values are assigned.
            	if (SettingsObject.Instance.Login.CanEditValues)
                {
                    SettingsObject.Instance.Login.UserName = this.txtUsername.Text;
					SettingsObject.Instance.Login.Password = this.txtPasswort.Text;
					SettingsObject.Instance.Login.ShowNextTime = this.checkShowNextTime.Checked;
                    SettingsObject.Instance.Login.SaveSettings();
                }
            }
		}

        
        /// <summary>
        ///   Die verwendeten Ressourcen werden bereinigt.
        /// </summary>
        /// <param name = "disposing">
        ///   True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        ///   Erforderliche Methode für die Designerunterstützung.
        ///   Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkShowNextTime = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.txtPasswort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtUsername = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowNextTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasswort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Border = Ui.Look.Controls.GroupBoxBorder.ThemeBorder_Normal;
            this.ultraGroupBox1.ContentPadding.Bottom = 10;
            this.ultraGroupBox1.ContentPadding.Left = 11;
            this.ultraGroupBox1.ContentPadding.Right = 11;
            this.ultraGroupBox1.ContentPadding.Top = 6;
            this.ultraGroupBox1.Controls.Add(this.checkShowNextTime);
            this.ultraGroupBox1.Controls.Add(this.txtPasswort);
            this.ultraGroupBox1.Controls.Add(this.txtUsername);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox1.Location = new System.Drawing.Point(5, 5);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(604, 422);
            this.ultraGroupBox1.TabIndex = 1;
            this.ultraGroupBox1.Text = "Anmeldung";
            // 
            // checkShowNextTime
            // 
            this.checkShowNextTime.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkShowNextTime.Location = new System.Drawing.Point(17, 386);
            this.checkShowNextTime.Name = "checkShowNextTime";
            this.checkShowNextTime.Size = new System.Drawing.Size(474, 20);
            this.checkShowNextTime.TabIndex = 4;
            this.checkShowNextTime.Text = "Login-Dialog beim Start der Anwendung anzeigen";
            // 
            // txtPasswort
            // 
            this.txtPasswort.Location = new System.Drawing.Point(123, 54);
            this.txtPasswort.Name = "txtPasswort";
            this.txtPasswort.PasswordChar = '*';
            this.txtPasswort.Size = new System.Drawing.Size(122, 21);
            this.txtPasswort.TabIndex = 3;
            this.txtPasswort.Text = "ultraTextEditor2";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(123, 25);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(122, 21);
            this.txtUsername.TabIndex = 2;
            // 
            // ultraLabel2
            // 
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.ultraLabel2.Appearance = appearance1;
            this.ultraLabel2.Location = new System.Drawing.Point(36, 54);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(80, 23);
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "Kennwort";
            // 
            // ultraLabel1
            // 
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Location = new System.Drawing.Point(36, 25);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(80, 23);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Benutzername";
            // 
            // LoginSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "LoginSetting";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowNextTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasswort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
