// Stand-in for the grid's base of the header elements (a column header's area), written from its callers.
namespace Infragistics.Win.UltraWinGrid
{
    public abstract class HeaderUIElementBase : Infragistics.Win.UIElement
    {
        protected HeaderUIElementBase(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
