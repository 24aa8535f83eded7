// Stand-in for the grid of Infragistics.Win.UltraWinGrid: UltraGrid, UltraCombo and UltraDropDown
// over a shared model. The grid binds to its DataSource (DataTable, DataView, DataSet with
// DataMember, BindingSource or list), holds one band with its columns and one row per list
// object, each row with its cells; a cell's value is read from and written to the bound object.
// The rows show in a WinForms DataGridView.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>What UltraGrid, UltraCombo and UltraDropDown share: layout, binding, rows.</summary>
    public abstract class UltraGridBase : UltraControlBase
    {
        private readonly UltraGridLayout displayLayout;
        private readonly RowsCollection rows;
        private object dataSource;
        private string dataMember = string.Empty;
        private IBindingList boundList;
        private System.Data.DataColumnCollection boundColumns;
        private int updateCount;
        private bool initializing;

        protected UltraGridBase()
        {
            displayLayout = new UltraGridLayout(this);
            rows = new RowsCollection(this);
        }

        public event InitializeRowEventHandler InitializeRow;

        public UltraGridLayout DisplayLayout
        {
            get { return displayLayout; }
        }

        public RowsCollection Rows
        {
            get { return rows; }
        }

        public Selected Selected
        {
            get { return new Selected(this); }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                DataBind();
            }
        }

        public string DataMember
        {
            get { return dataMember; }
            set
            {
                dataMember = value ?? string.Empty;
                DataBind();
            }
        }

        public Appearance Appearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle
        {
            get { return displayLayout.BorderStyle; }
            set { displayLayout.BorderStyle = value; }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
            {
                RefreshView();
            }
        }

        /// <summary>Reads the columns and rows from the data source again.</summary>
        public void DataBind()
        {
            // Between BeginInit and EndInit (designer code) the source is read at EndInit, after
            // the designer's bands and the data set's tables are in place.
            if (initializing)
            {
                return;
            }
            IList list = null;
            PropertyDescriptorCollection properties = null;
            if (dataSource != null)
            {
                list = ListBinding.GetList(dataSource, dataMember);
                properties = ListBinding.GetItemProperties(list);
            }
            // A column added to or removed from the source later shows at once, as the columns
            // are read again then.
            if (boundList != list)
            {
                if (boundList != null) boundList.ListChanged -= BoundList_ListChanged;
                boundList = list as IBindingList;
                if (boundList != null) boundList.ListChanged += BoundList_ListChanged;
                if (boundColumns != null) boundColumns.CollectionChanged -= BoundColumns_CollectionChanged;
                boundColumns = list is System.Data.DataView ? ((System.Data.DataView)list).Table.Columns : null;
                if (boundColumns != null) boundColumns.CollectionChanged += BoundColumns_CollectionChanged;
            }
            // Only the first band is bound here, so child lists such as the relations of a DataSet
            // get no band and show no child rows, unlike Infragistics, which adds a band for each
            // level.
            UltraGridBand band = displayLayout.Bands.Count > 0 ? displayLayout.Bands[0] : displayLayout.Bands.Add("Band 0");
            band.Columns.Bind(properties);
            rows.Bind(band, list);
            // InitializeRow is raised here only while the rows are bound; Infragistics also raises
            // it again for a row when its values change.
            foreach (UltraGridRow row in rows)
            {
                OnInitializeRow(new InitializeRowEventArgs(row));
            }
            RefreshView();
        }

        private void BoundColumns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            DataBind();
        }

        private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                DataBind();
            }
        }

        protected override void OnBeginInit()
        {
            initializing = true;
            base.OnBeginInit();
        }

        protected override void OnEndInit()
        {
            initializing = false;
            if (dataSource != null)
            {
                DataBind();
            }
            base.OnEndInit();
        }

        protected virtual void OnInitializeRow(InitializeRowEventArgs e)
        {
            if (InitializeRow != null)
            {
                InitializeRow(this, e);
            }
        }

        internal bool IsUpdating
        {
            get { return updateCount > 0; }
        }

        /// <summary>Shows the model again (columns, rows, values).</summary>
        internal abstract void RefreshView();

        /// <summary>Shows one changed value again.</summary>
        internal virtual void RefreshCell(UltraGridCell cell)
        {
            RefreshView();
        }

        /// <summary>The cell shown at a point of the grid's client area; null off the cells.</summary>
        internal virtual UltraGridCell CellFromPoint(System.Drawing.Point point)
        {
            return null;
        }

        /// <summary>The column whose header is shown at a point of the grid's client area; null off the headers.</summary>
        internal virtual UltraGridColumn HeaderFromPoint(System.Drawing.Point point)
        {
            return null;
        }
    }

    /// <summary>The grid, shown in a DataGridView in virtual mode.</summary>
    public class UltraGrid : UltraGridBase
    {
        private readonly DataGridView view;
        private UltraGridRow activeRow;
        private bool refreshing;

        public UltraGrid()
        {
            view = new GridView(this);
            view.Dock = DockStyle.Fill;
            view.VirtualMode = true;
            view.AllowUserToAddRows = false;
            view.AllowUserToDeleteRows = false;
            view.RowHeadersVisible = false;
            view.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            view.CellValueNeeded += ViewCellValueNeeded;
            view.CellValuePushed += ViewCellValuePushed;
            view.CellContentClick += ViewCellContentClick;
            view.CurrentCellChanged += delegate
            {
                if (!refreshing && view.CurrentCell != null)
                {
                    ActiveRow = Rows.VisibleRow(view.CurrentCell.RowIndex);
                }
            };
            view.MouseDown += delegate(object sender, MouseEventArgs e) { OnMouseDown(e); };
            view.DoubleClick += delegate { OnDoubleClick(EventArgs.Empty); };
            view.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
            Controls.Add(view);
        }

        /// <summary>
        /// The view of the grid's rows. The real grid is one control, so a mouse-up over it is the
        /// grid's alone: the view's own MouseUp goes to none of the handlers that a window hangs
        /// on every child of its controls (it would open their menus twice), only to the grid's.
        /// </summary>
        private sealed class GridView : DataGridView
        {
            private static readonly object MouseUpKey = typeof(Control).GetField("MouseUpEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            private readonly UltraGrid grid;

            public GridView(UltraGrid grid)
            {
                this.grid = grid;
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                Delegate handlers = Events[MouseUpKey];
                Events.RemoveHandler(MouseUpKey, handlers);
                try
                {
                    base.OnMouseUp(e);
                }
                finally
                {
                    Events.AddHandler(MouseUpKey, handlers);
                }
                grid.OnMouseUp(e);
            }
        }

        public event CellEventHandler ClickCellButton;

        public UltraGridRow ActiveRow
        {
            get { return activeRow; }
            // Setting the active row here only stores it: the view's current row doesn't move and
            // no activation events fire, unlike Infragistics, which activates the row and raises
            // its activation events.
            set { activeRow = value; }
        }

        internal override void RefreshView()
        {
            if (IsUpdating)
            {
                return;
            }
            refreshing = true;
            try
            {
                view.Rows.Clear();
                view.Columns.Clear();
                UltraGridLayout layout = DisplayLayout;
                if (layout.Bands.Count == 0)
                {
                    return;
                }
                UltraGridBand band = layout.Bands[0];
                view.ColumnHeadersVisible = band.ColHeadersVisible;
                view.RowHeadersVisible = layout.Override.RowSelectors == DefaultableBoolean.True;
                view.AutoSizeColumnsMode = layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns
                    ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                view.ReadOnly = layout.Override.AllowUpdate == DefaultableBoolean.False
                    || layout.Override.CellClickAction == CellClickAction.RowSelect;
                foreach (UltraGridColumn column in band.Columns.VisibleInOrder())
                {
                    // Only button and Boolean columns get their own kind of cell here; other
                    // styles, drop-downs and value lists show as plain text boxes, unlike
                    // Infragistics.
                    DataGridViewColumn viewColumn = column.Style == ColumnStyle.Button
                        ? (DataGridViewColumn)new DataGridViewButtonColumn()
                        : column.DataType == typeof(bool) ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    viewColumn.Name = column.Key;
                    viewColumn.HeaderText = column.Header.Caption;
                    viewColumn.Tag = column;
                    viewColumn.Width = column.Width > 0 ? column.Width : viewColumn.Width;
                    if (column.MinWidth > 0)
                    {
                        viewColumn.MinimumWidth = column.MinWidth;
                    }
                    viewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                    view.Columns.Add(viewColumn);
                }
                view.RowCount = Rows.VisibleCount;
                Color back = layout.Appearance.BackColor;
                if (!back.IsEmpty)
                {
                    view.BackgroundColor = back;
                }
            }
            finally
            {
                refreshing = false;
            }
        }

        internal override void RefreshCell(UltraGridCell cell)
        {
            if (!IsUpdating)
            {
                view.Invalidate();
            }
        }

        internal override UltraGridCell CellFromPoint(System.Drawing.Point point)
        {
            DataGridView.HitTestInfo hit = view.HitTest(point.X - view.Left, point.Y - view.Top);
            return hit.Type == DataGridViewHitTestType.Cell ? CellAt(hit.RowIndex, hit.ColumnIndex) : null;
        }

        internal override UltraGridColumn HeaderFromPoint(System.Drawing.Point point)
        {
            DataGridView.HitTestInfo hit = view.HitTest(point.X - view.Left, point.Y - view.Top);
            return hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0 ? view.Columns[hit.ColumnIndex].Tag as UltraGridColumn : null;
        }

        private UltraGridCell CellAt(int rowIndex, int columnIndex)
        {
            UltraGridRow row = Rows.VisibleRow(rowIndex);
            UltraGridColumn column = view.Columns[columnIndex].Tag as UltraGridColumn;
            return row == null || column == null ? null : row.Cells[column];
        }

        private void ViewCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null)
            {
                // A column's format shapes what it shows.
                e.Value = cell.Column.Style == ColumnStyle.Button || !string.IsNullOrEmpty(cell.Column.Format) ? cell.Text : cell.Value;
            }
        }

        private void ViewCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null)
            {
                cell.Value = e.Value;
            }
        }

        private void ViewCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(view.Columns[e.ColumnIndex] is DataGridViewButtonColumn))
            {
                return;
            }
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null && ClickCellButton != null)
            {
                ClickCellButton(this, new CellEventArgs(cell));
            }
        }
    }

    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    public delegate void RowSelectorEventHandler(object sender, RowSelectorEventArgs e);

    /// <summary>Names the row whose row selector was acted on.</summary>
    public class RowSelectorEventArgs : EventArgs
    {
        public RowSelectorEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }
}
