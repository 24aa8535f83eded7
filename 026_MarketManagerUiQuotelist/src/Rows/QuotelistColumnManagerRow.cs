/*
 * Header row for the quote list grid that creates a QuotelistColumnManagerCell for every column.
 * Its click, double-click and fitted-height overrides only pass through to the base row, so those
 * behave as in the standard column manager row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.Quotelist.Cells;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Rows
{
    public class QuotelistColumnManagerRow : Xceed.Grid.ColumnManagerRow
    {
        public QuotelistColumnManagerRow()
            : base()
        {

        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override int GetFittedDisplayHeight(Xceed.Grid.AutoHeightMode mode, System.Drawing.Graphics graphics, bool printing)
        {
            return base.GetFittedDisplayHeight(mode, graphics, printing);
        }

        /// <summary>
        /// The grid calls this once per column when it builds the row's cells, so each header cell
        /// is the quote list's own cell type.
        /// </summary>
        protected override Xceed.Grid.Cell CreateCell(Xceed.Grid.Column parentColumn)
        {
            QuotelistColumnManagerCell managerCell = new QuotelistColumnManagerCell(parentColumn);
            return managerCell;
        }



        private void managerCell_DoubleClick(object sender, System.EventArgs e)
        {
            // Hier soll nichts gemacht werden. Der Menü-Dialog mit den "Letzter/erster Handelstag" soll nicht angezeigt werden.
        }

    }
}
