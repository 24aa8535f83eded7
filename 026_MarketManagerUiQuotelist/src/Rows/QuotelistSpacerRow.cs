/*
 * Draws a thin, selectable separator row 3 pixels high in the quote list grid, and lets the user
 * delete it or drag it. OnPaint fills the row in one of two painter colors depending on selection,
 * then outlines it. All custom drawing stops once ClearBeforeRemove drops the painter. A left
 * press records the mouse point, and OnMouseMove starts a copy drag once the pointer has moved far
 * enough with the button still held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;
using MarketManager.Ui.Look;
using Raldator.Gdi;
using MarketManager.Ui.Interfaces;

namespace MarketManager.Ui.Quotelist.Rows
{
    /// <summary>
    /// Leere dünne Zeile
    /// </summary>
    public class QuotelistSpacerRow : SpacerRow, IQuotelistRow
    {
        /// <summary>
        /// The request carries the row itself so the subscriber knows which spacer to remove.
        /// </summary>
        public delegate void RowDeleteRequestedHandler(QuotelistSpacerRow sender);
        /// <summary>
        /// ruft die Löschmethode im Parent auf
        /// </summary>
        public event RowDeleteRequestedHandler OnRowDeleteRequested;

        /// <summary>
        /// Where the left button went down. Point.Empty means no drag is armed, so a press exactly
        /// at (0,0) also counts as no press.
        /// </summary>
        private Point m_mouseLocation = Point.Empty;
        /// <summary>
        /// Erzeugt eine neue Zeile
        /// </summary>
        public QuotelistSpacerRow(PainterBase painter)
            : base()
        {
            // Selectable so that the IsSelected branch in OnPaint can apply.
            this.CanBeSelected = true;
            this.painter = painter;
            base.Height = 3;
        }
        
        /// <summary>
        /// Zeile Zeichnen
        /// </summary>
        /// <param name="e">Event Argumente</param>
        protected override void OnPaint(GridPaintEventArgs e)
        {
            base.OnPaint(e);
            if (null != painter)
            {
                using (GdiGraphics g = new GdiGraphics(e.Graphics, false))
                {
                    // Selected rows get the accent hint color and others the selected-background
                    // color, so the spacer is always tinted.
                    if (this.IsSelected)
                        painter.FillRectangle(g, new Rectangle(e.ClientPosition, e.DisplayRectangle.Size), PainterColors.AccentHintColor);
                    else
                        painter.FillRectangle(g, new Rectangle(e.ClientPosition, e.DisplayRectangle.Size), PainterColors.BackSelectedColor);
                    // The outline starts one pixel above the row so it meets the row above. At a
                    // height of 2 or less it grows by one: height 2 draws a 3-pixel box from Y-1.
                    painter.DrawRectangle(g, new Rectangle(new Point(e.ClientPosition.X, e.ClientPosition.Y - 1), new Size(e.DisplayRectangle.Width, e.DisplayRectangle.Height > 2 ? e.DisplayRectangle.Height : e.DisplayRectangle.Height + 1)), PainterColors.BorderSelectedColor);
                }
            }
        }

        private PainterBase painter;

        /// <summary>
        /// Auslösen der Event wenn delete gedrückt wurde
        /// </summary>
        /// <param name="e">Event Argumente</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Unlike the text row, Delete raises the request without checking IsSelected.
            if (e.KeyCode == Keys.Delete)
            {
                if (OnRowDeleteRequested != null)
                {
                    OnRowDeleteRequested(this);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only a left press arms a drag; any other button clears the stored point.
            if (e.Button == MouseButtons.Left)
            {
                m_mouseLocation = e.Location;
            }
            else
            {
                m_mouseLocation = Point.Empty;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_mouseLocation != Point.Empty)
            {
                if (Control.MouseButtons == MouseButtons.Left)
                {
                    // Both axes must move more than 3 pixels: from (10,10) to (15,12) the Y change
                    // is only 2, so no drag starts yet.
                    if (Math.Abs(m_mouseLocation.X - e.X) > 3 && Math.Abs(m_mouseLocation.Y - e.Y) > 3)
                    {
                        DataObject data = new DataObject();
                        // The row is stored under the IQuotelistRow type, so a drop target must
                        // ask for that type to get it back.
                        data.SetData(typeof(IQuotelistRow), this);

                        this.DoDragDrop(data, DragDropEffects.Copy);
                    }
                }
            }
        }

        /// <summary>
        /// RowIndex and Alternate are only stored here; this class never reads them.
        /// </summary>
        private int rowIndex = 0;
        public int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        private bool alternate = false;
        public bool Alternate
        {
            get { return alternate; }
            set { alternate = value; }
        }
        #region IDisposable Member

        /// <summary>
        /// Without a painter, later OnPaint calls skip the custom fill and outline.
        /// </summary>
        public void ClearBeforeRemove()
        {
            this.painter = null;
        }

        #endregion
    }
}
