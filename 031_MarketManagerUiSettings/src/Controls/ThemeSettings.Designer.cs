namespace MarketManager.Ui.Settings.Controls
{
    partial class ThemeSettings
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.groupBox = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.ultraCheckEditorInstanceAppearanceEdit = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabelExplanation = new Infragistics.Win.Misc.UltraLabel();
            this.comboBoxPrintThemes = new MarketManager.Ui.Look.Controls.ThemeCombo();
            this.themeLabelNormalExample = new MarketManager.Ui.Look.Controls.ThemeLabel();
            this.comboBoxThemes = new MarketManager.Ui.Look.Controls.ThemeCombo();
            this.themeLabelPrintExample = new MarketManager.Ui.Look.Controls.ThemeLabel();
            this.themePreview = new MarketManager.Ui.Look.Controls.ThemePreviewControl();
            this.themePreviewPrint = new MarketManager.Ui.Look.Controls.ThemePreviewControl();
            this.ultraCheckEditorValueBackgrounds = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox)).BeginInit();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditorInstanceAppearanceEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxPrintThemes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxThemes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditorValueBackgrounds)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Lines;
            this.groupBox.ContentPadding.Bottom = 10;
            this.groupBox.ContentPadding.Left = 11;
            this.groupBox.ContentPadding.Right = 11;
            this.groupBox.ContentPadding.Top = 6;
            this.groupBox.Controls.Add(this.ultraCheckEditorInstanceAppearanceEdit);
            this.groupBox.Controls.Add(this.ultraLabelExplanation);
            this.groupBox.Controls.Add(this.comboBoxPrintThemes);
            this.groupBox.Controls.Add(this.themeLabelNormalExample);
            this.groupBox.Controls.Add(this.comboBoxThemes);
            this.groupBox.Controls.Add(this.themeLabelPrintExample);
            this.groupBox.Controls.Add(this.themePreview);
            this.groupBox.Controls.Add(this.themePreviewPrint);
            this.groupBox.Controls.Add(this.ultraCheckEditorValueBackgrounds);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(5, 5);
            this.groupBox.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(604, 422);
            this.groupBox.TabIndex = 0;
            this.groupBox.Text = "UNIVERSAL.Themes";
            // 
            // ultraCheckEditorInstanceAppearanceEdit
            // 
            this.ultraCheckEditorInstanceAppearanceEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraCheckEditorInstanceAppearanceEdit.Location = new System.Drawing.Point(17, 360);
            this.ultraCheckEditorInstanceAppearanceEdit.Name = "ultraCheckEditorInstanceAppearanceEdit";
            this.ultraCheckEditorInstanceAppearanceEdit.Size = new System.Drawing.Size(570, 20);
            this.ultraCheckEditorInstanceAppearanceEdit.TabIndex = 2;
            this.ultraCheckEditorInstanceAppearanceEdit.Text = "SETTINGS.InstanceAppearanceEdit";
            // 
            // ultraLabelExplanation
            // 
            this.ultraLabelExplanation.Location = new System.Drawing.Point(17, 25);
            this.ultraLabelExplanation.Name = "ultraLabelExplanation";
            this.ultraLabelExplanation.Size = new System.Drawing.Size(570, 105);
            this.ultraLabelExplanation.TabIndex = 17;
            this.ultraLabelExplanation.Text = "SETTINGS.Theme_Description";
            // 
            // comboBoxPrintThemes
            // 
            this.comboBoxPrintThemes.IsError = false;
            this.comboBoxPrintThemes.Location = new System.Drawing.Point(309, 156);
            this.comboBoxPrintThemes.Name = "comboEditorPrintThemes";
            this.comboBoxPrintThemes.Size = new System.Drawing.Size(278, 21);
            this.comboBoxPrintThemes.TabIndex = 1;
            this.comboBoxPrintThemes.ItemSelected += new MarketManager.Ui.Look.Controls.ThemeComboItemSelectedEventHandler(this.comboBoxPrintThemes_ItemSelected);
            // 
            // themeLabelNormalExample
            // 
            appearance1.TextVAlignAsString = "Bottom";
            this.themeLabelNormalExample.Appearance = appearance1;
            this.themeLabelNormalExample.Location = new System.Drawing.Point(17, 136);
            this.themeLabelNormalExample.Name = "themeLabelNormalExample";
            this.themeLabelNormalExample.Size = new System.Drawing.Size(278, 14);
            this.themeLabelNormalExample.TabIndex = 15;
            this.themeLabelNormalExample.Text = "SETTINGS.Theme_Normal_Example";
            // 
            // comboBoxThemes
            // 
            this.comboBoxThemes.IsError = false;
            this.comboBoxThemes.Location = new System.Drawing.Point(17, 156);
            this.comboBoxThemes.Name = "comboBoxThemes";
            this.comboBoxThemes.Size = new System.Drawing.Size(278, 21);
            this.comboBoxThemes.TabIndex = 0;
            this.comboBoxThemes.ItemSelected += new MarketManager.Ui.Look.Controls.ThemeComboItemSelectedEventHandler(this.comboBoxThemes_ItemSelected);
            // 
            // themeLabelPrintExample
            // 
            appearance2.TextVAlignAsString = "Bottom";
            this.themeLabelPrintExample.Appearance = appearance2;
            this.themeLabelPrintExample.Location = new System.Drawing.Point(309, 136);
            this.themeLabelPrintExample.Name = "themeLabelPrintExample";
            this.themeLabelPrintExample.Size = new System.Drawing.Size(278, 14);
            this.themeLabelPrintExample.TabIndex = 10;
            this.themeLabelPrintExample.Text = "SETTINGS.Theme_Print_Example";
            // 
            // themePreview
            // 
            this.themePreview.Location = new System.Drawing.Point(17, 183);
            this.themePreview.Name = "themePreview";
            this.themePreview.Size = new System.Drawing.Size(278, 171);
            this.themePreview.TabIndex = 11;
            // 
            // themePreviewPrint
            // 
            this.themePreviewPrint.Location = new System.Drawing.Point(309, 183);
            this.themePreviewPrint.Name = "themePreviewPrint";
            this.themePreviewPrint.Size = new System.Drawing.Size(278, 171);
            this.themePreviewPrint.TabIndex = 12;
            // 
            // ultraCheckEditorValueBackgrounds
            // 
            this.ultraCheckEditorValueBackgrounds.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraCheckEditorValueBackgrounds.Location = new System.Drawing.Point(17, 386);
            this.ultraCheckEditorValueBackgrounds.Name = "ultraCheckEditorValueBackgrounds";
            this.ultraCheckEditorValueBackgrounds.Size = new System.Drawing.Size(570, 20);
            this.ultraCheckEditorValueBackgrounds.TabIndex = 3;
            this.ultraCheckEditorValueBackgrounds.Text = "SETTINGS.ValueBackgrounds";
            // 
            // ThemeSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ThemeSettings";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox)).EndInit();
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditorInstanceAppearanceEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxPrintThemes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxThemes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditorValueBackgrounds)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Look.ThemeManagerHelper themeManagerHelper;
        private Look.Controls.ThemeGroupBox groupBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditorValueBackgrounds;
        private Look.Controls.ThemeLabel themeLabelPrintExample;
        private Look.Controls.ThemePreviewControl themePreview;
        private Look.Controls.ThemePreviewControl themePreviewPrint;
        private Look.Controls.ThemeCombo comboBoxThemes;
        private Look.Controls.ThemeCombo comboBoxPrintThemes;
        private Look.Controls.ThemeLabel themeLabelNormalExample;
        private Infragistics.Win.Misc.UltraLabel ultraLabelExplanation;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditorInstanceAppearanceEdit;
    }
}
