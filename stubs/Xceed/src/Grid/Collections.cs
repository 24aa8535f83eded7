// Stand-in for Xceed Grid's collections: rows, data rows, columns, sorted columns and cells of a grid,
// with the members the project's code calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Xceed.Grid.Collections
{
    /// <summary>An ordered list of rows of one section of a grid.</summary>
    public class RowList : IEnumerable
    {
        private readonly List<Row> rows = new List<Row>();
        private readonly GridControl grid;

        internal RowList(GridControl grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public Row this[int index]
        {
            get { return rows[index]; }
        }

        public virtual void Add(Row row)
        {
            Insert(rows.Count, row);
        }

        public void Insert(int index, Row row)
        {
            rows.Insert(index, row);
            row.Attach(grid);
            grid.Relayout();
        }

        public void Remove(Row row)
        {
            if (rows.Remove(row))
            {
                grid.RowRemoved(row);
                row.Detach();
                grid.Relayout();
            }
        }

        public void Clear()
        {
            foreach (var row in rows.ToArray())
            {
                grid.RowRemoved(row);
                row.Detach();
            }
            rows.Clear();
            grid.Relayout();
        }

        public bool Contains(Row row)
        {
            return rows.Contains(row);
        }

        public int IndexOf(Row row)
        {
            return rows.IndexOf(row);
        }

        internal void Sort(Comparison<Row> comparison)
        {
            var sorted = new List<Row>(rows);
            // a stable sort keeps rows with equal keys in their order
            var keyed = new List<KeyValuePair<int, Row>>();
            for (int i = 0; i < sorted.Count; i++) keyed.Add(new KeyValuePair<int, Row>(i, sorted[i]));
            keyed.Sort((a, b) =>
            {
                int c = comparison(a.Value, b.Value);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            rows.Clear();
            foreach (var item in keyed) rows.Add(item.Value);
        }

        internal List<Row> Items
        {
            get { return rows; }
        }

        public IEnumerator GetEnumerator()
        {
            return rows.GetEnumerator();
        }
    }

    /// <summary>The data rows of a grid; new ones are made from the grid's DataRowTemplate.</summary>
    public class DataRowList : RowList
    {
        private readonly GridControl grid;

        internal DataRowList(GridControl grid)
            : base(grid)
        {
            this.grid = grid;
        }

        /// <summary>Adds a data row copied from the template and returns it.</summary>
        public DataRow AddNew()
        {
            var template = grid.DataRowTemplate;
            var row = template != null ? (DataRow)template.CreateCopy() : new DataRow();
            if (template != null)
            {
                row.Height = template.Height;
                row.ReadOnly = template.ReadOnly;
            }
            grid.RaiseAddingDataRow(row);
            // This stub adds the row to the list right away, so it is already in DataRows and laid
            // out before AddNew returns. In Xceed Grid, a row from AddNew joins the grid only once
            // its EndEdit is called.
            Add(row);
            return row;
        }
    }

    /// <summary>The columns of a grid, found by index or field name.</summary>
    public class ColumnList : IEnumerable
    {
        private readonly List<Column> columns = new List<Column>();
        private readonly GridControl grid;

        internal ColumnList(GridControl grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public Column this[int index]
        {
            get { return columns[index]; }
        }

        public Column this[string fieldName]
        {
            get { return columns.Find(c => c.FieldName == fieldName); }
        }

        public void Add(Column column)
        {
            columns.Add(column);
            column.grid = grid;
            grid.ColumnAddedInternal(column);
        }

        /// <summary>Number of visible columns.</summary>
        public int DisplayableColumnCount
        {
            get { return grid.DisplayedColumns().Count; }
        }

        /// <summary>The visible column at a place in the shown order.</summary>
        public Column GetColumnAtDisplayableIndex(int index)
        {
            return grid.DisplayedColumns()[index];
        }

        public void AddRange(Column[] newColumns)
        {
            foreach (var column in newColumns) Add(column);
        }

        public void Remove(Column column)
        {
            if (columns.Remove(column))
            {
                grid.ColumnRemovedInternal(column);
                column.grid = null;
            }
        }

        public void Clear()
        {
            foreach (var column in columns.ToArray()) Remove(column);
        }

        public bool Contains(Column column)
        {
            return columns.Contains(column);
        }

        public int IndexOf(Column column)
        {
            return columns.IndexOf(column);
        }

        public IEnumerator GetEnumerator()
        {
            return columns.GetEnumerator();
        }
    }

    /// <summary>The columns a grid is sorted by, first key first.</summary>
    public class SortedColumnList : IEnumerable
    {
        private readonly List<Column> columns = new List<Column>();
        private readonly GridControl grid;

        internal SortedColumnList(GridControl grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public Column this[int index]
        {
            get { return columns[index]; }
        }

        public void Add(Column column)
        {
            if (!columns.Contains(column)) columns.Add(column);
            column.SortDirection = column.SortDirection == SortDirection.Descending ? SortDirection.Descending : SortDirection.Ascending;
        }



        public void Clear()
        {
            foreach (var column in columns.ToArray())
            {
                columns.Remove(column);
                column.SortDirection = SortDirection.None;
            }
            grid.Sort();
        }

        internal void Set(Column column, bool add)
        {
            if (!add)
            {
                foreach (var other in columns.ToArray())
                {
                    if (other != column)
                    {
                        columns.Remove(other);
                        other.SortDirectionSilent(SortDirection.None);
                    }
                }
            }
            if (column.SortDirection == SortDirection.None || column.SortDirection == SortDirection.NoSort)
            {
                columns.Remove(column);
            }
            else if (!columns.Contains(column))
            {
                columns.Add(column);
            }
        }

        internal List<Column> Items
        {
            get { return columns; }
        }

        public IEnumerator GetEnumerator()
        {
            return columns.GetEnumerator();
        }
    }

    /// <summary>The cells of a row, found by index or field name.</summary>
    public class CellList : IEnumerable
    {
        private readonly List<Cell> cells = new List<Cell>();
        private readonly CellRow row;

        internal CellList(CellRow row)
        {
            this.row = row;
        }

        public int Count
        {
            get { return cells.Count; }
        }

        public Cell this[int index]
        {
            get { return cells[index]; }
        }

        public Cell this[string fieldName]
        {
            get { return Find(fieldName); }
        }

        public Cell this[Column column]
        {
            get { return Find(column.FieldName); }
        }

        internal Cell Find(string fieldName)
        {
            return cells.Find(c => c.FieldName == fieldName);
        }

        /// <summary>Adds a cell; it takes the place of a cell of the same field.</summary>
        public void Add(Cell cell)
        {
            var old = cell.FieldName == null ? null : Find(cell.FieldName);
            if (old != null && old != cell) Remove(old);
            cells.Add(cell);
            cell.parentRow = row;
            if (row.GridControl != null)
            {
                if (cell.parentColumn == null) cell.parentColumn = row.GridControl.Columns[cell.FieldName];
                OrderBy(row.GridControl.Columns);
            }
        }

        /// <summary>A cell named after it was added takes the place of the row's other cell of its field.</summary>
        internal void Adopt(Cell cell)
        {
            foreach (var other in cells.ToArray())
            {
                if (other != cell && other.FieldName == cell.FieldName) Remove(other);
            }
            if (row.GridControl != null)
            {
                if (cell.parentColumn == null) cell.parentColumn = row.GridControl.Columns[cell.FieldName];
                OrderBy(row.GridControl.Columns);
            }
        }

        internal void Remove(Cell cell)
        {
            cells.Remove(cell);
            cell.parentRow = null;
        }

        /// <summary>Puts the cells in the order of the grid's columns, so that a column's index finds its cell.</summary>
        internal void OrderBy(ColumnList columns)
        {
            var ordered = new List<Cell>();
            foreach (Column column in columns)
            {
                var cell = Find(column.FieldName);
                if (cell != null && !ordered.Contains(cell)) ordered.Add(cell);
            }
            foreach (var cell in cells)
            {
                if (!ordered.Contains(cell)) ordered.Add(cell);
            }
            cells.Clear();
            cells.AddRange(ordered);
        }

        public IEnumerator GetEnumerator()
        {
            return cells.GetEnumerator();
        }
    }
}
