using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Raldator.Gdi.Text;

namespace Raldator.Gdi
{
    /// <summary>
    /// The drawing surface of the GDI objects. It wraps a Graphics (a window, a paint event or an
    /// image). Buffered, it draws into a back buffer of the given size that Flush copies to the
    /// Graphics; unbuffered, it draws straight onto the Graphics. The selected Font, Pen and Brush
    /// are used by the drawing calls; text and lines go through the Graphics, fills through the
    /// brushes on the device context of the Graphics.
    /// </summary>
    public class GdiGraphics : IDisposable
    {
        /// <summary>
        /// Class style that gives each window its own device context, kept between paints.
        /// </summary>
        private const int CS_OWNDC = 0x20;

        private const uint SRCCOPY = 0x00CC0020;

        [DllImport("gdi32.dll", SetLastError = Gdi32.lastError)]
        private static extern bool BitBlt(IntPtr hdc, int x, int y, int width, int height, IntPtr source, int sourceX, int sourceY, uint rop);

        [DllImport("gdi32.dll", SetLastError = Gdi32.lastError)]
        private static extern bool StretchBlt(IntPtr hdc, int x, int y, int width, int height, IntPtr source, int sourceX, int sourceY, int sourceWidth, int sourceHeight, uint rop);

        [DllImport("gdi32.dll", EntryPoint = "GdiAlphaBlend", SetLastError = Gdi32.lastError)]
        private static extern bool AlphaBlend(IntPtr hdc, int x, int y, int width, int height, IntPtr source, int sourceX, int sourceY, int sourceWidth, int sourceHeight, BlendFunction blend);

        [DllImport("user32.dll", SetLastError = Gdi32.lastError)]
        private static extern bool InvertRect(IntPtr hdc, [In] ref GdiRectangle rectangle);

        /// <summary>
        /// Drawing fonts made from the GDI fonts' LogFonts, shared by every surface.
        /// </summary>
        private static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        private readonly Graphics target;
        private readonly Graphics ownGraphics;
        private readonly Bitmap buffer;
        private readonly Graphics graphics;

        private GdiFont font;
        private GdiPen pen;
        private GdiBrush brush;
        private GdiTransform transform;
        private bool isDisposed;

        /// <summary>
        /// Buffered, the buffer takes the size of the visible area of graphics.
        /// </summary>
        public GdiGraphics(Graphics graphics, bool buffered)
            : this(graphics, buffered, Size.Empty)
        {
        }

        public GdiGraphics(Graphics graphics, bool buffered, Size bufferSize)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            this.target = graphics;
            this.graphics = graphics;
            if (buffered)
            {
                if (bufferSize.IsEmpty)
                {
                    bufferSize = Size.Ceiling(graphics.VisibleClipBounds.Size);
                }
                this.buffer = new Bitmap(Math.Max(1, bufferSize.Width), Math.Max(1, bufferSize.Height), System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                this.graphics = Graphics.FromImage(this.buffer);
            }
        }

        /// <summary>
        /// Draws straight into the image (a bitmap or a metafile).
        /// </summary>
        public GdiGraphics(Image image)
            : this(Graphics.FromImage(image), false)
        {
            this.ownGraphics = this.target;
        }

        public GdiFont Font
        {
            get { return this.font; }
            set { this.font = value; }
        }

        public GdiPen Pen
        {
            get { return this.pen; }
            set { this.pen = value; }
        }

        public GdiBrush Brush
        {
            get { return this.brush; }
            set { this.brush = value; }
        }

        /// <summary>
        /// The clip region, or null when drawing is not clipped. Setting null removes the clip.
        /// </summary>
        public Region Clip
        {
            get
            {
                Region clip = this.graphics.Clip;
                if (clip.IsInfinite(this.graphics))
                {
                    clip.Dispose();
                    return null;
                }
                return clip;
            }
            set
            {
                if (value == null) this.graphics.ResetClip();
                else this.graphics.Clip = value;
            }
        }

