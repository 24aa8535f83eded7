// Stand-in for the element kinds of the tab control that the filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinTabControl
{
    public class TabHeaderAreaUIElement : Infragistics.Win.UIElement
    {
        public TabHeaderAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
