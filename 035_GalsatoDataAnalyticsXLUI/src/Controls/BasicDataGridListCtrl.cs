/*
 * Shows a list in a read-only grid. The control derives from DataGridView but puts its data in a
 * hosted child grid, which InitializeComponent builds and OnSizeChanged keeps at the client size.
 * A BasicDataGridListImpl, set through the constructor or the property, supplies the columns,
 * rows, hidden columns and delete-column index, and must be set before RefreshGrid runs or a click
 * arrives. RefreshGrid rebuilds the columns, fills the rows by position, and then applies sizing
 * and visibility to each column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class BasicDataGridListCtrl : DataGridView
    {
        /// <summary>
        /// Null after the parameterless constructor until the property is assigned; the refresh
        /// methods and click handler all read it.
        /// </summary>
        private BasicDataGridListImpl _BasicDataGridListImpl;

        public DataGridView dataGridView;

        public event BasicDataGridRowEnterEventHandler BasicDataGridRowEnter;

        private ComponentResourceManager resources = new ComponentResourceManager(typeof(BasicDataGridListCtrl));

        public BasicDataGridListCtrl()
        {
            InitializeComponent();
            // Clicks land on the inner grid, which fills the control, so the handler goes there.
            dataGridView.CellMouseClick += DeleteCellClick;
        }

        public BasicDataGridListCtrl(BasicDataGridListImpl BasicDataGridListImpl)
        {
            InitializeComponent();
            this._BasicDataGridListImpl = BasicDataGridListImpl;
            dataGridView.CellMouseClick += DeleteCellClick;
        }

        /// <summary>
        /// Keeps the hosted grid filling the control, as its Dock asks: Mono's DataGridView, which
        /// this control derives from, lays out no child controls.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (dataGridView != null) dataGridView.Size = ClientSize;
        }

        public BasicDataGridListImpl BasicDataGridListImpl
        {
            get
            {
                return this._BasicDataGridListImpl;
            }
            set
            {
                this._BasicDataGridListImpl = value;
            }
        }

        private void InitializeHeaders()
        {
            if (dataGridView.Columns != null)
            {
                dataGridView.Columns.Clear();
            }

            // Columns are added in list order, and later code matches grid columns to list columns
            // and row cells by that index alone. Bitmap columns get no name or caption; the others
            // use Header.Id as the name and Header.Text as the caption.
            foreach (IBasicDataGridColumn column in BasicDataGridListImpl.Columns)
            {
                if (column.ColumnType.Equals(typeof(Bitmap)))
                {
                    // false means cell values are Images rather than Icons; Normal layout draws
                    // each image at its own size.
                    DataGridViewImageColumn imageColumn = new DataGridViewImageColumn(false);
                    imageColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
                    dataGridView.Columns.Add(imageColumn);

                }
                else
                {
                    dataGridView.Columns.Add(column.Header.Id, column.Header.Text);
                }

            }
        }

        public void RefreshGrid(List<IBasicListDataRow> rowDataList)
        {
            dataGridView.DataSource = null;
            InitializeHeaders();
            foreach (IBasicListDataRow data in rowDataList)
            {
                addValuesToDataGrid(data);
            }
            doFinalStuffAfterRefresh();

        }

        public DataGridView getView()
        {
            return this.dataGridView;
        }

        public void RefreshGrid()
        {
            dataGridView.DataSource = null;
            InitializeHeaders();
            if (BasicDataGridListImpl.RowDataList != null)
            {
                foreach (IBasicListDataRow data in BasicDataGridListImpl.RowDataList)
                {
                    addValuesToDataGrid(data);
                }
            }
            doFinalStuffAfterRefresh();
        }

        private void doFinalStuffAfterRefresh()
        {
            int colCounter = 0;
            // Pairs list column i with grid column i, so both must have the same order and count;
            // each list column must also be a BasicDataGridColumn to pass the cast in this loop.
            foreach (BasicDataGridColumn column in BasicDataGridListImpl.Columns)
            {
                dataGridView.Columns[colCounter++].AutoSizeMode = column.AutoSizeMode;
            }
            if (BasicDataGridListImpl.InvisibleColumns != null)
            {
                // These are zero-based grid column indices, unlike IndexDeleteColumn.
                foreach (int column in BasicDataGridListImpl.InvisibleColumns)
                {
                    dataGridView.Columns[column].Visible = false;
                }
            }
        }

        public void addValuesToDataGrid(IBasicListDataRow rowData)
        {
            int idx = dataGridView.Rows.Add();
            for (int colCounter = 0; colCounter < rowData.RowData.Count; colCounter++)
            {
                var cell = rowData.RowData.ElementAt(colCounter);
                // Reads the value by calling, through reflection, a public method named get that
                // takes no arguments, so every cell type must have one. Cell k goes into column k,
                // so a row may hold no more cells than the grid has columns.
                object value = (rowData.RowData.ElementAt(colCounter)).GetType().InvokeMember("get", System.Reflection.BindingFlags.InvokeMethod, null, cell, null);
                if (rowData.RowData.ElementAt(colCounter).ValueType.Equals(typeof(Bitmap)))
                {
                    dataGridView.Rows[idx].Cells[colCounter].Value = (Bitmap)value;
                }
                else
                {
                    dataGridView.Rows[idx].Cells[colCounter].Value = value;
                }
            }
        }


        private void DeleteCellClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // IndexDeleteColumn is one-based, hence the minus one. Clicking a header gives
            // RowIndex -1, which is ignored. The row is only removed from the data
            // source, and the grid is not refreshed here.
            if (e.ColumnIndex.Equals(BasicDataGridListImpl.IndexDeleteColumn - 1) && e.RowIndex >= 0 && dataGridView.CurrentCell != null)
            {
                BasicDataGridListImpl.RemoveRow(e.RowIndex);
            }
        }

        private void dataGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Passes on the inner grid's RowEnter with the inner grid as sender; nothing happens
            // when there are no subscribers.
            if (BasicDataGridRowEnter != null)
            {
                BasicDataGridRowEnter(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the inner grid read-only with full-row select, stops users adding, deleting or
        /// resizing rows, and hides row headers. It then applies the resources named dataGridView
        /// and $this; the BeginInit/EndInit and layout-suspension pairs wrap every change.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resourceManager = new ComponentResourceManager(typeof(BasicDataGridListCtrl));
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            this.dataGridView = new DataGridView();
            ((ISupportInitialize)this.dataGridView).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.BackgroundColor = Color.White;
            this.dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = Color.FromArgb(0, 68, 148);
            columnHeaderStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeaderStyle.ForeColor = Color.White;
            columnHeaderStyle.SelectionBackColor = Color.Gold;
            columnHeaderStyle.SelectionForeColor = Color.Navy;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.White;
            defaultCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = Color.Navy;
            defaultCellStyle.SelectionBackColor = Color.Gold;
            defaultCellStyle.SelectionForeColor = Color.Navy;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = defaultCellStyle;
            resourceManager.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.GridColor = Color.Silver;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = Color.FromArgb(0, 68, 148);
            rowHeaderStyle.Font = new Font("Tahoma", 8.25F);
            rowHeaderStyle.ForeColor = Color.White;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.TabStop = false;
            this.dataGridView.RowEnter += new DataGridViewCellEventHandler(this.dataGridView_RowEnter);
            // 
            // BasicDataGridListCtrl
            // 
            this.Controls.Add(this.dataGridView);
            this.Name = "ABasicList";
            resourceManager.ApplyResources(this, "$this");
            ((ISupportInitialize)this.dataGridView).EndInit();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }
}
