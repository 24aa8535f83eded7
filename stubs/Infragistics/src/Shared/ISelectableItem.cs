// Stand-in for Infragistics.Shared.ISelectableItem: an item of a control (a grid row or cell)
// that can be selected, as a cell element hands it to draw filters.
namespace Infragistics.Shared
{
    public interface ISelectableItem
    {
        bool IsSelected { get; }
    }
}
