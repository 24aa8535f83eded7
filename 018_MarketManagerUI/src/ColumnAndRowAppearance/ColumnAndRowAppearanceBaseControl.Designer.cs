using System;

namespace MarketManager.Ui.ColumnAndRowAppearance
{
    public class ColumnAndRowAppearanceBaseControl : System.Windows.Forms.UserControl, Look.Controls.IConfigDialogControl, ITextRowControl
    {

        private System.ComponentModel.IContainer components = null;

        public delegate void SettingsChangedEventHandler(ColumnAndRowAppearanceSettings appearanceSettings);

        private ColumnAndRowAppearanceSettings userAppearanceSettings;
        private TextRowAppearance displayAppearance;
        private Look.ITableTextRowAppearance defaultAppearance;

        private const string prefix = "ColumnAndRowAppearanceDialog.";

        public event SettingsChangedEventHandler OnSettingsChanged;

        public ColumnAndRowAppearanceBaseControl()
        {

            this.InitializeComponent();

            this.ultraGroupBox1.Border = Ui.Look.Controls.GroupBoxBorder.Rounded;
            this.ultraGroupBox2.Border = Ui.Look.Controls.GroupBoxBorder.Rounded;

            this.backColorEditor.Visible = this.backgroundCheckEditor.Checked;
            this.foreColorEditor.Visible = this.foregroundCheckEditor.Checked;
            this.fontEditor.Visible = this.fontCheckEditor.Checked;

            this.backColorEditor.ColorChanged += new Raldator.Util.EventDelegate<Look.Controls.ColorControl, System.Drawing.Color>(this.ColorChanged);
            this.foreColorEditor.ColorChanged += new Raldator.Util.EventDelegate<Look.Controls.ColorControl, System.Drawing.Color>(this.ColorChanged);

            this.BlendSettings(this.ultraCheckEditor1.Checked);

            Translator.TranslateComponent(this, prefix);
        }

        private void ultraCheckEditor1_CheckedChanged(object sender, EventArgs e)
        {
            this.BlendSettings(this.ultraCheckEditor1.Checked);
        }

        private void foreColorEditor_BackColorChanged(object sender, EventArgs e)
        {
            this.RefreshAppearanceSettings();
            this.SettingsChanged();
        }

        private void backColorEditor_BackColorChanged(object sender, EventArgs e)
        {
            this.RefreshAppearanceSettings();
            this.SettingsChanged();
        }

        #region Properties

        public ColumnAndRowAppearanceSettings UserAppearanceSettings
        {
            get
            {
                return this.userAppearanceSettings;
            }
            set
            {
                this.userAppearanceSettings = value;
                if (value == null)
                {
                    this.userAppearanceSettings = new ColumnAndRowAppearanceSettings();
                }
                ultraCheckEditor1.Checked = value != null && !value.IsEmpty();
                ultraCheckEditor1.Enabled = !ultraCheckEditor1.Checked;

                this.InitCheckBoxesAndEditors();

            }
        }

        public Ui.Look.ITableTextRowAppearance DefaultAppearance
        {
            get
            {
                return this.defaultAppearance;
            }
            set
            {
                this.defaultAppearance = value;
                this.displayAppearance = new TextRowAppearance(this.defaultAppearance, this.userAppearanceSettings);
            }
        }

        public TextRowAppearance DisplayAppearance
        {
            get
            {
                return this.displayAppearance;
            }
        }

        #endregion

        #region GUI Logic

        private void AddEvents()
        {
            this.backColorEditor.ColorChanged += new Raldator.Util.EventDelegate<Look.Controls.ColorControl, System.Drawing.Color>(this.ColorChanged);
            this.foreColorEditor.ColorChanged += new Raldator.Util.EventDelegate<Look.Controls.ColorControl, System.Drawing.Color>(this.ColorChanged);
            this.fontEditor.FontInfoChanged += new Raldator.Util.EventDelegate<Look.Controls.FontControl, Ui.Look.FontInfo>(this.fontEditor_FontInfoChanged);
            this.backgroundCheckEditor.CheckedChanged += new EventHandler(this.backgroundCheckEditor_CheckedChanged);
            this.foregroundCheckEditor.CheckedChanged += new EventHandler(this.foregroundCheckEditor_CheckedChanged);
            this.fontCheckEditor.CheckedChanged += new System.EventHandler(this.fontCheckEditor_CheckedChanged);
        }

