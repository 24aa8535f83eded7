/*
 * Keeps an ordered list of column headers with their horizontal layout, recomputing column X
 * positions from the first affected index onward after each change to order, offset or visibility,
 * and caching the total row width. Hidden columns take zero width, so visible columns close up
 * around them. The selection is held as both an index and a header reference, which the two
 * selection setters keep in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class ColumnCollection : List<ColumnHeader>, IDisposable
    {
        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        public int XOffset
        {
            get { return xOffset; }
            set
            {
                // Every column's X depends on the offset, so the whole layout is redone from index
                // 0.
                xOffset = value;
                InitXLocations(0);
            }
        }

        public int RowWidth
        {
            get { return rowWidth; }
        }

        public int Height
        {
            get { return rowHeight; }
            set { rowHeight = value; }
        }

        public ColumnHeader SelectedColumn
        {
            get { return selectedColumn; }
            set
            {
                selectedColumn = value;
                // Find returns -1 for a header not in the list, so the index becomes -1 while the
                // reference is still kept.
                selectedColumnIndex = Find(selectedColumn);
            }
        }

        public int SelectedColumnIndex
        {
            get { return selectedColumnIndex; }
            set
            {
                // Negative values clear the selection. Values at or past Count are ignored and
                // leave the selection as it was.
                if (value < 0)
                {
                    selectedColumnIndex = -1;
                    selectedColumn = null;
                }
                else if (value < Count)
                {
                    selectedColumnIndex = value;
                    selectedColumn = this[value];
                }
            }
        }

        private bool isVisible;
        private int xOffset = 0;

        // Total width of all columns
        private int rowWidth = 0;

        private int rowHeight = 0;
        private int selectedColumnIndex = -1;
        private ColumnHeader selectedColumn = null;

        /// <summary>
        /// This hides List.Add rather than overriding it, so adds made through a
        /// List&lt;ColumnHeader&gt; reference skip the layout update. Only the new last column
        /// needs a position.
        /// </summary>
        public void Add(ColumnHeader column)
        {
            base.Add(column);

            InitXLocations(Count - 1);
        }

        public void RemoveAt(int columnIndex)
        {
            base.RemoveAt(columnIndex);

            // Columns before the removed one keep their X. If the last column was removed, the
            // loop does nothing and only the row width is recomputed.
            InitXLocations(columnIndex);
        }

        public void MoveColumn(int columnIndexStart, int columnIndexEnd)
        {
            if (columnIndexStart < Count && columnIndexStart >= 0
                && columnIndexEnd < Count && columnIndexEnd >= 0
                && columnIndexEnd != columnIndexStart)
            {
                var column = this[columnIndexStart];
                // RemoveAt and Insert each recompute positions, so nothing else is needed after the
                // move.
                RemoveAt(columnIndexStart);
                // The index refers to the shortened list: moving index 0 to 2 among four columns
                // removes it, leaving three, then inserts it at position 2.
                Insert(columnIndexEnd, column);
            }
        }

        public void Insert(int columnIndex, ColumnHeader column)
        {
            if (columnIndex >= Count)
            {
                Add(column);
            }
            else
            {
                base.Insert(columnIndex, column);

                InitXLocations(columnIndex);
            }
        }

        public List<int> GetColumnIndexForColumnFieldId(string fieldId)
        {
            var columnIndexes = new List<int>();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].ColumnProperty.FieldID.Equals(fieldId))
                {
                    columnIndexes.Add(i);
                }
            }

            return columnIndexes;
        }

        public List<ColumnHeader> GetColumnListForColumnFieldId(string fieldId)
        {
            var columnList = new List<ColumnHeader>();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].ColumnProperty.FieldID.Equals(fieldId))
                {
                    columnList.Add(this[i]);
                }
            }

            return columnList;
        }

        public List<ColumnHeader> ChangeColumnFieldId(string oldFieldId, string newFieldId)
        {
            // Only the field id changes, so positions need no update. The renamed headers are
            // returned, and the list is empty when none matched.
            var columns = GetColumnListForColumnFieldId(oldFieldId);

            foreach (var col in columns)
            {
                col.ColumnProperty.FieldID = newFieldId;
            }

            return columns;
        }

        public void InitXLocations(int columnNr)
        {
            //init positions of columns

            for (int i = columnNr; i < Count; i++)
            {
                int widthOfVisibleColumnsBefore = GetColumnVisibleWidth(i - 1);
                // Each X is the previous column's X plus that column's visible width, and the
                // first column sits at xOffset. With xOffset 10 and widths 50, 30 (hidden) and 40,
                // the columns sit at 10, 60 and 60, and the row width becomes 100. Starting from
                // columnNr relies on the earlier columns already being placed.
                int xLocation = i > 0 ? this[i - 1].AbsoluteLocation.X + widthOfVisibleColumnsBefore : xOffset;

                this[i].AbsoluteLocation = new Point(xLocation, 0);
            }

            rowWidth = Count > 0 ? this[Count - 1].AbsoluteLocation.X + GetColumnVisibleWidth(Count - 1) : xOffset;
        }

        private int GetColumnVisibleWidth(int index)
        {
            // A negative index, as passed for the first column, counts as width 0. A column with
            // no properties or a hidden column also counts as 0.
            if (index >= 0)
            {
                var col = this[index];

                if (col.ColumnProperty != null && col.ColumnProperty.Visible)
                {
                    return col.Width;
                }
                return 0;
            }
            else
            {
                return 0;
            }
        }

        public void SetNumberDigits(int decimalPlaces)
        {
            foreach (var col in this)
            {
                if (col.ColumnProperty.ValueType == ValueFieldType.Double)
                {
                    // Builds formats such as "N2" for two places, the standard numeric format with
                    // group separators. Only Double-valued columns change.
                    col.ColumnProperty.Format = "N" + decimalPlaces;
                }
            }
        }

        public int GetColumnIndexForAbsolutePoint(Point p)
        {
            for (int i = 0; i < Count; i++)
            {
                // Hidden columns are skipped and each range is half-open, so a column at X 60 with
                // width 40 matches X 60 to 99. Only X is tested.
                if (this[i].ColumnProperty.Visible && p.X >= this[i].AbsoluteLocation.X &&
                    p.X < (this[i].AbsoluteLocation.X + GetColumnVisibleWidth(i)))
                {
                    return i;
                }
            }

            return -1;
        }

        public void SetSelectedColumn(Point p)
        {
            // A miss returns -1, which clears the selection.
            SelectedColumnIndex = GetColumnIndexForAbsolutePoint(p);
        }

        public int Find(ColumnHeader column)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Equals(column))
                {
                    return i;
                }
            }

            return -1;
        }

        public List<ColumnProperty> GetColumnProperties()
        {
            var properties = new List<ColumnProperty>();

            foreach (var col in this)
            {
                properties.Add(col.ColumnProperty);
            }

            return properties;
        }

        public List<QuotelistColumnProperty> GetQuotelistColumnProperties()
        {
            var properties = new List<QuotelistColumnProperty>();

            // VisibleIndex is the position in the full list, hidden columns included, so a hidden
            // second column still gets 1.
            int count = 0;

            foreach (var col in this)
            {
                var prop = new QuotelistColumnProperty();
                prop.ColumnName = col.ColumnProperty.ColumnName;
                prop.ExplicitWidth = col.ColumnProperty.ExplicitWidth;
                prop.FieldID = col.ColumnProperty.FieldID;
                prop.Format = col.ColumnProperty.Format;
                prop.SetHorizontalAlignment(col.ColumnProperty.HorizontalAlignment);
                prop.IsExcplicitWidth = col.ColumnProperty.IsExcplicitWidth;
                prop.Visible = col.ColumnProperty.Visible;
                prop.VisibleIndex = count;

                count++;

                properties.Add(prop);
            }

            return properties;
        }

        public void ChangeColumnVisible(ColumnHeader column, bool visible)
        {
            // Hiding always recomputes, even for an already hidden column, while showing
            // recomputes only when the flag changes. Only columns from this one onward can move.
            if (column != null && (column.ColumnProperty.Visible != visible || visible == false))
            {
                column.ColumnProperty.Visible = visible;
                InitXLocations(IndexOf(column));
            }
        }

        public void Dispose()
        {
            foreach (var item in this)
            {
                item.Dispose();
            }

            Clear();
        }
    }
}
