// Stand-in for Infragistics.Win.Misc.UltraLabel and UltraAutoSizingLabel: a label drawn with its
// appearance (colours, font, alignment, image); with AutoSize it takes the size of its text.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraLabel : UltraControlBase
    {
        private readonly Appearance appearance = new Appearance();
        private bool wrapText = true;

        public UltraLabel()
        {
            SetStyle(ControlStyles.Selectable, false);
            appearance.Changed += delegate { Invalidate(); };
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { CopyAppearance(value, appearance); Invalidate(); }
        }

        /// <summary>
        /// BorderStyleInner, BorderStyleOuter, ImageSize, TextRenderingMode, InnerBorderPadding and
        /// ImageList are only stored in this stub, unlike Infragistics, whose label draws with
        /// them.
        /// </summary>
        public UIElementBorderStyle BorderStyleInner { get; set; }

        public UIElementBorderStyle BorderStyleOuter { get; set; }

        public UIElementBorderStyle BorderStyleInnerResolved
        {
            get { return BorderStyleInner == UIElementBorderStyle.Default ? UIElementBorderStyle.None : BorderStyleInner; }
        }

        public UIElementBorderStyle BorderStyleOuterResolved
        {
            get { return BorderStyleOuter == UIElementBorderStyle.Default ? UIElementBorderStyle.None : BorderStyleOuter; }
        }

        public Size ImageSize { get; set; }

        /// <summary>The space between the border and the text, as width and height.</summary>
        public new Size Padding
        {
            get { return new Size(base.Padding.Left, base.Padding.Top); }
            set { base.Padding = new System.Windows.Forms.Padding(value.Width, value.Height, value.Width, value.Height); }
        }

        public TextRenderingMode TextRenderingMode { get; set; }

        /// <summary>
        /// UseMnemonic is only stored: the stub always measures and draws with NoPrefix, so an
        /// ampersand shows as typed, unlike Infragistics, which underlines the mnemonic character
        /// when this is true.
        /// </summary>
        public bool UseMnemonic { get; set; }

        public Size InnerBorderPadding { get; set; }

        public ImageList ImageList { get; set; }

        public bool WrapText
        {
            get { return wrapText; }
            set { wrapText = value; Invalidate(); }
        }

        internal static void CopyAppearance(AppearanceBase source, AppearanceBase target)
        {
            if (source == null)
            {
                target.Reset();
                return;
            }
            target.BackColor = source.BackColor;
            target.ForeColor = source.ForeColor;
            target.BackColor2 = source.BackColor2;
            target.BorderColor = source.BorderColor;
            target.BackGradientStyle = source.BackGradientStyle;
            target.Image = source.Image;
            target.TextHAlign = source.TextHAlign;
            target.TextVAlign = source.TextVAlign;
            target.TextTrimming = source.TextTrimming;
            target.FontData.Name = source.FontData.Name;
            target.FontData.SizeInPoints = source.FontData.SizeInPoints;
            target.FontData.Bold = source.FontData.Bold;
            target.FontData.Italic = source.FontData.Italic;
            target.FontData.Underline = source.FontData.Underline;
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            if (AutoSize && Parent != null)
            {
                Parent.PerformLayout(this, "Text");
            }
            Invalidate();
        }

        /// <summary>
        /// With AutoSize, the size of the text in its font (wrapped at the maximum width when the
        /// text wraps), its image and padding, within the minimum and maximum size; else the size
        /// as it is set.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (!AutoSize)
            {
                return base.GetPreferredSize(proposedSize);
            }
            Image image = appearance.Image as Image;
            int extra = base.Padding.Horizontal + (image != null ? image.Width + 2 : 0);
            Size text = Size.Empty;
            if (!string.IsNullOrEmpty(Text))
            {
                Font font = appearance.FontData.HasValues ? appearance.FontData.CreateFont(Font) : Font;
                int width = wrapText && MaximumSize.Width > extra ? MaximumSize.Width - extra : int.MaxValue;
                text = TextRenderer.MeasureText(Text, font, new Size(width, int.MaxValue),
                    TextFormatFlags.NoPrefix | (wrapText ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine));
                if (!ReferenceEquals(font, Font))
                {
                    font.Dispose();
                }
            }
            Size size = new Size(text.Width + extra, System.Math.Max(text.Height, image != null ? image.Height : 0) + base.Padding.Vertical);
            if (MaximumSize.Width > 0) size.Width = System.Math.Min(size.Width, MaximumSize.Width);
            if (MaximumSize.Height > 0) size.Height = System.Math.Min(size.Height, MaximumSize.Height);
            return new Size(System.Math.Max(size.Width, MinimumSize.Width), System.Math.Max(size.Height, MinimumSize.Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            LabelPainter.Paint(e.Graphics, ClientRectangle, Text, Font, ForeColor, BackColor, appearance, wrapText, Enabled);
        }
    }

    public class UltraAutoSizingLabel : UltraLabel
    {
    }

    /// <summary>Draws the text, colours and image of an appearance into a rectangle.</summary>
    internal static class LabelPainter
    {
        public static void Paint(Graphics g, Rectangle rect, string text, Font font, Color foreColor, Color backColor,
            AppearanceBase appearance, bool wrap, bool enabled)
        {
            // Only a solid back colour is filled here; BackColor2, BackGradientStyle and
            // BorderColor are ignored, unlike Infragistics, which draws the gradient and the
            // border.
            Color back = appearance.BackColor.IsEmpty ? backColor : appearance.BackColor;
            if (!back.IsEmpty && back != Color.Transparent)
            {
                using (Brush brush = new SolidBrush(back))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            Image image = appearance.Image as Image;
            if (image != null)
            {
                g.DrawImage(image, rect.X, rect.Y + (rect.Height - image.Height) / 2, image.Width, image.Height);
                rect = new Rectangle(rect.X + image.Width + 2, rect.Y, System.Math.Max(0, rect.Width - image.Width - 2), rect.Height);
            }
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            TextFormatFlags flags = TextFormatFlags.NoPrefix;
            flags |= wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            switch (appearance.TextHAlign)
            {
                case HAlign.Center: flags |= TextFormatFlags.HorizontalCenter; break;
                case HAlign.Right: flags |= TextFormatFlags.Right; break;
            }
            switch (appearance.TextVAlign)
            {
                case VAlign.Middle: flags |= TextFormatFlags.VerticalCenter; break;
                case VAlign.Bottom: flags |= TextFormatFlags.Bottom; break;
            }
            Color fore = enabled ? (appearance.ForeColor.IsEmpty ? foreColor : appearance.ForeColor)
                : (appearance.ForeColorDisabled.IsEmpty ? SystemColors.GrayText : appearance.ForeColorDisabled);
            Font drawFont = appearance.FontData.HasValues ? appearance.FontData.CreateFont(font) : font;
            TextRenderer.DrawText(g, text, drawFont, rect, fore, flags);
            if (!ReferenceEquals(drawFont, font))
            {
                drawFont.Dispose();
            }
        }
    }
}
