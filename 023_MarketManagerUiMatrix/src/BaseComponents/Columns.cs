/*
 * Manages the ordered columns of one column type, plus a separate list of complex columns that
 * each span a range of column indices. Adds, deletes and moves go through the base element
 * collection, and each add or delete first runs the span correction so the index ranges still
 * match. Whenever positions are recalculated, every span's left and width are taken again from its
 * first and last covered columns, and OnColumnWidthChanged is raised for size changes in range.
 * Hit testing by point or rectangle and the display checks cover the plain columns, and complex
 * spans are included where they apply.
 */
using MarketManager.Ui.ColumnConfiguration;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.CellViewers;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class Columns : BaseTableElementCollection<Column>, IDisposable
    {
        public delegate void WidthChangedHandler(int columnIndex, int width);

        public delegate void ColumnMovedHandler(int oldColumnIndex, int newColumnIndex);

        #region variables
        private ColumnType columnType;
        /// <summary>
        /// Spans are kept here rather than in the element list, so they take up no column indices.
        /// </summary>
        private List<ComplexColumn> complexColumns = new List<ComplexColumn>();
        #endregion variables

        #region events
        public event WidthChangedHandler OnColumnWidthChanged;

        public event ColumnMovedHandler OnColumnMoved;

        #endregion events

        #region props
        public Column LastColumn
        {
            get
            {
                return LastElement;
            }
        }

        public Column LastVisibleColumn
        {
            get
            {
                return LastVisibleElement;
            }
        }

        public int MinColumnWidth
        {
            get { return MinElementSizeInPoints; }
            set { MinElementSizeInPoints = value; }
        }
        public int MaxColumnWidth
        {
            get { return MaxElementSizeInPoints; }
            set { MaxElementSizeInPoints = value; }
        }
        public ColumnType ColumnType
        {
            get
            {
                return columnType;
            }
        }

        #endregion props
        #region constructor
        public Columns(ITableControl parent, ColumnType columnType)
            : base(parent)
        {
            this.columnType = columnType;
        }
        #endregion constructor

        #region complex columns
        /// <summary>
        /// Returns an existing span whose key matches the key built from the arguments in the given
        /// order, so repeating the same call does not create a duplicate.
        /// </summary>
        public ComplexColumn AddComplexColumn(int columnIndexFrom, int columnIndexTo)
        {
            string key = ComplexColumn.GetKey(columnIndexFrom, columnIndexTo);
            foreach (ComplexColumn cc in complexColumns)
            {
                if (key == cc.Key)
                {
                    return cc;
                }
            }

            ComplexColumn complexColumn = new ComplexColumn(columnIndexFrom, columnIndexTo, parentControl);
            complexColumn.ColumnProperty = new ColumnProperty();
            complexColumns.Add(complexColumn);
            // Positions are set at once, so both indices must already exist in the collection.
            SetComplexColumnPosition(complexColumn);

            return complexColumn;
        }

        public ComplexColumn GetComplexColumn(int columnIndexFrom, int columnIndexTo)
        {
            string key = ComplexColumn.GetKey(columnIndexFrom, columnIndexTo);
            foreach (ComplexColumn cc in complexColumns)
            {
                if (key == cc.Key)
                {
                    return cc;
                }
            }
            return null;

        }

        private List<ComplexColumn> GetComplexColumnsForColumnIndex(int columnIndex)
        {
            List<ComplexColumn> foundColumns = new List<ComplexColumn>();

            foreach (ComplexColumn complexColumn in complexColumns)
            {
                if (complexColumn.ContainsColumn(columnIndex))
                {
                    foundColumns.Add(complexColumn);
                }
            }

            return foundColumns;
        }

        /// <summary>
        /// On delete, a span that loses its last column is shrunk by one and resized to end at the
        /// previous column. A span that loses its first column keeps its start and has its end
        /// moved down by one. A span with a single column is removed. Spans to the right of the
        /// deleted column are shifted down by one. The loop runs over a copy, so removing spans
        /// during it is allowed. Deleting a column inside a span, and the call made on insert,
        /// change nothing.
        /// </summary>
        private void CorrectComplexColumns(int columnIndex, bool delete)
        {
            List<ComplexColumn> toCorrectComplexColumns = GetComplexColumnsForColumnIndex(columnIndex);

            foreach (ComplexColumn toCorrectComplexColumn in toCorrectComplexColumns)
            {
                if (delete)
                {
                    if (columnIndex == toCorrectComplexColumn.ColumnIndexTo)
                    {
                        if (toCorrectComplexColumn.ColumnIndexFrom < toCorrectComplexColumn.ColumnIndexTo)
                        {
                            // The new width runs from the first covered column's absolute left to
                            // the right edge of the column before the deleted one.
                            toCorrectComplexColumn.Left = this[toCorrectComplexColumn.ColumnIndexFrom].Left;
                            toCorrectComplexColumn.Width = this[toCorrectComplexColumn.ColumnIndexTo - 1].AbsoluteRight
                                                           - this[toCorrectComplexColumn.ColumnIndexFrom].AbsoluteLeft;

                            toCorrectComplexColumn.InitColumnRange(toCorrectComplexColumn.ColumnIndexFrom, toCorrectComplexColumn.ColumnIndexTo - 1);
                        }
                        else
                        {
                            complexColumns.Remove(toCorrectComplexColumn);
                        }
                    }
                    else if (columnIndex == toCorrectComplexColumn.ColumnIndexFrom)
                    {
                        if (toCorrectComplexColumn.ColumnIndexFrom < toCorrectComplexColumn.ColumnIndexTo)
                        {
                            toCorrectComplexColumn.InitColumnRange(toCorrectComplexColumn.ColumnIndexFrom, toCorrectComplexColumn.ColumnIndexTo - 1);
                        }
                        else
                        {
                            complexColumns.Remove(toCorrectComplexColumn);
                        }
                    }

                }
            }

            // Example: deleting column 3 turns a span 5-7 into 4-6.
            if (delete)
            {
                foreach (ComplexColumn complexColumn in complexColumns)
                {
                    if (complexColumn.ColumnIndexFrom > columnIndex)
                    {
                        complexColumn.InitColumnRange(complexColumn.ColumnIndexFrom - 1, complexColumn.ColumnIndexTo - 1);
                    }
                }
            }
        }
        #endregion

        #region  public methods
        /// <summary>
        /// Appends at index Count with no split and the collection's minimum width.
        /// </summary>
        internal Column AddColumn(int width)
        {
            Column column = AddColumn(Count, width, 0, MinColumnWidth);
            return column;
        }

        internal Column AddColumn(int index, int width)
        {
            return AddColumn(index, width, 0, MinColumnWidth);
        }

        internal Column AddColumn(int index, int width, int split)
        {
            return AddColumn(index, width, split, MinColumnWidth);
        }

        /// <summary>
        /// MinWidth is set before Width so the width is clamped against it, and ColumnProperty is
        /// assigned before Width so the passed width is applied after any width the property sets.
        /// </summary>
        internal Column AddColumn(int index, int width, int split, int minWidth)
        {
            Column column = new Column(parentControl);
            column.ColumnType = columnType;
            column.MinWidth = minWidth;
            column.ColumnProperty = new ColumnProperty();
            column.Width = width;
            AddElement(index, column);
            CorrectComplexColumns(column.Index, false);
            return column;

        }

        internal void DeleteColumn(int columnIndex)
        {
            // Spans are corrected while the column is still present, so the positions read during
            // correction are those of the current layout.
            CorrectComplexColumns(columnIndex, true);
            DeleteElement(this[columnIndex]);
        }

        internal void DeleteColumn(Column column)
        {
            DeleteColumn(column.Index);
        }

        public List<ColumnProperty> GetColumnProperties()
        {
            List<ColumnProperty> res = new List<ColumnProperty>();
            foreach (Column column in this.elements)
            {
                res.Add(column.ColumnProperty);
            }
            return res;
        }

        internal override void InitJustVisibleElements(int elementOffset, int maxWidth, int positionOffset)
        {
            base.InitJustVisibleElements(elementOffset, maxWidth, positionOffset);

            SetComplexColumnPositions();

        }

        /// <summary>
        /// Does nothing while addRemoveCount is above 0. An index at or past Count triggers a full
        /// visible-element reinit instead of a partial shift. For the event, with Count 10 and
        /// LastVisibleIndex 4, index 6 passes the second test (4 &gt;= 0 and 6 &lt; 9), while index
        /// 10 fails both tests, so this[index] is never read out of range.
        /// </summary>
        protected override void ChangePositionForNextMembers(int index, bool withSizeChanged)
        {
            if (addRemoveCount > 0)
                return;
            if (index < Count)
            {
                base.ChangePositionForNextMembers(index, withSizeChanged);
            }
            else
            {
                InitJustVisibleElements();
            }
            SetComplexColumnPositions();
            if (OnColumnWidthChanged != null && withSizeChanged && (index <= Math.Min(LastVisibleIndex, Count - 1) || (LastVisibleIndex >= 0 && index < Count - 1)))
            {
                OnColumnWidthChanged(index, this[index].Width);
            }
        }

        private void SetComplexColumnPositions()
        {
            foreach (ComplexColumn complexColumn in complexColumns)
            {
                SetComplexColumnPosition(complexColumn);
            }
        }

        /// <summary>
        /// Example: first covered column's absolute left 100, last covered column's absolute right
        /// 250 and offset 40 give AbsoluteLeft 100, Left 60 and Width 150, before the Width setter
        /// applies its minimum and hidden-column rules.
        /// </summary>
        private void SetComplexColumnPosition(ComplexColumn complexColumn)
        {
            complexColumn.AbsoluteLeft = this[complexColumn.ColumnIndexFrom].AbsoluteLeft;
            complexColumn.Left = this[complexColumn.ColumnIndexFrom].AbsoluteLeft - PositionOffset;
            complexColumn.Width = this[complexColumn.ColumnIndexTo].AbsoluteRight - this[complexColumn.ColumnIndexFrom].AbsoluteLeft;
        }

        /// <summary>
        /// A hidden column gets size 0 and starts at the previous column's absolute end, or at
        /// beginAbsolutePosition for index 0, with no split. A visible column adds its split as a
        /// gap: previous end 200 and split 2 give begin 202. In both cases the relative begin is
        /// the absolute begin minus PositionOffset.
        /// </summary>
        protected override void ChangePositions(int index)
        {
            int split = (this[index].ColumnProperty != null && this[index].ColumnProperty.Visible) ? this[index].Split : 0;
            if (this[index].ColumnProperty != null && !this[index].ColumnProperty.Visible)
            {
                this[index].SizeInPoints = 0;
                this[index].Absolute.Begin = index > 0 ? (this[index - 1].Absolute.SizeInPoints > 0) ? this[index - 1].Absolute.End : this[index - 1].Absolute.End : beginAbsolutePosition;
                this[index].Relative.Begin = this[index].Absolute.Begin - this.PositionOffset;
            }
            else
            {
                this[index].Absolute.Begin = (index > 0 ? (this[index - 1].Absolute.SizeInPoints > 0) ? this[index - 1].Absolute.End : this[index - 1].Absolute.End : beginAbsolutePosition) + split;
                elements[index].Relative.Begin = this[index].Absolute.Begin - this.PositionOffset;
            }
        }



        public List<Column> GetAllColumns()
        {
            return Elements;
        }

        internal Column GetColumnForPoint(Point point)
        {
            return GetElementForPoint(point.X);
        }

        internal List<Column> GetColumnsForRectangle(Rectangle rect)
        {
            List<Column> columns = GetElementsForRectangle(rect.Left, rect.Right);
            // Hidden columns are removed in place; the index steps back after RemoveAt so the
            // element that moved into slot i is still checked. Every column here must have a
            // ColumnProperty.
            for (int i = 0; i < columns.Count; i++)
            {
                if (!columns[i].ColumnProperty.Visible)
                {
                    columns.RemoveAt(i);
                    i--;
                }

            }

            // Visible complex spans are appended after the plain columns.
            foreach (ComplexColumn cc in complexColumns)
            {
                if ((cc.Left <= rect.Right || cc.Right >= rect.Left) && cc.Visible)
                {
                    columns.Add(cc);
                }
            }
            return columns;
        }

        public void ResizeColumns(int beginColumnIndex)
        {
            ChangePositionForNextMembers(beginColumnIndex, true);
        }

        public void MoveColumn(Column column, int newIndex)
        {
            // Ignores a move to the same index, an index outside 0 to Count-1, or a column not in
            // this collection; the old index is read before moving so the event can report both.
            if (newIndex != column.Index && newIndex < Count && newIndex >= 0 && elements.Contains(column))
            {
                int oldIndex = column.Index;
                this.MoveElement(column, newIndex, true);
                if (OnColumnMoved != null)
                {
                    OnColumnMoved(oldIndex, newIndex);
                }
            }
        }

        internal Column GetVisibleColumn(int visibleIndex)
        {
            // Returns null when visibleIndex is past the end of the visible list.
            if (visibleIndex < visibleElements.Count)
            {
                return visibleElements[visibleIndex];
            }
            else
            {
                return null;
            }
        }


        internal List<Column> VisibleColumns
        {
            get
            {
                return visibleElements;
            }
        }

        internal void InitVisibleColumns()
        {
            InitVisibleElements();
        }

        /// <summary>
        /// A plain column uses the base check; a complex span held by this collection counts as
        /// displayed when any column it covers is displayed. Anything else is reported as not
        /// displayed.
        /// </summary>
        internal override bool IsDisplayed(Column column)
        {
            if (Elements.Contains(column))
            {
                return base.IsDisplayed(column);
            }

            ComplexColumn complexColumn = column as ComplexColumn;
            if (complexColumn != null)
            {
                if (complexColumns.Contains(complexColumn))
                {
                    for (int i = complexColumn.ColumnIndexFrom; i <= complexColumn.ColumnIndexTo; i++)
                    {
                        if (base.IsDisplayed(elements[i]))
                        {
                            return true;
                        }
                    }
                }

            }
            return false;
        }


        /// <summary>
        /// Applies visibility changes keyed by ColumnProperty, matched by reference against each
        /// column's property; other change types are ignored. Painting and add/remove handling are
        /// suspended around the loop and resumed in reverse order.
        /// </summary>
        public void SetChanges(Dictionary<object, List<ColumnPropertyChange>> changes)
        {
            List<Column> selectedColumns = new List<Column>();
            List<Column> unselectedColumns = new List<Column>();
            int c = 0;
            parentControl.SuspendPaint();

            SuspendAddRemove();
            foreach (object item in changes.Keys)
            {
                foreach (Column column in this)
                {
                    if (column.ColumnProperty == item as ColumnProperty)
                    {
                        foreach (ColumnPropertyChange change in changes[item])
                        {
                            switch (change.ChangeType)
                            {
                                case ColumnPropertiesChangeType.VisibleChanged:
                                    column.ColumnProperty.Visible = change.NewVisible;
                                    c++;
                                    break;
                            }
                        }

                    }


                }
            }
            ResumeAddRemove();
            parentControl.ResumePaint();


        }

        public override void Dispose()
        {
            // Complex spans are deleted first, then plain columns from the last index down, so the
            // indices still to be visited are not shifted by earlier deletions.
            for (int i = complexColumns.Count - 1; i >= 0; i--)
            {
                DeleteColumn(complexColumns[i]);
            }
            for (int i = Count - 1; i >= 0; i--)
            {
                DeleteColumn(this[i]);
            }
        }

        #endregion public methods
    }
}
