// Stand-in for Xceed Grid's GridControl: a WinForms control that holds columns, fixed header, header and data
// rows with their cells, lays them out, paints them (through the cells' viewers), scrolls, selects,
// sorts and edits. Written from the members the project's code calls or overrides.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid.Collections;

namespace Xceed.Grid
{
    /// <summary>
    /// Places the fixed header rows at the top and the header and data rows below them, moving
    /// every column by the horizontal scroll offset. The fixed column splitter is held here but is
    /// neither placed nor drawn. In this stub, therefore, no column stays in place when the grid
    /// scrolls sideways, unlike Xceed Grid, where the columns left of the fixed column splitter
    /// stay put.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        private readonly ColumnList columns;
        private readonly RowList fixedHeaderRows;
        private readonly RowList headerRows;
        private readonly DataRowList dataRows;
        private readonly SortedColumnList sortedColumns;
        private readonly List<Row> selectedRows = new List<Row>();
        private readonly VScrollBar verticalScrollBar = new VScrollBar();
        private readonly HScrollBar horizontalScrollBar = new HScrollBar();
        private readonly RowSelectorPane rowSelectorPane = new RowSelectorPane { Visible = true };
        private readonly FixedColumnSplitter fixedColumnSplitter = new FixedColumnSplitter();
        private readonly VisualGridElementStyle selectionVisualStyle = new VisualGridElementStyle { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText };
        private readonly VisualGridElementStyle inactiveSelectionVisualStyle = new VisualGridElementStyle { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
        private readonly VisualGridElementStyle errorVisualStyle = new VisualGridElementStyle();
        private readonly List<VisualGridElementStyle> dataRowTemplateStyles = new List<VisualGridElementStyle>();
        private BorderStyle borderStyle = BorderStyle.None;
        private int initLevel;
        private int selectionChangeLevel;
        private bool selectionChanged;
        private Row currentRow;
        private Cell currentCell;
        private Row anchorRow;
        private GridScrollBars scrollBars = GridScrollBars.Both;

        public GridControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            columns = new ColumnList(this);
            fixedHeaderRows = new RowList(this);
            headerRows = new RowList(this);
            dataRows = new DataRowList(this);
            sortedColumns = new SortedColumnList(this);
            SelectionMode = SelectionMode.MultiExtended;
            GridLineColor = SystemColors.ControlLight;
            BackColor = SystemColors.Window;
            verticalScrollBar.Visible = false;
            horizontalScrollBar.Visible = false;
            verticalScrollBar.Dock = DockStyle.Right;
            horizontalScrollBar.Dock = DockStyle.Bottom;
            verticalScrollBar.ValueChanged += (s, e) => Relayout();
            horizontalScrollBar.ValueChanged += (s, e) => Relayout();
            Controls.Add(verticalScrollBar);
            Controls.Add(horizontalScrollBar);
        }

        #region Rows and columns

        public ColumnList Columns
        {
            get { return columns; }
        }

        /// <summary>Header rows that stay in place when the rows scroll.</summary>
        public RowList FixedHeaderRows
        {
            get { return fixedHeaderRows; }
        }

        public RowList HeaderRows
        {
            get { return headerRows; }
        }

        public DataRowList DataRows
        {
            get { return dataRows; }
        }

        /// <summary>The row that DataRows.AddNew copies.</summary>
        public DataRow DataRowTemplate { get; set; }

        public List<VisualGridElementStyle> DataRowTemplateStyles
        {
            get { return dataRowTemplateStyles; }
        }

        public SortedColumnList SortedColumns
        {
            get { return sortedColumns; }
        }

        internal IEnumerable<Row> AllRows()
        {
            foreach (var list in new[] { fixedHeaderRows, headerRows, dataRows })
            {
                foreach (Row row in list.Items.ToArray()) yield return row;
            }
        }

        public event ColumnAddedEventHandler ColumnAdded;
        public event ColumnRemovedEventHandler ColumnRemoved;
        public event AddingDataRowEventHandler AddingDataRow;

        protected virtual void OnColumnAdded(ColumnAddedEventArgs e)
        {
            if (ColumnAdded != null) ColumnAdded(this, e);
        }

        protected virtual void OnColumnRemoved(ColumnRemovedEventArgs e)
        {
            if (ColumnRemoved != null) ColumnRemoved(this, e);
        }

