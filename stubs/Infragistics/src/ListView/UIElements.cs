// Stand-in for the element kinds of the list view that the filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinListView
{
    public class UltraListViewSortIndicatorUIElement : Infragistics.Win.UIElement
    {
        public UltraListViewSortIndicatorUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class UltraListViewGroupHeaderLineUIElement : Infragistics.Win.UIElement
    {
        public UltraListViewGroupHeaderLineUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class UltraListViewItemCheckBoxUIElement : Infragistics.Win.UIElement
    {
        public UltraListViewItemCheckBoxUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Item is a plain property, null until set; in Infragistics the element gives the item it
        /// shows.
        /// </summary>
        public UltraListViewItem Item { get; set; }
    }

    public class UltraListViewColumnHeaderUIElement : Infragistics.Win.UIElement
    {
        public UltraListViewColumnHeaderUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public UltraListViewColumn Column { get; set; }
    }

    public class UltraListViewItemUIElement : Infragistics.Win.UIElement
    {
        public UltraListViewItemUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class UltraListViewItemEditorAreaUIElement : Infragistics.Win.UIElement
    {
        public UltraListViewItemEditorAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
