using System.Windows.Forms;

using Raldator.Gdi;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// A CellViewer for MatrixCells with a Value of the type double.
    /// Shows the value with rendering options such as Color: red if in between min and max values.
    /// </summary>
    public class AbsValueColoredCellViewer : CellViewer
    {
        /// <summary>
        /// Creates a new MM.Ui.Matrix.AbsValueColoredCellViewer with a Reference to the passed collection of painters.
        /// </summary>
        /// <param name="painters">a collection of known painter mappings</param>
        public AbsValueColoredCellViewer(Painters painters)
            : base(painters)
        {
        }

        /// <summary>
        /// Wenn das Cell.Field.FieldChange auf UnKnown steht, gibt die Methode Unknown,Unchanged,Increase oder Decrease zurück
        /// </summary>
        /// <remarks>
        /// cell.FieldChange wird ausgewertet. Liegt hier einer von den drei anderen Werten vor, salopp gesagt ist FieldChange != Unknown,
        /// so wird dieser zurück gegeben.
        /// Steht das FieldChange auf Unknown und ist kein PredefinedFieldChange gesetzt, wird mittels der Methode ValueCompare verglichen ob cell.Value größer, kleiner oder gleich 0 ist und das Ergebnis zurück gegeben.
        /// </remarks>
        /// <param name="cell"></param>
        /// <returns></returns>
        protected override FieldChange GetFieldChange(MatrixCell cell)
        {
            // A change already known on the cell takes precedence over PredefinedFieldChange and
            // over the sign of the value.
            if (cell.FieldChange != FieldChange.Undefined)
                return cell.FieldChange;
            else
            {
                if (this.PredefinedFieldChange == FieldChange.Undefined)
                {
                    // Without a known change, the sign of the value decides: 3.5 gives Increase, 0
                    // gives Unchanged, -2 gives Decrease.
                    switch (ValueCompare(cell.Value, 0))
                    {
                        case 1:
                            return FieldChange.Up;
                        case 0:
                            return FieldChange.Neutral;
                        case -1:
                            return FieldChange.Down;
                        // CompareTo may return values other than -1, 0 and 1, and those become
                        // Unknown.
                        default:
                            return FieldChange.Undefined;
                    }
                }
                else return this.PredefinedFieldChange;
            }
        }

        /// <summary>
        /// Paints the value to the screen.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="graphics"></param>
        /// <param name="painter"></param>
        /// <param name="rect"></param>
        /// <remarks>painter wird uebergeben!</remarks>
        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            // Workaround für die Pflege-Matrix, auf der nur einzelne Spalten eine FieldChange-Anzeige haben dürfen
            if (((cell as ValueCell)).Column.ChangePainting && ((cell as ValueCell)).ChangePainting)
            {
                // Change painting requires both the column and the cell to enable it; the cell
                // must be a ValueCell, or the cast yields null and this throws.
                painter.PaintFieldChange(graphics, GetCellText(cell), this.GetFieldChange(cell), rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
            }
            else
            {
                if (cell.Value != null)
                {
                    if (cell.Value is double)
                        painter.PaintAbsolute(graphics, GetCellText((MatrixCell)cell), ((double)((MatrixCell)cell).Value), rect, HorizontalMargin, VerticalMargin, this.GetTextOptions(cell), GetOptions(cell));
                    else if (cell.Value is long)
                        painter.PaintAbsolute(graphics, ((long)cell.Value), GetCellFormat(cell), rect, HorizontalMargin, VerticalMargin, this.GetTextOptions(cell), GetOptions(cell));
                    else if (cell.Value is NumericField)
                    {
                        var numericCell = (NumericField)cell.Value;
                        // With a suffix ending in "%", the value is drawn from the preformatted
                        // cell text; otherwise the painter formats the field itself.
                        if (Suffix.EndsWith("%"))
                        {
                            if (numericCell.IsDoubleValue)
                                painter.PaintAbsolute(graphics, GetCellText((MatrixCell)cell), numericCell.DoubleValue, rect, HorizontalMargin, VerticalMargin, this.GetTextOptions(cell), GetOptions(cell));
                            else
                                painter.PaintAbsolute(graphics, GetCellText((MatrixCell)cell), numericCell.IntegerValue, rect, HorizontalMargin, VerticalMargin, this.GetTextOptions(cell), GetOptions(cell));
                        }
                        else
                        {
                            painter.PaintAbsolute(graphics, (numericCell), GetCellFormat(cell), rect, HorizontalMargin, VerticalMargin, this.GetTextOptions(cell), GetOptions(cell));
                        }
                    }
                }
                else
                {
                    // A null value falls back to the base viewer; a non-null value of any other
                    // type paints nothing.
                    base.Paint(cell, graphics, painter, rect);
                }
            }
        }


        /// <summary>
        /// Apply the View the contains the passed matrix cell
        /// </summary>
        /// <param name="obj">an IPainterApplicable instance</param>
        /// <param name="cell"></param>
        /// <param name="options"></param>
        public override void ApplyCell(IPainterApplicable obj, MatrixCell cell, PainterOptions options)
        {
            PainterBase painter = PainterCollection.GetPainter(this);
            // Workaround für die Pflege-Matrix, auf der nur einzelne Spalten eine FieldChange-Anzeige haben dürfen
            var cell1 = cell as ValueCell;
            if (cell1.Column.ChangePainting && (cell as ValueCell).ChangePainting)
            {
                painter.ApplyFieldChange(obj, GetCellText((MatrixCell)cell), GetFieldChange(cell), HorizontalMargin, VerticalMargin, GetTextOptions(cell), options);
            }
            else
            {
                if (cell.Value != null)
                {
                    if (cell.Value is double)
                        painter.ApplyAbsolute(obj, GetCellText((MatrixCell)cell), ((double)cell.Value), HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
                    else if (cell.Value is long)
                        painter.ApplyAbsolute(obj, GetCellText((MatrixCell)cell), ((double)(long)cell.Value), HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
                    else if (cell.Value is NumericField)
                    {
                        var numericCell = (NumericField)cell.Value;
                        if (numericCell.IsDoubleValue)
                            painter.ApplyAbsolute(obj, GetCellText((MatrixCell)cell), (numericCell.DoubleValue), HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
                        else
                            painter.ApplyAbsolute(obj, GetCellText((MatrixCell)cell), (numericCell.IntegerValue), HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
                    }
                }
                else
                {
                    base.ApplyCell(obj, cell, options);
                }
            }
        }

        /// <summary>
        /// vergleicht die Instanzen x mit Int
        /// </summary>
        /// <param name="x">Ein Feldtyp MarketManager.Data.Fields.Field x</param>
        /// <param name="compareObj">compareObj in Form von int</param>
        /// <returns>-1, 0 oder 1</returns>
        public static int ValueCompare(object x, int compareObj)
        {
            // A null value counts as equal to the comparison value.
            if (x == null)
                return 0;
            else
            {
                // A Field that holds neither an integer nor a double falls through to the type
                // checks below and ends in the ArgumentException.
                if (x is Field)
                {
                    Field val = (Field)x;

                    if (val.IsIntegerValue)
                        return ValueCompare(val.IntegerValue, compareObj);
                    else if (val.IsDoubleValue)
                        return ValueCompare(val.DoubleValue, compareObj);
                }
                if (x is int)
                    return ((int)x).CompareTo(compareObj);
                else if (x is double)
                    return ((double)x).CompareTo(compareObj);
                else if (x is decimal)
                    return ((decimal)x).CompareTo(compareObj);
                else if (x is long)
                    return ((long)x).CompareTo(compareObj);
                else
                    throw new System.ArgumentException("falscher Parameter in MM.Ui.Matrix.AbsValueColoredCellViewer.ValueCompare. Object x ist vom Type " + x.GetType().ToString());
            }
        }
    }
}
