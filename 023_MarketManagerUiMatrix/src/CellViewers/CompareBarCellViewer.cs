/*
 * Draws a cell whose value is a list of CompareElement as vertical bars side by side. Each bar is
 * sized in proportion to its CompareValue, with the value text next to the bar and the element's
 * title in a strip along the cell bottom. Paint resolves a baseline style (bars rising from the
 * bottom, from the middle or hanging from the top) and derives one bar width from the cell width
 * and element count. GetRectangles then lays out the bars and Paint draws each bar, value and
 * title. GetRectangles also stores each rectangle on its element, and GetTooltipCell reuses it to
 * find the bar under a point. Bars are laid out only for the Column type, and a cell value that is
 * not such a list gets an empty default paint.
 */
using Raldator.Gdi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MarketManager.Data.Fields;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class CompareBarCellViewer : CellViewer, ISelfPaintedForReport
    {
        #region Fields

        private CompareBarType type;
        private BarStyle barStyle;
        /// <summary>
        /// NaN means no fixed scale, so GetAbsolutMaxValue takes the largest absolute CompareValue
        /// in the list; any other value fixes the scale instead.
        /// </summary>
        private double maxAbsolutValue = Double.NaN;
        /// <summary>
        /// Pixel height of each text strip: the value label beside a bar and the title row at the
        /// bottom. The layout reserves room for these strips before sizing the bars.
        /// </summary>
        private int heightTextRectangle = 20;
        /// <summary>
        /// Pixel gap between neighbouring bars; value and title rectangles are also widened by this
        /// amount, split across both sides.
        /// </summary>
        private int minPixelDifference = 7;
        
        #endregion

        #region Constructors

        public CompareBarCellViewer(Painters painters, CompareBarType type, BarStyle barStyle) :
            base(painters, new TextOptions(TextAlignment.CenterCenter, true, false))
        {
            this.type = type;
            this.barStyle = barStyle;

            // Column bars get 2 px top and bottom and 15 px left and right; the Row type gets the
            // reverse.
            if (type == CompareBarType.Column)
            {
                this.VerticalMargin = 2;
                this.HorizontalMargin = 15;
            }
            else
            {
                this.HorizontalMargin = 2;
                this.VerticalMargin = 15;
            }
        }

        /// <summary>
        /// With BarStyle.Default, GetBarStyle picks the style from the signs of the values each
        /// time a cell is painted.
        /// </summary>
        public CompareBarCellViewer(Painters painters, CompareBarType type) :
            this(painters, type, BarStyle.Default)
        {
        }

        #endregion

        #region Properties

        public double MaxAbsolutValue
        {
            get { return maxAbsolutValue; }
            set { maxAbsolutValue = value; }
        }

        public int HeightTextRectangle
        {
            get { return heightTextRectangle; }
            set { heightTextRectangle = value; }
        }

        public int MinPixelDifference
        {
            get { return this.minPixelDifference; }
            set { this.minPixelDifference = value; }
        }
        #endregion

        #region Protected Methods

        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            // Any other value, null included, goes to the else branch, which paints empty text
            // using the cell's data quality.
            if (cell.Value is List<CompareElement>)
            {
                List<CompareElement> valueList = (List<CompareElement>)cell.Value;

                if (valueList.Count == 0)
                    return;
                
                // The same style is resolved again inside GetRectangles, and both calls give the
                // same answer for the same list, so labels and bars agree.
                BarStyle bStyle = GetBarStyle(valueList);

                if (type == CompareBarType.Column)
                {
                    int barWidth = GetBarSizeInPixel(valueList, (Rectangle)rect);
                    Rectangle[] rectangles = GetRectangles(valueList, (Rectangle)rect, barWidth);

                    for (int i = 0; i < valueList.Count; i++)
                    {
                        // rectangles[i] belongs to valueList[i], and the alignment decides whether
                        // the value label sits above or below that bar.
                        PaintValueAndText(cell, graphics, painter, valueList[i], (Rectangle)rect, rectangles[i],
                            GetBarAlignment(type, bStyle, valueList[i].CompareValue));
                    }
                }
            }
            else
            {
                painter.PaintDefault(graphics, "", GetDataQuality(cell), (Rectangle)rect, HorizontalMargin, VerticalMargin,
                                     GetTextOptions(cell), GetOptions(cell));
            }
        }

        private void PaintValueAndText(MatrixCell cell, GdiGraphics graphics, PainterBase painter,
            CompareElement compElement, Rectangle cellRectangle, Rectangle barRectangle, StringAlignment valueAlignment)
        {
            // Empty rectangles stand for NaN values or a zero bar width, so such elements get no
            // bar, value or title.
            if (barRectangle.IsEmpty)
                return;
            
            PaintRectangle(graphics, painter, barRectangle, compElement.Change);

            Rectangle valueRectangle = GetValueRectangle(barRectangle, valueAlignment);
            string strValue = compElement.ValueToString();
            TextOptions textOptions = GetTextOptions(cell);

            int valueWidth = painter.MeasureString(graphics, strValue, valueRectangle, 0, 0, textOptions,
                GetPainterFont(cell)).Width;

            // The measured width is compared with the bar width, not with the slightly wider value
            // rectangle. Overflowing text switches to near horizontal alignment, keeps the
            // vertical alignment and sets both trailing option flags to true.
            if (valueWidth > barRectangle.Width)
            {
                textOptions = new TextOptions(
                    new TextAlignment(StringAlignment.Near, textOptions.Alignment.VAlignment), true, true);
            }

            painter.PaintDefault(graphics, strValue, Field.DataQuality.Unknown,
                                 valueRectangle, 0, 0, textOptions, GetOptions(cell));

            // The title always goes in the bottom strip under its bar, whatever the bar style.
            painter.PaintDefault(graphics, compElement.Title, Field.DataQuality.Unknown, 
                GetTextRectangle(barRectangle, cellRectangle), 0, 0, GetTextOptions(cell), GetOptions(cell));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Far bars rise from the bottom, so the label goes above (Near). Near bars hang from the
        /// top, so it goes below (Far). Center puts it above for positive values and below for zero
        /// or negative ones. The Row type and any unmatched style fall through to Near.
        /// </summary>
        private StringAlignment GetBarAlignment(CompareBarType compareBarStyle, BarStyle barStyle, double compareValue)
        {
            switch (compareBarStyle)
            {
                    case CompareBarType.Column:
                        switch (barStyle)
                        {
                            case BarStyle.Far:
                                return StringAlignment.Near;
                            case BarStyle.Center:
                                return (compareValue > 0) ?
                                    StringAlignment.Near : StringAlignment.Far;
                            case BarStyle.Near:
                                return StringAlignment.Far;
                        }
                        break;
                    case CompareBarType.Row:
                        break;
                }

                return StringAlignment.Near;
        }

        private Rectangle GetTextRectangle(Rectangle barRectangle, Rectangle cellRectangle)
        {
            // Example: a bar at Left 20 and Width 30 with a gap of 7 gives x = 20 - 3 = 17
            // (integer division) and width 37, and the strip's top is the cell bottom minus the
            // margin and the strip height.
            return new Rectangle(barRectangle.Left - this.minPixelDifference / 2,
                                  cellRectangle.Bottom - VerticalMargin - heightTextRectangle, 
                                  barRectangle.Width + this.minPixelDifference, heightTextRectangle);
        }

        private Rectangle GetValueRectangle(Rectangle barRectangle, StringAlignment alignment)
        {
            int y = barRectangle.Top;
            
            // For Column, Far puts the label one margin below the bar and Near puts a full strip
            // one margin above it. For the Row type, y stays at the bar top.
            if (type == CompareBarType.Column)
            {
                if (alignment == StringAlignment.Far)
                {
                    y = barRectangle.Bottom + VerticalMargin;
                }
                if (alignment == StringAlignment.Near)
                {
                    y = barRectangle.Top - VerticalMargin - heightTextRectangle;   
                }
            }

            return new Rectangle(barRectangle.Left - this.minPixelDifference / 2, y,
                                 barRectangle.Width + this.minPixelDifference, this.heightTextRectangle);
        }

        /// <summary>
        /// возвращает массив прямоугольников для отрисовки столбцов. Их размер зависит от значений
        /// списка значений, а также от того как позиционирован столбец (снизу, посередине или сверху).
        /// </summary>
        private Rectangle[] GetRectangles(List<CompareElement> valueList, Rectangle rect, int barWidth)
        {
            double absolutMaxValue = GetAbsolutMaxValue(valueList);

            BarStyle bStyle = GetBarStyle(valueList);
            int barMaxHeight = 0;
            int offsetTop = 0;
            Rectangle[] rectangles = new Rectangle[valueList.Count];

            int i = 0;

            if (type == CompareBarType.Column)
            {
                // A zero width leaves every entry as Rectangle.Empty, since that is the default,
                // and the elements' own Rectangle values are left unchanged.
                if (barWidth <= 0)
                    return rectangles;

                int offsetLeft = rect.Left + HorizontalMargin;

                switch (bStyle)
                {
                    case BarStyle.Far:
                        // The bars share the height left after four margins and two strips (values
                        // above the bars, titles below). Example: height 200, margin 2, strip 20
                        // gives 200 - 8 - 40 = 152, and the baseline is bottom - 24, so the
                        // tallest bar's top is 24 px below the cell top.
                        barMaxHeight = rect.Height - 4 * VerticalMargin - 2 * HeightTextRectangle;
                        offsetTop = rect.Bottom - 2 * VerticalMargin - HeightTextRectangle;

                        foreach (CompareElement compareElement in valueList)
                        {
                            int top;

                            if (!double.IsNaN(compareElement.CompareValue))
                            {
                                // Height is |value| * barMaxHeight / max, truncated. Example: -30
                                // with a max of 60 and 152 px gives 76 px. A max of 0 (all values
                                // zero or NaN) draws each bar 1 px tall.
                                int barHeight = absolutMaxValue != 0 ? 
                                    (int)(Math.Abs(compareElement.CompareValue) * barMaxHeight / absolutMaxValue) : 1;
                                top = offsetTop - barHeight;
                                rectangles[i] = new Rectangle(offsetLeft, top, barWidth, barHeight);
                            }
                            else
                                rectangles[i] = Rectangle.Empty;

                            // The rectangle is written back onto the element, so every call,
                            // including those from GetTooltipCell, overwrites the element's stored
                            // layout.
                            valueList[i].Rectangle = rectangles[i];

                            // Each bar starts one bar width plus the gap to the right of the
                            // previous one, matching the width split in GetBarSizeInPixel.
                            offsetLeft += barWidth + minPixelDifference;
                            i++;
                        }
                        break;

                    case BarStyle.Center:
                        // Center halves the free height, with two value strips (above and below)
                        // plus the title strip and five margins. offsetTop is the middle baseline,
                        // so positive bars grow upward from it and zero or negative bars grow
                        // downward.
                        barMaxHeight = (rect.Height - 5 * VerticalMargin - 3 * HeightTextRectangle) / 2;
                        offsetTop = rect.Top + 2 * VerticalMargin + HeightTextRectangle + barMaxHeight;

                        foreach (CompareElement compareElement in valueList)
                        {
                            int top;

                            if (!double.IsNaN(compareElement.CompareValue))
                            {
                                int barHeight = absolutMaxValue != 0 ? 
                                    (int)(Math.Abs(compareElement.CompareValue) * barMaxHeight / absolutMaxValue) : 1;
                                top = offsetTop - (compareElement.CompareValue > 0 ? barHeight : 0);
                                rectangles[i] = new Rectangle(offsetLeft, top, barWidth, barHeight);
                            }
                            else
                                rectangles[i] = Rectangle.Empty;

                            valueList[i].Rectangle = rectangles[i];

                            offsetLeft += barWidth + minPixelDifference;
                            i++;
                        }
                        break;

                    case BarStyle.Near:
                        barMaxHeight = rect.Height - 4 * VerticalMargin - 2 * HeightTextRectangle;
                        // Near bars hang from one margin below the cell top, and their value
                        // labels go underneath.
                        offsetTop = rect.Top + VerticalMargin;

                        foreach (CompareElement compareElement in valueList)
                        {
                            int top;

                            if (!double.IsNaN(compareElement.CompareValue))
                            {
                                int barHeight = absolutMaxValue != 0 ? 
                                    (int)(Math.Abs(compareElement.CompareValue) * barMaxHeight / absolutMaxValue) : 1;
                                top = offsetTop;
                                rectangles[i] = new Rectangle(offsetLeft, top, barWidth, barHeight);
                            }
                            else
                                rectangles[i] = Rectangle.Empty;

                            valueList[i].Rectangle = rectangles[i];

                            offsetLeft += barWidth + minPixelDifference;
                            i++;
                        }
                        break;
                } //switch (bStyle)
            } //if (type == CompareBarType.Column)
            return rectangles;
        }

        internal override int GetFittedWidth(GdiGraphics graphics, MatrixCell cell)
        {
            return base.GetFittedWidth(graphics, cell);
        }
        #endregion
        #region ITooltipCell Members
        public override ITooltipCell GetTooltipCell(MatrixCell cell, Point point)
        {
            if (cell.Value is List<CompareElement>)
            {
                // The layout is rebuilt from the cell's RelativeRectangle, so the point must be in
                // the same coordinates. The first element whose non-empty bar contains the point
                // is returned.
                Rectangle[] rectangles = GetRectangles((List<CompareElement>)cell.Value, (Rectangle)cell.RelativeRectangle,
                    GetBarSizeInPixel((List<CompareElement>)cell.Value, (Rectangle)cell.RelativeRectangle));
                for (int i = 0; i < rectangles.Length; i++)
                    if ((!rectangles[i].IsEmpty) && rectangles[i].Contains(point))
                        return ((List<CompareElement>)cell.Value)[i];
            }
            return null;
        }
        #endregion

        private int GetBarSizeInPixel(List<CompareElement> valueList, Rectangle rect)
        {
            // Example: width 200, margin 15, four bars and a gap of 7 give (200 - 30 - 21) / 4 =
            // 37. Any non-positive result becomes 0.
            int width = valueList.Count > 0 ?
                (rect.Width - 2 * HorizontalMargin - (valueList.Count - 1) * this.minPixelDifference) / valueList.Count : 0;
            if (width <= 0)
                return 0;
            
            return width;
        }

        private void PaintRectangle(GdiGraphics graphics, PainterBase painter, Rectangle rect, FieldChange change)
        {
            // Up maps to 1, Down to -1 and anything else to 0 before the bar is painted.
            int value = change == FieldChange.Up ? 1 : (change == FieldChange.Down ? -1 : 0);

            painter.PaintChartBarAbsolute(graphics, value, rect, 2);
        }

        private double GetAbsolutMaxValue(List<CompareElement> valueList)
        {
            // A fixed scale wins. Otherwise NaN values are skipped and the maximum starts at 0, so
            // an all-NaN list yields 0.
            if (!double.IsNaN(this.maxAbsolutValue))
                return this.maxAbsolutValue;

            double maxValue = 0;

            foreach (CompareElement compareElement in valueList)
            {
                if (!double.IsNaN(compareElement.CompareValue))
                {
                    maxValue = Math.Max(maxValue, Math.Abs(compareElement.CompareValue));
                }
            }

            return maxValue;
        }

        private BarStyle GetBarStyle(List<CompareElement> valueList)
        {
            // Zeros and NaN never change the sign once it is set. Example: {3, 0, -1} meets -1
            // after +1 and gives Center, {-2, NaN, -5} gives Near, and an empty or all-zero list
            // gives Far.
            if (this.barStyle != BarStyle.Default)
                return this.barStyle;

            int barSign = 0;

            foreach (CompareElement ce in valueList)
            {
                if (double.IsNaN(ce.CompareValue))
                    continue;

                if (barSign == 0)
                {
                    barSign = Math.Sign(ce.CompareValue);
                }
                else 
                {
                    if (Math.Sign(ce.CompareValue) != 0)
                        if (barSign != Math.Sign(ce.CompareValue))
                            return BarStyle.Center;
                }
            }

            return (barSign >= 0) ? BarStyle.Far : BarStyle.Near;
        }
    }
}
