// Stand-in for Infragistics.Win.Appearance / AppearanceBase: the colours, font, image and alignment
// that a control or one of its parts is drawn with. The stand-in only holds the values; the
// controls of this stand-in read the colours and the font from it when they are shown.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>The appearance values; unset colours are Color.Empty, unset choices Default.</summary>
    [Serializable]
    public abstract class AppearanceBase : ICloneable
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private FontData fontData;

        public event EventHandler Changed;

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; OnChanged(); }
        }

        /// <summary>
        /// Only BackColor, ForeColor, Image and Reset raise Changed in this stub; these
        /// auto-properties change silently, while Infragistics appearances report a change to any
        /// of their properties.
        /// </summary>
        public Color BackColor2 { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color BackColorDisabled2 { get; set; }
        public Color ForeColorDisabled { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor2 { get; set; }
        public Color BorderColor3DBase { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public Alpha BorderAlpha { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public System.Windows.Forms.Cursor Cursor { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public BackHatchStyle BackHatchStyle { get; set; }
        private object image;

        /// <summary>The image; a tool shown on a toolbar redraws with it when it is set.</summary>
        public object Image
        {
            get { return image; }
            set { image = value; OnChanged(); }
        }

        public Image ImageBackground { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public TextTrimming TextTrimming { get; set; }

        public string TextHAlignAsString
        {
            get { return TextHAlign.ToString(); }
            set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value); }
        }

        public string TextVAlignAsString
        {
            get { return TextVAlign.ToString(); }
            set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value); }
        }

        public FontData FontData
        {
            get
            {
                if (fontData == null)
                {
                    fontData = new FontData();
                }
                return fontData;
            }
        }

        /// <summary>The values as resolved appearance data for drawing.</summary>
        public AppearanceData Data
        {
            get
            {
                AppearanceData data = new AppearanceData();
                data.BackColor = backColor;
                data.BackColor2 = BackColor2;
                data.ForeColor = foreColor;
                data.BorderColor = BorderColor;
                data.BorderColor3DBase = BorderColor3DBase;
                data.BackColorDisabled = BackColorDisabled;
                data.BackColorDisabled2 = BackColorDisabled2;
                data.ForeColorDisabled = ForeColorDisabled;
                data.BackColorAlpha = BackColorAlpha;
                data.BackGradientStyle = BackGradientStyle;
                data.Image = Image;
                data.TextHAlign = TextHAlign;
                data.TextVAlign = TextVAlign;
                return data;
            }
        }

        protected virtual void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        public object Clone()
        {
            AppearanceBase copy = (AppearanceBase)MemberwiseClone();
            copy.fontData = fontData == null ? null : fontData.Clone();
            copy.Changed = null;
            return copy;
        }

        /// <summary>
        /// BorderColor2, the two alpha values, BackGradientAlignment, Cursor, the image alignments,
        /// BackHatchStyle, ImageBackgroundStyle and TextTrimming keep their values here; the
        /// Infragistics Reset returns every property to its default.
        /// </summary>
        public void Reset()
        {
            backColor = Color.Empty;
            foreColor = Color.Empty;
            BackColor2 = BackColorDisabled = BackColorDisabled2 = ForeColorDisabled = Color.Empty;
            BorderColor = BorderColor3DBase = Color.Empty;
            BackGradientStyle = GradientStyle.Default;
            Image = null;
            ImageBackground = null;
            TextHAlign = HAlign.Default;
            TextVAlign = VAlign.Default;
            fontData = null;
            OnChanged();
        }
    }

    [Serializable]
    public class Appearance : AppearanceBase
    {
        public Appearance()
        {
        }

        public Appearance(string key)
        {
            Key = key;
        }

        /// <summary>An appearance holding the values of resolved appearance data.</summary>
        public Appearance(ref AppearanceData data)
        {
            BackColor = data.BackColor;
            BackColor2 = data.BackColor2;
            ForeColor = data.ForeColor;
            BorderColor = data.BorderColor;
            BorderColor3DBase = data.BorderColor3DBase;
            BackColorDisabled = data.BackColorDisabled;
            BackColorDisabled2 = data.BackColorDisabled2;
            ForeColorDisabled = data.ForeColorDisabled;
            BackColorAlpha = data.BackColorAlpha;
            BackGradientStyle = data.BackGradientStyle;
            Image = data.Image;
            TextHAlign = data.TextHAlign;
            TextVAlign = data.TextVAlign;
        }

        public string Key { get; set; }
    }

    public enum BackHatchStyle { None }

    /// <summary>Copies what an appearance sets onto a WinForms control (used by the stand-in's controls).</summary>
    internal static class AppearanceApplier
    {
        public static void Apply(System.Windows.Forms.Control control, AppearanceBase appearance)
        {
            if (control == null || appearance == null)
            {
                return;
            }
            if (!appearance.BackColor.IsEmpty && appearance.BackColor != Color.Transparent)
            {
                control.BackColor = appearance.BackColor;
            }
            if (!appearance.ForeColor.IsEmpty)
            {
                control.ForeColor = appearance.ForeColor;
            }
            if (appearance.FontData.HasValues)
            {
                control.Font = appearance.FontData.CreateFont(control.Font);
            }
        }
    }
}
