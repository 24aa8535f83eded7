/*
 * Creates quote-list value rows, sizes rows from the painters' fonts, and keeps per-column minimum
 * and maximum values current as field values change. New rows go into the header grid or the main
 * grid, with double-click handlers wired and symbol cells optionally locked. Once an instrument is
 * set, AssignRowCellFields binds the cells to fields. Field changes go through
 * ProcessFieldChanged. It refreshes the min/max entry, copies the range onto every matching column
 * in both grids, and repaints bar columns. When the row holding an extreme may have left it, those
 * columns are rebuilt by a full scan.
 */
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Data;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Rows;
using System;
using System.Collections.Generic;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist
{
    // Hier befinden sich verschiedene Methoden für AddNewRow
    public partial class QuotePanel
    {
        /// <summary>
        /// Gibt eine neue HeaderQuotelistRow zurück.
        /// </summary>
        /// <returns></returns>
        public virtual QuotelistValueRow AddNewRowToHeader(int rowIndex, int height, string key)
        {
            QuotelistValueRow row = new QuotelistValueRow();
            row.CanBeSelected = this.gridControl.CanBeSelected;
            row.Height = height;

            // Both -1 and any index past the end mean "append". For example, with 3 header rows,
            // an index of 7 becomes 3.
            if (rowIndex == -1 || rowIndex > headerGrid.HeaderRows.Count)
            {
                rowIndex = headerGrid.HeaderRows.Count;
            }

            this.headerGrid.HeaderRows.Insert(rowIndex, row);

            foreach (Cell cell in row.Cells)
            {
                if (cell is QuotelistValueCell)
                {
                    // When PreventDBSymbolCellEditing is set, the DB_SYMBOL and SYMBOL cells
                    // become read-only, so the instrument key cannot be typed over in the grid.
                    if (this.PreventDBSymbolCellEditing && (cell.FieldName.Equals("DB_SYMBOL") || cell.FieldName.Equals("SYMBOL")))
                    {
                        cell.ReadOnly = true;
                    }

                    ((QuotelistValueCell)cell).CellDoubledClicked += new EventHandler<MarketManager.Ui.Quotelist.Cells.CellClickedEventArgs>(QuotePanel_CellDoubledClicked);
                }
            }
            // The instrument is set before AssignRowCellFields, because that call binds the cells
            // to fields for the row's instrument.
            row.Instrument = this.SymbolKeyIsUpperCasing ? key.ToUpper() : key;
             
            AssignRowCellFields(row);

            return row;
        }

        public MarketManager.Ui.Quotelist.Rows.QuotelistValueRow AddNewRow(bool setHeight, int? index)
        {
            return AddNewRow(setHeight, index, this.gridControl);
        }

        public virtual MarketManager.Ui.Quotelist.Rows.QuotelistValueRow AddNewRow(bool setHeight, int? index, QuoteGrid grid)
        {
            // With no index, the row is appended after the last header row of the given grid.
            int rowIndex = index.HasValue ? (int)index : grid.HeaderRows.Count;
            QuotelistValueRow row = new QuotelistValueRow();
            row.CanBeSelected = this.gridControl.CanBeSelected;
            this.gridControl.HeaderRows.Insert(rowIndex, row);
            row.Height = this.rowHeight;
            // The row is inserted into initialRowListBeforeSort at the same position, so the
            // pre-sort order list stays in step with the grid. RebuildUserSortIndex below then
            // renumbers from it.
            this.initialRowListBeforeSort.Insert(rowIndex, row);

            if (setHeight)
            {
                SetControlHeightAndPosition();
            }

            RebuildUserSortIndex();

            foreach (Cell cell in row.Cells)
            {
                if (cell is QuotelistValueCell)
                {
                    ((QuotelistValueCell)cell).CellDoubledClicked += new EventHandler<MarketManager.Ui.Quotelist.Cells.CellClickedEventArgs>(QuotePanel_CellDoubledClicked);
                }

                if (this.PreventDBSymbolCellEditing && (cell.FieldName.Equals("DB_SYMBOL") || cell.FieldName.Equals("SYMBOL")))
                {
                    cell.ReadOnly = true;
                }
            }

            return row;
        }

        /// <summary>
        /// Adds a row through the two-argument overload. If the instrument is null or empty, the
        /// row stays empty and no cells are bound to fields.
        /// </summary>
        public virtual MarketManager.Ui.Quotelist.Rows.QuotelistValueRow AddNewRow(bool setHeight, int? index, string instrument)
        {
            MarketManager.Ui.Quotelist.Rows.QuotelistValueRow newRow = AddNewRow(setHeight, index);
            if (!String.IsNullOrEmpty(instrument))
            {
                newRow.Instrument = this.SymbolKeyIsUpperCasing ? instrument.ToUpper() : instrument;
                AssignRowCellFields(newRow);
            }
            return newRow;
        }
    }

    //Hier befinden sich verschiedene Methoden für Rowheight
    public partial class QuotePanel
    {
        private void InitRowHeight()
        {
            // Row height is the largest font-derived height among the default value painter and
            // every styled column.
            rowHeight = GetMaxFontHeight();
        }

        private int GetFontHeight(ContentPainter painter)
        {
            // A missing painter gives a fixed 20.
            if (painter == null)
                return 20;
            else if (rowHeightOptimized)
            {
                // Optimized mode truncates the point size and adds 6, with a floor of 12. For
                // example, 9pt gives 15, and 5pt gives 11, which is raised to 12.
                using (var font = TextRowAppearance.FontFromFontInfo((painter.Appearance as IDefaultFontAppearance).DefaultFont))
                {
                    return Math.Max((int)font.SizeInPoints + 6/*magic number*/, 12/*critical height min*/);
                }
            }
            else
            {
                // Otherwise the GDI text metric height plus 1 is used, with a floor of 20.
                // CreateGdiGraphics runs first so gdiGraphics exists for the measurement.
                CreateGdiGraphics();
                return Math.Max(painter.GetTextMetric(gdiGraphics, PainterFont.NormalFont).Height + 1, 20/*critical height min*/);
            }
        }

        private int GetMaxFontHeight()
        {
            int height = GetFontHeight(valuePainter);
            int maxHeight = height;

            foreach (Column col in gridControl.Columns)
            {
                QuoteListColumn qlCol = col as QuoteListColumn;

                // Columns without a ColumnStyle are left out and use the default painter height
                // already in maxHeight.
                if (qlCol.ColumnStyle != null)
                {
                    maxHeight = Math.Max(maxHeight, GetFontHeight((qlCol.CellViewerManager as BaseCellViewer).ValuePainter as ContentPainter));
                }
            }

            return maxHeight;
        }

        /// <summary>
        /// Recomputes rowHeight, applies it only to value rows in both the main grid and the header
        /// grid, then redoes the control layout.
        /// </summary>
        protected void InitRowsHeight()
        {
            InitRowHeight();

            foreach (Row row in this.gridControl.HeaderRows)
            {
                if (row is QuotelistValueRow)
                {
                    row.Height = this.rowHeight;
                }
            }

            foreach (Row row in this.headerGrid.HeaderRows)
            {
                if (row is QuotelistValueRow)
                {
                    row.Height = this.rowHeight;
                }
            }
            SetControlHeightAndPosition();
        }

        private void RemoveRowContent(QuotelistValueRow quotelistValueRow)
        {
            // The instrument is captured before it is cleared, because GetSubscribedRowsCount
            // needs it after this row has stopped counting.
            string instrument = quotelistValueRow.Instrument;

            if (quotelistValueRow.Instrument != null)
            {
                // The cell-to-field relations are removed first, so this row no longer counts as a
                // subscriber when the remaining rows are counted.
                fieldCellRelation.RemoveCellsForRow(quotelistValueRow);
                quotelistValueRow.Instrument = null;

                if (GetSubscribedRowsCount(instrument) == 0)
                {
                    // If there is no Row in the whole panel remove subscription
                    Fields.Remove(instrument);
                }
            }
        }
    }

    // Hier folgen die Methoden fürs Updating
    public partial class QuotePanel
    {

        protected void ProcessFieldChanged(Field field)
        {
           // The column range is refreshed before the new value is written into the cells.
           UpdateMinMaxList(field);
           SetCellValue(field, true);
        }

       private void UpdateMinMaxList(Field field)
        {
            // Runs only for fields that are bound to at least one cell.
            if (fieldCellRelation.ContainsKey(field) && fieldCellRelation[field].Count > 0)
            {
                ColumnMinMax entry = minMaxList.Update(field, fieldCellRelation[field]);

                bool repaint = false;

                // A null entry leaves column ranges untouched.
                if (null != entry)
                {

                    // man weiß noch nicht welche column des Typs MinMaxShowValueCellViewer 
                    // das Feld als MinMax Max anzeigt...
                    foreach (QuoteListColumn column in this.gridControl.Columns)
                    {

                        // welche column  zum Wert des Fields passt:
                        if (!column.FieldID.Equals(field.MetaData.Id))
                            continue;

                        // da noch nicht bekannt ist ob die Columns die im Zusammenhang mit dem Field
                        // stehen min max werte enthalten, setzen wir solche werte nachtr"aglich
                        column.Min = entry.min;
                        column.Max = entry.max;
                        // copy min max values
                        (this.headerGrid.Columns[column.Index] as QuoteListColumn).Min = column.Min;
                        (this.headerGrid.Columns[column.Index] as QuoteListColumn).Max = column.Max;

                        // Only columns with exactly the BarCellViewer type take part in the
                        // repaint and rescan logic below.
                        if (column.CellViewerManager.GetType() == typeof(BarCellViewer))
                        {
                            // When the entry reports a change, the column is only flagged. All
                            // flagged columns are repainted together after the loop.
                            if (entry.changed)
                            {
                                repaint = true;
                                column.MustRepaint = true;
                            }
                            else
                            {
                                // When there is no change, the check is whether the row that held
                                // the minimum or maximum may have moved away from it. Example: min
                                // 100 gives a threshold of 90. If the first bound cell's row is
                                // the min row and the value is now 95, then 95 > 90 and a full
                                // rescan is triggered.
                                double sicherheitsFaktor = 0.9;
                                if (fieldCellRelation[field].Count > 0)
                                {
                                   if (
                                                (entry.minRow == fieldCellRelation[field][0].ParentRow
                                                && (
                                                        (field.IsDoubleValue && entry.min * sicherheitsFaktor < field.DoubleValue)
                                                        || (field.IsIntegerValue && entry.min * sicherheitsFaktor < field.IntegerValue)
                                                    )
                                                )
                                                ||
                                                (
                                                entry.maxRow == fieldCellRelation[field][0].ParentRow
                                                && (
                                                        (field.IsDoubleValue && entry.max * sicherheitsFaktor > field.DoubleValue)
                                                        || (field.IsIntegerValue && entry.max * sicherheitsFaktor > field.IntegerValue)
                                                    )
                                                )
                                       )
                                   {
                                       // The bar columns that show this field's cells are
                                       // collected once each, so each is rescanned only once.
                                       List<QuoteListColumn> columns = new List<QuoteListColumn>();
                                       foreach (var c in fieldCellRelation[field])
                                       {
                                           var col = c.ParentColumn as QuoteListColumn;
                                           if (!columns.Contains(col) && col.CellViewerManager.GetType() == typeof(BarCellViewer))
                                           {
                                               columns.Add(col);
                                           }
                                       }
                                       foreach (QuoteListColumn col in columns)
                                       {
                                           NewUpdateMinMaxList(col);
                                       }
                                   }
                                }
                            }
                        }
                    }
                    // Repainting is skipped until the control has been created. MustRepaint is
                    // reset before each repaint.
                    if (repaint && this.Created)
                    {
                        foreach (QuoteListColumn column in this.gridControl.Columns)
                        {
                            if (column.MustRepaint)
                            {
                                column.MustRepaint = false;

                                RepaintColumnCells(column, true);
                            }
                        }
                    }
                }
            }
        }

        // Expensive method. Loop through all column cells -> only be used for Barcolumns
        private void NewUpdateMinMaxList(QuoteListColumn column)
        {
            // Only columns that have an entry in minMaxList are processed. The entry is reset,
            // then rebuilt by feeding every Field-valued cell of this column, with its row, back
            // into minMaxList.Update.
            ColumnMinMax entry = null;
             if (minMaxList.TryGetValue(column.FieldID, out entry))
             {
                entry.min = 0;
                entry.max = 0;
                entry.minRow = null;
                entry.maxRow = null;
                entry.changed = false;
                foreach (Row row in this.gridControl.HeaderRows)
                {
                    if (row is QuotelistValueRow)
                    {
                        var qlRow = row as QuotelistValueRow;
                        var value = qlRow.Cells[column.Index].Value;
                        if (value is Field)
                        {
                            minMaxList.Update(value as Field, qlRow);
                        }
                    }
                }
                   // The rebuilt range is copied to this column and to the header grid column at
                   // the same index. Only bar columns are repainted, and only once the control is
                   // created.
                   column.Min = entry.min;
                   column.Max = entry.max;

                  (this.headerGrid.Columns[column.Index] as QuoteListColumn).Min = column.Min;
                  (this.headerGrid.Columns[column.Index] as QuoteListColumn).Max = column.Max;

                  if (this.Created && column.CellViewerManager.GetType() == typeof(BarCellViewer))
                  {
                      RepaintColumnCells(column, true);
                  }
             }
        }

        //It is possible that in changing row split events that the columns do not know their minmax
        //values. Therefore we have to run through the grid to get the values properly.
        public void AllColumnsMinMaxUpdate()
        {
            // Every main-grid column is passed on. Columns without a min/max entry are left
            // unchanged.
            foreach (QuoteListColumn column in this.gridControl.Columns)
            {
               NewUpdateMinMaxList(column);
            }
        }
    }
}
