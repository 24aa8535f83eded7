using System;
using System.Collections.Generic;
using System.Linq;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// The quote panel's update members that its other pieces call and none declares: a changed
    /// field reaches its cells, which are painted in the change colours until the painter's
    /// repaint interval has passed.
    /// </summary>
    public partial class QuotePanel
    {
        protected override void OnFieldChanged(Field field)
        {
            base.OnFieldChanged(field);
            ProcessFieldChanged(field);
        }

        /// <summary>
        /// The cells that show the field get it as their value and are repainted; with repaint
        /// on, each is repainted once more when its change colour runs out.
        /// </summary>
        private void SetCellValue(Field field, bool repaint)
        {
            List<Cell> cells;
            lock (fieldCellRelationLock)
            {
                if (!fieldCellRelation.TryGetValue(field, out cells))
                    return;
                cells = cells.ToList();
            }
            foreach (Cell cell in cells)
            {
                cell.Value = field;
                var valueCell = cell as QuotelistValueCell;
                // A value wider than its column widens it, unless the column has a width of its
                // own: the columns are fitted when the rows are added, before their values come.
                var column = cell.ParentColumn as QuoteListColumn;
                if (valueCell != null && gridControl.Columns.Contains(column) && !column.IsExcplicitWidth && IsHandleCreated)
                {
                    CreateGdiGraphics();
                    if (valueCell.GetFittedSize(gdiGraphics).Width > column.Width)
                        AutoSizeColumn(column, false);
                }
                if (repaint && valueCell != null && valuePainter != null && valuePainter.RepaintEnabled)
                {
                    lock (paintUpdateLock)
                    {
                        valueCell.NextRepaintTime = DateTime.Now.AddMilliseconds(PainterBase.RepaintInterval);
                        paintUpdateListCell[valueCell.Key] = valueCell;
                    }
                }
                cell.Invalidate();
            }
        }

        private void repaintTimer_Tick(object sender, EventArgs e)
        {
            List<QuotelistValueCell> due;
            DateTime now = DateTime.Now;
            lock (paintUpdateLock)
            {
                due = paintUpdateListCell.Values.Where(c => c.NextRepaintTime <= now).ToList();
                foreach (var cell in due)
                    paintUpdateListCell.Remove(cell.Key);
            }
            foreach (var cell in due)
                cell.Invalidate();
        }

        private void contentPainter_RepaintEnabledChanged(PainterBase sender, bool repaintEnabled)
        {
            if (repaintTimer == null)
                return;
            if (repaintEnabled && MainUi.Instance != null)
                repaintTimer.Start();
            else
                repaintTimer.Stop();
        }

        /// <summary>The column's cells in both grids are painted again (the values reread when asked).</summary>
        private void RepaintColumnCells(QuoteListColumn column, bool refreshValues)
        {
            foreach (var grid in new GridControl[] { gridControl, headerGrid })
            {
                if (column.Index < 0 || column.Index >= grid.Columns.Count)
                    continue;
                foreach (Row row in grid.HeaderRows)
                {
                    var valueRow = row as QuotelistValueRow;
                    if (valueRow == null)
                        continue;
                    Cell cell = valueRow.Cells[column.Index];
                    if (refreshValues && cell.Value is Field)
                        cell.Value = cell.Value;
                    cell.Invalidate();
                }
            }
        }

        /// <summary>The column's cells take the column's viewer and are painted again.</summary>
        private void RepaintColumnCellsWithCellViewer(QuoteListColumn column)
        {
            SetCellViewManager(column, gridControl.HeaderRows);
            if (column.Index >= 0 && column.Index < headerGrid.Columns.Count)
                SetCellViewManager(headerGrid.Columns[column.Index], headerGrid.HeaderRows);
            RepaintColumnCells(column, false);
        }

        private void CreateGdiGraphics()
        {
            lock (gdiLock)
            {
                if (gdiGraphics == null)
                    gdiGraphics = new GdiGraphics(CreateGraphics(), false);
            }
        }

        public FieldLists GetAllFields()
        {
            return GetFieldLists();
        }
    }
}
