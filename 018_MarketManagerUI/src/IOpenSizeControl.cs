/*
 * A control exposing settable open bounds as a System.Drawing Rectangle.
 */
using System.Drawing;

namespace MarketManager.Ui
{
    public interface IOpenSizeControl
    {
        Rectangle OpenBounds { get; set; }
    }
}