        internal void ColumnAddedInternal(Column column)
        {
            foreach (Row row in AllRows())
            {
                var cellRow = row as CellRow;
                if (cellRow != null)
                {
                    cellRow.EnsureCell(column);
                    cellRow.Cells.OrderBy(columns);
                }
            }
            OnColumnAdded(new ColumnAddedEventArgs(column));
            Relayout();
        }

        internal void ColumnRemovedInternal(Column column)
        {
            foreach (Row row in AllRows())
            {
                var cellRow = row as CellRow;
                if (cellRow != null) cellRow.RemoveCell(column);
            }
            sortedColumns.Items.Remove(column);
            OnColumnRemoved(new ColumnRemovedEventArgs(column));
            Relayout();
        }

        internal void RaiseAddingDataRow(DataRow row)
        {
            if (AddingDataRow != null) AddingDataRow(this, new AddingDataRowEventArgs(row));
        }

        internal void RowRemoved(Row row)
        {
            if (currentCell != null && currentCell.ParentRow == row) currentCell = null;
            if (currentRow == row) currentRow = null;
            if (anchorRow == row) anchorRow = null;
            if (selectedRows.Remove(row)) RaiseSelectedRowsChanged();
        }

        #endregion

        #region Sorting

        /// <summary>Sorts by the column as a click on its title does: toggles its direction.</summary>
        internal void SortBy(Column column, bool addToSort)
        {
            var direction = column.SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            column.SortDirectionSilent(direction);
            sortedColumns.Set(column, addToSort);
            Sort();
        }

        internal void ColumnSortChanged(Column column)
        {
            sortedColumns.Set(column, true);
            Sort();
        }

        /// <summary>Orders the data rows by the sorted columns.</summary>
        internal void Sort()
        {
            if (sortedColumns.Count > 0)
            {
                dataRows.Sort(CompareRows);
            }
            Relayout();
        }

        private int CompareRows(Row x, Row y)
        {
            foreach (Column column in sortedColumns.Items)
            {
                var a = ((CellRow)x).Cells.Find(column.FieldName);
                var b = ((CellRow)y).Cells.Find(column.FieldName);
                int result = CompareValues(a == null ? null : a.Value, b == null ? null : b.Value);
                if (result != 0) return column.SortDirection == SortDirection.Descending ? -result : result;
            }
            return 0;
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        #endregion

        #region Selection and current row

        public SelectionMode SelectionMode { get; set; }

        public ReadOnlyCollection<Row> SelectedRows
        {
            get { return selectedRows.AsReadOnly(); }
        }

        public event EventHandler SelectedRowsChanged;

        public Row CurrentRow
        {
            get { return currentRow; }
            set
            {
                if (currentRow == value) return;
                currentRow = value;
                EnsureVisible(value);
                Invalidate();
            }
        }

        public Cell CurrentCell
        {
            get { return currentCell; }
            set
            {
                if (currentCell == value) return;
                if (currentCell != null && currentCell.IsBeingEdited) currentCell.LeaveEdit(true);
                currentCell = value;
                if (value != null) CurrentRow = value.ParentRow;
            }
        }

        internal void RowSelectionChanged(Row row)
        {
            if (row.IsSelected)
            {
                if (!selectedRows.Contains(row)) selectedRows.Add(row);
            }
            else
            {
                selectedRows.Remove(row);
            }
            RaiseSelectedRowsChanged();
        }

        private void RaiseSelectedRowsChanged()
        {
            if (selectionChangeLevel > 0)
            {
                selectionChanged = true;
                return;
            }
            if (SelectedRowsChanged != null) SelectedRowsChanged(this, EventArgs.Empty);
        }

        /// <summary>Selects a row as a click with the modifier keys does.</summary>
        internal void SelectRow(Row row, Keys modifiers)
        {
            if (SelectionMode == SelectionMode.None || !row.CanBeSelected)
            {
                CurrentRow = row;
                return;
            }
            selectionChangeLevel++;
            try
            {
                bool control = (modifiers & Keys.Control) == Keys.Control;
                bool shift = (modifiers & Keys.Shift) == Keys.Shift;
                if (SelectionMode == SelectionMode.MultiSimple)
                {
                    row.IsSelected = !row.IsSelected;
                }
                else if (SelectionMode == SelectionMode.MultiExtended && control)
                {
                    row.IsSelected = !row.IsSelected;
                }
                else if (SelectionMode == SelectionMode.MultiExtended && shift && anchorRow != null)
                {
                    var visible = VisibleRows();
                    int from = visible.IndexOf(anchorRow), to = visible.IndexOf(row);
                    if (from < 0 || to < 0)
                    {
                        from = to = Math.Max(0, visible.IndexOf(row));
                    }
                    ClearSelection();
                    for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++) visible[i].IsSelected = true;
                }
                else
                {
                    ClearSelection();
                    row.IsSelected = true;
                }
                if (!shift) anchorRow = row;
                CurrentRow = row;
            }
            finally
            {
                selectionChangeLevel--;
            }
            if (selectionChanged)
            {
                selectionChanged = false;
                RaiseSelectedRowsChanged();
            }
        }

