namespace MarketManager.Ui.Settings.Controls
{
    partial class ProxyAuthentication : MarketManager.Ui.Settings.Controls.ConfigurationBaseControl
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
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            this.ultraGroupBox2 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.labelNTLMDomain = new Infragistics.Win.Misc.UltraLabel();
            this.txtNTLMDomain = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.labelNTMLKennwort = new Infragistics.Win.Misc.UltraLabel();
            this.txtNTLMPasswort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtNTLMUsername = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.labelNTLMUserName = new Infragistics.Win.Misc.UltraLabel();
            this.labelProxyKennwort = new Infragistics.Win.Misc.UltraLabel();
            this.txtProxyPasswort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtProxyUserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.labelProxyUserName = new Infragistics.Win.Misc.UltraLabel();
            this.optionSetAuthentication = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNTLMDomain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNTLMPasswort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNTLMUsername)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPasswort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyUserName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetAuthentication)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.HeaderAlone;
            this.ultraGroupBox2.ContentPadding.Bottom = 17;
            this.ultraGroupBox2.ContentPadding.Left = 11;
            this.ultraGroupBox2.ContentPadding.Right = 11;
            this.ultraGroupBox2.ContentPadding.Top = 6;
            this.ultraGroupBox2.Controls.Add(this.labelNTLMDomain);
            this.ultraGroupBox2.Controls.Add(this.txtNTLMDomain);
            this.ultraGroupBox2.Controls.Add(this.labelNTMLKennwort);
            this.ultraGroupBox2.Controls.Add(this.txtNTLMPasswort);
            this.ultraGroupBox2.Controls.Add(this.txtNTLMUsername);
            this.ultraGroupBox2.Controls.Add(this.labelNTLMUserName);
            this.ultraGroupBox2.Controls.Add(this.labelProxyKennwort);
            this.ultraGroupBox2.Controls.Add(this.txtProxyPasswort);
            this.ultraGroupBox2.Controls.Add(this.txtProxyUserName);
            this.ultraGroupBox2.Controls.Add(this.labelProxyUserName);
            this.ultraGroupBox2.Controls.Add(this.optionSetAuthentication);
            this.ultraGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox2.Location = new System.Drawing.Point(5, 5);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(604, 422);
            this.ultraGroupBox2.TabIndex = 7;
            this.ultraGroupBox2.Text = "Proxyauthentifizierungs Konfiguration";
            this.ultraGroupBox2.UseAppStyling = false;
            // 
            // labelNTLMDomain
            // 
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.labelNTLMDomain.Appearance = appearance1;
            this.labelNTLMDomain.Location = new System.Drawing.Point(44, 206);
            this.labelNTLMDomain.Name = "labelNTLMDomain";
            this.labelNTLMDomain.Size = new System.Drawing.Size(106, 18);
            this.labelNTLMDomain.TabIndex = 9;
            this.labelNTLMDomain.Text = "Domäne";
            this.labelNTLMDomain.UseAppStyling = false;
            // 
            // txtNTLMDomain
            // 
            this.txtNTLMDomain.Location = new System.Drawing.Point(157, 206);
            this.txtNTLMDomain.Name = "txtNTLMDomain";
            this.txtNTLMDomain.Size = new System.Drawing.Size(156, 21);
            this.txtNTLMDomain.TabIndex = 10;
            // 
            // labelNTMLKennwort
            // 
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextVAlignAsString = "Middle";
            this.labelNTMLKennwort.Appearance = appearance2;
            this.labelNTMLKennwort.Location = new System.Drawing.Point(44, 182);
            this.labelNTMLKennwort.Name = "labelNTMLKennwort";
            this.labelNTMLKennwort.Size = new System.Drawing.Size(106, 18);
            this.labelNTMLKennwort.TabIndex = 7;
            this.labelNTMLKennwort.Text = "Kennwort";
            this.labelNTMLKennwort.UseAppStyling = false;
            // 
            // txtNTLMPasswort
            // 
            this.txtNTLMPasswort.Location = new System.Drawing.Point(157, 182);
            this.txtNTLMPasswort.Name = "txtNTLMPasswort";
            this.txtNTLMPasswort.PasswordChar = '*';
            this.txtNTLMPasswort.Size = new System.Drawing.Size(156, 21);
            this.txtNTLMPasswort.TabIndex = 8;
            // 
            // txtNTLMUsername
            // 
            this.txtNTLMUsername.Location = new System.Drawing.Point(157, 156);
            this.txtNTLMUsername.Name = "txtNTLMUsername";
            this.txtNTLMUsername.Size = new System.Drawing.Size(156, 21);
            this.txtNTLMUsername.TabIndex = 6;
            // 
            // labelNTLMUserName
            // 
            appearance3.TextHAlignAsString = "Right";
            appearance3.TextVAlignAsString = "Middle";
            this.labelNTLMUserName.Appearance = appearance3;
            this.labelNTLMUserName.Location = new System.Drawing.Point(44, 159);
            this.labelNTLMUserName.Name = "labelNTLMUserName";
            this.labelNTLMUserName.Size = new System.Drawing.Size(107, 18);
            this.labelNTLMUserName.TabIndex = 5;
            this.labelNTLMUserName.Text = "UNIVERSAL.Benutzer";
            this.labelNTLMUserName.UseAppStyling = false;
            // 
            // labelProxyKennwort
            // 
            appearance4.TextHAlignAsString = "Right";
            appearance4.TextVAlignAsString = "Middle";
            this.labelProxyKennwort.Appearance = appearance4;
            this.labelProxyKennwort.Location = new System.Drawing.Point(44, 97);
            this.labelProxyKennwort.Name = "labelProxyKennwort";
            this.labelProxyKennwort.Size = new System.Drawing.Size(107, 18);
            this.labelProxyKennwort.TabIndex = 3;
            this.labelProxyKennwort.Text = "Kennwort";
            this.labelProxyKennwort.UseAppStyling = false;
            // 
            // txtProxyPasswort
            // 
            this.txtProxyPasswort.Location = new System.Drawing.Point(157, 97);
            this.txtProxyPasswort.Name = "txtProxyPasswort";
            this.txtProxyPasswort.PasswordChar = '*';
            this.txtProxyPasswort.Size = new System.Drawing.Size(156, 21);
            this.txtProxyPasswort.TabIndex = 4;
            // 
            // txtProxyUserName
            // 
            this.txtProxyUserName.Location = new System.Drawing.Point(157, 71);
            this.txtProxyUserName.Name = "txtProxyUserName";
            this.txtProxyUserName.Size = new System.Drawing.Size(156, 21);
            this.txtProxyUserName.TabIndex = 2;
            // 
            // labelProxyUserName
            // 
            appearance5.TextHAlignAsString = "Right";
            appearance5.TextVAlignAsString = "Middle";
            this.labelProxyUserName.Appearance = appearance5;
            this.labelProxyUserName.Location = new System.Drawing.Point(44, 74);
            this.labelProxyUserName.Name = "labelProxyUserName";
            this.labelProxyUserName.Size = new System.Drawing.Size(107, 18);
            this.labelProxyUserName.TabIndex = 1;
            this.labelProxyUserName.Text = "UNIVERSAL.Benutzer";
            this.labelProxyUserName.UseAppStyling = false;
            // 
            // optionSetAuthentication
            // 
            this.optionSetAuthentication.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optionSetAuthentication.ItemOrigin = new System.Drawing.Point(0, -23);
            valueListItem1.DataValue = 0;
            valueListItem1.DisplayText = "Basic";
            valueListItem2.DataValue = 1;
            valueListItem2.DisplayText = "NTLM";
            valueListItem3.DataValue = "2";
            valueListItem3.DisplayText = "SETTINGS_Aktuelle Anmeldeinformationen";
            valueListItem4.DataValue = "3";
            valueListItem4.DisplayText = "Keine Authentifizierung";
            this.optionSetAuthentication.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4});
            this.optionSetAuthentication.ItemSpacingHorizontal = 80;
            this.optionSetAuthentication.ItemSpacingVertical = 80;
            this.optionSetAuthentication.Location = new System.Drawing.Point(17, 25);
            this.optionSetAuthentication.Name = "optionSetAuthentication";
            this.optionSetAuthentication.Size = new System.Drawing.Size(513, 323);
            this.optionSetAuthentication.TabIndex = 0;
            // 
            // ProxyAuthentication
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox2);
            this.Name = "ProxyAuthentication";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNTLMDomain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNTLMPasswort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNTLMUsername)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPasswort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyUserName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetAuthentication)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Look.Controls.ThemeGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel labelNTMLKennwort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtNTLMPasswort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtNTLMUsername;
        private Infragistics.Win.Misc.UltraLabel labelNTLMUserName;
        private Infragistics.Win.Misc.UltraLabel labelProxyKennwort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtProxyPasswort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtProxyUserName;
        private Infragistics.Win.Misc.UltraLabel labelProxyUserName;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optionSetAuthentication;
        private Infragistics.Win.Misc.UltraLabel labelNTLMDomain;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtNTLMDomain;

    }
}
