// Stand-in for Infragistics.Win.FormattedLinkLabel: UltraFormattedLinkLabel and
// UltraFormattedTextEditor, which show formatted (markup) text. The stand-in shows the text with
// its markup tags taken out, in a label or a read-only-capable text box.
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.FormattedLinkLabel
{
    public class UltraFormattedLinkLabel : UltraControlBase
    {
        private object value;

        public Appearance Appearance { get; set; } = new Appearance();

        public TextRenderingMode TextRenderingMode { get; set; }

        /// <summary>The formatted text (a string or a ParsedFormattedTextValue).</summary>
        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Text = ParsedFormattedTextValue.PlainText(value);
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
        }
    }

    public class UltraFormattedTextEditor : UltraControlBase
    {
        private readonly TextBox textBox = new TextBox();
        private object value;

        public UltraFormattedTextEditor()
        {
            textBox.Multiline = true;
            textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            HostInner(textBox);
        }

        public Appearance Appearance { get; set; } = new Appearance();

        public TextRenderingMode TextRenderingMode { get; set; }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                textBox.Text = ParsedFormattedTextValue.PlainText(value);
            }
        }
    }

    /// <summary>Formatted text given as markup.</summary>
    public class ParsedFormattedTextValue
    {
        private readonly string markup;

        public ParsedFormattedTextValue(string markup)
        {
            this.markup = markup;
        }

        public override string ToString()
        {
            return markup;
        }

        /// <summary>The text of a value with its markup tags taken out and line breaks kept.</summary>
        internal static string PlainText(object value)
        {
            string text = value == null ? string.Empty : value.ToString();
            text = Regex.Replace(text, "<br\\s*/?>", System.Environment.NewLine, RegexOptions.IgnoreCase);
            return System.Net.WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", string.Empty));
        }
    }
}
