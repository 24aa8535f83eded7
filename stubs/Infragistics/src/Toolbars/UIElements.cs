// Stand-in for the element kinds of toolbars and menus that the draw and creation filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinToolbars
{
    public class QuickCustomizeToolUIElement : Infragistics.Win.UIElement
    {
        public QuickCustomizeToolUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ToolbarUIElement : Infragistics.Win.UIElement
    {
        public ToolbarUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public UltraToolbar Toolbar { get; set; }
    }

    public class PopupToolUIElement : Infragistics.Win.UIElement
    {
        public PopupToolUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public PopupToolBase PopupTool { get; set; }
    }

    public class ToolSeparatorUIElement : Infragistics.Win.UIElement
    {
        public ToolSeparatorUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class TextBoxToolUIElement : Infragistics.Win.UIElement
    {
        public TextBoxToolUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PopupToolDropDownButtonUIElement : Infragistics.Win.UIElement
    {
        public PopupToolDropDownButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PopupMenuSeparatorItemUIElement : Infragistics.Win.UIElement
    {
        public PopupMenuSeparatorItemUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PopupMenuControlUIElement : Infragistics.Win.UIElement
    {
        public PopupMenuControlUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class QuickCustomize2003UIElement : Infragistics.Win.UIElement
    {
        public QuickCustomize2003UIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class QuickCustomizeBumped2003UIElement : Infragistics.Win.UIElement
    {
        public QuickCustomizeBumped2003UIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class GrabHandleUIElement : Infragistics.Win.UIElement
    {
        public GrabHandleUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ButtonToolUIElement : Infragistics.Win.UIElement
    {
        public ButtonToolUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PopupMenuItemUIElement : Infragistics.Win.UIElement
    {
        public PopupMenuItemUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ToolEditorAreaUIElement : Infragistics.Win.UIElement
    {
        public ToolEditorAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        /// <summary>The control the tool's editor shows in.</summary>
        internal System.Windows.Forms.Control HostControl { get; set; }

        public override System.Windows.Forms.Control Control
        {
            get { return HostControl ?? base.Control; }
        }
    }
}
