// Stand-in for the element kinds of the dock manager that the filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinDock
{
    public class PaneCaptionUIElement : Infragistics.Win.UIElement
    {
        public PaneCaptionUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PaneCaptionTextAreaUIElement : Infragistics.Win.UIElement
    {
        public PaneCaptionTextAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PaneSplitterUIElement : Infragistics.Win.UIElement
    {
        public PaneSplitterUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class FloatingWindowContainerUIElement : Infragistics.Win.UIElement
    {
        public FloatingWindowContainerUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public DockAreaPane DockAreaPane { get; set; }
    }

    public class WindowDockingAreaSplitterUIElement : Infragistics.Win.UIElement
    {
        public WindowDockingAreaSplitterUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
