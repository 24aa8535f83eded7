// Stand-in for the element kinds of the grid that the filters look for. They carry no behaviour of their own here.
namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The element of a cell.</summary>
    public abstract class CellUIElementBase : Infragistics.Win.UIElement
    {
        protected CellUIElementBase(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        public UltraGridCell Cell { get; set; }
    }

    public class CellUIElement : CellUIElementBase
    {
        public CellUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Column and SelectableItem are plain properties, null until set; in Infragistics a cell
        /// element gives those of the cell it shows.
        /// </summary>
        public UltraGridColumn Column { get; set; }

        public Infragistics.Shared.ISelectableItem SelectableItem { get; set; }
    }

    public class RowCellAreaUIElement : Infragistics.Win.UIElement
    {
        public RowCellAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class HeaderUIElement : HeaderUIElementBase
    {
        public HeaderUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class SortIndicatorUIElement : Infragistics.Win.UIElement
    {
        public SortIndicatorUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class SiblingRowConnectorUIElement : Infragistics.Win.UIElement
    {
        public SiblingRowConnectorUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }

    public class PreRowAreaUIElement : Infragistics.Win.UIElement
    {
        public PreRowAreaUIElement(Infragistics.Win.UIElement parent)
            : base(parent)
        {
        }
    }
}