        /// <summary>
        /// The world transform of the drawing, or null for none.
        /// </summary>
        public GdiTransform Transform
        {
            get { return this.transform; }
            set
            {
                this.transform = value;
                if (value == null)
                {
                    this.graphics.ResetTransform();
                }
                else
                {
                    float[] e = value.Elements;
                    using (Matrix matrix = new Matrix(e[0], e[1], e[2], e[3], e[4], e[5]))
                    {
                        this.graphics.Transform = matrix;
                    }
                }
            }
        }

        /// <summary>
        /// The size of the back buffer; unbuffered, the size of the visible area.
        /// </summary>
        public Size BufferSize
        {
            get { return this.buffer != null ? this.buffer.Size : Size.Ceiling(this.graphics.VisibleClipBounds.Size); }
        }

        public bool IsBuffered
        {
            get { return this.buffer != null; }
        }

        public bool IsDisposed
        {
            get { return this.isDisposed; }
        }

        /// <summary>
        /// Lets a control keep one device context for its lifetime, as a surface made once from its
        /// window handle expects.
        /// </summary>
        public static void ModifyCreateParamsForPersistentGdiDc(CreateParams createParams)
        {
            createParams.ClassStyle |= CS_OWNDC;
        }

        /// <summary>
        /// Copies source (in bitmap pixels) of the bitmap onto destination of hdc: one to one
        /// (Direct), scaled (Stretch) or blended by the bitmap's alpha (AlphaBlend).
        /// </summary>
        internal static void DrawBitmap(IntPtr hdc, Bitmap bitmap, GdiRectangle destination, GdiRectangle source, BitmapDrawMode mode)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();
            IntPtr memoryDc = Gdi32.CreateCompatibleDC(hdc);
            IntPtr previous = Gdi32.SelectObject(memoryDc, hBitmap);
            switch (mode)
            {
                case BitmapDrawMode.Stretch:
                    StretchBlt(hdc, destination.Left, destination.Top, destination.Width, destination.Height,
                        memoryDc, source.Left, source.Top, source.Width, source.Height, SRCCOPY);
                    break;
                case BitmapDrawMode.AlphaBlend:
                    AlphaBlend(hdc, destination.Left, destination.Top, destination.Width, destination.Height,
                        memoryDc, source.Left, source.Top, source.Width, source.Height, new BlendFunction(0, 0, 255, 1));
                    break;
                default:
                    BitBlt(hdc, destination.Left, destination.Top, destination.Width, destination.Height,
                        memoryDc, source.Left, source.Top, SRCCOPY);
                    break;
            }
            Gdi32.SelectObject(memoryDc, previous);
            Gdi32.DeleteDC(memoryDc);
            Gdi32.DeleteObject(hBitmap);
        }

        /// <summary>
        /// Copies the whole buffer to the Graphics. With synchronize, waits until it is drawn.
        /// </summary>
        public void Flush(bool synchronize)
        {
            Size size = this.BufferSize;
            this.Flush(new GdiRectangle(0, 0, size.Width, size.Height), new GdiPoint(0, 0), synchronize);
        }

        public void Flush()
        {
            this.Flush(false);
        }

        /// <summary>
        /// Copies the buffer from source onwards onto destination of the Graphics. Unbuffered,
        /// only the pending drawing is flushed.
        /// </summary>
        public void Flush(GdiRectangle destination, GdiPoint source, bool synchronize)
        {
            if (this.buffer != null)
            {
                CompositingMode mode = this.target.CompositingMode;
                this.target.CompositingMode = CompositingMode.SourceCopy;
                this.target.DrawImage(this.buffer, (Rectangle)destination, source.X, source.Y, destination.Width, destination.Height, GraphicsUnit.Pixel);
                this.target.CompositingMode = mode;
            }
            this.target.Flush(synchronize ? FlushIntention.Sync : FlushIntention.Flush);
        }

        public void Clear()
        {
            this.Clear(Color.White);
        }

        public void Clear(Color color)
        {
            this.graphics.Clear(color);
        }

        public void DrawString(string text, GdiRectangle rectangle, Color color, TextAlignment alignment)
        {
            this.DrawString(text, rectangle, color, new TextOptions(alignment));
        }

