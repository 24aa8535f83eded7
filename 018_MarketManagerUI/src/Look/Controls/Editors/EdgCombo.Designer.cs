namespace MarketManager.Ui.Look.Controls.Editors
{
    partial class EdgCombo
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("EDG StarValue");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("EDG Rating");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("EDG StarValue");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("EDG Rating");
            this.UC_EDG = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.UDS_EDG_IMAGES = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.UC_EDG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UDS_EDG_IMAGES)).BeginInit();
            this.SuspendLayout();
            // 
            // UC_EDG
            // 
            this.UC_EDG.AllowNull = Infragistics.Win.DefaultableBoolean.False;
            this.UC_EDG.DataSource = this.UDS_EDG_IMAGES;
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            appearance21.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.UC_EDG.DisplayLayout.Appearance = appearance21;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2});
            this.UC_EDG.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.UC_EDG.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.UC_EDG.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance29.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance29.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance29.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance29.BorderColor = System.Drawing.SystemColors.Window;
            this.UC_EDG.DisplayLayout.GroupByBox.Appearance = appearance29;
            appearance1.ForeColor = System.Drawing.SystemColors.GrayText;
            this.UC_EDG.DisplayLayout.GroupByBox.BandLabelAppearance = appearance1;
            this.UC_EDG.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance14.BackColor2 = System.Drawing.SystemColors.Control;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
            this.UC_EDG.DisplayLayout.GroupByBox.PromptAppearance = appearance14;
            this.UC_EDG.DisplayLayout.MaxColScrollRegions = 1;
            this.UC_EDG.DisplayLayout.MaxRowScrollRegions = 1;
            appearance16.BackColor = System.Drawing.SystemColors.Window;
            appearance16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.UC_EDG.DisplayLayout.Override.ActiveCellAppearance = appearance16;
            appearance20.BackColor = System.Drawing.SystemColors.Highlight;
            appearance20.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.UC_EDG.DisplayLayout.Override.ActiveRowAppearance = appearance20;
            this.UC_EDG.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.UC_EDG.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            this.UC_EDG.DisplayLayout.Override.CardAreaAppearance = appearance23;
            appearance25.BorderColor = System.Drawing.Color.Silver;
            appearance25.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.UC_EDG.DisplayLayout.Override.CellAppearance = appearance25;
            this.UC_EDG.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.UC_EDG.DisplayLayout.Override.CellPadding = 0;
            appearance27.BackColor = System.Drawing.SystemColors.Control;
            appearance27.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance27.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance27.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance27.BorderColor = System.Drawing.SystemColors.Window;
            this.UC_EDG.DisplayLayout.Override.GroupByRowAppearance = appearance27;
            appearance30.TextHAlignAsString = "Left";
            this.UC_EDG.DisplayLayout.Override.HeaderAppearance = appearance30;
            this.UC_EDG.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMultiBand;
            this.UC_EDG.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            appearance32.BackColor = System.Drawing.SystemColors.Window;
            appearance32.BorderColor = System.Drawing.Color.Silver;
            this.UC_EDG.DisplayLayout.Override.RowAppearance = appearance32;
            this.UC_EDG.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance36.BackColor = System.Drawing.SystemColors.ControlLight;
            this.UC_EDG.DisplayLayout.Override.TemplateAddRowAppearance = appearance36;
            this.UC_EDG.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.UC_EDG.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.UC_EDG.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.UC_EDG.Location = new System.Drawing.Point(0, 0);
            this.UC_EDG.MaxDropDownItems = 6;
            this.UC_EDG.Name = "UC_EDG";
            this.UC_EDG.Size = new System.Drawing.Size(115, 22);
            this.UC_EDG.TabIndex = 0;
            this.UC_EDG.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.UC_EDG_InitializeRow);
            this.UC_EDG.ValueChanged += new System.EventHandler(this.UC_EDG_ValueChanged);
            // 
            // UDS_EDG_IMAGES
            // 
            ultraDataColumn1.DataType = typeof(int);
            ultraDataColumn2.DataType = typeof(System.Drawing.Bitmap);
            this.UDS_EDG_IMAGES.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2});
            // 
            // EdgCombo
            // 
            this.Controls.Add(this.UC_EDG);
            this.Name = "EdgCombo";
            this.Size = new System.Drawing.Size(115, 23);
            ((System.ComponentModel.ISupportInitialize)(this.UC_EDG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UDS_EDG_IMAGES)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraCombo UC_EDG;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource UDS_EDG_IMAGES;
    }
}
