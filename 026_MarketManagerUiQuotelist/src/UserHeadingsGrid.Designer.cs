namespace MarketManager.Ui.Quotelist
{
    partial class UserHeadingsGrid
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelTable = new MarketManager.Ui.Scrolling.ScrollableUltraPanel();
            this.panelTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTable
            // 
            this.panelTable.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.panelTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTable.Location = new System.Drawing.Point(0, 0);
            this.panelTable.Name = "panelTable";
            this.panelTable.Size = new System.Drawing.Size(438, 437);
            this.panelTable.TabIndex = 0;
            // 
            // UserHeadingsGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTable);
            this.Name = "UserHeadingsGrid";
            this.Size = new System.Drawing.Size(438, 437);
            this.panelTable.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private MarketManager.Ui.Matrix.TableControl<MarketManager.Ui.Matrix.TableGrid> gridControl;
        private MarketManager.Ui.Scrolling.ScrollableUltraPanel panelTable;
    }
}
