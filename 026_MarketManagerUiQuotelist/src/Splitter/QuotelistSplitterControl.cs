using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Quotelist.Splitter
{
    /// <summary>
    /// The thin bar between a quote list's header or footer and its grid; the panel moves it on
    /// mouse down/up to resize the header or footer.
    /// </summary>
    public class QuotelistSplitterControl : Control, MarketManager.Ui.Look.IIgnoreApplyAppearance
    {
        public QuotelistSplitterControl()
        {
            this.Height = 3;
            this.Cursor = Cursors.HSplit;
            this.BackColor = SystemColors.ControlDark;
        }
    }
}
