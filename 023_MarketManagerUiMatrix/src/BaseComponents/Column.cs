/*
 * Describes one matrix column. Its relative and absolute extents come from the base element's
 * Relative and Absolute positions, and its width is kept at or above a minimum and zeroed when
 * hidden. Assigning a ColumnProperty builds the cell viewer and an optional cell editor by
 * reflection from type names, applies width, visibility and format, and subscribes to the
 * property's change event, which is passed on as OnColumnPropertyChanged with the column index.
 * When the viewer is replaced, its type name is written back into the ColumnProperty and the
 * parent grid repaints the column.
 */
using System;
using MarketManager.Ui.Matrix;
using System.Reflection;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.ColumnConfiguration;
using MarketManager.Ui.Matrix.BaseComponents.Base;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class Column : BaseTableElement
    {
        public delegate void ColumnPropertyChangedHandler(int columnIndex, ColumnPropertyEvent args);

        public delegate void WidthChangedHandler(int columnIndex, int width);

        #region variables
        private ColumnProperty columnProperty;
        private int stringLength = 0;
        private string format = "";
        private double min = 0;
        private double max = 0;
        private bool changePainting = true;
        private StyleProperties styleProperties = new StyleProperties();

        /// <summary>
        /// Full type name used when the ColumnProperty names no viewer; it is resolved in the
        /// executing assembly.
        /// </summary>
        private const string defaultCellViewerName = "MarketManager.Ui.Matrix.CellViewers.CellViewer";

        private ColumnType columnType;
        #endregion variables

        #region events
        /// <summary>
        /// Raised only when SizeInPoints actually changes, with the column index and the new width.
        /// </summary>
        public event WidthChangedHandler OnWidthChanged;

        public event ColumnPropertyChangedHandler OnColumnPropertyChanged;
        #endregion events

        #region props

        /// <summary>
        /// Relative begin, which the column collection sets to the absolute begin minus its
        /// position offset.
        /// </summary>
        public virtual int Left
        {
            get
            {
                return Relative.Begin;
            }
            internal set
            {
                Relative.Begin = value;
            }
        }

        public virtual int Right
        {
            get
            {
                return Relative.End;
            }
        }

        public ColumnType ColumnType
        {
            get
            {
                return columnType;
            }
            internal set
            {
                columnType = value;
            }
        }
        /// <summary>
        /// Tracks the longest string length seen and only grows, except that a negative value
        /// resets it to 0. Example: at 5, setting 8 stores 8 and, if auto sizing is allowed, widens
        /// the column to the width computed for 8 characters; setting 3 afterwards changes nothing.
        /// The column is never narrowed here.
        /// </summary>
        public int StringLength
        {
            get
            {
                return stringLength;
            }
            internal set
            {
                if (value < 0)
                {
                    stringLength = 0;
                }
                else
                {
                    int maxStringLength = Math.Max(value, stringLength);
                    int width = MatrixCell.GetWidthForStringLenght(maxStringLength);
                    if (value > stringLength)
                    {
                        stringLength = maxStringLength;
                        if (CanAutoSizeChange && this.Width < width)
                        {
                            this.Width = width;
                        }

                    }
                }
            }
        }

        public int MaxWidth
        {
            set
            {
                MaxSizeInPoints = value;
            }
        }

        public int MinWidth
        {
            set
            {
                MinSizeInPoints = value;
            }
        }

        public virtual int Width
        {
            get
            {
                return SizeInPoints;
            }
            set
            {
                // A hidden column is forced to width 0 before the minimum is applied; for example,
                // with minimum 20 a visible column set to 10 gets 20.
                if (columnProperty != null && !columnProperty.Visible)
                {
                    value = 0;
                }
                int newSizeInPoints = Math.Max(MinSizeInPoints, value);

                // The size is written when it differs from either the stored or the absolute size,
                // so a stale absolute size is refreshed, but the event fires only if SizeInPoints
                // itself changed.
                if (SizeInPoints != newSizeInPoints || Absolute.SizeInPoints != newSizeInPoints)
                {

                    int oldSizeInPoints = this.SizeInPoints;

                    SizeInPoints = newSizeInPoints;

                    if (oldSizeInPoints != SizeInPoints)
                    {
                        if (OnWidthChanged != null)
                        {
                            OnWidthChanged(this.Index, SizeInPoints);
                        }
                    }

                }

            }

        }

        public virtual int AbsoluteLeft
        {
            get
            {
                return Absolute.Begin;
            }
            internal set
            {
                Absolute.Begin = value;
            }
        }

        public virtual int AbsoluteRight
        {
            get
            {
                return Absolute.End;
            }

        }

        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }

        public double Min
        {
            get
            {
                return min;
            }
            set
            {
                min = value;
            }
        }
        public double Max
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }
        public ColumnProperty ColumnProperty
        {
            get
            {
                return columnProperty;
            }
            set
            {
                // The old property's handler is detached first so a replaced property no longer
                // forwards events to this column.
                if (columnProperty != null)
                {
                    columnProperty.OnColumnPropertyChangedIntern -= columnProperty_OnColumnPropertyChangedIntern;
                }
                // The new value must not be null, since it is dereferenced right after.
                columnProperty = value;
                if (!string.IsNullOrEmpty(columnProperty.CellViewer))
                {
                    // The viewer type is looked up by full name in the executing assembly and
                    // built with the parent grid's painter collection as its only argument, so
                    // parentGrid must already be set.
                    this.CellViewer = Assembly.GetExecutingAssembly().CreateInstance(columnProperty.CellViewer, false, BindingFlags.CreateInstance, null, new object[] { parentGrid.PainterCollection }, null, new object[0]) as CellViewer;
                }
                else
                {
                    CellViewer = Assembly.GetExecutingAssembly().CreateInstance(defaultCellViewerName, false, BindingFlags.CreateInstance, null, new object[] { parentGrid.PainterCollection }, null, new object[0]) as MarketManager.Ui.Matrix.CellViewers.CellViewer;
                }

                this.CellViewer.TextOptions = columnProperty.TextOptions;
                // Once a property is attached, Visible delegates to it, so this writes the
                // property's own value back into it.
                this.Visible = columnProperty.Visible;
                if (columnProperty.Width > 0 && this.Visible)
                {
                    this.Width = columnProperty.Width;
                }
                else if (!this.Visible)
                {
                    this.Width = 0;
                }
                // An explicit width is applied last and overrides the width set above; for a
                // hidden column the Width setter still forces 0.
                if (columnProperty.IsExcplicitWidth)
                {
                    this.Width = columnProperty.ExplicitWidth;
                }
                if (!string.IsNullOrEmpty(columnProperty.Format))
                {
                    this.CellViewer.Format = columnProperty.Format;
                }
                if (!string.IsNullOrEmpty(columnProperty.CellEditor))
                {
                    // Editors are built with the parameterless constructor, unlike viewers; with
                    // no editor name the current editor is kept.
                    this.CellEditor = Assembly.GetExecutingAssembly().CreateInstance(columnProperty.CellEditor, false, BindingFlags.CreateInstance, null, new object[0], null, new object[0]) as CellEditor;

                }
                columnProperty.OnColumnPropertyChangedIntern += columnProperty_OnColumnPropertyChangedIntern;
            }
        }

        public bool ChangePainting
        {
            get
            {
                return changePainting;
            }
            set
            {
                changePainting = value;
            }
        }

        public StyleProperties StyleProperties
        {
            get
            {
                return styleProperties;
            }
        }
        #endregion prop

        #region constructor
        /// <summary>
        /// parentGrid is set first because the ColumnProperty setter uses
        /// parentGrid.PainterCollection; the property-change handler hooked here is unhooked in
        /// Dispose.
        /// </summary>
        public Column(ITableControl parentGrid)
        {
            this.parentGrid = parentGrid;
            OnPropertyChanged += Column_OnPropertyChanged;
        }
        #endregion constructor

        #region interface
        public int GetFittedWidth()
        {
            return GetFittedSize();
        }
        /// <summary>
        /// Returns the widest fitted cell width among the header rows and the value rows for this
        /// column, or 0 for a hidden column. Rows of other types and rows without a cell in this
        /// column are skipped.
        /// </summary>
        internal override int GetFittedSize()
        {
            if (!Visible)
                return 0;
            int fittedWidth = 0;

            foreach (Row hRow in parentGrid.HeaderRows)
            {
                ValueCell vCell = hRow.Cells[this];
                if (vCell != null)
                {
                    fittedWidth = Math.Max(fittedWidth, parentGrid.GetFittedSize(vCell).Width);
                }
            }
            foreach (Row row in parentGrid.Rows)
            {
                if (row.RowType != RowType.ValueRow)
                    continue;
                ValueCell vCell = row.Cells[this];
                if (vCell != null)
                {
                    fittedWidth = Math.Max(fittedWidth, parentGrid.GetFittedSize(vCell).Width);
                }
            }
            return fittedWidth;



        }

        /// <summary>
        /// Cycles None to Ascending to Descending and back to None, writing the result into the
        /// ColumnProperty. When sorting is not allowed, both outputs equal the current direction
        /// and nothing changes. A ColumnProperty must be attached.
        /// </summary>
        public void ChangeSortDirection(out SortDirection oldSortDirection, out SortDirection newSortDirection)
        {
            SortDirection sortDirection = columnProperty.SortDirection;
            oldSortDirection = columnProperty.SortDirection;
            newSortDirection = columnProperty.SortDirection;
            if (columnProperty.AllowSorting)
            {
                switch (columnProperty.SortDirection)
                {
                    case SortDirection.None:
                        sortDirection = SortDirection.Ascending;
                        break;
                    case SortDirection.Ascending:
                        sortDirection = SortDirection.Descending;
                        break;
                    case SortDirection.Descending:
                        sortDirection = SortDirection.None;
                        break;
                }

                columnProperty.SortDirection = sortDirection;
                newSortDirection = columnProperty.SortDirection;
            }

        }
        #endregion interface

        #region privat methods

        private void columnProperty_OnColumnPropertyChangedIntern(ColumnPropertyEvent eventsArgs)
        {
            if (OnColumnPropertyChanged != null)
            {
                OnColumnPropertyChanged(Index, eventsArgs);
            }
        }

        private void Column_OnPropertyChanged(BaseTableElement element, ElementPropertyEvent propertyEvent)
        {
            switch (propertyEvent)
            {
                case ElementPropertyEvent.CellViewerChanged:
                    if (element != null && element.CellViewer != null)
                    {
                        // The viewer's full type name is stored so that reassigning this
                        // ColumnProperty rebuilds the same viewer type by reflection.
                        columnProperty.CellViewer = element.CellViewer.GetType().ToString();
                        parentGrid.PaintColumn(this);
                    }
                    break;
            }
        }

        /// <summary>
        /// Visibility lives in the ColumnProperty once one is attached; the base flag is used only
        /// before that.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return columnProperty != null ? columnProperty.Visible : base.Visible;
            }
            set
            {
                if (columnProperty != null)
                {
                    columnProperty.Visible = value;
                }
                else
                {
                    base.Visible = value;
                }
            }
        }

        /// <summary>
        /// Both subscriptions are removed before base disposal so neither source keeps calling into
        /// this disposed column.
        /// </summary>
        public override void Dispose()
        {

            base.OnPropertyChanged -= Column_OnPropertyChanged;
            if (columnProperty != null)
            {
                columnProperty.OnColumnPropertyChangedIntern -= columnProperty_OnColumnPropertyChangedIntern;
            }
            base.Dispose();

        }


        #endregion privat methods


    }
}
