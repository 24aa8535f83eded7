namespace MarketManager.Ui.Look.Controls
{
    partial class FontStyleControl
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
            this.ultraOptionSet = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            ((System.ComponentModel.ISupportInitialize)(this.ultraOptionSet)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraOptionSet
            // 
            this.ultraOptionSet.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.ultraOptionSet.ItemSpacingVertical = 10;
            this.ultraOptionSet.Location = new System.Drawing.Point(5, 5);
            this.ultraOptionSet.Name = "ultraOptionSet";
            this.ultraOptionSet.Size = new System.Drawing.Size(100, 100);
            this.ultraOptionSet.TabIndex = 0;
            this.ultraOptionSet.ValueChanged += new System.EventHandler(this.ultraOptionSet_ValueChanged);
            // 
            // FontStyleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraOptionSet);
            this.Name = "FontStyleControl";
            ((System.ComponentModel.ISupportInitialize)(this.ultraOptionSet)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraOptionSet ultraOptionSet;
    }
}
