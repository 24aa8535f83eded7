/*
 * A label that paints itself through the Gdi wrapper. The default background painting is turned
 * off, so PaintControl fills BackColor and then draws Text inset by Padding. In buffered mode
 * OnPaint hands PaintControl a buffered graphics object tied to the window handle.
 */
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using MarketManager.Ui.Controls;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeGdiLabel : UserControl, IBufferedGraphicsControl
    {
        private bool useBufferedGdiGraphics = true;

        public ThemeGdiLabel()
        {
            // Default padding of 2 on each side. For a 100x20 control the text area is (2, 2, 96,
            // 16).
            Padding = new Padding(2);
        }

        internal GdiFont GdiFont
        {
            // Each call creates a new GdiFont that the caller must dispose, as PaintControl does.
            get { return new GdiFont(Font); }
        }

        internal GdiGraphics GdiGraphics
        {
            // Each call creates a new graphics object from the window handle, which the caller
            // owns.
            get { return new GdiGraphics(Graphics.FromHwnd(Handle), true); }
        }


        /// <summary>
        /// Left empty so that PaintControl's BackColor fill is the only background drawing.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent) {}

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!UseBufferedGdiGraphics)
            {
            }
            else
            {
                Rectangle rect = new Rectangle(0, 0, Width, Height);
                Rectangle clipRect = rect;
                // The full client rectangle is used both as the drawing area and as the clip.
                using (GdiGraphicsHelper gdiGraphicsHelper = new GdiGraphicsHelper(this, e, new GdiGraphics(Graphics.FromHwnd(Handle), true, ClientSize)))
                {
                    PaintControl(gdiGraphicsHelper.Graphics, rect, clipRect);
                }
            }
        }

        internal void PaintControl(GdiGraphics gdiGraphics, Rectangle rect, Rectangle clipRect)
        {
            using (GdiBrush brush = new GdiSolidBrush(BackColor))
            {
                gdiGraphics.Brush = brush;
                gdiGraphics.FillRectangle(rect);
                // The brush is detached before the using block disposes it, so the graphics object
                // never keeps a disposed brush; the font is detached in the same way below.
                gdiGraphics.Brush = null;
            }
            using (GdiFont gdiFont = GdiFont)
            {
                gdiGraphics.Font = gdiFont;
                GdiRectangle textRect = (GdiRectangle)new Rectangle(rect.Left + Padding.Left, rect.Top + Padding.Top, rect.Width - Padding.Horizontal, rect.Height - Padding.Vertical);
                if (!UseBufferedGdiGraphics)
                {
                    // The existing clip is saved and put back after drawing, so the temporary clip
                    // region does not stay on the graphics object.
                    Region oldClipRegion = gdiGraphics.Clip;
                    using (Region clipRegion = new Region(clipRect))
                    {
                        gdiGraphics.Clip = clipRegion;
                        gdiGraphics.DrawString((string)Text, textRect, ForeColor, TextAlignment.NearNear);
                        gdiGraphics.Clip = oldClipRegion;
                    }
                }
                else
                    gdiGraphics.DrawString((string)Text, textRect, ForeColor, TextAlignment.NearNear);
                gdiGraphics.Font = null;
            }
            // Flushes the drawing once text and background are both done.
            gdiGraphics.Flush(true);
        }

        public bool UseBufferedGdiGraphics
        {
            get { return useBufferedGdiGraphics; }
            set { useBufferedGdiGraphics = value; }
        }
    }
}
