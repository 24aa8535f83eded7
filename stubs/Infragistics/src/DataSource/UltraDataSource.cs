// Stand-in for Infragistics.Win.UltraWinDataSource: UltraDataSource, an in-memory table (one band
// of typed columns and rows of values) that a grid binds to. It keeps its data in a DataTable and
// hands the grid that table's view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component, IListSource, ISupportInitialize
    {
        private readonly DataTable table = new DataTable("Band 0");
        private readonly UltraDataBand band;
        private readonly UltraDataRowsCollection rows;

        public UltraDataSource()
        {
            band = new UltraDataBand(table);
            rows = new UltraDataRowsCollection(table);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public UltraDataSource(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public UltraDataBand Band
        {
            get { return band; }
        }

        public UltraDataRowsCollection Rows
        {
            get { return rows; }
        }

        bool IListSource.ContainsListCollection
        {
            get { return false; }
        }

        IList IListSource.GetList()
        {
            return table.DefaultView;
        }
    }

    public class UltraDataBand
    {
        internal UltraDataBand(DataTable table)
        {
            Columns = new UltraDataColumnsCollection(table);
        }

        public UltraDataColumnsCollection Columns { get; private set; }
    }

    public class UltraDataColumn
    {
        private DataColumn column;
        private Type dataType = typeof(string);

        public UltraDataColumn(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public Type DataType
        {
            get { return dataType; }
            set
            {
                dataType = value;
                if (column != null)
                {
                    column.DataType = StorageType;
                }
            }
        }

        // The table stores a nullable type's values as that type, a missing one as DBNull.
        private Type StorageType
        {
            get { return Nullable.GetUnderlyingType(dataType) ?? dataType; }
        }

        internal DataColumn Attach(DataTable table)
        {
            column = table.Columns.Add(Key, StorageType);
            return column;
        }
    }

    public class UltraDataColumnsCollection : IEnumerable
    {
        private readonly DataTable table;
        private readonly List<UltraDataColumn> list = new List<UltraDataColumn>();

        internal UltraDataColumnsCollection(DataTable table)
        {
            this.table = table;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public UltraDataColumn this[int index]
        {
            get { return list[index]; }
        }

        public bool Contains(string key)
        {
            return list.Exists(c => c.Key == key);
        }

        public UltraDataColumn Add(string key, Type dataType)
        {
            UltraDataColumn column = new UltraDataColumn(key);
            column.DataType = dataType;
            Add(column);
            return column;
        }

        public void AddRange(object[] columns)
        {
            foreach (object column in columns)
            {
                Add((UltraDataColumn)column);
            }
        }

        private void Add(UltraDataColumn column)
        {
            column.Attach(table);
            list.Add(column);
        }

        public void Clear()
        {
            table.Rows.Clear();
            table.Columns.Clear();
            list.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    public class UltraDataRow
    {
        private readonly DataRow row;

        internal UltraDataRow(DataRow row)
        {
            this.row = row;
        }

        public object GetCellValue(int columnIndex)
        {
            return row[columnIndex];
        }

        public void SetCellValue(int columnIndex, object value)
        {
            row[columnIndex] = value ?? DBNull.Value;
        }
    }

    public class UltraDataRowsCollection : IEnumerable
    {
        private readonly DataTable table;

        internal UltraDataRowsCollection(DataTable table)
        {
            this.table = table;
        }

        public int Count
        {
            get { return table.Rows.Count; }
        }

        /// <summary>Adds a row holding the values in column order.</summary>
        public UltraDataRow Add(object[] cellValues)
        {
            return new UltraDataRow(table.Rows.Add(cellValues));
        }

        public void Clear()
        {
            table.Rows.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            // Each enumeration wraps the table's rows in new UltraDataRow objects, so a row never
            // comes back as the same instance twice. Infragistics' rows collection keeps one
            // UltraDataRow per row.
            foreach (DataRow row in table.Rows)
            {
                yield return new UltraDataRow(row);
            }
        }
    }
}
