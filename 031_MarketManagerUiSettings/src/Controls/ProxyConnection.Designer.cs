namespace MarketManager.Ui.Settings.Controls
{
    partial class ProxyConnection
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
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem35 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem36 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem37 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem38 = new Infragistics.Win.ValueListItem();
            this.groupBoxProxy = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkAutomaticProxyIgnoreLocal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.labelProxyPort = new Infragistics.Win.Misc.UltraLabel();
            this.txtProxyPort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtProxyURL = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtHTTPProxy = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.labelProxyUrl = new Infragistics.Win.Misc.UltraLabel();
            this.checkManualProxyIgnoreLocal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.labelHTTPProxy = new Infragistics.Win.Misc.UltraLabel();
            this.optionSetProxy = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProxy)).BeginInit();
            this.groupBoxProxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutomaticProxyIgnoreLocal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyURL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHTTPProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkManualProxyIgnoreLocal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetProxy)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxProxy
            // 
            this.groupBoxProxy.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.SolidSingle;
            this.groupBoxProxy.ContentPadding.Bottom = 17;
            this.groupBoxProxy.ContentPadding.Left = 11;
            this.groupBoxProxy.ContentPadding.Right = 11;
            this.groupBoxProxy.ContentPadding.Top = 6;
            this.groupBoxProxy.Controls.Add(this.checkAutomaticProxyIgnoreLocal);
            this.groupBoxProxy.Controls.Add(this.labelProxyPort);
            this.groupBoxProxy.Controls.Add(this.txtProxyPort);
            this.groupBoxProxy.Controls.Add(this.txtProxyURL);
            this.groupBoxProxy.Controls.Add(this.txtHTTPProxy);
            this.groupBoxProxy.Controls.Add(this.labelProxyUrl);
            this.groupBoxProxy.Controls.Add(this.checkManualProxyIgnoreLocal);
            this.groupBoxProxy.Controls.Add(this.labelHTTPProxy);
            this.groupBoxProxy.Controls.Add(this.optionSetProxy);
            this.groupBoxProxy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxProxy.Location = new System.Drawing.Point(5, 5);
            this.groupBoxProxy.Name = "groupBoxProxy";
            this.groupBoxProxy.Size = new System.Drawing.Size(604, 422);
            this.groupBoxProxy.TabIndex = 7;
            this.groupBoxProxy.Text = "SETTINGS.Proxy.Verbindung";
            this.groupBoxProxy.UseAppStyling = false;
            // 
            // checkAutomaticProxyIgnoreLocal
            // 
            this.checkAutomaticProxyIgnoreLocal.Location = new System.Drawing.Point(128, 176);
            this.checkAutomaticProxyIgnoreLocal.Name = "checkAutomaticProxyIgnoreLocal";
            this.checkAutomaticProxyIgnoreLocal.Size = new System.Drawing.Size(435, 20);
            this.checkAutomaticProxyIgnoreLocal.TabIndex = 8;
            this.checkAutomaticProxyIgnoreLocal.Text = "Proxy für lokale Adressen umgehen";
            // 
            // labelProxyPort
            // 
            appearance8.TextHAlignAsString = "Right";
            appearance8.TextVAlignAsString = "Middle";
            this.labelProxyPort.Appearance = appearance8;
            this.labelProxyPort.Location = new System.Drawing.Point(46, 87);
            this.labelProxyPort.Name = "labelProxyPort";
            this.labelProxyPort.Size = new System.Drawing.Size(74, 18);
            this.labelProxyPort.TabIndex = 3;
            this.labelProxyPort.Text = "Port";
            this.labelProxyPort.UseAppStyling = false;
            // 
            // txtProxyPort
            // 
            this.txtProxyPort.Location = new System.Drawing.Point(128, 84);
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new System.Drawing.Size(62, 21);
            this.txtProxyPort.TabIndex = 4;
            // 
            // txtProxyURL
            // 
            this.txtProxyURL.Location = new System.Drawing.Point(128, 149);
            this.txtProxyURL.Name = "txtProxyURL";
            this.txtProxyURL.Size = new System.Drawing.Size(230, 21);
            this.txtProxyURL.TabIndex = 7;
            // 
            // txtHTTPProxy
            // 
            this.txtHTTPProxy.Location = new System.Drawing.Point(128, 60);
            this.txtHTTPProxy.Name = "txtHTTPProxy";
            this.txtHTTPProxy.Size = new System.Drawing.Size(230, 21);
            this.txtHTTPProxy.TabIndex = 2;
            // 
            // labelProxyUrl
            // 
            appearance9.TextHAlignAsString = "Right";
            appearance9.TextVAlignAsString = "Middle";
            this.labelProxyUrl.Appearance = appearance9;
            this.labelProxyUrl.Location = new System.Drawing.Point(36, 152);
            this.labelProxyUrl.Name = "labelProxyUrl";
            this.labelProxyUrl.Size = new System.Drawing.Size(84, 18);
            this.labelProxyUrl.TabIndex = 6;
            this.labelProxyUrl.Text = "SETTINGS.Proxy.SkriptUrl";
            this.labelProxyUrl.UseAppStyling = false;
            // 
            // checkManualProxyIgnoreLocal
            // 
            this.checkManualProxyIgnoreLocal.Location = new System.Drawing.Point(128, 111);
            this.checkManualProxyIgnoreLocal.Name = "checkManualProxyIgnoreLocal";
            this.checkManualProxyIgnoreLocal.Size = new System.Drawing.Size(435, 20);
            this.checkManualProxyIgnoreLocal.TabIndex = 5;
            this.checkManualProxyIgnoreLocal.Text = "Proxy für lokale Adressen umgehen";
            // 
            // labelHTTPProxy
            // 
            appearance7.TextHAlignAsString = "Right";
            appearance7.TextVAlignAsString = "Middle";
            this.labelHTTPProxy.Appearance = appearance7;
            this.labelHTTPProxy.Location = new System.Drawing.Point(46, 63);
            this.labelHTTPProxy.Name = "labelHTTPProxy";
            this.labelHTTPProxy.Size = new System.Drawing.Size(74, 18);
            this.labelHTTPProxy.TabIndex = 1;
            this.labelHTTPProxy.Text = "Server";
            this.labelHTTPProxy.UseAppStyling = false;
            // 
            // optionSetProxy
            // 
            this.optionSetProxy.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.optionSetProxy.ItemOrigin = new System.Drawing.Point(0, -20);
            valueListItem35.DataValue = 0;
            valueListItem35.DisplayText = "SETTINGS.Proxy.ProxyServer";
            valueListItem36.DataValue = 1;
            valueListItem36.DisplayText = "SETTINGS.Proxy.Skript";
            valueListItem37.DataValue = "Proxy aus IE";
            valueListItem37.DisplayText = "Proxy aus IE verwenden";
            valueListItem38.DataValue = "ValueListItem3";
            valueListItem38.DisplayText = "SETTINGS.Proxy.KeinProxy";
            this.optionSetProxy.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem35,
            valueListItem36,
            valueListItem37,
            valueListItem38});
            this.optionSetProxy.ItemSpacingVertical = 73;
            this.optionSetProxy.Location = new System.Drawing.Point(17, 25);
            this.optionSetProxy.Name = "optionSetProxy";
            this.optionSetProxy.Size = new System.Drawing.Size(454, 303);
            this.optionSetProxy.TabIndex = 0;
            // 
            // ProxyConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxProxy);
            this.Name = "ProxyConnection";
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxProxy)).EndInit();
            this.groupBoxProxy.ResumeLayout(false);
            this.groupBoxProxy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutomaticProxyIgnoreLocal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProxyURL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHTTPProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkManualProxyIgnoreLocal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetProxy)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private MarketManager.Ui.Look.Controls.ThemeGroupBox groupBoxProxy;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkAutomaticProxyIgnoreLocal;
        private Infragistics.Win.Misc.UltraLabel labelProxyPort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtProxyPort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtProxyURL;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtHTTPProxy;
        private Infragistics.Win.Misc.UltraLabel labelProxyUrl;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkManualProxyIgnoreLocal;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optionSetProxy;
        private Infragistics.Win.Misc.UltraLabel labelHTTPProxy;
    }
}
