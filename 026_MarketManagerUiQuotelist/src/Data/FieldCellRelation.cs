using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Quotelist.Rows;
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Grid;
using MarketManager.Ui.Quotelist.CellViewer;

namespace MarketManager.Ui.Quotelist.Data
    {
    /// <summary>
    /// Dictionary zwischen FeldKey und Cells
    /// Key: InstrumentKey|FieldId
    /// </summary>
    public class FieldCellRelation : Dictionary<string, List<Cell>>
        {
        /// <summary>
        /// Several cells can show the same field, for example the same instrument in two rows, so
        /// each key holds a list.
        /// </summary>
        public void Add(Field field, Cell cell)
            {
            string key    = FieldCellRelation.GetKey(field);
            if (!this.ContainsKey(key))
                {
                List<Cell> cells = new List<Cell>();
                cells.Add(cell);
                base.Add(key, cells);
                }
            else
                {
                List<Cell> cells = this[key];
                cells.Add(cell);
                }
            }

        /// <summary>
        /// get from field cell relation
        /// </summary>
        /// <param name="field">the Field</param>
        /// <returns>the cells</returns>
        public new List<Cell> this[Field field]
            {
            get
                {
                string key = FieldCellRelation.GetKey(field);
                // Throws KeyNotFoundException when no cell is linked to the field; use TryGetValue
                // when the field may be unknown.
                return base[key];
                }
            }

        /// <summary>
        /// get from field cell relation
        /// </summary>
        /// <param name="key">the key</param>
        /// <returns>the cells</returns>
        public new List<Cell> this[string key]
            {
            get
                {
                return base[key];
                }
            }

        /// <summary>
        /// remove all cells for a row
        /// </summary>
        /// <param name="row">the row</param>
        public void RemoveCellsForRow(QuotelistValueRow row)
            {
            // Cells with no linked field produce an empty key, which is never stored, so they are
            // skipped.
            foreach (Cell cell in row.Cells)
                {
                var key = FieldCellRelation.GetKey(BaseCellViewer.GetCellField(cell));
                if (ContainsKey(key))
                    {
                    RemoveCellForField(key, cell);
                    }
                }
            }

        /// <summary>
        /// removes a certain cell from the relation
        /// </summary>
        /// <param name="field">the field</param>
        /// <param name="cell">the cell</param>
        public void RemoveCellForField(Field field, Cell cell)
            {
            string key = FieldCellRelation.GetKey(field);
            // An empty key means the field was null.
            if (!String.IsNullOrEmpty(key))
                {
                RemoveCellForField(key, cell);
                }
            else
                {
                AppUtils.Logger.Info(String.Format("failed to remove a field from field cell relation in Quotelist"));
                }
            }

        /// <summary>
        /// removes a certain cell from the relation
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="cell">the cell</param>
        public void RemoveCellForField(string key, Cell cell)
            {
            // Throws for an unknown key; the null check only covers a stored null list.
            List<Cell> cells = this[key];
            if (cells != null)
                {
                cells.Remove(cell);
                // The value is cleared so a removed cell no longer shows the last quote.
                cell.Value = null;

                // An empty list is dropped so ContainsKey reports only fields that still feed a
                // cell.
                if (cells.Count == 0)
                    {
                    Remove(key);
                    }
                }
            }

        /// <summary>
        /// Example: instrument "519000.ETR" with field id "80" gives "519000.ETR|80". A null field
        /// gives an empty string.
        /// </summary>
        public static string GetKey(Field field)
            {
            if (field != null)
                {
                return field.Instrument + "|" + field.MetaData.Id;
                }

            return string.Empty;
            }

        /// <summary>
        /// get a value from the dictionary
        /// </summary>
        /// <param name="field">the key</param>
        /// <param name="cells">the result</param>
        /// <returns>true if successful</returns>
        public bool TryGetValue(Field field, out List<Cell> cells)
            {
            return base.TryGetValue(FieldCellRelation.GetKey(field), out cells);
            }

        public bool ContainsKey(Field field)
            {
            return base.ContainsKey(FieldCellRelation.GetKey(field));
            }

        /// <summary>
        /// remove by field
        /// </summary>
        /// <param name="field">the field</param>
        public void Remove(Field field)
            {
            this.Remove(GetKey(field));
            }
        }
    }
