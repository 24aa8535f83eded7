namespace MarketManager.Ui.Look.Controls
{
    partial class FontSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.filter = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.numSize = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.gbFamily = new ThemeGroupBox();
            this.gbSample = new ThemeGroupBox();
            this.lblSample = new System.Windows.Forms.Label();
            this.gbStyle = new ThemeGroupBox();
            this.fontStyleControl = new FontStyleControl();
            this.gbSize = new ThemeGroupBox();
            this.sizeList = new Infragistics.Win.UltraWinListView.UltraListView();
            this.fontFamiliesControl = new FontFamiliesControl();
            ((System.ComponentModel.ISupportInitialize)(this.filter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbFamily)).BeginInit();
            this.gbFamily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbSample)).BeginInit();
            this.gbSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbStyle)).BeginInit();
            this.gbStyle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbSize)).BeginInit();
            this.gbSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizeList)).BeginInit();
            this.SuspendLayout();
            // 
            // filter
            // 
            this.filter.Location = new System.Drawing.Point(7, 17);
            this.filter.Name = "filter";
            this.filter.Size = new System.Drawing.Size(118, 21);
            this.filter.TabIndex = 0;
            this.filter.TextChanged += new System.EventHandler(this.filter_TextChanged);
            // 
            // numSize
            // 
            this.numSize.Location = new System.Drawing.Point(7, 17);
            this.numSize.MaskInput = "nn";
            this.numSize.MaxValue = 99;
            this.numSize.MinValue = 1;
            this.numSize.Name = "numSize";
            this.numSize.PromptChar = ' ';
            this.numSize.Size = new System.Drawing.Size(44, 21);
            this.numSize.TabIndex = 0;
            this.numSize.ValueChanged += new System.EventHandler(this.numSize_ValueChanged);
            // 
            // gbFamily
            // 
            this.gbFamily.Border = GroupBoxBorder.Rounded;
            this.gbFamily.Controls.Add(this.filter);
            this.gbFamily.Controls.Add(this.fontFamiliesControl);
            this.gbFamily.Location = new System.Drawing.Point(2, 2);
            this.gbFamily.Name = "gbFamily";
            this.gbFamily.Size = new System.Drawing.Size(132, 148);
            this.gbFamily.TabIndex = 0;
            this.gbFamily.Text = "Family";
            // 
            // gbSample
            // 
            this.gbSample.Border = GroupBoxBorder.Rounded;
            this.gbSample.Controls.Add(this.lblSample);
            this.gbSample.Location = new System.Drawing.Point(2, 155);
            this.gbSample.Name = "gbSample";
            this.gbSample.Size = new System.Drawing.Size(316, 62);
            this.gbSample.TabIndex = 3;
            this.gbSample.Text = "Sample";
            // 
            // lblSample
            // 
            this.lblSample.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSample.Location = new System.Drawing.Point(3, 16);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new System.Drawing.Size(308, 43);
            this.lblSample.TabIndex = 0;
            this.lblSample.Text = "The quick brown fox jumps over the lazy dog.";
            // 
            // gbStyle
            // 
            this.gbStyle.Border = GroupBoxBorder.Rounded;
            this.gbStyle.Controls.Add(this.fontStyleControl);
            this.gbStyle.Location = new System.Drawing.Point(137, 3);
            this.gbStyle.Name = "gbStyle";
            this.gbStyle.Size = new System.Drawing.Size(120, 148);
            this.gbStyle.TabIndex = 1;
            this.gbStyle.Text = "Style";
            // 
            // fontStyleControl
            // 
            this.fontStyleControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fontStyleControl.FontFamily = null;
            this.fontStyleControl.Location = new System.Drawing.Point(3, 16);
            this.fontStyleControl.Name = "fontStyleControl";
            this.fontStyleControl.SelectedFontStyle = null;
            this.fontStyleControl.Size = new System.Drawing.Size(114, 128);
            this.fontStyleControl.TabIndex = 0;
            this.fontStyleControl.SelectedFontStyleChanged += new Raldator.Util.EventDelegate<FontStyleControl, System.Drawing.FontStyle?>(this.fontStyleControl_SelectedFontStyleChanged);
            // 
            // gbSize
            // 
            this.gbSize.Border = GroupBoxBorder.Rounded;
            this.gbSize.Controls.Add(this.sizeList);
            this.gbSize.Controls.Add(this.numSize);
            this.gbSize.Location = new System.Drawing.Point(260, 3);
            this.gbSize.Name = "gbSize";
            this.gbSize.Size = new System.Drawing.Size(58, 148);
            this.gbSize.TabIndex = 2;
            this.gbSize.Text = "Size";
            // 
            // sizeList
            // 
            this.sizeList.Location = new System.Drawing.Point(7, 37);
            this.sizeList.Name = "sizeList";
            this.sizeList.Size = new System.Drawing.Size(44, 104);
            this.sizeList.TabIndex = 1;
            this.sizeList.Text = "ultraListView1";
            this.sizeList.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.List;
            this.sizeList.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
            this.sizeList.ViewSettingsList.MultiColumn = false;
            this.sizeList.ItemSelectionChanged += new Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler(this.sizeList_ItemSelectionChanged);
            // 
            // fontFamiliesControl
            // 
            this.fontFamiliesControl.AllowSymbol = false;
            this.fontFamiliesControl.BorderColor = System.Drawing.Color.Black;
            this.fontFamiliesControl.Filter = null;
            this.fontFamiliesControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fontFamiliesControl.Location = new System.Drawing.Point(7, 37);
            this.fontFamiliesControl.MaximumSize = new System.Drawing.Size(118, 101);
            this.fontFamiliesControl.MinimumSize = new System.Drawing.Size(118, 101);
            this.fontFamiliesControl.MonospacedOnly = false;
            this.fontFamiliesControl.Name = "fontFamiliesControl";
            this.fontFamiliesControl.SelectedFontFamily = null;
            this.fontFamiliesControl.SelectedFontName = null;
            this.fontFamiliesControl.SelectionBackColor = System.Drawing.Color.White;
            this.fontFamiliesControl.SelectionForeColor = System.Drawing.Color.Black;
            this.fontFamiliesControl.Size = new System.Drawing.Size(118, 101);
            this.fontFamiliesControl.TabIndex = 1;
            this.fontFamiliesControl.SelectedFontFamilyChanged += new Raldator.Util.EventDelegate<FontFamiliesControl, System.Drawing.FontFamily>(this.fontFamiliesControl_SelectedFontFamilyChanged);
            // 
            // FontSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbFamily);
            this.Controls.Add(this.gbSize);
            this.Controls.Add(this.gbStyle);
            this.Controls.Add(this.gbSample);
            this.Name = "FontSelector";
            this.Size = new System.Drawing.Size(320, 220);
            ((System.ComponentModel.ISupportInitialize)(this.filter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbFamily)).EndInit();
            this.gbFamily.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbSample)).EndInit();
            this.gbSample.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbStyle)).EndInit();
            this.gbStyle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbSize)).EndInit();
            this.gbSize.ResumeLayout(false);
            this.gbSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sizeList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FontFamiliesControl fontFamiliesControl;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor filter;
        private FontStyleControl fontStyleControl;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numSize;
        private ThemeGroupBox gbFamily;
        private ThemeGroupBox gbSample;
        private System.Windows.Forms.Label lblSample;
        private ThemeGroupBox gbStyle;
        private ThemeGroupBox gbSize;
        private Infragistics.Win.UltraWinListView.UltraListView sizeList;
    }
}
