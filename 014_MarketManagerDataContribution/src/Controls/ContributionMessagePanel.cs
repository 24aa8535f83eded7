/*
 * A WinForms user control that logs contribution events as rows in a read-only four-column grid.
 * Each Add overload appends a row stamped with the current local time, fills its cells by field
 * name, commits the row, and then refits every column to its content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Data.Contribution.Core;
using MarketManager.Data.Contribution.Settings;
using Xceed.Grid;
using Xceed.UI;

namespace MarketManager.Data.Contribution.Controls
{
    public class ContributionMessagePanel : UserControl
    {
        private IContainer components;
        private MarketManager.Data.Contribution.Controls.Grid.BaseGrid BaseGrid1;
        private DataRow dataRowTemplate1;
        private ColumnManagerRow columnManagerRow1;
        private Column State;
        private DataCell celldataRowTemplate1column1;
        private ColumnManagerCell cellcolumnManagerRow1column1;
        private Column Reason;
        private DataCell celldataRowTemplate1column12;
        private ColumnManagerCell cellcolumnManagerRow1column12;
        private Column Time;
        private DataCell celldataRowTemplate1column13;
        private ColumnManagerCell cellcolumnManagerRow1column13;
        private VisualGridElementStyle visualGridElementStyle1;
        private Column Subtype;
        private DataCell celldataRowTemplate1column11;
        private ColumnManagerCell cellcolumnManagerRow1column11;

        public ContributionMessagePanel()
        {
            this.InitializeComponent();
        }

        public void Add(SetttingsEventArgs eventArgs)
        {
            DataRow newRow = this.BaseGrid1.DataRows.AddNew();
            newRow.Cells["TIME"].Value = DateTime.Now;
            newRow.Cells["STATE"].Value = eventArgs.Type.ToString();
            // Events of this kind have no failure kind to show, so the subtype is always a dash
            // placeholder.
            newRow.Cells["SUBTYPE"].Value = "-";
            newRow.Cells["REASON"].Value = eventArgs.Message;
            // EndEdit commits the new row before the widths are refitted, so the refit sees the
            // new content.
            newRow.EndEdit();
            this.AutoSizeColumns();            
        }

        public void Add(CoreContributionStateChangedEventArgs eventArgs)
        {
            DataRow newRow = this.BaseGrid1.DataRows.AddNew();
            newRow.Cells["TIME"].Value = System.DateTime.Now;
            newRow.Cells["STATE"].Value = eventArgs.Type.ToString();
            newRow.Cells["SUBTYPE"].Value = "-";
            newRow.Cells["REASON"].Value = eventArgs.Message;
            newRow.EndEdit();
            AutoSizeColumns();
        }

        public void Add(CoreContributionProcessingEventArgs eventArgs)
        {
            DataRow newRow = null;
            newRow = this.BaseGrid1.DataRows.AddNew();
            newRow.Cells["TIME"].Value = DateTime.Now;
            newRow.Cells["STATE"].Value = eventArgs.State.ToString();

            // Only a real failure kind is shown in the subtype column. Both None and NotApplicable
            // fall back to "-"; for example, Fail = None gives "-".
            if (eventArgs.Fail != FailType.None && eventArgs.Fail != FailType.NotApplicable)
            {
                newRow.Cells["SUBTYPE"].Value = eventArgs.Fail.ToString();
            }
            else
            {
                newRow.Cells["SUBTYPE"].Value = "-";
            }

            newRow.Cells["REASON"].Value = eventArgs.Message;
            newRow.EndEdit();
            this.AutoSizeColumns();
        }

        private void AutoSizeColumns()
        {
            // Every column is resized on each added row, so a long message widens its column as
            // soon as it is added.
            foreach (Column column in this.BaseGrid1.Columns)
            {
                column.Width = column.GetFittedWidth();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The field names passed to Initialize here (STATE, REASON, TIME, SUBTYPE) must match the
        /// cell keys used in Add. TIME is typed DateTime and the other three are strings.
        /// </summary>
        private void InitializeComponent()
        {
            Xceed.Grid.GradientMap gradientMap1 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop1 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop2 = new Xceed.Grid.GradientStop();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContributionMessagePanel));
            Xceed.Grid.GradientMap gradientMap2 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop3 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop4 = new Xceed.Grid.GradientStop();
            this.BaseGrid1 = new MarketManager.Data.Contribution.Controls.Grid.BaseGrid();
            this.State = new Xceed.Grid.Column();
            this.Reason = new Xceed.Grid.Column();
            this.Time = new Xceed.Grid.Column();
            this.Subtype = new Xceed.Grid.Column();
            this.dataRowTemplate1 = new Xceed.Grid.DataRow();
            this.celldataRowTemplate1column1 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1column12 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1column13 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1column11 = new Xceed.Grid.DataCell();
            this.visualGridElementStyle1 = new Xceed.Grid.VisualGridElementStyle();
            this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
            this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column12 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column13 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column11 = new Xceed.Grid.ColumnManagerCell();
            ((System.ComponentModel.ISupportInitialize)(this.BaseGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseGrid1
            // 
            this.BaseGrid1.ClipCurrentCellSelection = false;
            this.BaseGrid1.Columns.Add(this.State);
            this.BaseGrid1.Columns.Add(this.Reason);
            this.BaseGrid1.Columns.Add(this.Time);
            this.BaseGrid1.Columns.Add(this.Subtype);
            this.BaseGrid1.DataRowTemplate = this.dataRowTemplate1;
            this.BaseGrid1.DataRowTemplateStyles.Add(this.visualGridElementStyle1);
            resources.ApplyResources(this.BaseGrid1, "BaseGrid1");
            this.BaseGrid1.ErrorVisualStyle.OverrideUIStyle = false;
            this.BaseGrid1.FixedHeaderRows.Add(this.columnManagerRow1);
            this.BaseGrid1.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(224)))), ((int)(((byte)(227)))));
            this.BaseGrid1.InactiveSelectionVisualStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.BaseGrid1.InactiveSelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.BaseGrid1.InactiveSelectionVisualStyle.OverrideUIStyle = true;
            this.BaseGrid1.Name = "BaseGrid1";
            this.BaseGrid1.OverrideUIStyle = false;
            this.BaseGrid1.ReadOnly = true;
            gradientMap1.GradientMode = Xceed.UI.GradientMode.Linear;
            gradientStop1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop1.Offset = 0D;
            gradientStop2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(194)))), ((int)(((byte)(200)))));
            gradientStop2.Offset = 1D;
            gradientMap1.GradientStops.Add(gradientStop1);
            gradientMap1.GradientStops.Add(gradientStop2);
            this.BaseGrid1.RowSelectorPane.GradientMap = gradientMap1;
            this.BaseGrid1.RowSelectorPane.HotVisualStyle.OverrideUIStyle = true;
            this.BaseGrid1.RowSelectorPane.OverrideUIStyle = true;
            this.BaseGrid1.SelectionVisualStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(205)))), ((int)(((byte)(240)))));
            this.BaseGrid1.SelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.BaseGrid1.SelectionVisualStyle.OverrideUIStyle = true;
            this.BaseGrid1.ShowFocusRectangle = false;
            // 
            // State
            // 
            this.State.SortDirection = Xceed.Grid.SortDirection.None;
            resources.ApplyResources(this.State, "State");
            this.State.Initialize("STATE", typeof(string));
            // 
            // Reason
            // 
            this.Reason.SortDirection = Xceed.Grid.SortDirection.None;
            resources.ApplyResources(this.Reason, "Reason");
            this.Reason.Initialize("REASON", typeof(string));
            // 
            // Time
            // 
            resources.ApplyResources(this.Time, "Time");
            this.Time.SortDirection = Xceed.Grid.SortDirection.None;
            this.Time.Initialize("TIME", typeof(DateTime));
            // 
            // Subtype
            // 
            resources.ApplyResources(this.Subtype, "Subtype");
            this.Subtype.Initialize("SUBTYPE", typeof(string));
            // 
            // dataRowTemplate1
            // 
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column1);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column12);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column13);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column11);
            this.dataRowTemplate1.HotVisualStyle.OverrideUIStyle = true;
            this.celldataRowTemplate1column1.Initialize("STATE");
            this.celldataRowTemplate1column12.Initialize("REASON");
            this.celldataRowTemplate1column13.Initialize("TIME");
            this.celldataRowTemplate1column11.Initialize("SUBTYPE");
            this.visualGridElementStyle1.OverrideUIStyle = false;
            // 
            // columnManagerRow1
            // 
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column12);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column13);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column11);
            gradientStop3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop3.Offset = 0D;
            gradientStop4.Color = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(215)))), ((int)(((byte)(219)))));
            gradientStop4.Offset = 1D;
            gradientMap2.GradientStops.Add(gradientStop3);
            gradientMap2.GradientStops.Add(gradientStop4);
            this.columnManagerRow1.GradientMap = gradientMap2;
            this.columnManagerRow1.HotVisualStyle.OverrideUIStyle = false;
            this.columnManagerRow1.OverrideUIStyle = true;
            this.cellcolumnManagerRow1column1.Initialize("STATE");
            this.cellcolumnManagerRow1column12.Initialize("REASON");
            this.cellcolumnManagerRow1column13.Initialize("TIME");
            this.cellcolumnManagerRow1column11.Initialize("SUBTYPE");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.BaseGrid1);
            this.Name = "ContributionMessagePanel";
            ((System.ComponentModel.ISupportInitialize)(this.BaseGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
