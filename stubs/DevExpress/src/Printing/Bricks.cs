// Part of the stand-in for DevExpress XtraPrinting: what a laid-out page draws (text, pictures,
// lines, page numbers), in hundredths of an inch, through System.Drawing.
using System;
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    internal abstract class Brick
    {
        public RectangleF Rect;
        public Color BackColor = Color.Transparent;
        public BorderSide Borders;
        public Color BorderColor = Color.Black;
        public float BorderWidth = 1f;

        public void Draw(Graphics graphics, int pageNumber, int pageCount)
        {
            if (BackColor.A > 0 && BackColor != Color.Transparent)
            {
                using (var brush = new SolidBrush(BackColor)) graphics.FillRectangle(brush, Rect);
            }
            DrawContent(graphics, pageNumber, pageCount);
            if (Borders != BorderSide.None && BorderWidth > 0)
            {
                using (var pen = new Pen(BorderColor, BorderWidth))
                {
                    if ((Borders & BorderSide.Left) != 0) graphics.DrawLine(pen, Rect.Left, Rect.Top, Rect.Left, Rect.Bottom);
                    if ((Borders & BorderSide.Top) != 0) graphics.DrawLine(pen, Rect.Left, Rect.Top, Rect.Right, Rect.Top);
                    if ((Borders & BorderSide.Right) != 0) graphics.DrawLine(pen, Rect.Right, Rect.Top, Rect.Right, Rect.Bottom);
                    if ((Borders & BorderSide.Bottom) != 0) graphics.DrawLine(pen, Rect.Left, Rect.Bottom, Rect.Right, Rect.Bottom);
                }
            }
        }

        protected abstract void DrawContent(Graphics graphics, int pageNumber, int pageCount);

        /// <summary>The font sized in hundredths of an inch, the unit pages are drawn in.</summary>
        internal static Font WorldFont(Font font)
        {
            return new Font(font.FontFamily, font.SizeInPoints * 100f / 72f, font.Style, GraphicsUnit.World);
        }

        internal static StringFormat Format(TextAlignment alignment, bool wordWrap)
        {
            var format = new StringFormat { Trimming = StringTrimming.Word };
            if (!wordWrap) format.FormatFlags |= StringFormatFlags.NoWrap;
            string name = alignment.ToString();
            format.Alignment = name.EndsWith("Center") ? StringAlignment.Center : name.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Near;
            format.LineAlignment = name.StartsWith("Middle") ? StringAlignment.Center : name.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Near;
            return format;
        }
    }

    internal class TextBrick : Brick
    {
        public string Text;
        public Font Font;
        public Color ForeColor = Color.Black;
        public TextAlignment Alignment;
        public bool WordWrap;
        public RectangleF TextRect;

        protected override void DrawContent(Graphics graphics, int pageNumber, int pageCount)
        {
            if (string.IsNullOrEmpty(Text)) return;
            using (var brush = new SolidBrush(ForeColor))
            using (var format = Format(Alignment, WordWrap))
            using (var font = WorldFont(Font))
            {
                DrawText(graphics, Text, font, brush, TextRect, format);
            }
        }

        /// <summary>Draws text clipped to its rectangle.</summary>
        internal static void DrawText(Graphics graphics, string text, Font font, Brush brush, RectangleF rect, StringFormat format)
        {
            var state = graphics.Save();
            graphics.IntersectClip(rect);
            graphics.DrawString(text, font, brush, rect, format);
            graphics.Restore(state);
        }
    }

    internal class PageNumberBrick : TextBrick
    {
        protected override void DrawContent(Graphics graphics, int pageNumber, int pageCount)
        {
            Text = pageNumber.ToString();
            base.DrawContent(graphics, pageNumber, pageCount);
        }
    }

    internal class ImageBrick : Brick
    {
        public Image Image;
        public ImageSizeMode Sizing;
        public RectangleF ImageRect;

        protected override void DrawContent(Graphics graphics, int pageNumber, int pageCount)
        {
            if (Image == null || ImageRect.Width <= 0 || ImageRect.Height <= 0) return;
            RectangleF target;
            float imageWidth = Image.Width * 100f / Math.Max(1f, Image.HorizontalResolution);
            float imageHeight = Image.Height * 100f / Math.Max(1f, Image.VerticalResolution);
            switch (Sizing)
            {
                case ImageSizeMode.StretchImage:
                    target = ImageRect;
                    break;
                case ImageSizeMode.ZoomImage:
                    float zoom = Math.Min(ImageRect.Width / Math.Max(1f, imageWidth), ImageRect.Height / Math.Max(1f, imageHeight));
                    target = new RectangleF(ImageRect.X + (ImageRect.Width - imageWidth * zoom) / 2, ImageRect.Y + (ImageRect.Height - imageHeight * zoom) / 2, imageWidth * zoom, imageHeight * zoom);
                    break;
                default:
                    target = new RectangleF(ImageRect.Location, new SizeF(imageWidth, imageHeight));
                    break;
            }
            var state = graphics.Save();
            graphics.IntersectClip(ImageRect);
            graphics.DrawImage(Image, target);
            graphics.Restore(state);
        }
    }

    internal class LineBrick : Brick
    {
        public Color LineColor = Color.Black;
        public float LineWidth = 1f;

        protected override void DrawContent(Graphics graphics, int pageNumber, int pageCount)
        {
            using (var pen = new Pen(LineColor, Math.Max(0.1f, LineWidth)))
            {
                float y = Rect.Top + Rect.Height / 2;
                graphics.DrawLine(pen, Rect.Left, y, Rect.Right, y);
            }
        }
    }
}
