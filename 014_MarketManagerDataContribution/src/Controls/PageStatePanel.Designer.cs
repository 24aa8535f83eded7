namespace MarketManager.Data.Contribution.Controls
{
    partial class PageStatePanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageStatePanel));
            Xceed.Grid.GradientMap gradientMap1 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop1 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop2 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientMap gradientMap2 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop3 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop4 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientMap gradientMap3 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop5 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop6 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientMap gradientMap4 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop7 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop8 = new Xceed.Grid.GradientStop();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ValiePagePanel = new System.Windows.Forms.Panel();
            this.B_CONTRIBUTE_SELECTED_PAGES = new Infragistics.Win.Misc.UltraButton();
            this.L_VALID_PAGES = new System.Windows.Forms.Label();
            this.L_DUPLICATE_PAGES = new System.Windows.Forms.Label();
            this.PageGrid = new MarketManager.Data.Contribution.Controls.Grid.BaseGrid();
            this.PageId = new Xceed.Grid.Column();
            this.Checktime = new Xceed.Grid.Column();
            this.Frequency = new Xceed.Grid.Column();
            this.ContributionTime = new Xceed.Grid.Column();
            this.PageLocation = new Xceed.Grid.Column();
            this.Message = new Xceed.Grid.Column();
            this.dataRowTemplate1 = new Xceed.Grid.DataRow();
            this.celldataRowTemplate1PAGEID = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1CHECKTIME = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1FREQUENCY = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1CONTRIBUTIONTIME = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1PAGELOCATION = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1Message = new Xceed.Grid.DataCell();
            this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
            this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column11 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column12 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column13 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column14 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column15 = new Xceed.Grid.ColumnManagerCell();
            this.PageDuplicateGrid = new MarketManager.Data.Contribution.Controls.Grid.BaseGrid();
            this.DuplicatePageId = new Xceed.Grid.Column();
            this.DuplicateLocation = new Xceed.Grid.Column();
            this.dataRowTemplate2 = new Xceed.Grid.DataRow();
            this.celldataRowTemplate2column1 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate2column11 = new Xceed.Grid.DataCell();
            this.visualGridElementStyle2 = new Xceed.Grid.VisualGridElementStyle();
            this.columnManagerRow2 = new Xceed.Grid.ColumnManagerRow();
            this.cellcolumnManagerRow2column1 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow2column11 = new Xceed.Grid.ColumnManagerCell();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.ValiePagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDuplicateGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow2)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ValiePagePanel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.L_DUPLICATE_PAGES);
            this.splitContainer1.Panel2.Controls.Add(this.PageDuplicateGrid);
            // 
            // ValiePagePanel
            // 
            this.ValiePagePanel.Controls.Add(this.B_CONTRIBUTE_SELECTED_PAGES);
            this.ValiePagePanel.Controls.Add(this.L_VALID_PAGES);
            this.ValiePagePanel.Controls.Add(this.PageGrid);
            resources.ApplyResources(this.ValiePagePanel, "ValiePagePanel");
            this.ValiePagePanel.Name = "ValiePagePanel";
            // 
            // B_CONTRIBUTE_SELECTED_PAGES
            // 
            resources.ApplyResources(this.B_CONTRIBUTE_SELECTED_PAGES, "B_CONTRIBUTE_SELECTED_PAGES");
            this.B_CONTRIBUTE_SELECTED_PAGES.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            this.B_CONTRIBUTE_SELECTED_PAGES.Name = "B_CONTRIBUTE_SELECTED_PAGES";
            this.B_CONTRIBUTE_SELECTED_PAGES.Click += new System.EventHandler(this.B_CONTRIBUTE_SELECTED_PAGES_Click);
            // 
            // L_VALID_PAGES
            // 
            resources.ApplyResources(this.L_VALID_PAGES, "L_VALID_PAGES");
            this.L_VALID_PAGES.BackColor = System.Drawing.Color.White;
            this.L_VALID_PAGES.Name = "L_VALID_PAGES";
            // 
            // L_DUPLICATE_PAGES
            // 
            resources.ApplyResources(this.L_DUPLICATE_PAGES, "L_DUPLICATE_PAGES");
            this.L_DUPLICATE_PAGES.BackColor = System.Drawing.Color.White;
            this.L_DUPLICATE_PAGES.Name = "L_DUPLICATE_PAGES";
            // 
            // PageGrid
            // 
            resources.ApplyResources(this.PageGrid, "PageGrid");
            this.PageGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PageGrid.ClipCurrentCellSelection = false;
            this.PageGrid.Columns.Add(this.PageId);
            this.PageGrid.Columns.Add(this.Checktime);
            this.PageGrid.Columns.Add(this.Frequency);
            this.PageGrid.Columns.Add(this.ContributionTime);
            this.PageGrid.Columns.Add(this.PageLocation);
            this.PageGrid.Columns.Add(this.Message);
            this.PageGrid.DataRowTemplate = this.dataRowTemplate1;
            this.PageGrid.ErrorVisualStyle.OverrideUIStyle = false;
            this.PageGrid.FixedHeaderRows.Add(this.columnManagerRow1);
            this.PageGrid.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(224)))), ((int)(((byte)(227)))));
            this.PageGrid.InactiveSelectionVisualStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.PageGrid.InactiveSelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.PageGrid.InactiveSelectionVisualStyle.OverrideUIStyle = true;
            this.PageGrid.Name = "PageGrid";
            this.PageGrid.OverrideUIStyle = false;
            this.PageGrid.ReadOnly = true;
            gradientStop1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop1.Offset = 0D;
            gradientStop2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(194)))), ((int)(((byte)(200)))));
            gradientStop2.Offset = 1D;
            gradientMap1.GradientMode = Xceed.UI.GradientMode.Horizontal;
            gradientMap1.GradientStops.Add(gradientStop1);
            gradientMap1.GradientStops.Add(gradientStop2);
            this.PageGrid.RowSelectorPane.GradientMap = gradientMap1;
            this.PageGrid.RowSelectorPane.HotVisualStyle.OverrideUIStyle = true;
            this.PageGrid.RowSelectorPane.OverrideUIStyle = true;
            this.PageGrid.SelectionVisualStyle.BackColor = System.Drawing.Color.LightGray;
            this.PageGrid.SelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.PageGrid.SelectionVisualStyle.OverrideUIStyle = true;
            this.PageGrid.ShowFocusRectangle = false;
            this.PageGrid.Title = "";
            this.PageGrid.AddingDataRow += new Xceed.Grid.AddingDataRowEventHandler(this.PageGrid_AddingDataRow);
            this.PageGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.PageGrid_MouseDoubleClick);
            // 
            // PageId
            // 
            resources.ApplyResources(this.PageId, "PageId");
            this.PageId.Initialize("PAGEID", typeof(string));
            // 
            // Checktime
            // 
            resources.ApplyResources(this.Checktime, "Checktime");
            this.Checktime.Initialize("CHECKTIME", typeof(System.DateTime));
            // 
            // Frequency
            // 
            resources.ApplyResources(this.Frequency, "Frequency");
            this.Frequency.Initialize("FREQUENCY", typeof(string));
            // 
            // ContributionTime
            // 
            resources.ApplyResources(this.ContributionTime, "ContributionTime");
            this.ContributionTime.Initialize("CONTRIBUTIONTIME", typeof(System.DateTime));
            // 
            // PageLocation
            // 
            resources.ApplyResources(this.PageLocation, "PageLocation");
            this.PageLocation.Initialize("PAGELOCATION", typeof(string));
            // 
            // Message
            // 
            resources.ApplyResources(this.Message, "Message");
            this.Message.Initialize("Message", typeof(string));
            // 
            // dataRowTemplate1
            // 
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1PAGEID);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1CHECKTIME);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1FREQUENCY);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1CONTRIBUTIONTIME);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1PAGELOCATION);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1Message);
            this.dataRowTemplate1.OverrideUIStyle = true;
            // 
            // celldataRowTemplate1PAGEID
            // 
            this.celldataRowTemplate1PAGEID.Initialize("PAGEID");
            // 
            // celldataRowTemplate1CHECKTIME
            // 
            this.celldataRowTemplate1CHECKTIME.Initialize("CHECKTIME");
            // 
            // celldataRowTemplate1FREQUENCY
            // 
            this.celldataRowTemplate1FREQUENCY.Initialize("FREQUENCY");
            // 
            // celldataRowTemplate1CONTRIBUTIONTIME
            // 
            this.celldataRowTemplate1CONTRIBUTIONTIME.Initialize("CONTRIBUTIONTIME");
            // 
            // celldataRowTemplate1PAGELOCATION
            // 
            this.celldataRowTemplate1PAGELOCATION.Initialize("PAGELOCATION");
            // 
            // celldataRowTemplate1Message
            // 
            this.celldataRowTemplate1Message.Initialize("Message");
            // 
            // columnManagerRow1
            // 
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column11);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column12);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column13);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column14);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column15);
            gradientStop3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop3.Offset = 0D;
            gradientStop4.Color = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(215)))), ((int)(((byte)(219)))));
            gradientStop4.Offset = 1D;
            gradientMap2.GradientStops.Add(gradientStop3);
            gradientMap2.GradientStops.Add(gradientStop4);
            this.columnManagerRow1.GradientMap = gradientMap2;
            this.columnManagerRow1.HotVisualStyle.OverrideUIStyle = false;
            this.columnManagerRow1.OverrideUIStyle = true;
            // 
            // cellcolumnManagerRow1column1
            // 
            this.cellcolumnManagerRow1column1.Initialize("PAGEID");
            // 
            // cellcolumnManagerRow1column11
            // 
            this.cellcolumnManagerRow1column11.Initialize("CHECKTIME");
            // 
            // cellcolumnManagerRow1column12
            // 
            this.cellcolumnManagerRow1column12.Initialize("FREQUENCY");
            // 
            // cellcolumnManagerRow1column13
            // 
            this.cellcolumnManagerRow1column13.Initialize("CONTRIBUTIONTIME");
            // 
            // cellcolumnManagerRow1column14
            // 
            this.cellcolumnManagerRow1column14.Initialize("PAGELOCATION");
            // 
            // cellcolumnManagerRow1column15
            // 
            this.cellcolumnManagerRow1column15.Initialize("Message");
            // 
            // PageDuplicateGrid
            // 
            resources.ApplyResources(this.PageDuplicateGrid, "PageDuplicateGrid");
            this.PageDuplicateGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PageDuplicateGrid.ClipCurrentCellSelection = false;
            this.PageDuplicateGrid.Columns.Add(this.DuplicatePageId);
            this.PageDuplicateGrid.Columns.Add(this.DuplicateLocation);
            this.PageDuplicateGrid.DataRowTemplate = this.dataRowTemplate2;
            this.PageDuplicateGrid.DataRowTemplateStyles.Add(this.visualGridElementStyle2);
            this.PageDuplicateGrid.ErrorVisualStyle.OverrideUIStyle = false;
            this.PageDuplicateGrid.FixedHeaderRows.Add(this.columnManagerRow2);
            this.PageDuplicateGrid.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(224)))), ((int)(((byte)(227)))));
            this.PageDuplicateGrid.InactiveSelectionVisualStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.PageDuplicateGrid.InactiveSelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.PageDuplicateGrid.InactiveSelectionVisualStyle.OverrideUIStyle = true;
            this.PageDuplicateGrid.Name = "PageDuplicateGrid";
            this.PageDuplicateGrid.OverrideUIStyle = false;
            this.PageDuplicateGrid.ReadOnly = true;
            gradientStop5.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop5.Offset = 0D;
            gradientStop6.Color = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(194)))), ((int)(((byte)(200)))));
            gradientStop6.Offset = 1D;
            gradientMap3.GradientMode = Xceed.UI.GradientMode.Horizontal;
            gradientMap3.GradientStops.Add(gradientStop5);
            gradientMap3.GradientStops.Add(gradientStop6);
            this.PageDuplicateGrid.RowSelectorPane.GradientMap = gradientMap3;
            this.PageDuplicateGrid.RowSelectorPane.HotVisualStyle.OverrideUIStyle = true;
            this.PageDuplicateGrid.RowSelectorPane.OverrideUIStyle = true;
            this.PageDuplicateGrid.SelectionVisualStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(205)))), ((int)(((byte)(240)))));
            this.PageDuplicateGrid.SelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.PageDuplicateGrid.SelectionVisualStyle.OverrideUIStyle = true;
            this.PageDuplicateGrid.ShowFocusRectangle = false;
            this.PageDuplicateGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.PageDuplicateGrid_MouseDoubleClick);
            // 
            // DuplicatePageId
            // 
            resources.ApplyResources(this.DuplicatePageId, "DuplicatePageId");
            this.DuplicatePageId.Initialize("DUPLICATEPAGEID", typeof(string));
            // 
            // DuplicateLocation
            // 
            resources.ApplyResources(this.DuplicateLocation, "DuplicateLocation");
            this.DuplicateLocation.Initialize("DuplicateLocation", typeof(string));
            // 
            // dataRowTemplate2
            // 
            this.dataRowTemplate2.Cells.Add(this.celldataRowTemplate2column1);
            this.dataRowTemplate2.Cells.Add(this.celldataRowTemplate2column11);
            this.dataRowTemplate2.HotVisualStyle.OverrideUIStyle = true;
            // 
            // celldataRowTemplate2column1
            // 
            this.celldataRowTemplate2column1.Initialize("DUPLICATEPAGEID");
            // 
            // celldataRowTemplate2column11
            // 
            this.celldataRowTemplate2column11.Initialize("DuplicateLocation");
            // 
            // visualGridElementStyle2
            // 
            this.visualGridElementStyle2.OverrideUIStyle = false;
            // 
            // columnManagerRow2
            // 
            this.columnManagerRow2.Cells.Add(this.cellcolumnManagerRow2column1);
            this.columnManagerRow2.Cells.Add(this.cellcolumnManagerRow2column11);
            gradientStop7.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop7.Offset = 0D;
            gradientStop8.Color = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(215)))), ((int)(((byte)(219)))));
            gradientStop8.Offset = 1D;
            gradientMap4.GradientStops.Add(gradientStop7);
            gradientMap4.GradientStops.Add(gradientStop8);
            this.columnManagerRow2.GradientMap = gradientMap4;
            this.columnManagerRow2.HotVisualStyle.OverrideUIStyle = false;
            this.columnManagerRow2.OverrideUIStyle = true;
            // 
            // cellcolumnManagerRow2column1
            // 
            this.cellcolumnManagerRow2column1.Initialize("DUPLICATEPAGEID");
            // 
            // cellcolumnManagerRow2column11
            // 
            this.cellcolumnManagerRow2column11.Initialize("DuplicateLocation");
            // 
            // PageStatePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "PageStatePanel";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ValiePagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDuplicateGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Grid.BaseGrid PageGrid;
        private Xceed.Grid.ColumnManagerRow columnManagerRow1;
        private Grid.BaseGrid PageDuplicateGrid;
        private Xceed.Grid.DataRow dataRowTemplate2;
        private Xceed.Grid.ColumnManagerRow columnManagerRow2;
        private Xceed.Grid.Column PageId;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column1;
        private Xceed.Grid.Column Checktime;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column11;
        private Xceed.Grid.Column Frequency;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column12;
        private Xceed.Grid.Column ContributionTime;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column13;
        private System.Windows.Forms.Panel ValiePagePanel;
        private System.Windows.Forms.Label L_VALID_PAGES;
        private System.Windows.Forms.Label L_DUPLICATE_PAGES;
        private Xceed.Grid.Column PageLocation;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column14;
        private Xceed.Grid.Column DuplicatePageId;
        private Xceed.Grid.DataCell celldataRowTemplate2column1;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow2column1;
        private Xceed.Grid.Column DuplicateLocation;
        private Xceed.Grid.DataCell celldataRowTemplate2column11;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow2column11;
        private Xceed.Grid.VisualGridElementStyle visualGridElementStyle2;
        private Infragistics.Win.Misc.UltraButton B_CONTRIBUTE_SELECTED_PAGES;
        private Xceed.Grid.Column Message;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column15;
        private Xceed.Grid.DataRow dataRowTemplate1;
        private Xceed.Grid.DataCell celldataRowTemplate1PAGEID;
        private Xceed.Grid.DataCell celldataRowTemplate1CHECKTIME;
        private Xceed.Grid.DataCell celldataRowTemplate1FREQUENCY;
        private Xceed.Grid.DataCell celldataRowTemplate1CONTRIBUTIONTIME;
        private Xceed.Grid.DataCell celldataRowTemplate1PAGELOCATION;
        private Xceed.Grid.DataCell celldataRowTemplate1Message;
    }
}
