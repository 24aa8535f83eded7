// Stand-in for Xceed Grid's Column: field name, title, width, order, sort and the viewer and editor
// of its cells, with the change events the project's code handles.
using System;
using System.Drawing;
using Xceed.Grid.Editors;
using Xceed.Grid.Viewers;

namespace Xceed.Grid
{
    public class Column
    {
        private string title;
        private int width = 75;
        private bool visible = true;
        private int visibleIndex = -1;
        private bool canBeSorted = true;
        private SortDirection sortDirection = SortDirection.None;
        private CellViewerManager cellViewerManager;
        internal GridControl grid;

        public Column()
        {
        }

        public Column(string fieldName, Type dataType)
        {
            Initialize(fieldName, dataType);
        }

        /// <summary>Names the field and type of the column (designer use).</summary>
        public void Initialize(string fieldName, Type dataType)
        {
            FieldName = fieldName;
            DataType = dataType;
        }

        public string FieldName { get; private set; }
        public Type DataType { get; private set; }

        public string Title
        {
            get { return title ?? FieldName; }
            set
            {
                title = value;
                Raise(TitleChanged);
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                if (width == value) return;
                width = value;
                Raise(WidthChanged);
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                Raise(VisibleChanged);
            }
        }

        /// <summary>Position among the columns as shown.</summary>
        public int VisibleIndex
        {
            get { return visibleIndex < 0 ? Index : visibleIndex; }
            set
            {
                visibleIndex = value;
                Raise(VisibleIndexChanged);
            }
        }

        /// <summary>Position in the grid's column list.</summary>
        public int Index
        {
            get { return grid == null ? -1 : grid.Columns.IndexOf(this); }
        }

        public bool CanBeSorted
        {
            get { return canBeSorted; }
            set
            {
                canBeSorted = value;
                Raise(CanBeSortedChanged);
            }
        }

        public bool CanBeGrouped { get; set; }
        public object Tag { get; set; }

        public SortDirection SortDirection
        {
            get { return sortDirection; }
            set
            {
                sortDirection = value;
                if (grid != null) grid.ColumnSortChanged(this);
            }
        }

        internal void SortDirectionSilent(SortDirection direction)
        {
            sortDirection = direction;
        }

        public bool ReadOnly { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Middle;
        public string FormatSpecifier { get; set; } = "";
        public Color BackColor { get; set; }
        public Font Font { get; set; }

        public CellViewerManager CellViewerManager
        {
            get { return cellViewerManager; }
            set
            {
                cellViewerManager = value;
                if (grid != null) grid.Invalidate();
            }
        }

        public CellEditorManager CellEditorManager { get; set; }

        public event EventHandler TitleChanged;
        public event EventHandler WidthChanged;
        public event EventHandler VisibleChanged;
        public event EventHandler VisibleIndexChanged;
        public event EventHandler CanBeSortedChanged;

        private void Raise(EventHandler handler)
        {
            if (handler != null) handler(this, EventArgs.Empty);
            if (grid != null) grid.Relayout();
        }

        /// <summary>Width that shows the title and every value of the column.</summary>
        public int GetFittedWidth()
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var font = Font ?? (grid != null ? grid.Font : System.Windows.Forms.Control.DefaultFont);
                int fitted = (int)Math.Ceiling(graphics.MeasureString(Title ?? "", font).Width) + 16;
                if (grid != null)
                {
                    foreach (Row row in grid.AllRows())
                    {
                        var cellRow = row as CellRow;
                        var cell = cellRow == null ? null : cellRow.Cells.Find(FieldName);
                        if (cell == null || cell is ColumnManagerCell) continue;
                        var viewer = cell.CellViewerManager;
                        int w = viewer != null
                            ? viewer.GetFittedWidthInternal(cell, AutoWidthMode.AllContent, graphics)
                            : (int)Math.Ceiling(graphics.MeasureString(cell.GetDisplayText(), cell.Font).Width) + 6;
                        fitted = Math.Max(fitted, w);
                    }
                }
                return fitted;
            }
        }
    }
}
