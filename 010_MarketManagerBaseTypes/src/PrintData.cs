/*
 * Holds the position, size, text, alignment, font and colors of one block of text to be drawn. The
 * values can be given directly, filled with fixed defaults, or copied from a WinForms Label or an
 * Infragistics UltraLabel. For the UltraLabel, setAlignment merges its separate horizontal and
 * vertical alignment into one ContentAlignment. After construction every value can be changed
 * through its property, and no setter checks its input.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using Infragistics.Win;

namespace MarketManager.BaseTypes
{
    public class PrintData
    {
        private int x;
        private int y;
        private int width;
        private int height;
        private string text;
        /// <summary>
        /// MiddleLeft is the alignment the parameterless constructor leaves in place, and it is
        /// also the value setAlignment returns when no case matches.
        /// </summary>
        private ContentAlignment alg = ContentAlignment.MiddleLeft;
        private Font font;
        private Color backColor;
        private Color foreColor;


        /// <summary>
        /// Leaves x, y, width and height at 0, text and font null, both colors Color.Empty and
        /// alignment MiddleLeft, so callers must set at least Text and Font through the properties.
        /// </summary>
        public PrintData()
        {
        }

        /// <summary>
        /// The background color comes before the foreground color in the parameter list, so
        /// swapping the last two arguments swaps the colors. The font reference is stored as given,
        /// so this instance and the caller share the same Font object.
        /// </summary>
        public PrintData(int x, int y, int width, int height, string text, ContentAlignment alg, Font font, Color bColor, Color fColor)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.text = text;
            this.font = font;
            this.alg = alg;
            backColor = bColor;
            foreColor = fColor;
        }
        
        /// <summary>
        /// Fills in fixed defaults: 8.25 pt Tahoma, middle-left alignment, a transparent background
        /// and black text. A new Font object is created for each instance.
        /// </summary>
        public PrintData(int x, int y, int width, int height, string text)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.text = text;
            this.font = new Font("Tahoma", 8.25f);
            this.alg = ContentAlignment.MiddleLeft;
            this.backColor = Color.Transparent;
            this.foreColor = Color.Black;
        }

        /// <summary>
        /// Label.Location is relative to the label's container, so X and Y use that container's
        /// coordinates. The Font reference is shared with the label, not copied.
        /// </summary>
        public PrintData(Label label)
        {
            x = label.Location.X;
            y = label.Location.Y;
            width = label.Size.Width;
            height = label.Size.Height;
            text = label.Text;
            alg = label.TextAlign;
            font = label.Font;
            backColor = label.BackColor;
            foreColor = label.ForeColor;
        }

        /// <summary>
        /// The same as the Label constructor, except that the alignment is taken from the
        /// UltraLabel's Appearance through setAlignment, because that Appearance stores horizontal
        /// and vertical alignment separately.
        /// </summary>
        public PrintData(Infragistics.Win.Misc.UltraLabel label)
        {
            x = label.Location.X;
            y = label.Location.Y;
            width = label.Size.Width;
            height = label.Size.Height;
            text = label.Text;
            alg = setAlignment(label.Appearance);
            font = label.Font;
            backColor = label.BackColor;
            foreColor = label.ForeColor;
        }

        /// <summary>
        /// Indicates the horizontal component of the upper - left corner of the drawn text.
        /// </summary>
        public int X
        {
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Indicates the vertical component of the upper - left corner of the drawn text.
        /// </summary>
        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Width of the drawn text
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Height of the drawn text
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Text to be printed
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Text alignment 
        /// </summary>
        public ContentAlignment Alg
        {
            get { return alg; }
            set { alg = value; }
        }

        /// <summary>
        /// Font of the text to be printed
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        /// <summary>
        /// Background color of the text to be printed
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Color of the text to be printed
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        /// <summary>
        /// Checks the bottom row first, then the middle row, then the top row. A horizontal Default
        /// counts as Left and a vertical Default counts as Middle. For example, TextHAlign Center
        /// with TextVAlign Default gives MiddleCenter, and Default with Default gives MiddleLeft.
        /// </summary>
        private ContentAlignment setAlignment(Infragistics.Win.AppearanceBase app)
        {
            if ((app.TextHAlign == HAlign.Left || app.TextHAlign == HAlign.Default) && app.TextVAlign == VAlign.Bottom)
            {
                return ContentAlignment.BottomLeft;
            }
            else if (app.TextHAlign == HAlign.Right && app.TextVAlign == VAlign.Bottom)
            {
                return ContentAlignment.BottomRight;
            }
            else if (app.TextHAlign == HAlign.Center && app.TextVAlign == VAlign.Bottom)
            {
                return ContentAlignment.BottomCenter;
            }
            else if ((app.TextHAlign == HAlign.Left || app.TextHAlign == HAlign.Default) && (app.TextVAlign == VAlign.Middle || app.TextVAlign == VAlign.Default))
            {
                return ContentAlignment.MiddleLeft;
            }
            else if (app.TextHAlign == HAlign.Right && (app.TextVAlign == VAlign.Middle || app.TextVAlign == VAlign.Default))
            {
                return ContentAlignment.MiddleRight;
            }
            else if (app.TextHAlign == HAlign.Center && (app.TextVAlign == VAlign.Middle || app.TextVAlign == VAlign.Default))
            {
                return ContentAlignment.MiddleCenter;
            }
            else if ((app.TextHAlign == HAlign.Left || app.TextHAlign == HAlign.Default) && app.TextVAlign == VAlign.Top)
            {
                return ContentAlignment.TopLeft;
            }
            else if (app.TextHAlign == HAlign.Right && app.TextVAlign == VAlign.Top)
            {
                return ContentAlignment.TopRight;
            }
            else if (app.TextHAlign == HAlign.Center && app.TextVAlign == VAlign.Top)
            {
                return ContentAlignment.TopCenter;
            }
            // Any pair not matched above falls back to MiddleLeft, the same as the field's
            // default.
            return ContentAlignment.MiddleLeft;
        }
    }
}
