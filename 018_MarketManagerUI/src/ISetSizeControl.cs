/*
 * A control whose height and size can both be read and set.
 */
using System.Drawing;

namespace MarketManager.Ui
{
    public interface ISetSizeControl
    {
        int Height { get; set; }
        Size Size { get; set; }
    }
}