        private void ClearSelection()
        {
            foreach (var selected in selectedRows.ToArray()) selected.IsSelected = false;
        }

        #endregion

        #region Look (held; the colours are used where the grid paints)

        public bool ReadOnly { get; set; }
        public bool SingleClickEdit { get; set; }
        public bool AllowCellNavigation { get; set; }
        public bool HideSelection { get; set; }
        public bool ShowFocusRectangle { get; set; }
        public bool ClipCurrentCellSelection { get; set; }
        public bool SynchronizeDetailGrids { get; set; }
        public bool OverrideUIStyle { get; set; }
        public string Title { get; set; }
        public Xceed.UI.UIStyle UIStyle { get; set; }
        public UIVirtualizationMode UIVirtualizationMode { get; set; }
        public Color GridLineColor { get; set; }

        public RowSelectorPane RowSelectorPane
        {
            get { return rowSelectorPane; }
        }

        public FixedColumnSplitter FixedColumnSplitter
        {
            get { return fixedColumnSplitter; }
        }

        public VisualGridElementStyle SelectionVisualStyle
        {
            get { return selectionVisualStyle; }
        }

        public VisualGridElementStyle InactiveSelectionVisualStyle
        {
            get { return inactiveSelectionVisualStyle; }
        }

        public VisualGridElementStyle ErrorVisualStyle
        {
            get { return errorVisualStyle; }
        }

        public Color SelectionBackColor
        {
            get { return selectionVisualStyle.BackColor; }
            set { selectionVisualStyle.BackColor = value; Invalidate(); }
        }

        public Color SelectionForeColor
        {
            get { return selectionVisualStyle.ForeColor; }
            set { selectionVisualStyle.ForeColor = value; Invalidate(); }
        }

        public Color InactiveSelectionBackColor
        {
            get { return inactiveSelectionVisualStyle.BackColor; }
            set { inactiveSelectionVisualStyle.BackColor = value; Invalidate(); }
        }

        public Color InactiveSelectionForeColor
        {
            get { return inactiveSelectionVisualStyle.ForeColor; }
            set { inactiveSelectionVisualStyle.ForeColor = value; Invalidate(); }
        }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        public GridScrollBars ScrollBars
        {
            get { return scrollBars; }
            set { scrollBars = value; Relayout(); }
        }

        #endregion

        #region Initialisation

        public void BeginInit()
        {
            initLevel++;
        }

        public void EndInit()
        {
            if (initLevel > 0) initLevel--;
            if (initLevel == 0) Relayout();
        }

        #endregion

        #region Layout

        private int RowSelectorWidth
        {
            get { return rowSelectorPane.Visible ? rowSelectorPane.Width : 0; }
        }

        internal List<Column> DisplayedColumns()
        {
            return VisibleColumns();
        }

