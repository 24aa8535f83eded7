// Stand-in for the object model of Infragistics.Win.UltraWinGrid: bands, columns, rows and
// cells. A cell's value lives in the bound list object (through its property descriptor), or in
// the cell itself for an unbound column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridBand
    {
        private readonly ColumnsCollection columns;

        public UltraGridBand(string key, int parentIndex)
        {
            // parentIndex is ignored, so every band here is a root band. In Infragistics this
            // designer constructor uses it as the index of the parent band, with -1 for the root.
            Key = key;
            columns = new ColumnsCollection(this);
        }

        public string Key { get; private set; }

        public UltraGridLayout Layout { get; internal set; }

        public ColumnsCollection Columns
        {
            get { return columns; }
        }

        public bool ColHeadersVisible { get; set; } = true;
    }

    public class BandsCollection : IEnumerable
    {
        private readonly UltraGridLayout layout;
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();

        internal BandsCollection(UltraGridLayout layout)
        {
            this.layout = layout;
        }

        public int Count
        {
            get { return bands.Count; }
        }

        public UltraGridBand this[int index]
        {
            get { return bands[index]; }
        }

        internal UltraGridBand Add(string key)
        {
            UltraGridBand band = new UltraGridBand(key, -1);
            Add(band);
            return band;
        }

        /// <summary>Takes a band made at design time; it replaces the band of the same key.</summary>
        public void Add(UltraGridBand band)
        {
            band.Layout = layout;
            int index = bands.FindIndex(b => b.Key == band.Key);
            if (index >= 0)
            {
                bands[index] = band;
            }
            else
            {
                bands.Add(band);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return bands.GetEnumerator();
        }
    }

    public class UltraGridColumn
    {
        private readonly ColumnHeader header;
        private int width;
        private bool hidden;

        public UltraGridColumn(string key)
        {
            Key = key;
            header = new ColumnHeader(this);
            header.Caption = key;
        }

        public string Key { get; private set; }

        public UltraGridBand Band { get; internal set; }

        /// <summary>The property of the list objects this column shows; null for an unbound column.</summary>
        internal PropertyDescriptor Property { get; set; }

        public ColumnHeader Header
        {
            get { return header; }
        }

        public Type DataType
        {
            get { return Property != null ? Property.PropertyType : typeof(object); }
        }

        public int Index
        {
            get { return Band == null ? -1 : Band.Columns.IndexOf(this); }
        }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; Changed(); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; Changed(); }
        }

        public int MinWidth { get; set; }

        /// <summary>Whether the column takes part in the layout (it has no separate layout here: always).</summary>
        public bool IsVisibleInLayout
        {
            get { return true; }
        }

        public ColumnAutoSizeMode AutoSizeMode { get; set; }

        public string Format { get; set; }

        public ColumnStyle Style { get; set; }

        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }

        public Appearance CellAppearance { get; set; } = new Appearance();

        public Appearance CellButtonAppearance { get; set; } = new Appearance();

        public SortIndicator SortIndicator { get; set; }

        /// <summary>Compares two cells of the column when it is sorted (the stand-in keeps the source's order).</summary>
        public System.Collections.IComparer SortComparer { get; set; }

        public TipStyle TipStyleCell { get; set; }

        public object ValueList { get; set; }

        /// <summary>Widens the column to its longest shown text.</summary>
        public void PerformAutoResize(PerformAutoSizeType type)
        {
            // The type argument is ignored, and every row of the grid is measured, hidden ones
            // included. The width is estimated at 7 per character plus 10, not measured with the
            // font as Infragistics does. Example: a 4-character caption and a longest cell text of
            // 12 characters give 12 * 7 + 10 = 94, unless MinWidth is larger. Setting Width then
            // refreshes the view.
            int longest = header.Caption == null ? 0 : header.Caption.Length;
            UltraGridBase grid = Band == null ? null : Band.Layout.Grid;
            if (grid != null)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    longest = Math.Max(longest, row.Cells[this].Text.Length);
                }
            }
            Width = Math.Max(MinWidth, longest * 7 + 10);
        }

        private void Changed()
        {
            UltraGridBase grid = Band == null ? null : Band.Layout.Grid;
            if (grid != null)
            {
                grid.RefreshView();
            }
        }
    }

    public enum TipStyle { Default, Show, Hide }

    public class ColumnHeader
    {
        internal ColumnHeader(UltraGridColumn column)
        {
            Column = column;
        }

        public UltraGridColumn Column { get; private set; }

        public string Caption { get; set; }

        private int visiblePosition = -1;

        /// <summary>The column's place among its band's columns, unless one was set.</summary>
        public int VisiblePosition
        {
            get { return visiblePosition >= 0 ? visiblePosition : Column.Index; }
            set { visiblePosition = value; }
        }

        public Appearance Appearance { get; set; } = new Appearance();

        /// <summary>The header's appearance over the layout's header appearance.</summary>
        public void ResolveAppearance(ref AppearanceData appearance)
        {
            appearance.MergeFrom(Appearance);
            UltraGridBand band = Column.Band;
            if (band != null && band.Layout != null)
            {
                appearance.MergeFrom(band.Layout.Override.HeaderAppearance);
            }
        }

        public int Height { get; set; } = 20;
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return columns[index]; }
        }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = columns.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    throw new ArgumentException("Key not found: " + key, "key");
                }
                return column;
            }
        }

        public bool Exists(string key)
        {
            return columns.Exists(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public int IndexOf(UltraGridColumn column)
        {
            return columns.IndexOf(column);
        }

        /// <summary>Adds an unbound column.</summary>
        public UltraGridColumn Add(string key)
        {
            UltraGridColumn column = new UltraGridColumn(key);
            Add(column);
            return column;
        }

        public UltraGridColumn Add(string key, string caption)
        {
            UltraGridColumn column = Add(key);
            column.Header.Caption = caption;
            return column;
        }

        private void Add(UltraGridColumn column)
        {
            column.Band = band;
            columns.Add(column);
        }

        /// <summary>Columns (or their keys) given at design time; bound columns keep their settings.</summary>
        public void AddRange(object[] newColumns)
        {
            foreach (object item in newColumns)
            {
                UltraGridColumn column = item as UltraGridColumn ?? new UltraGridColumn(Convert.ToString(item));
                if (!Exists(column.Key))
                {
                    Add(column);
                }
            }
        }

        /// <summary>Matches the columns to the properties of the bound list, keeping unbound columns.</summary>
        internal void Bind(PropertyDescriptorCollection properties)
        {
            // Bound columns whose field the source no longer has go with it.
            columns.RemoveAll(c => c.Property != null && (properties == null || properties.Find(c.Property.Name, true) == null));
            foreach (UltraGridColumn column in columns)
            {
                column.Property = null;
            }
            if (properties == null)
            {
                return;
            }
            foreach (PropertyDescriptor property in properties)
            {
                UltraGridColumn column = columns.Find(c => string.Equals(c.Key, property.Name, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    column = new UltraGridColumn(property.Name);
                    column.Header.Caption = property.DisplayName;
                    Add(column);
                }
                column.Property = property;
            }
        }

        /// <summary>The shown columns, in their visible position.</summary>
        internal List<UltraGridColumn> VisibleInOrder()
        {
            List<UltraGridColumn> visible = columns.FindAll(c => !c.Hidden);
            visible.Sort(delegate(UltraGridColumn a, UltraGridColumn b)
            {
                int pa = a.Header.VisiblePosition < 0 ? a.Index : a.Header.VisiblePosition;
                int pb = b.Header.VisiblePosition < 0 ? b.Index : b.Header.VisiblePosition;
                return pa != pb ? pa.CompareTo(pb) : a.Index.CompareTo(b.Index);
            });
            return visible;
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraGridRow
    {
        private readonly CellsCollection cells;

        internal UltraGridRow(UltraGridBand band, object listObject)
        {
            Band = band;
            ListObject = listObject;
            cells = new CellsCollection(this);
        }

        public UltraGridBand Band { get; private set; }

        /// <summary>The bound object of this row (e.g. a DataRowView).</summary>
        public object ListObject { get; private set; }

        public int Index { get; internal set; }

        public CellsCollection Cells
        {
            get { return cells; }
        }

        public bool Hidden { get; set; }

        private bool selected;

        /// <summary>Selecting a row of a combo makes it the combo's selected row.</summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                // Only a flag is set here, plus the combo's selected row for a combo. The row
                // joins no selected-rows collection and no selection events fire, whereas
                // Infragistics updates the grid's Selected.Rows. Setting false leaves the combo's
                // SelectedRow as it was.
                selected = value;
                UltraCombo combo = value && Band != null && Band.Layout != null ? Band.Layout.Grid as UltraCombo : null;
                if (combo != null)
                {
                    combo.SelectedRow = this;
                }
            }
        }

        public object Tag { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance CellAppearance { get; set; } = new Appearance();

        internal UltraGridBase Grid
        {
            get { return Band.Layout.Grid; }
        }

        /// <summary>Removes the row's object from the bound list (and so the row from the grid).</summary>
        public bool Delete(bool displayPrompt)
        {
            // displayPrompt is ignored, so no confirmation is shown and no delete events fire,
            // unlike Infragistics, which asks the user first when it is true. A DataRowView row
            // always reports true. Any other row needs a list that is neither read-only nor
            // fixed-size, else the method returns false. DataBind then rebuilds the rows.
            System.Data.DataRowView rowView = ListObject as System.Data.DataRowView;
            if (rowView != null)
            {
                rowView.Delete();
            }
            else
            {
                IList list = Grid.DataSource == null ? null : ListBinding.GetList(Grid.DataSource, Grid.DataMember);
                if (list == null || list.IsReadOnly || list.IsFixedSize)
                {
                    return false;
                }
                list.Remove(ListObject);
            }
            Grid.DataBind();
            return true;
        }
    }

    public class UltraGridCell
    {
        private object unboundValue;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }

        public UltraGridColumn Column { get; private set; }

        public Appearance Appearance { get; set; } = new Appearance();

        public object Tag { get; set; }

        public int Width
        {
            get { return Column.Width; }
        }

        public int Height { get; set; } = 20;

        /// <summary>The cell's appearance over its row's, its column's and the layout's cell appearances.</summary>
        public void ResolveAppearance(ref AppearanceData appearance)
        {
            appearance.MergeFrom(Appearance);
            appearance.MergeFrom(Row.CellAppearance);
            appearance.MergeFrom(Column.CellAppearance);
            appearance.MergeFrom(Row.Appearance);
            UltraGridLayout layout = Row.Band.Layout;
            if (layout != null)
            {
                appearance.MergeFrom(layout.Override.CellAppearance);
                appearance.MergeFrom(layout.Override.RowAppearance);
                appearance.MergeFrom(layout.Appearance);
            }
        }

        public object Value
        {
            get
            {
                if (Column.Property != null && Row.ListObject != null)
                {
                    return Column.Property.GetValue(Row.ListObject);
                }
                return unboundValue;
            }
            set
            {
                if (Column.Property != null && Row.ListObject != null && !Column.Property.IsReadOnly)
                {
                    Column.Property.SetValue(Row.ListObject, ConvertTo(value, Column.Property.PropertyType));
                }
                else
                {
                    unboundValue = value;
                }
                Row.Grid.RefreshCell(this);
            }
        }

        /// <summary>The value as shown, formatted with the column's format.</summary>
        public string Text
        {
            get
            {
                // Column.ValueList is never consulted, so a coded value shows as itself, whereas
                // Infragistics shows the matching value list item's display text.
                object value = Value;
                if (value == null || value == DBNull.Value)
                {
                    return string.Empty;
                }
                IFormattable formattable = value as IFormattable;
                if (formattable != null && !string.IsNullOrEmpty(Column.Format))
                {
                    return formattable.ToString(Column.Format, null);
                }
                return value.ToString();
            }
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value || type.IsInstanceOfType(value))
            {
                return value;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            return TypeDescriptor.GetConverter(target).ConvertFrom(null, System.Globalization.CultureInfo.CurrentCulture, Convert.ToString(value));
        }
    }

    public class CellsCollection : IEnumerable
    {
        private readonly UltraGridRow row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row)
        {
            this.row = row;
        }

        public int Count
        {
            get { return row.Band.Columns.Count; }
        }

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!cells.TryGetValue(column, out cell))
                {
                    cell = new UltraGridCell(row, column);
                    cells[column] = cell;
                }
                return cell;
            }
        }

        public UltraGridCell this[int index]
        {
            get { return this[row.Band.Columns[index]]; }
        }

        public UltraGridCell this[string key]
        {
            get { return this[row.Band.Columns[key]]; }
        }

        public bool Exists(string key)
        {
            return row.Band.Columns.Exists(key);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (UltraGridColumn column in row.Band.Columns)
            {
                yield return this[column];
            }
        }
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase grid;
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();

        internal RowsCollection(UltraGridBase grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return rows[index]; }
        }

        public UltraGridBand Band
        {
            get { return grid.DisplayLayout.Bands.Count > 0 ? grid.DisplayLayout.Bands[0] : null; }
        }

        public int IndexOf(UltraGridRow row)
        {
            return rows.IndexOf(row);
        }

        internal int VisibleCount
        {
            get { return rows.FindAll(r => !r.Hidden).Count; }
        }

        internal UltraGridRow VisibleRow(int visibleIndex)
        {
            int i = 0;
            foreach (UltraGridRow row in rows)
            {
                if (row.Hidden)
                {
                    continue;
                }
                if (i++ == visibleIndex)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>One row per object of the bound list.</summary>
        internal void Bind(UltraGridBand band, IList list)
        {
            rows.Clear();
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                UltraGridRow row = new UltraGridRow(band, list[i]);
                row.Index = i;
                rows.Add(row);
            }
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
