using System;
using System.Linq;

using Raldator.Gdi;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Gibt einen einfachen Barchart wieder.
    /// Im Gegensatz zur Methode Paint in der Basisklasse wid in der überlasenen Version
    /// hier geprüft ob der Cell-Value diesen Wert den der GetCellDoubleValue zurück gibt, NaN oder 0 ist.
    /// Wenn also in eimner Happy-Bar kein FieldChange Kurs vorliegt oder auch kein Performance Wert wird auch kein leerer Balken gemalt.
    /// </summary>
    public class BarCellViewerWithoutNulls : BarCellViewer
    {
        /// <summary>
        /// The constructor passes its arguments unchanged to BarCellViewer.
        /// </summary>
        public BarCellViewerWithoutNulls(Painters painters, BarCellViewerType type, int minPixel) :
            base(painters, type, minPixel)
        {
        }

        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, MarketManager.Ui.Look.PainterBase painter, GdiRectangle rect)
        {
            ValueCell valueCell = cell as ValueCell;

            // Bars are scaled to the larger absolute column bound: Min -8 and Max 5 give 8.
            double barRelationVal = Math.Max(Math.Abs(valueCell.Column.Max), Math.Abs(valueCell.Column.Min));
            var fieldChangeValue = GetValueForFieldChange(cell);
            var cellText = GetCellText(cell);

            double performanceValue = GetCellDoubleValue(cell);
            // A bar is drawn only when the field change value is a number and the performance
            // value is nonzero; otherwise only the text is drawn.
            if (!double.IsNaN(fieldChangeValue) && performanceValue != 0)
            {
                painter.PaintBars(graphics, performanceValue, barRelationVal, GetCellFormat(cell), 1,
                    GetFieldChange(cell), rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), HorizontalMargin, GetOptions(cell));
            }
            else
            {
                // This branch draws into cell.RelativeRectangle instead of the supplied rect.
                painter.PaintDefault(graphics, cellText, this.GetDataQuality(cell), cell.RelativeRectangle, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
            }
        }

        /// <summary>
        /// Returns the text cell.Value as string.
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public override string GetCellText(MatrixCell cell)
        {
            double value = GetCellDoubleValue(cell);
            // NaN and 0 produce an empty text, matching the case in which Paint draws no bar.
            if (!double.IsNaN(value) && (value != 0))
            {
                return base.GetCellText(cell);
            }
            else
            {
                return (string.Empty);
            }
        }

        /// <summary>
        /// this Methode create a copy of this BarCellViewerWithoutNulls
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone must create this subclass so the copy keeps skipping empty values;
            // SetProperties copies the remaining settings.
            BarCellViewerWithoutNulls barCellViewerWithoutNulls = new BarCellViewerWithoutNulls(PainterCollection, BarCellViewerType, MinPixel);
            SetProperties(barCellViewerWithoutNulls);
            return barCellViewerWithoutNulls;
        }
    }
}
