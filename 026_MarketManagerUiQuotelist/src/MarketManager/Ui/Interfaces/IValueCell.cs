/*
 * Exposes the style properties of a value cell to its consumers.
 */
using MarketManager.Ui.Matrix.BaseComponents.Base;

namespace MarketManager.Ui.Interfaces
{
    public interface IValueCell
    {
        StyleProperties StyleProperties { get; }
    }
}
