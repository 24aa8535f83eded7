namespace MarketManager.Ui.Settings.Controls
{
    partial class ProxyTest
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
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.labelTestResult = new MarketManager.Ui.Settings.Controls.ProxyTestResultDisplayControl();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtTextURL = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextURL)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.SolidSingle;
            this.ultraGroupBox1.ContentPadding.Bottom = 17;
            this.ultraGroupBox1.ContentPadding.Left = 11;
            this.ultraGroupBox1.ContentPadding.Right = 11;
            this.ultraGroupBox1.ContentPadding.Top = 6;
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.labelTestResult);
            this.ultraGroupBox1.Controls.Add(this.txtTextURL);
            this.ultraGroupBox1.Controls.Add(this.ultraButton1);
            this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox1.Location = new System.Drawing.Point(5, 5);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(604, 422);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Proxytest";
            this.ultraGroupBox1.UseAppStyling = false;
            // 
            // labelTestResult
            // 
            this.labelTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTestResult.BackColor = System.Drawing.SystemColors.Control;
            this.labelTestResult.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.labelTestResult.Location = new System.Drawing.Point(101, 85);
            this.labelTestResult.Margin = new System.Windows.Forms.Padding(13, 5, 5, 5);
            this.labelTestResult.Name = "labelTestResult";
            this.labelTestResult.PaintBorder = true;
            this.labelTestResult.Size = new System.Drawing.Size(349, 45);
            this.labelTestResult.TabIndex = 3;
            // 
            // ultraLabel1
            // 
            appearance8.TextHAlignAsString = "Right";
            appearance8.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance8;
            this.ultraLabel1.Location = new System.Drawing.Point(38, 27);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(57, 18);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Server";
            this.ultraLabel1.UseAppStyling = false;
            // 
            // txtTextURL
            // 
            this.txtTextURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTextURL.Location = new System.Drawing.Point(101, 25);
            this.txtTextURL.Name = "txtTextURL";
            this.txtTextURL.Size = new System.Drawing.Size(349, 21);
            this.txtTextURL.TabIndex = 1;
            // 
            // ultraButton1
            // 
            this.ultraButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButton1.Location = new System.Drawing.Point(357, 54);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new System.Drawing.Size(93, 23);
            this.ultraButton1.TabIndex = 2;
            this.ultraButton1.Text = "&Test";
            this.ultraButton1.Click += new System.EventHandler(this.ultraButton1_Click);
            // 
            // ProxyTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "ProxyTest";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextURL)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private MarketManager.Ui.Look.Controls.ThemeGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtTextURL;
        private Infragistics.Win.Misc.UltraButton ultraButton1;
        private ProxyTestResultDisplayControl labelTestResult;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    }
}
