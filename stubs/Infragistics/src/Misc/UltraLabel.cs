// Stand-in for Infragistics.Win.Misc.UltraLabel and UltraAutoSizingLabel: a label drawn with its
// appearance (colours, font, alignment, image).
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
            Invalidate();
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