        private void RemoveEvents()
        {
            this.backColorEditor.ColorChanged -= new Raldator.Util.EventDelegate<Look.Controls.ColorControl, System.Drawing.Color>(this.ColorChanged);
            this.foreColorEditor.ColorChanged -= new Raldator.Util.EventDelegate<Look.Controls.ColorControl, System.Drawing.Color>(this.ColorChanged);
            this.fontEditor.FontInfoChanged -= new Raldator.Util.EventDelegate<Look.Controls.FontControl, Ui.Look.FontInfo>(this.fontEditor_FontInfoChanged);
            this.backgroundCheckEditor.CheckedChanged -= new EventHandler(this.backgroundCheckEditor_CheckedChanged);
            this.foregroundCheckEditor.CheckedChanged -= new EventHandler(this.foregroundCheckEditor_CheckedChanged);
            this.fontCheckEditor.CheckedChanged -= new System.EventHandler(this.fontCheckEditor_CheckedChanged);
        }

        private void BlendSettings(bool blendIn)
        {
            this.ultraGroupBox2.Enabled = blendIn;
        }

        private void InitCheckBoxesAndEditors()
        {
            this.RemoveEvents();
            if (userAppearanceSettings.BackColor.HasValue)
            {
                this.backgroundCheckEditor.Checked = true;
                this.backColorEditor.Color = userAppearanceSettings.BackColor.Value;
            }
            else
            {
                this.backgroundCheckEditor.Checked = false;
            }
            this.backColorEditor.Visible = this.backgroundCheckEditor.Checked;

            if (userAppearanceSettings.ForeColor.HasValue)
            {
                this.foregroundCheckEditor.Checked = true;
                this.foreColorEditor.Color = userAppearanceSettings.ForeColor.Value;
            }
            else
            {
                this.foregroundCheckEditor.Checked = false;
            }
            this.foreColorEditor.Visible = this.foregroundCheckEditor.Checked;

            if (this.userAppearanceSettings.FontInfo.HasValue)
            {
                this.fontCheckEditor.Checked = true;
                Ui.Look.FontInfo fontInfo = this.userAppearanceSettings.FontInfo.Value;
                this.fontEditor.FontInfo = fontInfo;
            }
            else
            {
                this.fontCheckEditor.Checked = false;
            }
            this.fontEditor.Visible = this.fontCheckEditor.Checked;
            this.AddEvents();
        }

        private void CheckResetButton()
        {
            if (!(!this.fontCheckEditor.Checked && !this.backgroundCheckEditor.Checked) || foregroundCheckEditor.Checked)
            {
                this.resetButton.Enabled = true;
            }
            else
            {
                this.resetButton.Enabled = false;
            }
        }

        public void RefreshAppearanceSettings()
        {
            // if fontCheckEditor.Checked and there is any font information

            if (this.fontCheckEditor.Checked &&
                !this.fontEditor.FontInfo.IsEmpty())
            {
                this.userAppearanceSettings.FontInfo = this.fontEditor.FontInfo;
            }
            else
            {
                this.userAppearanceSettings.FontInfo = null;
            }

            // if backgroundCheckEditor.Checked and the color is not empty

            if (this.backgroundCheckEditor.Checked &&
                this.backColorEditor.Color != System.Drawing.Color.Empty)
            {
                this.userAppearanceSettings.BackColor = this.backColorEditor.Color;
            }
            else
            {
                this.userAppearanceSettings.BackColor = null;
            }

            // if foregroundCheckEditor.Checked and the color is not empty

            if (this.foregroundCheckEditor.Checked &&
                this.foreColorEditor.Color != System.Drawing.Color.Empty)
            {
                this.userAppearanceSettings.ForeColor = this.foreColorEditor.Color;
            }
            else
            {
                this.userAppearanceSettings.ForeColor = null;
            }

            this.ultraCheckEditor1.Enabled = this.userAppearanceSettings == null || this.userAppearanceSettings.IsEmpty();
        }

        private void SettingsChanged()
        {
            if (this.OnSettingsChanged != null)
            {
                this.OnSettingsChanged(this.UserAppearanceSettings);
            }
        }

        // IConfigDialogControl Members

