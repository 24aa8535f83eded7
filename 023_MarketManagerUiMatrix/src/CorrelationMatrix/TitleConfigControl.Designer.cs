namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
    partial class TitleConfigControl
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

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.titleOption = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.titleOption)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.BodyHeight = 106;
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Top;
            this.ultraGroupBox1.ContentPadding.Left = 5;
            this.ultraGroupBox1.Controls.Add(this.titleOption);
            this.ultraGroupBox1.Location = new System.Drawing.Point(4, 1);
            this.ultraGroupBox1.Margin = new System.Windows.Forms.Padding(0, 5, 5, 0);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(335, 125);
            this.ultraGroupBox1.TabIndex = 2;
            this.ultraGroupBox1.Text = "Beschriftung";
            // 
            // titleOption
            // 
            this.titleOption.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.titleOption.Dock = System.Windows.Forms.DockStyle.Fill;
            appearance1.TextHAlignAsString = "Left";
            appearance1.TextVAlignAsString = "Middle";
            this.titleOption.ItemAppearance = appearance1;
            this.titleOption.ItemSpacingVertical = 6;
            this.titleOption.Location = new System.Drawing.Point(8, 16);
            this.titleOption.Margin = new System.Windows.Forms.Padding(5);
            this.titleOption.Name = "titleOption";
            this.titleOption.Size = new System.Drawing.Size(324, 106);
            this.titleOption.TabIndex = 0;
            this.titleOption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            // 
            // TitleConfigControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "TitleConfigControl";
            this.Size = new System.Drawing.Size(343, 130);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.titleOption)).EndInit();
            this.ResumeLayout(false);
        }

        private MarketManager.Ui.Look.Controls.ThemeGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet titleOption;
    }
}
