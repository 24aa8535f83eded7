/*
 * Holds one row's cells keyed by column, with at most one cell per column. Add and ChangeCell
 * replace an existing entry and dispose the displaced cell, while Remove and Clear only drop
 * entries without disposing them. The indexer returns null for a missing column instead of
 * throwing.
 */
using System.Collections.Generic;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class Cells
    {
        private Dictionary<Column, ValueCell> cellsDict;

        public Cells()
        {
            cellsDict = new Dictionary<Column, ValueCell>();
        }

        internal void Add(Column column, ValueCell cell)
        {
            ValueCell removeCell;
            // The old entry is removed before adding because Dictionary.Add throws on a duplicate
            // key.
            if (cellsDict.TryGetValue(column, out removeCell))
            {
                cellsDict.Remove(column);
                removeCell.Dispose();
            }

            cellsDict.Add(column, cell);
        }

        internal void Remove(Column column)
        {
            cellsDict.Remove(column);
        }

        public void ChangeCell(ValueCell newCell, Column column)
        {
            ValueCell removeCell;
            if (cellsDict.TryGetValue(column, out removeCell))
            {
                cellsDict.Remove(column);
                // A stored null cell is removed without a Dispose call.
                if (removeCell != null)
                {
                    removeCell.Dispose();
                    removeCell = null;
                }
            }
            cellsDict.Add(column, newCell);
        }

        public bool TryGetValue(Column column, out ValueCell cell)
        {
            return cellsDict.TryGetValue(column, out cell);
        }

        public ValueCell this[Column column]
        {
            get
            {
                if (cellsDict.ContainsKey(column))
                    return cellsDict[column];
                else
                    return null;
            }
        }

        public List<ValueCell> AllCells
        {
            get
            {
                // Copies the values into a new list, so callers can change that list without
                // touching the dictionary.
                List<ValueCell> cells = new List<ValueCell>();
                foreach (ValueCell cell in cellsDict.Values)
                {
                    cells.Add(cell);
                }

                return cells;
            }
        }

        public bool ContainsColumn(Column column)
        {
            return cellsDict.ContainsKey(column);
        }

        internal void Clear()
        {
            cellsDict.Clear();
        }



    }

}