        public void ButtonClicked(string buttonId)
        {
            if (buttonId.ToUpper() == "OK")
            {
                this.RefreshAppearanceSettings();
            }
        }

        public void CheckChanged(bool isChecked)
        {
        }

        public System.Collections.Generic.ICollection<Ui.Look.Controls.CustomButtonDefinition> ButtonCollection
        {
            get
            {
                return Ui.Look.Controls.CustomButtonDefinition.Sets.OkCancel;
            }
        }

        private void ColorChanged(Ui.Look.Controls.ColorControl sender, System.Drawing.Color args)
        {
            this.RefreshAppearanceSettings();
            this.SettingsChanged();
        }

        private void fontEditor_FontInfoChanged(Ui.Look.Controls.FontControl sender, Ui.Look.FontInfo args)
        {
            this.RefreshAppearanceSettings();
            this.SettingsChanged();
        }

        private void backgroundCheckEditor_CheckedChanged(object sender, System.EventArgs e)
        {
            this.backColorEditor.Visible = this.backgroundCheckEditor.Checked;

            if (this.backColorEditor.Visible && this.backColorEditor.Color == System.Drawing.Color.Empty)
            {
                this.backColorEditor.Color = this.displayAppearance.BackColor;
            }
            this.CheckResetButton();
            this.RefreshAppearanceSettings();
            this.SettingsChanged();
        }

        private void foregroundCheckEditor_CheckedChanged(object sender, System.EventArgs e)
        {
            this.foreColorEditor.Visible = this.foregroundCheckEditor.Checked;

            if (this.foreColorEditor.Visible && this.foreColorEditor.Color == System.Drawing.Color.Empty)
            {
                this.foreColorEditor.Color = this.displayAppearance.ForeColor;
            }
            this.CheckResetButton();
            this.RefreshAppearanceSettings();
            this.SettingsChanged();
        }

        private void fontCheckEditor_CheckedChanged(object sender, System.EventArgs e)
        {
            this.fontEditor.Visible = this.fontCheckEditor.Checked;

            if (this.fontEditor.Visible && this.fontEditor.FontInfo.IsEmpty())
            {
                this.fontEditor.FontInfo = this.displayAppearance.FontInfo;
            }
            this.CheckResetButton();
            this.RefreshAppearanceSettings();
            this.SettingsChanged();
        
    }