        /// <summary>
        /// Draws text with the selected Font into rectangle, laid out as options say; the
        /// background stays as it is. The text is clipped at rectangle's right edge, as DrawText
        /// clips it (Mono's TextRenderer clips 2 pixels before it, and the last pixel of a text as
        /// wide as measured was lost), and on the left where Mono clips it.
        /// </summary>
        public void DrawString(string text, GdiRectangle rectangle, Color color, TextOptions options)
        {
            Rectangle bounds = (Rectangle)rectangle;
            GraphicsState state = this.graphics.Save();
            this.graphics.IntersectClip(Rectangle.FromLTRB(bounds.Left - 2, bounds.Top, bounds.Right, bounds.Bottom));
            TextRenderer.DrawText(this.graphics, text, this.DrawingFont, bounds, color, GetFlags(options) | TextFormatFlags.NoClipping);
            this.graphics.Restore(state);
        }

        /// <summary>
        /// The size of text in one line with the selected Font.
        /// </summary>
        public Size MeasureString(string text)
        {
            return TextRenderer.MeasureText(this.graphics, text, this.DrawingFont, new Size(int.MaxValue, int.MaxValue),
                TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
        }

        /// <summary>
        /// The size text takes when drawn into rectangle with options.
        /// </summary>
        public Size MeasureString(string text, GdiRectangle rectangle, TextOptions options)
        {
            return TextRenderer.MeasureText(this.graphics, text, this.DrawingFont, rectangle.Size, GetFlags(options));
        }

        public TextMetric GetTextMetric(GdiFont font)
        {
            Font drawingFont = GetDrawingFont(font);
            TextMetric metric = new TextMetric();
            metric.Height = (int)Math.Ceiling(drawingFont.GetHeight(this.graphics));
            metric.AveCharWidth = TextRenderer.MeasureText(this.graphics, "x", drawingFont, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding).Width;
            return metric;
        }

        public void DrawLine(Point point0, Point point1)
        {
            this.DrawLine(point0.X, point0.Y, point1.X, point1.Y);
        }

        public void DrawLine(int x0, int y0, int x1, int y1)
        {
            using (Pen drawingPen = this.CreateDrawingPen())
            {
                if (drawingPen != null) this.graphics.DrawLine(drawingPen, x0, y0, x1, y1);
            }
        }

        public void DrawLines(Point[] points)
        {
            using (Pen drawingPen = this.CreateDrawingPen())
            {
                if (drawingPen != null && points.Length > 1) this.graphics.DrawLines(drawingPen, points);
            }
        }

        /// <summary>
        /// Outlines rectangle with the selected Pen, the right and bottom edge included.
        /// </summary>
        public void DrawRectangle(Rectangle rectangle)
        {
            using (Pen drawingPen = this.CreateDrawingPen())
            {
                if (drawingPen != null) this.graphics.DrawRectangle(drawingPen, rectangle);
            }
        }

        public void DrawImage(Image image, Rectangle rectangle)
        {
            this.graphics.DrawImage(image, rectangle);
        }

        /// <summary>
        /// Fills rectangle, right and bottom edge excluded, with the selected Brush.
        /// </summary>
        public void FillRectangle(GdiRectangle rectangle)
        {
            GdiBrush fill = this.brush;
            if (fill == null) return;
            this.UseHdc(hdc => fill.FillRectangle(hdc, rectangle));
        }

        public void FillPath(GdiGraphicsPath path)
        {
            GdiBrush fill = this.brush;
            if (fill == null) return;
            this.UseHdc(hdc =>
            {
                IntPtr previous = Gdi32.SelectObject(hdc, fill.Handle);
                fill.FillPath(hdc, path, this.transform);
                Gdi32.SelectObject(hdc, previous);
            });
        }

        public void InvertRectangle(Rectangle rectangle)
        {
            GdiRectangle invert = rectangle;
            this.UseHdc(hdc => InvertRect(hdc, ref invert));
        }

        public void Dispose()
        {
            if (this.isDisposed) return;
            this.isDisposed = true;
            if (this.buffer != null)
            {
                this.graphics.Dispose();
                this.buffer.Dispose();
            }
            if (this.ownGraphics != null) this.ownGraphics.Dispose();
        }

        /// <summary>
        /// Hands the device context of the drawing to draw, under the surface's transform.
        /// </summary>
        private void UseHdc(Action<IntPtr> draw)
        {
            IntPtr hdc = this.graphics.GetHdc();
            try
            {
                if (this.transform != null)
                {
                    GdiTransform.XForm xForm = this.transform.Transform;
                    Gdi32.SetGraphicsMode(hdc, (int)GraphicsMode.Advanced);
                    Gdi32.SetWorldTransform(hdc, ref xForm);
                }
                draw(hdc);
            }
            finally
            {
                this.graphics.ReleaseHdc(hdc);
            }
        }

        private static TextFormatFlags GetFlags(TextOptions options)
        {
            // DrawTextFormat holds the DT_ values, which TextFormatFlags shares.
            return (TextFormatFlags)options.ToDrawTextFormat() | TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
        }

        private Font DrawingFont
        {
            get { return this.font != null ? GetDrawingFont(this.font) : SystemFonts.DefaultFont; }
        }

        /// <summary>
        /// The drawing Font for a GdiFont, kept for every surface.
        /// </summary>
        private static Font GetDrawingFont(GdiFont gdiFont)
        {
            GdiFont.LogFont logFont = gdiFont.InnerLogFont;
            string key = logFont.FaceName + "|" + logFont.Height + "|" + logFont.Weight + "|" + logFont.Italic + logFont.Underline + logFont.StrikeOut;
            lock (fonts)
            {
                Font result;
                if (!fonts.TryGetValue(key, out result))
                {
                    result = CreateFont(logFont);
                    fonts.Add(key, result);
                }
                return result;
            }
        }

        /// <summary>
        /// A Font made from a LogFont (Mono's Font.FromLogFont takes only its own LOGFONT): a
        /// negative height is the character height in pixels, a positive one the cell height.
        /// </summary>
        internal static Font CreateFont(GdiFont.LogFont logFont)
        {
            FontStyle style = (logFont.Weight >= (int)GdiFont.FontWeight.SemiBold ? FontStyle.Bold : FontStyle.Regular)
                | (logFont.Italic != 0 ? FontStyle.Italic : FontStyle.Regular)
                | (logFont.Underline != 0 ? FontStyle.Underline : FontStyle.Regular)
                | (logFont.StrikeOut != 0 ? FontStyle.Strikeout : FontStyle.Regular);
            using (Font probe = new Font(logFont.FaceName ?? string.Empty, 10f, style, GraphicsUnit.Pixel))
            {
                float size = Math.Abs(logFont.Height);
                if (logFont.Height > 0)
                {
                    FontFamily family = probe.FontFamily;
                    size = size * family.GetEmHeight(style) / (family.GetCellAscent(style) + family.GetCellDescent(style));
                }
                return new Font(probe.FontFamily, size > 0 ? size : SystemFonts.DefaultFont.Height, style, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// A Pen like the selected GdiPen, or null when none is selected or it draws nothing.
        /// </summary>
        private Pen CreateDrawingPen()
        {
            if (this.pen == null || ((int)this.pen.Style & 0xF) == (int)GdiPen.PenStyle.Null) return null;
            float width = Math.Max(1, this.pen.Width);
            Pen result = new Pen(this.pen.Color, width);
            switch ((GdiPen.PenStyle)((int)this.pen.Style & 0xF))
            {
                case GdiPen.PenStyle.Dash: result.DashStyle = DashStyle.Dash; break;
                case GdiPen.PenStyle.Dot: result.DashStyle = DashStyle.Dot; break;
                case GdiPen.PenStyle.DashDot: result.DashStyle = DashStyle.DashDot; break;
                case GdiPen.PenStyle.DashDotDot: result.DashStyle = DashStyle.DashDotDot; break;
                case GdiPen.PenStyle.UserStyle:
                    if (this.pen.Pattern != null && this.pen.Pattern.Length > 0)
                    {
                        float[] pattern = new float[this.pen.Pattern.Length];
                        for (int i = 0; i < pattern.Length; i++) pattern[i] = Math.Max(1, this.pen.Pattern[i]) / width;
                        result.DashPattern = pattern;
                    }
                    break;
            }
            return result;
        }
    }
}
