using MarketManager.Ui.Frame.Appearance;
namespace MarketManager.Ui.Frame.Controls
{
    partial class NoControlOverlayPanel
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (themeManagerHelper != null)
                {
                    themeManagerHelper.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            this.themeLabel = new MarketManager.Ui.Look.Controls.ThemeLabel();
            this.SuspendLayout();
            // 
            // themeLabel
            // 
            appearance.TextHAlignAsString = "Center";
            appearance.TextVAlignAsString = "Middle";
            this.themeLabel.Appearance = appearance;
            this.themeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.themeLabel.Location = new System.Drawing.Point(0, 0);
            this.themeLabel.Name = "themeLabel";
            this.themeLabel.Size = new System.Drawing.Size(250, 30);
            this.themeLabel.TabIndex = 0;
            this.themeLabel.Text = "ultraLabel1";
            // 
            // NoControlOverlayPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.themeLabel);
            this.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "NoControlOverlayPanel";
            this.Size = new System.Drawing.Size(250, 30);
            this.ResumeLayout(false);

        }

        #endregion

        private MarketManager.Ui.Look.Controls.ThemeLabel themeLabel;
    }
}
