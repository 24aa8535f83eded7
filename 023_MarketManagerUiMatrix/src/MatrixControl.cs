/*
 * Wraps one grid of type T in a container control. The constructor creates the grid, sizes it to
 * the client area and adds it as the container's table. Each override then passes the matching
 * WinForms event on to the grid, most of them together with the container's GdiGraphics. The grid
 * follows every size change and is disposed with the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// A TableContainer holding one grid of type T, which takes the container's whole area and
    /// gets its mouse, key and focus input.
    /// </summary>
    public class MatrixControl<T> : TableContainer where T : TableGrid, new()
    {
        private T grid;

        public MatrixControl()
        {
            grid = new T();
            // The grid is sized before AddTable, so the table is added at the container's current
            // client size.
            grid.Size = ClientSize;
            AddTable(grid);
        }

        public T Grid
        {
            get { return grid; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // grid is null before the constructor body assigns it and again after Dispose, so a
            // size change in either phase is skipped.
            if (grid != null)
            {
                grid.Size = ClientSize;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Focus is taken before the grid handles the click, so the key events that follow
            // reach this control and go on to the grid.
            Focus();
            grid.DoMouseDown(e, GdiGraphics);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            grid.DoMouseUp(e, GdiGraphics);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            grid.DoMouseMove(e, GdiGraphics);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            grid.DoMouseLeave(this, e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            grid.DoGotFocus(e, GdiGraphics);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            grid.DoLeave(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            grid.DoKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            grid.DoKeyUp(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The grid is disposed only on an explicit Dispose, not from a finalizer, and is set
            // to null so it is not disposed twice.
            if (disposing && grid != null)
            {
                grid.Dispose();
                grid = null;
            }
        }
    }
}
