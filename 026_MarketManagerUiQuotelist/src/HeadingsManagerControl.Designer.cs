namespace MarketManager.Ui.Quotelist
{
    internal partial class HeadingsManagerControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabControl1 = new MarketManager.Ui.Look.Controls.ThemeTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.quoteListHeadingsGrid = new MarketManager.Ui.Quotelist.StandardHeadingsGrid();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.otherHeadingsGrid = new MarketManager.Ui.Quotelist.StandardHeadingsGrid();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.userInputControl1 = new MarketManager.Ui.Quotelist.HeadingDialogs.UserInputControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.userHeadingsGrid1 = new MarketManager.Ui.Quotelist.UserHeadingsGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabControl1
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            this.ultraTabControl1.Appearance = appearance1;
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.ShowToolTips = false;
            this.ultraTabControl1.Size = new System.Drawing.Size(393, 474);
            this.ultraTabControl1.TabIndex = 3;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "QuoteList";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Sonstige";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.ultraTabControl1.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabControl1_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(389, 448);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.quoteListHeadingsGrid);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(389, 448);
            // 
            // quoteListHeadingsGrid
            // 
            this.quoteListHeadingsGrid.BackColor = System.Drawing.Color.White;
            this.quoteListHeadingsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.quoteListHeadingsGrid.Location = new System.Drawing.Point(0, 0);
            this.quoteListHeadingsGrid.Name = "quoteListHeadingsGrid";
            this.quoteListHeadingsGrid.Size = new System.Drawing.Size(389, 448);
            this.quoteListHeadingsGrid.TabIndex = 2;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.otherHeadingsGrid);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(389, 448);
            // 
            // otherHeadingsGrid
            // 
            this.otherHeadingsGrid.BackColor = System.Drawing.Color.White;
            this.otherHeadingsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.otherHeadingsGrid.Location = new System.Drawing.Point(0, 0);
            this.otherHeadingsGrid.Name = "otherHeadingsGrid";
            this.otherHeadingsGrid.Size = new System.Drawing.Size(389, 448);
            this.otherHeadingsGrid.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel1.Controls.Add(this.ultraTabControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.userInputControl1);
            this.splitContainer1.Size = new System.Drawing.Size(882, 474);
            this.splitContainer1.SplitterDistance = 393;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 1;
            // 
            // userInputControl1
            // 
            this.userInputControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.userInputControl1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.userInputControl1.Location = new System.Drawing.Point(0, 0);
            this.userInputControl1.Name = "userInputControl1";
            this.userInputControl1.Size = new System.Drawing.Size(486, 33);
            this.userInputControl1.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.userHeadingsGrid1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 33);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(486, 441);
            this.panel1.TabIndex = 3;
            // 
            // userHeadingsGrid1
            // 
            this.userHeadingsGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userHeadingsGrid1.Location = new System.Drawing.Point(0, 0);
            this.userHeadingsGrid1.Name = "userHeadingsGrid1";
            this.userHeadingsGrid1.Size = new System.Drawing.Size(486, 441);
            this.userHeadingsGrid1.TabIndex = 0;
            // 
            // HeadingsManagerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.splitContainer1);
            this.Name = "HeadingsManagerControl";
            this.Size = new System.Drawing.Size(882, 474);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private StandardHeadingsGrid quoteListHeadingsGrid;
        private UserHeadingsGrid userHeadingsGrid1;
        private MarketManager.Ui.Look.Controls.ThemeTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private HeadingDialogs.UserInputControl userInputControl1;
        private StandardHeadingsGrid otherHeadingsGrid;
        private System.Windows.Forms.Panel panel1;
    }
}
