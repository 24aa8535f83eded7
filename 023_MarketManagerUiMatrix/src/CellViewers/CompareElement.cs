/*
 * Holds one titled comparison value with its field change and a layout rectangle, and acts as a
 * tooltip cell whose text, size and position all come from stored state. Callers set Rectangle and
 * TooltipText after construction; the width, height, location and fitted-size members read that
 * rectangle, and painting draws nothing.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using System.Drawing;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class CompareElement : ITooltipCell, IToolTipSupported
    {
        private string title;
        private double doubleValue;
        private string valueText;
        private FieldChange change;
        private Rectangle rect;

        /// <summary>
        /// Chains to the three-argument constructor first, then stores valueText, which
        /// ValueToString returns ahead of any numeric formatting.
        /// </summary>
        public CompareElement(string text, double value, string valueText, FieldChange change) : this(text, value, change)
        {
            this.valueText = valueText;
        }

        /// <summary>
        /// The format string is only used by ValueToString when no valueText is present.
        /// </summary>
        private CompareElement(string text, double value, FieldChange change, string format) : this(text, value, change)
        {
            this.format = format;
        }
        string format = "";
        CellToolTip toolTipParent = null;
        string tooltipText = "";

        public CompareElement(string text, double value, FieldChange change)
        {
            title = text;
            doubleValue = value;
            this.change = change;
        }

        public double CompareValue
        {
            get { return doubleValue; }
            set { doubleValue = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public string ValueText
        {
            get { return valueText; }
            set { valueText = value; }
        }

        public Rectangle Rectangle
        {
            get { return rect; }
            set { rect = value; }
        }
        public string TooltipText
        {
            get { return tooltipText; }
            set { tooltipText = value; }
        }
        public FieldChange Change
        {
            get { return change; }
            set { change = value; }
        }

        /// <summary>
        /// Picks the text in order: non-empty valueText, else doubleValue with format, else plain
        /// ToString. For example, 2.5 with format "0.00" gives "2.50", with the decimal separator
        /// taken from the current culture.
        /// </summary>
        public string ValueToString()
        {
            if (!string.IsNullOrEmpty(valueText))
            {
                return valueText;
            }
            else
            {
                return string.IsNullOrEmpty(format) ? doubleValue.ToString() : doubleValue.ToString(format);
            }
        }

        /// <summary>
        /// The mouse location is ignored; the same text is returned everywhere, and it stays empty
        /// until TooltipText is set.
        /// </summary>
        public string GetCellText(Point mouseLocation)
        {
            return tooltipText;
        }

        /// <summary>
        /// Adds one pixel to each side of the stored rectangle, so 40x12 yields 41x13; graphics is
        /// not used.
        /// </summary>
        public Size GetFittedSize(GdiGraphics graphics)
        {
            return new Size(rect.Width + 1, rect.Height + 1);
        }

        public int Height
        {
            get { return rect.Height; }
        }

        public Point Location
        {
            get { return rect.Location; }
        }

        /// <summary>
        /// Draws nothing, so the cell has no visible content of its own.
        /// </summary>
        public void PaintCell(GdiGraphics graphics, Rectangle rect)
        {
        }

        public CellToolTip ParentToolTip
        {
            get
            {
                return this.toolTipParent;
            }
            set
            {
                this.toolTipParent = value;
            }
        }

        public int Width
        {
            get { return rect.Width; }
        }

        public bool IsToolTipSupported
        {
            get { return true; }
        }
    }
}
