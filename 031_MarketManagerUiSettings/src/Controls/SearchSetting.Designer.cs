namespace MarketManager.Ui.Settings.Controls
{
    partial class SearchSetting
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.groupBoxFilter = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkLEI = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabelFilterWarning = new Infragistics.Win.Misc.UltraLabel();
            this.checkValor = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkWkn = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkIsin = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkGalsatoSymbol = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkTickers = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkNames = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.groupBoxOnlyDZ = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkBoxInactiveInstruments = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkCapitalmarketFavorites = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkDZSearchOnly = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.grpBoxSearchHistory = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkFilterHistory = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkAutoComplete = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.groupBoxCertWarSearch = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkSEDEX = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkSMF = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBoxBondSearch = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkBND_SwissQuotes = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.themeGroupBoxParameterSettings = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.numericMaxCountCheckBox = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.labelMaxCountCheckBox = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFilter)).BeginInit();
            this.groupBoxFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkLEI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkValor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWkn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIsin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkGalsatoSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTickers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkNames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxOnlyDZ)).BeginInit();
            this.groupBoxOnlyDZ.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxInactiveInstruments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkCapitalmarketFavorites)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDZSearchOnly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxSearchHistory)).BeginInit();
            this.grpBoxSearchHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkFilterHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoComplete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCertWarSearch)).BeginInit();
            this.groupBoxCertWarSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkSEDEX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSMF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxBondSearch)).BeginInit();
            this.ultraGroupBoxBondSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBND_SwissQuotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.themeGroupBoxParameterSettings)).BeginInit();
            this.themeGroupBoxParameterSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxCountCheckBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxFilter
            // 
            this.groupBoxFilter.BodyHeight = 48;
            this.groupBoxFilter.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.RoundedCornersTwoMiddleBlue;
            this.groupBoxFilter.ContentPadding.Bottom = 5;
            this.groupBoxFilter.ContentPadding.Left = 11;
            this.groupBoxFilter.ContentPadding.Right = 11;
            this.groupBoxFilter.ContentPadding.Top = 3;
            this.groupBoxFilter.Controls.Add(this.checkLEI);
            this.groupBoxFilter.Controls.Add(this.ultraLabelFilterWarning);
            this.groupBoxFilter.Controls.Add(this.checkValor);
            this.groupBoxFilter.Controls.Add(this.checkWkn);
            this.groupBoxFilter.Controls.Add(this.checkIsin);
            this.groupBoxFilter.Controls.Add(this.checkGalsatoSymbol);
            this.groupBoxFilter.Controls.Add(this.checkTickers);
            this.groupBoxFilter.Controls.Add(this.checkNames);
            this.groupBoxFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxFilter.Location = new System.Drawing.Point(5, 349);
            this.groupBoxFilter.Name = "groupBoxFilter";
            this.groupBoxFilter.Size = new System.Drawing.Size(604, 75);
            this.groupBoxFilter.TabIndex = 4;
            this.groupBoxFilter.Text = "Suchfelder für Schnell- und Allgemeine Suche";
            this.groupBoxFilter.UseAppStyling = false;
            // 
            // checkLEI
            // 
            this.checkLEI.Location = new System.Drawing.Point(419, 22);
            this.checkLEI.Name = "checkLEI";
            this.checkLEI.Size = new System.Drawing.Size(54, 20);
            this.checkLEI.TabIndex = 7;
            this.checkLEI.Text = "LEI";
            this.checkLEI.AfterCheckStateChanged += new Infragistics.Win.ToggleEditorBase.AfterCheckStateChangedHandler(this.checkFilter_AfterCheckStateChanged);
            // 
            // ultraLabelFilterWarning
            // 
            appearance2.BackColor = System.Drawing.SystemColors.Control;
            appearance2.BackColor2 = System.Drawing.SystemColors.Control;
            appearance2.BackColorDisabled = System.Drawing.SystemColors.Control;
            appearance2.BackColorDisabled2 = System.Drawing.SystemColors.Control;
            appearance2.TextHAlignAsString = "Left";
            appearance2.TextVAlignAsString = "Middle";
            this.ultraLabelFilterWarning.Appearance = appearance2;
            this.ultraLabelFilterWarning.Location = new System.Drawing.Point(17, 48);
            this.ultraLabelFilterWarning.Name = "ultraLabelFilterWarning";
            this.ultraLabelFilterWarning.Size = new System.Drawing.Size(365, 17);
            this.ultraLabelFilterWarning.TabIndex = 6;
            this.ultraLabelFilterWarning.Text = "- Es muss mindestens ein Suchfeld angegeben werden.";
            this.ultraLabelFilterWarning.UseAppStyling = false;
            // 
            // checkValor
            // 
            this.checkValor.Location = new System.Drawing.Point(489, 22);
            this.checkValor.Name = "checkValor";
            this.checkValor.Size = new System.Drawing.Size(83, 20);
            this.checkValor.TabIndex = 5;
            this.checkValor.Text = "Valor";
            this.checkValor.AfterCheckStateChanged += new Infragistics.Win.ToggleEditorBase.AfterCheckStateChangedHandler(this.checkFilter_AfterCheckStateChanged);
            // 
            // checkWkn
            // 
            this.checkWkn.Location = new System.Drawing.Point(263, 22);
            this.checkWkn.Name = "checkWkn";
            this.checkWkn.Size = new System.Drawing.Size(59, 20);
            this.checkWkn.TabIndex = 3;
            this.checkWkn.Text = "WKN";
            this.checkWkn.AfterCheckStateChanged += new Infragistics.Win.ToggleEditorBase.AfterCheckStateChangedHandler(this.checkFilter_AfterCheckStateChanged);
            // 
            // checkIsin
            // 
            this.checkIsin.Location = new System.Drawing.Point(189, 22);
            this.checkIsin.Name = "checkIsin";
            this.checkIsin.Size = new System.Drawing.Size(54, 20);
            this.checkIsin.TabIndex = 2;
            this.checkIsin.Text = "ISIN";
            this.checkIsin.AfterCheckStateChanged += new Infragistics.Win.ToggleEditorBase.AfterCheckStateChangedHandler(this.checkFilter_AfterCheckStateChanged);
            // 
            // checkGalsatoSymbol
            // 
            this.checkGalsatoSymbol.Location = new System.Drawing.Point(334, 22);
            this.checkGalsatoSymbol.Name = "checkGalsatoSymbol";
            this.checkGalsatoSymbol.Size = new System.Drawing.Size(71, 20);
            this.checkGalsatoSymbol.TabIndex = 4;
            this.checkGalsatoSymbol.Text = "Symbol";
            this.checkGalsatoSymbol.AfterCheckStateChanged += new Infragistics.Win.ToggleEditorBase.AfterCheckStateChangedHandler(this.checkFilter_AfterCheckStateChanged);
            // 
            // checkTickers
            // 
            this.checkTickers.Location = new System.Drawing.Point(102, 22);
            this.checkTickers.Name = "checkTickers";
            this.checkTickers.Size = new System.Drawing.Size(71, 20);
            this.checkTickers.TabIndex = 1;
            this.checkTickers.Text = "Tickers";
            this.checkTickers.AfterCheckStateChanged += new Infragistics.Win.ToggleEditorBase.AfterCheckStateChangedHandler(this.checkFilter_AfterCheckStateChanged);
            // 
            // checkNames
            // 
            this.checkNames.Location = new System.Drawing.Point(17, 22);
            this.checkNames.Name = "checkNames";
            this.checkNames.Size = new System.Drawing.Size(63, 20);
            this.checkNames.TabIndex = 0;
            this.checkNames.Text = "Names";
            this.checkNames.AfterCheckStateChanged += new Infragistics.Win.ToggleEditorBase.AfterCheckStateChangedHandler(this.checkFilter_AfterCheckStateChanged);
            // 
            // groupBoxOnlyDZ
            // 
            this.groupBoxOnlyDZ.BodyHeight = 103;
            this.groupBoxOnlyDZ.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.RoundedCornersTwoMiddleBlue;
            this.groupBoxOnlyDZ.ContentPadding.Bottom = 5;
            this.groupBoxOnlyDZ.ContentPadding.Left = 11;
            this.groupBoxOnlyDZ.ContentPadding.Right = 11;
            this.groupBoxOnlyDZ.ContentPadding.Top = 3;
            this.groupBoxOnlyDZ.Controls.Add(this.checkBoxInactiveInstruments);
            this.groupBoxOnlyDZ.Controls.Add(this.checkCapitalmarketFavorites);
            this.groupBoxOnlyDZ.Controls.Add(this.checkDZSearchOnly);
            this.groupBoxOnlyDZ.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxOnlyDZ.Location = new System.Drawing.Point(5, 219);
            this.groupBoxOnlyDZ.Name = "groupBoxOnlyDZ";
            this.groupBoxOnlyDZ.Size = new System.Drawing.Size(604, 130);
            this.groupBoxOnlyDZ.TabIndex = 3;
            this.groupBoxOnlyDZ.Text = "Standard aktivierte Parameter";
            this.groupBoxOnlyDZ.UseAppStyling = false;
            // 
            // checkBoxInactiveInstruments
            // 
            this.checkBoxInactiveInstruments.Location = new System.Drawing.Point(17, 99);
            this.checkBoxInactiveInstruments.Name = "checkBoxInactiveInstruments";
            this.checkBoxInactiveInstruments.Size = new System.Drawing.Size(552, 20);
            this.checkBoxInactiveInstruments.TabIndex = 0;
            this.checkBoxInactiveInstruments.Text = "\'Inaktive Instrumente ausblenden\' standardmäßig aktiviert";
            // 
            // checkCapitalmarketFavorites
            // 
            this.checkCapitalmarketFavorites.Location = new System.Drawing.Point(17, 72);
            this.checkCapitalmarketFavorites.Name = "checkCapitalmarketFavorites";
            this.checkCapitalmarketFavorites.Size = new System.Drawing.Size(552, 25);
            this.checkCapitalmarketFavorites.TabIndex = 2;
            this.checkCapitalmarketFavorites.Text = "\'KapitalmarktFavoriten\' in der Detailsuche standardmäßig aktivieren";
            // 
            // checkDZSearchOnly
            // 
            this.checkDZSearchOnly.Location = new System.Drawing.Point(17, 22);
            this.checkDZSearchOnly.Name = "checkDZSearchOnly";
            this.checkDZSearchOnly.Size = new System.Drawing.Size(552, 25);
            this.checkDZSearchOnly.TabIndex = 0;
            this.checkDZSearchOnly.Text = "\'nur MILELIX Bank\' in der Detailsuche standardmäßig aktivieren";
            // 
            // grpBoxSearchHistory
            // 
            this.grpBoxSearchHistory.BodyHeight = 56;
            this.grpBoxSearchHistory.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.RoundedCornersTwoMiddleBlue;
            this.grpBoxSearchHistory.ContentPadding.Bottom = 5;
            this.grpBoxSearchHistory.ContentPadding.Left = 11;
            this.grpBoxSearchHistory.ContentPadding.Right = 11;
            this.grpBoxSearchHistory.ContentPadding.Top = 3;
            this.grpBoxSearchHistory.Controls.Add(this.checkFilterHistory);
            this.grpBoxSearchHistory.Controls.Add(this.checkAutoComplete);
            this.grpBoxSearchHistory.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpBoxSearchHistory.Location = new System.Drawing.Point(5, 136);
            this.grpBoxSearchHistory.Margin = new System.Windows.Forms.Padding(103);
            this.grpBoxSearchHistory.Name = "grpBoxSearchHistory";
            this.grpBoxSearchHistory.Size = new System.Drawing.Size(604, 83);
            this.grpBoxSearchHistory.TabIndex = 2;
            this.grpBoxSearchHistory.Text = "Suchvorschläge und Verlauf";
            this.grpBoxSearchHistory.UseAppStyling = false;
            // 
            // checkFilterHistory
            // 
            this.checkFilterHistory.Location = new System.Drawing.Point(17, 48);
            this.checkFilterHistory.Name = "checkFilterHistory";
            this.checkFilterHistory.Size = new System.Drawing.Size(365, 20);
            this.checkFilterHistory.TabIndex = 1;
            this.checkFilterHistory.Text = "Verlauf bei Eingabe filtern";
            // 
            // checkAutoComplete
            // 
            this.checkAutoComplete.Location = new System.Drawing.Point(17, 22);
            this.checkAutoComplete.Name = "checkAutoComplete";
            this.checkAutoComplete.Size = new System.Drawing.Size(365, 20);
            this.checkAutoComplete.TabIndex = 0;
            this.checkAutoComplete.Text = "Suchvorschläge anzeigen";
            // 
            // groupBoxCertWarSearch
            // 
            this.groupBoxCertWarSearch.BodyHeight = 53;
            this.groupBoxCertWarSearch.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.RoundedCornersTwoMiddleBlue;
            this.groupBoxCertWarSearch.ContentPadding.Bottom = 5;
            this.groupBoxCertWarSearch.ContentPadding.Left = 11;
            this.groupBoxCertWarSearch.ContentPadding.Right = 11;
            this.groupBoxCertWarSearch.ContentPadding.Top = 3;
            this.groupBoxCertWarSearch.Controls.Add(this.checkSEDEX);
            this.groupBoxCertWarSearch.Controls.Add(this.checkSMF);
            this.groupBoxCertWarSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxCertWarSearch.Location = new System.Drawing.Point(5, 5);
            this.groupBoxCertWarSearch.Name = "groupBoxCertWarSearch";
            this.groupBoxCertWarSearch.Size = new System.Drawing.Size(604, 80);
            this.groupBoxCertWarSearch.TabIndex = 0;
            this.groupBoxCertWarSearch.Text = "Zertifikate- und Optionsscheinsuche";
            this.groupBoxCertWarSearch.UseAppStyling = false;
            // 
            // checkSEDEX
            // 
            this.checkSEDEX.Location = new System.Drawing.Point(17, 48);
            this.checkSEDEX.Name = "checkSEDEX";
            this.checkSEDEX.Size = new System.Drawing.Size(427, 20);
            this.checkSEDEX.TabIndex = 1;
            this.checkSEDEX.Text = "SEDEX Daten für Optionsscheine und Zertifikatesuchen bevorzugen.";
            this.checkSEDEX.CheckedChanged += new System.EventHandler(this.checkSEDEX_CheckedChanged);
            // 
            // checkSMF
            // 
            this.checkSMF.Location = new System.Drawing.Point(17, 22);
            this.checkSMF.Name = "checkSMF";
            this.checkSMF.Size = new System.Drawing.Size(427, 20);
            this.checkSMF.TabIndex = 0;
            this.checkSMF.Text = "SMF Daten für Optionsscheine und Zertifikatesuchen bevorzugen.";
            this.checkSMF.CheckedChanged += new System.EventHandler(this.checkSMF_CheckedChanged);
            // 
            // ultraGroupBoxBondSearch
            // 
            this.ultraGroupBoxBondSearch.BodyHeight = 24;
            this.ultraGroupBoxBondSearch.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.RoundedCornersTwoMiddleBlue;
            this.ultraGroupBoxBondSearch.ContentPadding.Bottom = 5;
            this.ultraGroupBoxBondSearch.ContentPadding.Left = 11;
            this.ultraGroupBoxBondSearch.ContentPadding.Right = 11;
            this.ultraGroupBoxBondSearch.ContentPadding.Top = 3;
            this.ultraGroupBoxBondSearch.Controls.Add(this.checkBND_SwissQuotes);
            this.ultraGroupBoxBondSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraGroupBoxBondSearch.Location = new System.Drawing.Point(5, 85);
            this.ultraGroupBoxBondSearch.Name = "ultraGroupBoxBondSearch";
            this.ultraGroupBoxBondSearch.Size = new System.Drawing.Size(604, 51);
            this.ultraGroupBoxBondSearch.TabIndex = 1;
            this.ultraGroupBoxBondSearch.Text = "Anleihensuche";
            this.ultraGroupBoxBondSearch.UseAppStyling = false;
            // 
            // checkBND_SwissQuotes
            // 
            this.checkBND_SwissQuotes.Location = new System.Drawing.Point(17, 22);
            this.checkBND_SwissQuotes.Name = "checkBND_SwissQuotes";
            this.checkBND_SwissQuotes.Size = new System.Drawing.Size(427, 20);
            this.checkBND_SwissQuotes.TabIndex = 0;
            this.checkBND_SwissQuotes.Text = "Schweizer Märkte in Anleihensuchen bevorzugen.";
            // 
            // themeGroupBoxParameterSettings
            // 
            this.themeGroupBoxParameterSettings.BodyHeight = 29;
            this.themeGroupBoxParameterSettings.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.RoundedCornersTwoMiddleBlue;
            this.themeGroupBoxParameterSettings.ContentPadding.Bottom = 5;
            this.themeGroupBoxParameterSettings.ContentPadding.Left = 11;
            this.themeGroupBoxParameterSettings.ContentPadding.Right = 11;
            this.themeGroupBoxParameterSettings.ContentPadding.Top = 3;
            this.themeGroupBoxParameterSettings.Controls.Add(this.ultraLabel1);
            this.themeGroupBoxParameterSettings.Controls.Add(this.numericMaxCountCheckBox);
            this.themeGroupBoxParameterSettings.Controls.Add(this.labelMaxCountCheckBox);
            this.themeGroupBoxParameterSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.themeGroupBoxParameterSettings.Location = new System.Drawing.Point(5, 424);
            this.themeGroupBoxParameterSettings.Margin = new System.Windows.Forms.Padding(103);
            this.themeGroupBoxParameterSettings.Name = "themeGroupBoxParameterSettings";
            this.themeGroupBoxParameterSettings.Size = new System.Drawing.Size(604, 56);
            this.themeGroupBoxParameterSettings.TabIndex = 5;
            this.themeGroupBoxParameterSettings.Text = "Parametereinstellungen";
            this.themeGroupBoxParameterSettings.UseAppStyling = false;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Location = new System.Drawing.Point(443, 23);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(144, 22);
            this.ultraLabel1.TabIndex = 15;
            this.ultraLabel1.Text = "(3-15)";
            this.ultraLabel1.UseAppStyling = false;
            // 
            // numericMaxCountCheckBox
            // 
            this.numericMaxCountCheckBox.Location = new System.Drawing.Point(302, 25);
            this.numericMaxCountCheckBox.MaxValue = 15;
            this.numericMaxCountCheckBox.MinValue = 3;
            this.numericMaxCountCheckBox.Name = "numericMaxCountCheckBox";
            this.numericMaxCountCheckBox.PromptChar = ' ';
            this.numericMaxCountCheckBox.Size = new System.Drawing.Size(137, 21);
            this.numericMaxCountCheckBox.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.numericMaxCountCheckBox.TabIndex = 14;
            // 
            // labelMaxCountCheckBox
            // 
            appearance3.TextHAlignAsString = "Right";
            appearance3.TextVAlignAsString = "Middle";
            this.labelMaxCountCheckBox.Appearance = appearance3;
            this.labelMaxCountCheckBox.Location = new System.Drawing.Point(39, 24);
            this.labelMaxCountCheckBox.Name = "labelMaxCountCheckBox";
            this.labelMaxCountCheckBox.Size = new System.Drawing.Size(261, 22);
            this.labelMaxCountCheckBox.TabIndex = 13;
            this.labelMaxCountCheckBox.Text = "Maximale Anzahl Metadaten CheckBoxen";
            this.labelMaxCountCheckBox.UseAppStyling = false;
            // 
            // SearchSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.themeGroupBoxParameterSettings);
            this.Controls.Add(this.groupBoxFilter);
            this.Controls.Add(this.groupBoxOnlyDZ);
            this.Controls.Add(this.grpBoxSearchHistory);
            this.Controls.Add(this.ultraGroupBoxBondSearch);
            this.Controls.Add(this.groupBoxCertWarSearch);
            this.Margin = new System.Windows.Forms.Padding(13);
            this.MaximumSize = new System.Drawing.Size(614, 500);
            this.MinimumSize = new System.Drawing.Size(614, 500);
            this.Name = "SearchSetting";
            this.Size = new System.Drawing.Size(614, 500);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxFilter)).EndInit();
            this.groupBoxFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkLEI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkValor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWkn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIsin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkGalsatoSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTickers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkNames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxOnlyDZ)).EndInit();
            this.groupBoxOnlyDZ.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxInactiveInstruments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkCapitalmarketFavorites)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDZSearchOnly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxSearchHistory)).EndInit();
            this.grpBoxSearchHistory.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkFilterHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoComplete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCertWarSearch)).EndInit();
            this.groupBoxCertWarSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkSEDEX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSMF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxBondSearch)).EndInit();
            this.ultraGroupBoxBondSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkBND_SwissQuotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.themeGroupBoxParameterSettings)).EndInit();
            this.themeGroupBoxParameterSettings.ResumeLayout(false);
            this.themeGroupBoxParameterSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxCountCheckBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Look.Controls.ThemeGroupBox groupBoxCertWarSearch;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkSMF;
        private Look.Controls.ThemeGroupBox grpBoxSearchHistory;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkFilterHistory;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkAutoComplete;
        private Look.Controls.ThemeGroupBox groupBoxOnlyDZ;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkDZSearchOnly;
        private Look.Controls.ThemeGroupBox groupBoxFilter;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkWkn;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkIsin;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkGalsatoSymbol;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkTickers;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkNames;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkValor;
        private Infragistics.Win.Misc.UltraLabel ultraLabelFilterWarning;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkCapitalmarketFavorites;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkSEDEX;
        private Look.Controls.ThemeGroupBox ultraGroupBoxBondSearch;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkBND_SwissQuotes;
        private Look.Controls.ThemeGroupBox themeGroupBoxParameterSettings;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numericMaxCountCheckBox;
        private Infragistics.Win.Misc.UltraLabel labelMaxCountCheckBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkBoxInactiveInstruments;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkLEI;
    }
}
