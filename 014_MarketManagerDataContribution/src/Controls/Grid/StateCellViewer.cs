/*
 * Replaces the grid's default cell painting with a filled circle whose colour follows an integer
 * status. Green stands for 0, orange for 1, red for 2 or 3, and black for 99. Because both the
 * background and foreground hooks mark the paint as handled, cells holding null, a non-integer, or
 * any other number are left blank rather than drawn by default.
 */
using System.Drawing;
using Xceed.Grid;

namespace MarketManager.Data.Contribution.Controls.Grid
{
    class StateCellViewer : Xceed.Grid.Viewers.CellViewerManager
    {

        protected override void PaintCellBackground(Cell cell, GridPaintEventArgs e, ref bool handled)
        {
            // Setting handled stops the grid from drawing its own background, so only PaintCell's
            // output appears.
            handled = true;
            PaintCell(cell, e.Graphics);
        }

        protected override void PaintCellForeground(Cell cell, GridPaintEventArgs e, ref bool handled)
        {
            handled = true;
            PaintCell(cell, e.Graphics);
        }

        void PaintCell(Cell cell, Graphics graphics)
        {
            if (cell.Value != null && cell.Value is int)
            {
                // The circle's left edge starts at half the cell width, with diameter height minus
                // 2 and top at 1. Example: an 80×18 cell gives the rectangle (40, 1, 16, 16).
                int x = cell.DisplayRectangle.Width / 2;
                int y = cell.DisplayRectangle.Height / 2;



                if ((int)cell.Value == 0)
                {
                    graphics.FillEllipse(Brushes.Green, new Rectangle(x, 1, (cell.DisplayRectangle.Height - 2), (cell.DisplayRectangle.Height - 2)));
                }
                else if ((int)cell.Value == 2)
                {
                    graphics.FillEllipse(Brushes.Red, new Rectangle(x, 1, (cell.DisplayRectangle.Height - 2), (cell.DisplayRectangle.Height - 2)));
                }
                else if ((int)cell.Value == 1)
                {
                    graphics.FillEllipse(Brushes.Orange, new Rectangle(x, 1, (cell.DisplayRectangle.Height - 2), (cell.DisplayRectangle.Height - 2)));
                }
                else if ((int)cell.Value == 99)
                {
                    graphics.FillEllipse(Brushes.Black, new Rectangle(x, 1, (cell.DisplayRectangle.Height - 2), (cell.DisplayRectangle.Height - 2)));
                }
                    
                else if ((int)cell.Value == 3)
                {
                    graphics.FillEllipse(Brushes.Red, new Rectangle(x, 1, (cell.DisplayRectangle.Height - 2), (cell.DisplayRectangle.Height - 2)));
                }
                
            }
        }

    }

}
