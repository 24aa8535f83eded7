/*
 * Declares an empty subclass of Panel that adds no behaviour of its own.
 */
using System.Drawing.Design;
using System.Windows.Forms;

namespace MarketManager.Ui.Scrolling
{
    public class ScrollbarCornerPanel : Panel
    {
    }
}
