using System.Windows.Forms;

namespace MarketManager.Ui
{
    // Schnittstelle für Controls, die innerhalb von Popups eingebunden sind
    public interface IPopupControl
    {
        /// <summary>
        /// Returns true when the popup control handled the input itself.
        /// </summary>
        bool HandleKeyDown(KeyEventArgs e);
        bool HandleClick(MouseEventArgs e);
        bool HandleMouseWheel(MouseEventArgs e);
    }
}
