/*
 * Keeps a list of typed columns and rows of cells in memory, checks rows against the columns when
 * they are added, and raises before/after events around row changes and column-visibility changes.
 * Columns must be added through AddColumn first: adding or inserting rows, setting the unique key
 * index and hiding columns all check ColumnCount and throw while it is zero. Rows live in
 * RowDataList in the order they were stored. AddRow appends after a cell-count check and an
 * optional type check through CheckCellTypes, while the two InsertRow overloads place a row at a
 * position or in front of the row whose key cell matches. FindRowIndex and GetRow(object) find
 * rows through the cell at IndexUniqueKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    public abstract class ABasicList : IBasicList
    {
        /// <summary>
        /// Sentinel that FindRowIndex compares with IndexUniqueKey before it starts searching.
        /// </summary>
        private const int UNINITIALIZED = -1;

        /// <summary>
        /// Type that CheckCellTypes expects for a column whose ColumnType is null, and for every
        /// cell when Columns is null.
        /// </summary>
        private Type DEFAULT_COLUMN_TYPE = typeof(string);

        /// <summary>
        /// Column types that AddColumn accepts; any other type, for example typeof(long) or
        /// typeof(decimal), is rejected. A null ColumnType is rejected as well, since the set holds
        /// no null.
        /// </summary>
        private HashSet<Type> validTypes = new HashSet<Type>() { typeof(string), typeof(int), typeof(double), typeof(DateTime), typeof(Bitmap) };

        /// <summary>
        /// If true the Datatypes of the given cells are checked.
        /// </summary>
        private bool checkTypes = true;
        /// <summary>
        /// When false, AddRow skips CheckCellTypes and compares only the cell count; InsertRow
        /// never compares cell types either way.
        /// </summary>
        public bool CheckTypes
        {
            get { return checkTypes; }
            set { checkTypes = value; }
        }

        /// <summary>
        /// List of all columns. 
        /// </summary>
        private List<IBasicListColumn> columns;

        /// <summary>
        /// Null until the first AddColumn call, and ColumnCount treats null as zero columns.
        /// Derived classes can replace the whole list through the protected setter, which skips the
        /// type check in AddColumn.
        /// </summary>
        public List<IBasicListColumn> Columns
        {
            get { return columns; }
            protected set { columns = value; }
        }
        /// <summary>
        /// The list is created before the type check, so a column rejected on the first call still
        /// leaves an empty, non-null list behind.
        /// </summary>
        public void AddColumn(IBasicListColumn column)
        {
            if (Columns == null) Columns = new List<IBasicListColumn>();
            if (!validTypes.Contains(column.ColumnType))
            {
                throw new BasicListConfigurationException("Type :" + column.ColumnType.ToString()+ " not possible for ABasicList. ");
            }
            Columns.Add(column);
        }
        

        /// <summary>
        /// Index of the key column. 
        /// </summary>
        private int indexUniqueKey;
        /// <summary>
        /// Starts at 0, not UNINITIALIZED, so FindRowIndex's uninitialized check never fires.
        /// </summary>
        public int IndexUniqueKey {
            get { return indexUniqueKey; }
            // With 3 columns the setter accepts 0, 1 or 2; with no columns it throws before any
            // range test is made.
            set {
                if (ColumnCount() == 0) throw new BasicListConfigurationException("Number of Columns undefined. Please define it before setting uniquekey index.");
                // The range test checks the incoming value before it is stored.
                if (value < 0 || value > ColumnCount() - 1) throw new BasicListConfigurationException("Index for uniquekey column out of range (allowed 0-" + (ColumnCount() - 1) + ")");
                indexUniqueKey = value;
            }
        }

        /// <summary>
        /// List of rows (order does not necessarily represent order in list, if it was inserted at a specified position
        /// 
        /// </summary>
        private List<IBasicListDataRow> rowDataList;

        /// <summary>
        /// Null until the first add or insert; NumberOfRows, GetRow, FindRowIndex and
        /// ContainsRowData treat null as an empty list.
        /// </summary>
        public List<IBasicListDataRow> RowDataList
        {
            get { return rowDataList; }
            private set { rowDataList = value; }
        }

        /// <summary>
        /// Indices of hidden columns, created on the first AddInvisibleColumn call; as a set it
        /// holds each index once.
        /// </summary>
        private HashSet<int> invisibleColumns;

        public HashSet<int> InvisibleColumns
        {
            get { return invisibleColumns; }
            private set { invisibleColumns = value; }
        }


        public int ColumnCount()
        {
            if (Columns != null) return Columns.Count;
            return 0;
        }

        

        /// <summary>
        /// Rows are matched by hash code alone, not by their cells, and the first match returns
        /// true. ABasicListDataRow keeps the object's own hash code, so equal cells alone do not
        /// make two rows match.
        /// </summary>
        public virtual bool ContainsRowData(IBasicListDataRow rowData)
        {
            if (RowDataList == null) return false;
            foreach(IBasicListDataRow r in RowDataList)
            {
                if (r.GetHashCode().Equals(rowData.GetHashCode()))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// OnColumnVisibilityChange is raised before the checks, so handlers see it even when the
        /// index is then rejected; OnColumnVisibilityChanged fires only after the index is stored.
        /// </summary>
        public void AddInvisibleColumn(int index)
        {
            if(OnColumnVisibilityChange != null) OnColumnVisibilityChange(this, null);
            if (ColumnCount() == 0) throw new BasicListConfigurationException("Number of Columns undefined. Please define it before adding invisible columns.");
            if (index < 0 || index > ColumnCount() - 1) throw new BasicListConfigurationException("Index is out of range (allowed 0-" + (ColumnCount() - 1) + ")");
            if (InvisibleColumns == null) InvisibleColumns = new HashSet<int>();
            if (!InvisibleColumns.Contains(index))
            {
                InvisibleColumns.Add(index);
            }
            if (OnColumnVisibilityChanged != null) OnColumnVisibilityChanged(this, null);
        }





        
        /// <summary>
        /// Steps run in this order: OnRowAdd, the column-count check, the cell-count check, the
        /// optional type check, the append, then OnRowAdded. A failed check throws after OnRowAdd
        /// has fired and before the row is stored. Example: with 3 columns, a row holding 2 cells
        /// throws.
        /// </summary>
        public virtual bool AddRow(IBasicListDataRow rowData)
        {
            if (OnRowAdd != null) OnRowAdd(this, null);
            
            if (ColumnCount() == 0) throw new BasicListConfigurationException("Number of Columns undefined. Please define it before adding rows.");

            if (rowData.RowData.Count != ColumnCount())
            {
                throw new BasicListConfigurationException("Number of Data-Cells ("+rowData.RowData.Count+") do not match number of columns (" + ColumnCount() + ").");
            }
            if (RowDataList == null) RowDataList = new List<IBasicListDataRow>();
            if(CheckTypes)
            {
                try
                {
                    CheckCellTypes(rowData.RowData);
                }catch(BasicListConfigurationException e)
                {
                    throw e;
                }
            }
            RowDataList.Add(rowData);
            if (OnRowAdded != null) OnRowAdded(this, null);
            return true;
        }
        

        /// <summary>
        /// Adds rows one at a time through AddRow. If one throws, the rows before it stay in the
        /// list and the rows after it are not added. The method returns true whenever no exception
        /// escapes.
        /// </summary>
        public bool AddAll(List<IBasicListDataRow> rowDataList)
        {
            foreach(IBasicListDataRow row in rowDataList)
            {
                AddRow(row);
            }
            return true;
        }

        

        /// <summary>
        /// Compares each cell's ValueType with its column's type by position, and only an exact
        /// match passes. Example: columns (string, int) with cells of type (string, double) throw
        /// at cell 1, and an int cell also fails a double column. If cells run past the last
        /// column, they are checked against the last column type that was seen.
        /// </summary>
        private void CheckCellTypes(List<IBasicCell> rowData)
        {
            int index = 0;
            Type columnType = DEFAULT_COLUMN_TYPE;
            foreach(IBasicCell cell in rowData)
            {
                Type cellType = cell.ValueType;
                if(Columns != null && index < Columns.Count)
                {
                    columnType = (Columns[index].ColumnType == null) ? DEFAULT_COLUMN_TYPE : Columns[index].ColumnType;
                }
                if(!cellType.Equals(columnType))
                {
                    throw new BasicListConfigurationException("Wrong type in cell "+ index +": Expected :" + columnType.ToString() + ", Found :" + cellType.ToString());
                }
                index++;
            }
            
        }

        /// <summary>
        /// Remves the specified row
        /// </summary>
        public virtual bool RemoveRow(int index)
        {
            // OnRowRemove fires before any check. A null or empty list returns false without
            // raising OnRowRemoved, and an index outside 0 to Count-1 throws.
            if(OnRowRemove != null) OnRowRemove(this, null);
            if (RowDataList == null || RowDataList.Count == 0) return false;
            if (index < 0 || index > RowDataList.Count - 1) throw new BasicListConfigurationException("Index is out of range (allowed 0-" + RowDataList.Count + ")");
            RowDataList.RemoveAt(index);
            if (OnRowRemoved != null) OnRowRemoved(this, null);
            return true;
        }
        

        /// <summary>
        /// Uses the same event order and index checks as AddInvisibleColumn. Removing an index that
        /// is not hidden, or removing one before any column was hidden, changes nothing but still
        /// raises both events.
        /// </summary>
        public void RemoveInvisibleColumn(int index)
        {
            if (OnColumnVisibilityChange != null) OnColumnVisibilityChange(this, null);
            if (ColumnCount() == 0) throw new BasicListConfigurationException("Number of Columns undefined.");
            if (index < 0 || index > ColumnCount() - 1) throw new BasicListConfigurationException("Index is out of range (allowed 0-" + (ColumnCount() - 1) + ")");
            if (InvisibleColumns != null)
            {
                InvisibleColumns.Remove(index);
            }
            if (OnColumnVisibilityChanged != null) OnColumnVisibilityChanged(this, null);
        }
        /// <param name="key">Definiert u.a. Stelle von der aus das neue Element eingefügt werden soll</param>
        /// <param name="rowData">New row</param>
        /// <param name="append">If key ist not found insert to last position</param>
        public bool InsertRow(String key, IBasicListDataRow rowData, bool append)
        {
            // Puts rowData in front of the first row whose key cell text equals key and moves that
            // row down by one; with rows keyed A, B, C and key "B", the new row lands at index 1.
            // Unlike AddRow, this does not check the cell count or the cell types, and it raises
            // no events.
            if (ColumnCount() == 0) throw new BasicListConfigurationException("Number of Columns undefined. Please define it before inserting rows.");
            int pos = FindRowIndex(key);
            if(pos != -1)
            {
                RowDataList.Insert(pos, rowData);
            }else if (append)
            {
                // RowDataList can still be null here, because FindRowIndex returns -1 when no rows
                // exist.
                if (RowDataList == null) RowDataList = new List<IBasicListDataRow>();
                RowDataList.Insert(RowDataList.Count, rowData);
            }else
            {
                throw new BasicListConfigurationException("Row could not be inserted, key '"+key+"' was not found.");
            }
            return true;
        }

        /// <summary>
        /// searches for the row with the given key in the column 'uniquekey'
        /// </summary>
        public int FindRowIndex(String key)
        {
            if (UNINITIALIZED == IndexUniqueKey) throw new BasicListConfigurationException("No uniquekey index defined to search list. Please define the uniquekey index.");
            // Compares the GetStringValue text of each row's key cell with key using a
            // case-sensitive string Equals. Returns the position of the first match, or -1 when
            // nothing matches or there are no rows.
            if(RowDataList != null)
            {
                int i = 0;
                foreach(IBasicListDataRow row in RowDataList)
                {
                   if(row.RowData[IndexUniqueKey].GetStringValue().Equals(key))
                    {
                        return i;
                    }
                    i++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns number of Rows.
        /// </summary>
        /// <returns>Number of Rows</returns>
        public int NumberOfRows()
        {
            if (RowDataList != null)
                return RowDataList.Count;
            return 0;
        }


        public bool InsertRow(int index, IBasicListDataRow rowData)
        {
            if (ColumnCount() == 0) throw new BasicListConfigurationException("Number of Columns undefined. Please define it before inserting rows.");
            // Count itself is allowed here, so index == Count appends; the row list is created
            // first if no row has been added yet.
            if (RowDataList == null) RowDataList = new List<IBasicListDataRow>();
            if (index < 0 || index > RowDataList.Count) throw new BasicListConfigurationException("Index is out of range (allowed 0-" + RowDataList.Count + ")");
            // Only the cell count is checked here. Cell types are not compared even when
            // CheckTypes is true, and no row events are raised.
            if (rowData.RowData.Count != ColumnCount())
            {
                throw new BasicListConfigurationException("Data-Columns (" + rowData.RowData.Count + ") do not match number of columns (" + ColumnCount() + ").");
            }
            RowDataList.Insert(index, rowData);
            return true;
        }

        /// <summary>
        /// Returns the IBasicListDataRow at the given index
        /// </summary>
        public virtual IBasicListDataRow GetRow(int index)
        {
            // A null or empty list returns null instead of throwing, so the range check applies
            // only when rows exist; with 4 rows, index 4 throws.
            if (RowDataList == null || RowDataList.Count == 0) return null;
            if (index < 0 || index > RowDataList.Count-1) throw new BasicListConfigurationException("Index is out of range (allowed 0-" + (RowDataList.Count-1) + ")");
            return RowDataList.ElementAt(index);
        }

        /// <summary>
        /// Returns the IBasicListDataRow that contains the given key
        /// </summary>
        public virtual IBasicListDataRow GetRow(object key)
        {
            // Compares the key cell's raw value with key through Equals, so the types must match.
            // The int key 5 matches an int cell holding 5 but not a string cell holding "5".
            // Returns the first match, or null if there is none.
            if (RowDataList == null || RowDataList.Count == 0) return null;
            if (RowDataList != null)
            {
                foreach (IBasicListDataRow row in RowDataList)
                {
                    if (row.RowData[indexUniqueKey].GetValue().Equals(key))
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// These events are raised with null arguments; AddRow also passes null to OnRowAdd, whose
        /// handler type takes FilterListeEventArgs.
        /// </summary>
        public event OnRowAddEventHandler OnRowAdd;
        public event OnRowAddedEventHandler OnRowAdded;
        public event OnRowRemoveEventHandler OnRowRemove;
        public event OnRowRemovedEventHandler OnRowRemoved;
        public event OnColumnVisibilityChangeEventHandler OnColumnVisibilityChange;
        public event OnColumnVisibilityChangedEventHandler OnColumnVisibilityChanged;
    }

    public delegate void OnRowAddEventHandler(Object sender, FilterListeEventArgs e);

    public delegate void OnRowAddedEventHandler(Object sender, EventArgs e);

    public delegate void OnRowRemoveEventHandler(Object sender, EventArgs e);


    public delegate void OnRowRemovedEventHandler(Object sender, EventArgs e);


    public delegate void OnColumnVisibilityChangeEventHandler(Object sender, EventArgs e);

    public delegate void OnColumnVisibilityChangedEventHandler(Object sender, EventArgs e);
}
