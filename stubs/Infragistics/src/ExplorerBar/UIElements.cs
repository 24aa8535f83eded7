// Stand-in for the element kinds of the explorer bar that the filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinExplorerBar
{
    public class NavigationSplitterBarUIElement : Infragistics.Win.UIElement
    {
        public NavigationSplitterBarUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
