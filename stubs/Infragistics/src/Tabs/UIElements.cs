// Stand-in for the element kinds of tab rows that the filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinTabs
{
    public class TabItemUIElement : Infragistics.Win.UIElement
    {
        public TabItemUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public object TabItem { get; set; }

        public TabManager TabManager { get; set; }

        public bool Vertical { get; set; }
    }

    public class TabGroupUIElement : Infragistics.Win.UIElement
    {
        public TabGroupUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class TabListButtonUIElement : Infragistics.Win.UIElement
    {
        public TabListButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class TabRowUIElement : Infragistics.Win.UIElement
    {
        public TabRowUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class TabScrollButtonUIElement : Infragistics.Win.UIElement
    {
        public TabScrollButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
