// Stand-in for the element kinds of Infragistics.Win that creation and draw filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win
{
    public class EditorWithTextUIElement : UIElement
    {
        public EditorWithTextUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        /// <summary>The editor drawn by this element.</summary>
        public EmbeddableEditorBase Editor { get; set; }

        public EmbeddableEditorOwnerBase Owner { get; set; }

        public object OwnerContext { get; set; }

        public bool IsInEditMode
        {
            get { return Editor != null && Editor.IsInEditMode; }
        }
    }

    public class EditorWithTextDisplayTextUIElement : UIElement
    {
        public EditorWithTextDisplayTextUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class SpinScrollButtonUIElement : UIElement
    {
        public SpinScrollButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public Appearance Appearance { get; set; }

        public System.Windows.Forms.ScrollButton Direction { get; set; }

        public SpinButtonTypes SpinButtonType { get; set; }
    }

    public class TextUIElement : UIElement
    {
        public TextUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public string Text { get; set; }

        public System.Drawing.Rectangle TextArea
        {
            get { return RectInsideBorders; }
        }
    }

    public class OptionButtonIndicatorUIElement : UIElement
    {
        public OptionButtonIndicatorUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class EditorWithComboDropDownButtonUIElement : UIElement
    {
        public EditorWithComboDropDownButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class CheckMarkUIElement : UIElement
    {
        public CheckMarkUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class CheckIndicatorUIElement : UIElement
    {
        public CheckIndicatorUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ArrowUIElement : UIElement
    {
        public ArrowUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ValueListItemUIElement : UIElement
    {
        public ValueListItemUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public ValueListItem ValueListItem { get; set; }

        public bool IsHotTracking { get; set; }
    }

    public class ScrollTrackSubAreaUIElement : UIElement
    {
        public ScrollTrackSubAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ScrollbarIntersectionUIElement : UIElement
    {
        public ScrollbarIntersectionUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ScrollTrackUIElement : UIElement
    {
        public ScrollTrackUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ScrollThumbUIElement : UIElement
    {
        public ScrollThumbUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ScrollArrowUIElement : UIElement
    {
        public ScrollArrowUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class ButtonUIElement : UIElement
    {
        public ButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public Appearance Appearance { get; set; }

        /// <summary>
        /// Nothing in this stub raises ElementClick, while in Infragistics the button element
        /// raises it when it is clicked; here handlers are only attached and then dropped by
        /// Dispose.
        /// </summary>
        public event UIElementEventHandler ElementClick;

        public void Dispose()
        {
            ElementClick = null;
        }
    }

    public class CheckMarkImageUIElement : UIElement
    {
        public CheckMarkImageUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public System.Drawing.Image Image { get; set; }
    }

    public class ExpansionIndicatorUIElement : UIElement
    {
        public ExpansionIndicatorUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class CloseButtonUIElement : UIElement
    {
        public CloseButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class OptionSetOptionButtonUIElement : UIElement
    {
        public OptionSetOptionButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public System.Windows.Forms.CheckState CheckState { get; set; }
    }

    public class CheckEditorCheckBoxUIElement : UIElement
    {
        public CheckEditorCheckBoxUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public System.Windows.Forms.CheckState CheckState { get; set; }
    }

    public class FlyoutResizeHandleUIElement : UIElement
    {
        public FlyoutResizeHandleUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class CalendarDropDownButtonUIElement : UIElement
    {
        public CalendarDropDownButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class UltraButtonUIElement : UIElement
    {
        public UltraButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public System.Windows.Forms.IButtonControl Button { get; set; }

        public bool IsMouseDown { get; set; }
    }

    public class UltraFormDockAreaResizeUIElement : UIElement
    {
        public UltraFormDockAreaResizeUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public System.Windows.Forms.Border3DSide BorderSides { get; set; }
    }

    public class NavigationPaneExpansionButtonUIElement : UIElement
    {
        public NavigationPaneExpansionButtonUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PinButtonUIElement : UIElement
    {
        public PinButtonUIElement(UIElement parent)
            : base(parent)
        {
        }

        public bool Pinned { get; set; }
    }

}

namespace Infragistics.Win
{
    public class ImageAndTextUIElement : UIElement
    {
        public ImageAndTextUIElement(UIElement parent)
            : base(parent)
        {
        }

        public class ImageAndTextDependentImageUIElement : UIElement
        {
            public ImageAndTextDependentImageUIElement(UIElement parent)
                : base(parent)
            {
            }
        }

        public class ImageAndTextDependentTextUIElement : UIElement
        {
            public ImageAndTextDependentTextUIElement(UIElement parent)
                : base(parent)
            {
            }
        }
    }

    /// <summary>A button element showing an image and a text; clicking it calls ButtonClick.</summary>
    public class ImageAndTextButtonUIElement : UIElement
    {
        public ImageAndTextButtonUIElement(UIElement parent)
            : base(parent)
        {
        }

        public bool UseDefaultAppearance { get; set; } = true;

        public Appearance Appearance { get; set; }

        public string Text { get; set; }

        public System.Drawing.Image Image { get; set; }

        /// <summary>The area inside the button's borders.</summary>
        public System.Drawing.Rectangle RectInsideButtonBorders
        {
            get { return RectInsideBorders; }
        }

        protected virtual bool ButtonClick()
        {
            return false;
        }

        /// <summary>Called when the button's check state changes.</summary>
        protected virtual void OnCheckStateChange()
        {
        }

        /// <summary>Called by the control that hosts the element when it is clicked.</summary>
        internal bool PerformClick()
        {
            return ButtonClick();
        }
    }
}
