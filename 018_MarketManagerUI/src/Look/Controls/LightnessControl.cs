/*
 * A WinForms control that draws a vertical gradient bar for one hue and saturation, with lightness
 * rising from 0 on the top row to 1 on the bottom row, and a filled triangle at its right edge
 * marking the current Lightness. The gradient is rendered once into a cached bitmap. Changes to
 * hue, saturation or size, and disposal, drop that bitmap so the next paint rebuilds it. Pressing
 * or dragging with the left button maps the pointer's Y into the bar and sets Lightness. The
 * setter repaints and raises LightnessChanged only when the value differs.
 */
using Raldator.Util;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    internal class LightnessControl : Control
    {
        private const int indicatorSize = 10;
        private int hue = 0;
        private float saturation = 0.5f;
        private float lightness = 0.5f;
        /// <summary>
        /// Cached gradient; null means it must be rebuilt, which BarBitmap does lazily on the next
        /// paint.
        /// </summary>
        private Bitmap bitmap = null;

        public LightnessControl()
        {
            DoubleBuffered = true;
            int minimumSize = 20;

            MinimumSize = new Size(minimumSize, minimumSize);
        }

        public event EventDelegate<LightnessControl, float> LightnessChanged;

        private void OnLightnessChanged(float lightness)
        {
            if (LightnessChanged != null)
            {
                LightnessChanged(this, lightness);
            }
        }

        private int VerticalMargin
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// The bar starts VerticalMargin below the client top and leaves indicatorSize pixels on
        /// the right for the triangle. Its height shrinks by indicatorSize, so a 5-pixel gap is
        /// also left below. For example, a 40x100 client gives a bar at (0,5) sized 30x90.
        /// </summary>
        private Rectangle BarRectangle
        {
            get
            {
                Rectangle clientRectangle = this.ClientRectangle;

                return new Rectangle(clientRectangle.X, clientRectangle.Y + VerticalMargin, clientRectangle.Width - indicatorSize, clientRectangle.Height - indicatorSize);
            }
        }

        private Bitmap BarBitmap
        {
            get
            {
                if (bitmap == null)
                {
                    CreateBitmap();
                }

                return bitmap;
            }
        }

        public int Hue
        {
            get
            {
                return hue;
            }

            set
            {
                if (value < 0
                    || value > 359)
                {
                    throw new ArgumentOutOfRangeException("Hue");
                }

                this.hue = value;
                Raldator.Util.DisposeHelper.Dispose(ref bitmap);
                Invalidate();
            }
        }

        public float Saturation
        {
            get
            {
                return saturation;
            }

            set
            {
                if (value < 0
                    || value > 1)
                {
                    throw new ArgumentOutOfRangeException("Saturation");
                }

                this.saturation = value;
                Raldator.Util.DisposeHelper.Dispose(ref bitmap);
                Invalidate();
            }
        }

        public float Lightness
        {
            get
            {
                return lightness;
            }

            set
            {
                if (value < 0
                    || value > 1)
                {
                    throw new ArgumentOutOfRangeException("Lightness");
                }

                // Setting the same value neither repaints nor raises the event. The bitmap is kept
                // because the gradient does not depend on lightness.
                bool changed = value != lightness;
                this.lightness = value;

                if (changed)
                {
                    Invalidate();
                    OnLightnessChanged(lightness);
                }
            }
        }

        /// <summary>
        /// Callers pass height minus one so the last row maps to exactly 1. For example, in a
        /// 90-row bar, row 89 gives 89/89 = 1 and row 0 gives 0.
        /// </summary>
        private static float GetLightness(int y, int height)
        {
            float result = (float)y / height;
            return result;
        }

        /// <summary>
        /// Inverse of GetLightness, rounded to the nearest row. For example, lightness 0.25 with
        /// height 89 gives 22.25, so row 22.
        /// </summary>
        private static int GetY(float lightness, int height)
        {
            int result = (int)Math.Round(height * lightness, 0);
            return result;
        }

        private void CreateBitmap()
        {
            var innerRectangle = BarRectangle;
            Size newSize = innerRectangle.Size;
            // The bitmap matches the bar size exactly, so OnPaint can draw it unscaled. Each row
            // is filled by a one-pixel horizontal line in that row's colour.
            this.bitmap = new Bitmap(newSize.Width, newSize.Height);

            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int y = 0; y < newSize.Height; y += 1)
                {
                    float lightness = GetLightness(y, newSize.Height - 1);
                    Color color = HSLColor.FromHSL(hue, saturation, lightness);

                    using (Pen pen = new Pen(color))
                    {
                        graphics.DrawLine(pen, 0, y, newSize.Width, y);
                    }
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The cached bitmap was sized for the old bar, so it is discarded here and rebuilt at
            // the new size on the next paint.
            Raldator.Util.DisposeHelper.Dispose(ref bitmap);
            base.OnSizeChanged(e);
        }

        private void PaintIndicator(Graphics graphics)
        {
            Rectangle innerRectangle = BarRectangle;
            int x1 = innerRectangle.Right;
            int x2 = this.ClientRectangle.Right;
            // The triangle's tip sits on the bar's right edge at the lightness row. Its base lies
            // on the client's right edge and spans 10 pixels vertically.
            int y = GetY(this.Lightness, innerRectangle.Height - 1);
            y += innerRectangle.Top;

            using (GraphicsPath path = new GraphicsPath())
            {
                int halfAngleHeight = 5;

                Point lineA = new Point(x1, y);
                Point lineB = new Point(x2, y - halfAngleHeight);
                Point lineC = new Point(x2, y + halfAngleHeight);

                path.AddLine(lineA, lineB);
                path.AddLine(lineB, lineC);
                path.CloseFigure();

                // The previous smoothing mode is restored so antialiasing does not carry over to
                // later drawing on the same Graphics.
                SmoothingMode oldSmoothingMode = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (Brush brush = new SolidBrush(ForeColor))
                {
                    graphics.FillPath(brush, path);
                }

                graphics.SmoothingMode = oldSmoothingMode;
            }
        }

        /// <summary>
        /// OnPaint fills the whole client area with BackColor itself, so the separate background
        /// erase is skipped.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Quitar pintura del fondo
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var brush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }

            e.Graphics.DrawImageUnscaled(BarBitmap, BarRectangle.Location);
            PaintIndicator(e.Graphics);
        }

        private void UpdateLightness(int y)
        {
            var innerRectangle = BarRectangle;
            // Y is made relative to the bar and clamped to its rows, so drags beyond the bar pin
            // lightness to 0 or 1. For example, with the bar at y=5 and height 90, a pointer at
            // 200 becomes 195, is clamped to 89, and gives lightness 1.
            y -= innerRectangle.Y;

            if (y < 0)
            {
                y = 0;
            }
            else if (y >= innerRectangle.Height)
            {
                y = innerRectangle.Height - 1;
            }

            Lightness = GetLightness(y, innerRectangle.Height - 1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                UpdateLightness(e.Y);
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// The left-button test means only a drag updates the lightness, not a plain hover.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                UpdateLightness(e.Y);
            }

            base.OnMouseMove(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The bitmap is released only on explicit disposal, not from the finalizer path.
                Raldator.Util.DisposeHelper.Dispose(ref bitmap);
            }

            base.Dispose(disposing);
        }
    }
}
