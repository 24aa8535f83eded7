/*
 * Keeps one ColumnMinMax per column and records which row holds that column's minimum or maximum,
 * reading the value from the row's cell for the column. A column is registered in advance by Add,
 * or is created on the first SetMinRow or SetMaxRow call. In that case the other side starts as 0
 * with no row.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.Matrix.BaseComponents.Helper
{
    public class MinMaxHelper
    {
        private Dictionary<string, List<ColumnMinMax>> minMaxColumns = new Dictionary<string, List<ColumnMinMax>>();

        private Dictionary<Column, ColumnMinMax> columnMinMaxs = new Dictionary<Column, ColumnMinMax>();

        public MinMaxHelper()
        { 
        }

        public void SetMinRow(Column column, Row row)
        {
            ColumnMinMax cmm;

            // Nothing is compared here: the caller has decided that this row is the new minimum,
            // and this method only stores it.
            if (columnMinMaxs.TryGetValue(column, out cmm))
            {
                // For a known column the row and the stored minimum value are both replaced.
                cmm.MinRow = row;
                cmm.MinValue = (double)row.Cells[column].Value;
            }
            else
            {
                // The row's cell for this column is read through the indexer with no check that it
                // exists, and its value is cast to double.
                cmm = new ColumnMinMax(0,null, (double)row.Cells[column].Value,row);
                columnMinMaxs.Add(column, cmm);
            }
        }

        public void SetMaxRow(Column column, Row row)
        {
            ColumnMinMax cmm;

            if (columnMinMaxs.TryGetValue(column, out cmm))
            {
                cmm.MaxRow = row;
                cmm.MaxValue = (double)row.Cells[column].Value;
            }
            else
            {
                cmm = new ColumnMinMax((double)row.Cells[column].Value, row, 0, null);
                columnMinMaxs.Add(column, cmm);
            }
        }

        public void Add(Column column)
        { 
            // A repeated Add for the same column keeps the existing entry and its values.
            if(!columnMinMaxs.ContainsKey(column))
            {
                columnMinMaxs.Add(column, new ColumnMinMax());
            }
        }
    }
}
