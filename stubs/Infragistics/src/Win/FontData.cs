// Stand-in for Infragistics.Win.FontData: the font settings of an appearance, each left to its
// default until set.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    [Serializable]
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public DefaultableBoolean Strikeout { get; set; }

        public string BoldAsString
        {
            get { return Bold.ToString(); }
            set { Bold = (DefaultableBoolean)System.Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        public string ItalicAsString
        {
            get { return Italic.ToString(); }
            set { Italic = (DefaultableBoolean)System.Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        public string StrikeoutAsString
        {
            get { return Strikeout.ToString(); }
            set { Strikeout = (DefaultableBoolean)System.Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        internal bool HasValues
        {
            get
            {
                return !string.IsNullOrEmpty(Name) || SizeInPoints > 0 || Bold != DefaultableBoolean.Default
                    || Italic != DefaultableBoolean.Default || Underline != DefaultableBoolean.Default
                    || Strikeout != DefaultableBoolean.Default;
            }
        }

        public void Reset()
        {
            Name = null;
            SizeInPoints = 0;
            Bold = Italic = Underline = Strikeout = DefaultableBoolean.Default;
        }

        internal FontData Clone()
        {
            return (FontData)MemberwiseClone();
        }

        internal Font CreateFont(Font baseFont)
        {
            if (baseFont == null)
            {
                baseFont = System.Windows.Forms.Control.DefaultFont;
            }
            FontStyle style = baseFont.Style;
            style = Set(style, FontStyle.Bold, Bold);
            style = Set(style, FontStyle.Italic, Italic);
            style = Set(style, FontStyle.Underline, Underline);
            style = Set(style, FontStyle.Strikeout, Strikeout);
            return new Font(string.IsNullOrEmpty(Name) ? baseFont.FontFamily.Name : Name,
                SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, style);
        }

        private static FontStyle Set(FontStyle style, FontStyle flag, DefaultableBoolean value)
        {
            if (value == DefaultableBoolean.True)
            {
                return style | flag;
            }
            if (value == DefaultableBoolean.False)
            {
                return style & ~flag;
            }
            return style;
        }
    }
}
