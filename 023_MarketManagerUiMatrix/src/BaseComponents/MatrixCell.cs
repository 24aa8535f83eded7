/*
 * Holds a cell's value and the text that overrides it, and hands painting, display text, fitted
 * size, appearance and tooltip support to its CellViewer when one is set. Without a viewer it
 * falls back to the raw text or to Size. The Value and Text setters raise OnValueChanged only on a
 * real change. Setting Text also updates StringLength, which raises OnTextLengthChanged first. All
 * positions and sizes are 0 here; derived cells override Left, Top, Width and Height, and Right,
 * Bottom, Size and the rectangles follow from those.
 */
using System;
using System.Drawing;

using Raldator.Gdi;

using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// Base of every cell of the matrix: holds the value, the text that overrides it, the
    /// viewer and editor, and the style and element properties the viewers read. Its position
    /// comes from the derived cell (a ValueCell takes it from its row and column).
    /// </summary>
    public class MatrixCell : ITooltipCell, IToolTipSupported, IDisposable
    {
        /// <summary>
        /// The handler receives the cell and its new StringLength.
        /// </summary>
        public delegate void OnTextLengthChangedHandler(MatrixCell cell, int maxLength);

        public delegate void OnValueChangedHandler(MatrixCell cell);

        /// <summary>Raised when the longest text of the cell grows.</summary>
        public event OnTextLengthChangedHandler OnTextLengthChanged;

        /// <summary>Raised when Value or Text is set to something else.</summary>
        public event OnValueChangedHandler OnValueChanged;

        /// <summary>Average width of one character in pixels, and the margin around a text.</summary>
        private const int CharWidth = 7, TextMargin = 4;

        private object value;
        private string text = "";
        private int stringLength;
        private CellViewer cellViewer;
        private CellEditor cellEditor;
        private FieldChange fieldChange = FieldChange.Undefined;
        private bool changePainting = true;
        private bool isSelected;
        private string instrument = "";
        private CellToolTip parentToolTip;
        private readonly StyleProperties styleProperties = new StyleProperties();
        private readonly ElementProperties cellProperties = new ElementProperties();

        public MatrixCell(object value)
        {
            this.value = value;
        }

        /// <summary>Width in pixels that a text of the given length needs.</summary>
        public static int GetWidthForStringLenght(int stringLength)
        {
            // For example, 10 characters need 10*7+4 = 74 pixels, and 0 characters still need the
            // 4-pixel margin.
            return stringLength * CharWidth + TextMargin;
        }

        public virtual object Value
        {
            get { return value; }
            set
            {
                // The static object.Equals treats two nulls as equal and otherwise compares with
                // the value's own Equals, so boxed numbers that are equal raise no event.
                if (!Equals(this.value, value))
                {
                    this.value = value;
                    RaiseValueChanged();
                }
            }
        }

        /// <summary>Text shown instead of the formatted value; null or empty shows the value.</summary>
        public virtual string Text
        {
            get { return text; }
            set
            {
                // String inequality compares content, so assigning an equal string raises nothing.
                if (text != value)
                {
                    text = value;
                    // Setting null leaves StringLength as it was, while an empty string sets it to
                    // 0.
                    if (text != null)
                    {
                        StringLength = text.Length;
                    }
                    RaiseValueChanged();
                }
            }
        }

        public void SetValueAndText(object value, string text)
        {
            // The value is stored without its own event. The Text setter may raise OnValueChanged
            // if the text changed, and the line below raises it again, so listeners see one or two
            // calls.
            this.value = value;
            Text = text;
            RaiseValueChanged();
        }

        /// <summary>The length of the longest displayed string.</summary>
        public virtual int StringLength
        {
            get { return stringLength; }
            set
            {
                // The event fires on any change in length, shrinking as well as growing.
                if (stringLength != value)
                {
                    stringLength = value;
                    if (OnTextLengthChanged != null)
                    {
                        OnTextLengthChanged(this, stringLength);
                    }
                }
            }
        }

        public virtual CellViewer CellViewer
        {
            get { return cellViewer; }
            set { cellViewer = value; }
        }

        public virtual CellEditor CellEditor
        {
            get { return cellEditor; }
            set { cellEditor = value; }
        }

        public FieldChange FieldChange
        {
            get { return fieldChange; }
            set { fieldChange = value; }
        }

        public bool ChangePainting
        {
            get { return changePainting; }
            set { changePainting = value; }
        }

        /// <summary>
        /// Set by the table while the cell is in its selection.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public string Instrument
        {
            get { return instrument; }
            set { instrument = value; }
        }

        public StyleProperties StyleProperties
        {
            get { return styleProperties; }
        }

        public ElementProperties CellProperties
        {
            get { return cellProperties; }
        }

        #region position and size

        public virtual int Left { get { return 0; } }

        public virtual int Top { get { return 0; } }

        /// <summary>
        /// Right and Bottom are derived from Left plus Width and Top plus Height, so a derived cell
        /// only has to override those.
        /// </summary>
        public virtual int Right { get { return Left + Width; } }

        public virtual int Bottom { get { return Top + Height; } }

        public virtual int Width { get { return 0; } }

        public virtual int Height { get { return 0; } }

        public virtual Size Size
        {
            get { return new Size(Width, Height); }
        }

        public virtual Point RelativeLocation
        {
            get { return new Point(Left, Top); }
        }

        public virtual GdiRectangle RelativeRectangle
        {
            get { return new GdiRectangle(Left, Top, Right, Bottom); }
        }

        public Point Location
        {
            get { return RelativeLocation; }
        }

        #endregion position and size

        public IAppearance GetAppearance()
        {
            return CellViewer != null ? CellViewer.GetAppearance() : null;
        }

        public string GetCellText()
        {
            // Without a viewer the stored text is returned as is, even when it is empty; the value
            // is not formatted.
            return CellViewer != null ? CellViewer.GetCellText(this) : text;
        }

        public virtual void PaintCell(GdiGraphics gdiGraphics)
        {
            if (CellViewer != null)
            {
                CellViewer.Paint(this, gdiGraphics);
            }
        }

        #region ITooltipCell

        public string GetCellText(Point mouseLocation)
        {
            return CellViewer != null ? CellViewer.GetCellText(this, mouseLocation) : text;
        }

        public Size GetFittedSize(GdiGraphics graphics)
        {
            // Without a viewer the fallback is Size, which is empty unless a derived cell
            // overrides Width and Height.
            return CellViewer != null ? CellViewer.GetFittedSize(graphics, this) : Size;
        }

        public CellToolTip ParentToolTip
        {
            get { return parentToolTip; }
            set { parentToolTip = value; }
        }

        public void PaintCell(GdiGraphics graphics, Rectangle rect)
        {
            if (CellViewer != null)
            {
                CellViewer.Paint(this, graphics, new GdiRectangle(rect));
            }
        }

        public virtual bool IsToolTipSupported
        {
            get { return CellViewer != null && CellViewer.IsToolTipSupported; }
        }

        #endregion ITooltipCell

        public virtual void Dispose()
        {
            // The link is cleared from both sides, so the tooltip no longer refers to this cell.
            // The subscribers of the two events are left in place.
            if (parentToolTip != null)
            {
                parentToolTip.Cell = null;
                parentToolTip = null;
            }
            cellViewer = null;
            cellEditor = null;
        }

        private void RaiseValueChanged()
        {
            // With no subscribers, the change passes silently.
            if (OnValueChanged != null)
            {
                OnValueChanged(this);
            }
        }
    }
}