        private void resetButton_Click(object sender, System.EventArgs e)
        {
            this.userAppearanceSettings.ResetSettings();
            this.ultraCheckEditor1.Enabled = true;
            this.InitCheckBoxesAndEditors();
            this.CheckResetButton();
            this.SettingsChanged();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            this.RemoveEvents();

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.ultraGroupBox2 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.resetButton = new Infragistics.Win.Misc.UltraButton();
            this.fontCheckEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.foregroundCheckEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.backgroundCheckEditor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraCheckEditor1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.backColorEditor = new MarketManager.Ui.Look.Controls.ColorControl();
            this.foreColorEditor = new MarketManager.Ui.Look.Controls.ColorControl();
            this.fontEditor = new MarketManager.Ui.Look.Controls.FontControl();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fontCheckEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.foregroundCheckEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundCheckEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Rectangular;
            this.ultraGroupBox1.Controls.Add(this.ultraGroupBox2);
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor1);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Location = new System.Drawing.Point(5, 0);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(425, 234);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "ColumnAndRowAppearanceDialog.Benutzerdefinierte Darstellung";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox2.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Rounded;
            this.ultraGroupBox2.Controls.Add(this.fontEditor);
            this.ultraGroupBox2.Controls.Add(this.foreColorEditor);
            this.ultraGroupBox2.Controls.Add(this.backColorEditor);
            this.ultraGroupBox2.Controls.Add(this.resetButton);
            this.ultraGroupBox2.Controls.Add(this.fontCheckEditor);
            this.ultraGroupBox2.Controls.Add(this.foregroundCheckEditor);
            this.ultraGroupBox2.Controls.Add(this.backgroundCheckEditor);
            this.ultraGroupBox2.Location = new System.Drawing.Point(7, 131);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(412, 96);
            this.ultraGroupBox2.TabIndex = 1;
            this.ultraGroupBox2.Text = "Einstellungen";
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(304, 66);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(102, 23);
            this.resetButton.TabIndex = 6;
            this.resetButton.Text = "Zurücksetzen";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // fontCheckEditor
            // 
            this.fontCheckEditor.Location = new System.Drawing.Point(7, 68);
            this.fontCheckEditor.Name = "fontCheckEditor";
            this.fontCheckEditor.Size = new System.Drawing.Size(141, 20);
            this.fontCheckEditor.TabIndex = 2;
            this.fontCheckEditor.Text = "Schriftart";
            // 
            // foregroundCheckEditor
            // 
            this.foregroundCheckEditor.Location = new System.Drawing.Point(7, 42);
            this.foregroundCheckEditor.Name = "foregroundCheckEditor";
            this.foregroundCheckEditor.Size = new System.Drawing.Size(141, 20);
            this.foregroundCheckEditor.TabIndex = 1;
            this.foregroundCheckEditor.Text = "Vordergrundfarbe";
            // 
            // backgroundCheckEditor
            // 
            this.backgroundCheckEditor.Location = new System.Drawing.Point(7, 16);
            this.backgroundCheckEditor.Name = "backgroundCheckEditor";
            this.backgroundCheckEditor.Size = new System.Drawing.Size(141, 20);
            this.backgroundCheckEditor.TabIndex = 0;
            this.backgroundCheckEditor.Text = "Hintergrundfarbe";
            // 
            // ultraCheckEditor1
            // 
            this.ultraCheckEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraCheckEditor1.Location = new System.Drawing.Point(14, 110);
            this.ultraCheckEditor1.Name = "ultraCheckEditor1";
            this.ultraCheckEditor1.Size = new System.Drawing.Size(405, 20);
            this.ultraCheckEditor1.TabIndex = 1;
            this.ultraCheckEditor1.Text = "SETTINGS.THEME_CHANGE_REALY";
            this.ultraCheckEditor1.CheckedChanged += new System.EventHandler(this.ultraCheckEditor1_CheckedChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(13, 19);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(406, 85);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "SETTINGS.THEME_CHANGE";
            // 
            // backColorEditor
            // 
            this.backColorEditor.BorderColor = System.Drawing.Color.Black;
            this.backColorEditor.Color = System.Drawing.Color.Empty;
            this.backColorEditor.Location = new System.Drawing.Point(167, 13);
            this.backColorEditor.Name = "backColorEditor";
            this.backColorEditor.Size = new System.Drawing.Size(126, 23);
            this.backColorEditor.TabIndex = 7;
            this.backColorEditor.Text = "colorControl1";
            // 
            // foreColorEditor
            // 
            this.foreColorEditor.BorderColor = System.Drawing.Color.Black;
            this.foreColorEditor.Color = System.Drawing.Color.Empty;
            this.foreColorEditor.Location = new System.Drawing.Point(167, 39);
            this.foreColorEditor.Name = "foreColorEditor";
            this.foreColorEditor.Size = new System.Drawing.Size(126, 23);
            this.foreColorEditor.TabIndex = 8;
            this.foreColorEditor.Text = "colorControl2";
            // 
            // fontEditor
            // 
            this.fontEditor.BorderColor = System.Drawing.Color.Black;
            this.fontEditor.Location = new System.Drawing.Point(167, 65);
            this.fontEditor.MonospacedOnly = false;
            this.fontEditor.Name = "fontEditor";
            this.fontEditor.Size = new System.Drawing.Size(126, 23);
            this.fontEditor.TabIndex = 9;
            this.fontEditor.Text = "fontControl1";
            // 
            // ColumnAndRowAppearanceBaseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "ColumnAndRowAppearanceBaseControl";
            this.Size = new System.Drawing.Size(435, 239);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fontCheckEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.foregroundCheckEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundCheckEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Ui.Look.Controls.ThemeGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Ui.Look.Controls.ThemeGroupBox ultraGroupBox2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor fontCheckEditor;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor foregroundCheckEditor;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor backgroundCheckEditor;
        private Infragistics.Win.Misc.UltraButton resetButton;
        private MarketManager.Ui.Look.Controls.FontControl fontEditor;
        private MarketManager.Ui.Look.Controls.ColorControl foreColorEditor;
        private MarketManager.Ui.Look.Controls.ColorControl backColorEditor;
    }
}
