/*
 * Shared base for viewers that draw a row of up to MaxCount elements. TryParseInt turns the cell
 * value into a count, and GetCorrectRectangle widens the paint area so every element keeps
 * MinElementWidth.
 */
using System;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class PaintElementCellViewer : CellViewer , ISelfPaintedForReport
    {
        protected int MaxCount;
        protected int MinElementWidth;

        public PaintElementCellViewer(Painters painter, int maxCount, int minElementWidth)
            : base(painter)
        {
            this.MaxCount = maxCount;
            this.MinElementWidth = minElementWidth;
        }

        /// <summary>
        /// Returns false for a null value (value 0) or when parsing throws, and true otherwise.
        /// Even on true, value stays -1 when a field is invalid or the text is empty. A negative
        /// int skips the first branch and is parsed from its text, so -3 gives true and -3; callers
        /// must check the range.
        /// </summary>
        protected bool TryParseInt(MatrixCell cell, out int value)
        {
            value = -1;
            try
            {
                if (cell.Value == null)
                {
                    value = 0;
                    return false;
                }

                if (cell.Value is int && ((int)cell.Value >= 0))
                {
                    value = (int)cell.Value;
                }
                else if (cell.Value is IntegerField)
                {
                    IntegerField ifield = (IntegerField)cell.Value;
                    if (ifield.HasValidValue)
                    {
                        value = (int)ifield.IntegerValue;
                    }
                }
                else if (cell.Value is Field)
                {
                    Field field = (Field)cell.Value;
                    if (field.HasValidValue && field.Value != null)
                    {
                        value = int.Parse(field.ToString());
                    }
                }
                else if (!string.IsNullOrEmpty(cell.Value.ToString()))
                {
                    value = int.Parse(cell.Value.ToString());
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        protected int GetMinWidth()
        {
            // Example: 7 elements of 14 pixels with a margin of 2 give 98 + 4 = 102.
            return (MaxCount * MinElementWidth) + (2 * HorizontalMargin);
        }

        protected global::System.Drawing.Rectangle GetCorrectRectangle(Rectangle bounds)
        {
            // Rectangle is a struct, so only the copy is widened. Height and position stay the
            // same, and bounds that are already wide enough come back unchanged.
            Rectangle correctRectangle = bounds;
            int minwidth = GetMinWidth();
            if (correctRectangle.Width < minwidth)
                correctRectangle.Width = minwidth;
            return correctRectangle;
        }
    }
}
