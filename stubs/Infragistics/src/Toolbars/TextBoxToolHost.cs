// Stand-in for the look of a text box tool: the strip item that holds its edit box; in a menu it
// shows the tool's caption in the menu's text column, the box to its right.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    internal class TextBoxToolHost : ToolStripControlHost
    {
        /// <summary>Where the menu's items start their texts (right of the image margin).</summary>
        private const int TextColumn = 41;

        public TextBoxToolHost(Control control)
            : base(control)
        {
            ControlAlign = ContentAlignment.MiddleRight;
        }

        /// <summary>
        /// Finalized (not disposed), the host leaves its box alone: disposing it there laid out the
        /// menu again on the finalizer thread, through a closed display, and threw.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);
            }
        }

        public string Caption { get; set; }

        private int CaptionWidth
        {
            get { return IsOnDropDown && !string.IsNullOrEmpty(Caption) ? TextColumn + TextRenderer.MeasureText(Caption, Font).Width + 8 : 0; }
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            Size size = base.GetPreferredSize(constrainingSize);
            return new Size(size.Width + CaptionWidth, size.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CaptionWidth > 0)
            {
                TextRenderer.DrawText(e.Graphics, Caption, Font, new Rectangle(TextColumn, 0, CaptionWidth - TextColumn, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HidePrefix);
            }
        }
    }
}