        private List<Column> VisibleColumns()
        {
            var visible = new List<Column>();
            foreach (Column column in columns)
            {
                if (column.Visible) visible.Add(column);
            }
            var indexed = new List<KeyValuePair<int, Column>>();
            for (int i = 0; i < visible.Count; i++) indexed.Add(new KeyValuePair<int, Column>(i, visible[i]));
            indexed.Sort((a, b) =>
            {
                int c = a.Value.VisibleIndex.CompareTo(b.Value.VisibleIndex);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            return indexed.ConvertAll(p => p.Value);
        }

        private List<Row> VisibleRows()
        {
            var rows = new List<Row>();
            foreach (var list in new[] { headerRows, dataRows })
            {
                foreach (var row in list.Items)
                {
                    if (row.Visible) rows.Add(row);
                }
            }
            return rows;
        }

        private int ContentWidth()
        {
            int width = RowSelectorWidth;
            foreach (var column in VisibleColumns()) width += column.Width;
            return width;
        }

        /// <summary>Places every row and cell after a change of rows, columns, sizes or scroll.</summary>
        internal void Relayout()
        {
            if (initLevel > 0 || IsDisposed) return;
            var visibleColumns = VisibleColumns();
            int contentWidth = ContentWidth();
            int fixedHeight = 0;
            foreach (var row in fixedHeaderRows.Items)
            {
                if (row.Visible) fixedHeight += row.Height;
            }
            int scrollHeight = 0;
            foreach (var row in VisibleRows()) scrollHeight += row.Height;

            var client = ClientSize;
            // A bar shows only where the content exceeds the view, ForcedBoth too: the quote list's header grid,
            // exactly as tall as its rows, shows them (its forced bars covered all but 4 pixels of them).
            bool needV = fixedHeight + scrollHeight > client.Height;
            bool needH = scrollBars != GridScrollBars.Vertical && contentWidth > client.Width - (needV ? verticalScrollBar.Width : 0);
            verticalScrollBar.Visible = needV;
            horizontalScrollBar.Visible = needH;
            int viewWidth = Math.Max(0, client.Width - (needV ? verticalScrollBar.Width : 0));
            int viewHeight = Math.Max(0, client.Height - (needH ? horizontalScrollBar.Height : 0) - fixedHeight);
            SetScrollRange(verticalScrollBar, scrollHeight, viewHeight);
            SetScrollRange(horizontalScrollBar, contentWidth, viewWidth);
            int xOffset = needH ? horizontalScrollBar.Value : 0;
            int yOffset = needV ? verticalScrollBar.Value : 0;

            int y = 0;
            foreach (var row in fixedHeaderRows.Items)
            {
                if (!row.Visible) continue;
                Place(row, y, visibleColumns, xOffset, contentWidth);
                y += row.Height;
            }
            y = fixedHeight - yOffset;
            foreach (var row in VisibleRows())
            {
                Place(row, y, visibleColumns, xOffset, contentWidth);
                y += row.Height;
            }
            Invalidate();
        }

        private static void SetScrollRange(ScrollBar bar, int content, int view)
        {
            int max = Math.Max(0, content - 1);
            int large = Math.Max(1, view);
            bar.Maximum = max;
            bar.LargeChange = large;
            bar.SmallChange = 20;
            int highest = Math.Max(0, content - view);
            if (bar.Value > highest) bar.Value = highest;
        }

        private void Place(Row row, int y, List<Column> visibleColumns, int xOffset, int contentWidth)
        {
            row.Bounds = new Rectangle(-xOffset, y, contentWidth, row.Height);
            var cellRow = row as CellRow;
            if (cellRow == null) return;
            int x = RowSelectorWidth - xOffset;
            foreach (Cell cell in cellRow.Cells) cell.Bounds = Rectangle.Empty;
            foreach (var column in visibleColumns)
            {
                var cell = cellRow.Cells.Find(column.FieldName);
                if (cell != null) cell.Bounds = new Rectangle(x, y, column.Width, row.Height);
                x += column.Width;
            }
        }

        private void EnsureVisible(Row row)
        {
            if (row == null || !verticalScrollBar.Visible || fixedHeaderRows.Contains(row)) return;
            int fixedHeight = 0;
            foreach (var fixedRow in fixedHeaderRows.Items) fixedHeight += fixedRow.Visible ? fixedRow.Height : 0;
            int viewBottom = ClientSize.Height - (horizontalScrollBar.Visible ? horizontalScrollBar.Height : 0);
            if (row.Bounds.Top < fixedHeight)
            {
                verticalScrollBar.Value = Math.Max(0, verticalScrollBar.Value - (fixedHeight - row.Bounds.Top));
            }
            else if (row.Bounds.Bottom > viewBottom)
            {
                int highest = Math.Max(0, verticalScrollBar.Maximum - verticalScrollBar.LargeChange + 1);
                verticalScrollBar.Value = Math.Min(highest, verticalScrollBar.Value + row.Bounds.Bottom - viewBottom);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Relayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Relayout();
        }

        #endregion

        #region Hit testing

        /// <summary>The cell or row at a point of the grid's client area, or null.</summary>
        public VisualGridElement GetVisualGridElementAtPoint(Point point)
        {
            int fixedHeight = 0;
            foreach (var row in fixedHeaderRows.Items) fixedHeight += row.Visible ? row.Height : 0;
            var candidates = new List<Row>();
            foreach (var row in fixedHeaderRows.Items) if (row.Visible) candidates.Add(row);
            if (point.Y >= fixedHeight) candidates.AddRange(VisibleRows());
            foreach (var row in candidates)
            {
                if (!row.Bounds.Contains(point)) continue;
                var cellRow = row as CellRow;
                if (cellRow != null)
                {
                    foreach (Cell cell in cellRow.Cells)
                    {
                        if (cell.Bounds.Contains(point)) return cell;
                    }
                }
                return row;
            }
            return null;
        }

        private VisualGridElement ElementAt(EventArgs e)
        {
            var mouse = e as MouseEventArgs;
            return GetVisualGridElementAtPoint(mouse != null ? mouse.Location : PointToClient(MousePosition));
        }

        #endregion

        #region Input

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused) Focus();
            var element = ElementAt(e);
            if (element != null) element.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var element = ElementAt(e);
            if (element != null) element.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var element = ElementAt(e);
            if (element != null) element.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var element = ElementAt(e);
            if (element != null) element.OnClick(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            var element = ElementAt(e);
            if (element != null) element.OnDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!verticalScrollBar.Visible) return;
            int highest = Math.Max(0, verticalScrollBar.Maximum - verticalScrollBar.LargeChange + 1);
            verticalScrollBar.Value = Math.Max(0, Math.Min(highest, verticalScrollBar.Value - e.Delta / 120 * 3 * verticalScrollBar.SmallChange));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                var rows = VisibleRows();
                int index = currentRow == null ? -1 : rows.IndexOf(currentRow);
                int next = e.KeyCode == Keys.Up ? Math.Max(0, index - 1) : Math.Min(rows.Count - 1, index + 1);
                if (next >= 0 && next < rows.Count) SelectRow(rows[next], e.Modifiers);
                e.Handled = true;
                return;
            }
            if (currentCell != null) currentCell.OnKeyDown(e);
            else if (currentRow != null) currentRow.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (currentRow != null) currentRow.OnKeyUp(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            using (var brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, e.ClipRectangle);
            }
            int fixedHeight = 0;
            foreach (var row in fixedHeaderRows.Items) fixedHeight += row.Visible ? row.Height : 0;
            var state = g.Save();
            g.SetClip(new Rectangle(0, fixedHeight, ClientSize.Width, Math.Max(0, ClientSize.Height - fixedHeight)));
            foreach (var row in VisibleRows())
            {
                if (row.Bounds.Bottom < fixedHeight || row.Bounds.Top > ClientSize.Height) continue;
                PaintRow(g, row);
            }
            g.Restore(state);
            foreach (var row in fixedHeaderRows.Items)
            {
                if (row.Visible) PaintRow(g, row);
            }
            base.OnPaint(e);
            if (borderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, borderStyle == BorderStyle.Fixed3D ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
            }
        }

        private void PaintRow(Graphics g, Row row)
        {
            var style = row.GetDisplayVisualStyle(row.IsSelected ? VisualGridElementState.Selected : VisualGridElementState.Normal);
            row.OnPaint(new GridPaintEventArgs(g, row.Bounds, style));
            if (rowSelectorPane.Visible && row is CellRow)
            {
                var selector = new Rectangle(row.Bounds.X, row.Bounds.Y, rowSelectorPane.Width, row.Bounds.Height);
                if (rowSelectorPane.GradientMap != null)
                {
                    rowSelectorPane.GradientMap.Fill(g, selector);
                }
                else
                {
                    using (var brush = new SolidBrush(SystemColors.Control)) g.FillRectangle(brush, selector);
                }
                if (row == currentRow)
                {
                    int cy = selector.Top + selector.Height / 2;
                    g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(selector.Left + 3, cy - 4), new Point(selector.Left + 3, cy + 4), new Point(selector.Left + 7, cy) });
                }
            }
        }

        #endregion
    }
}
