/*
 * Paints the value cells of the time-and-sales table and applies their look to design areas. The
 * base is built with no cell, so one viewer can serve many cells, each passed in with every call.
 * Before painting, the cell's Text is rebuilt from its stored value if the column has a format. A
 * cell with a known change then goes to the field-change painter, and any other cell goes to the
 * default painter. Text is always bold; the colors depend on whether the row is alternate.
 */
using System;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.TimeAndSales.CellViewers
{
    public class ValueCellViewer : CellViewer
    {
        public ValueCellViewer() : base(null)
        { }

        public void PaintForeground(GdiGraphics graphics, PainterBase painter, Rectangle drawRect, ValueCell cell, ColumnHeader column)
        {
            // Text is rebuilt on every paint from CellValue and the column's format; with no
            // format, the Text set when the value was stored is kept.
            SetCellText(cell, column.ColumnProperty);

            if (cell.Change != FieldChange.Undefined)
            {
                painter.PaintFieldChange(graphics, cell.Text, cell.Change, drawRect, this.HorizontalMargin, this.VerticalMargin,
                    cell.Column.ColumnProperty.TextOptions, GetPainterOptions(cell));
            }
            else
            {
                painter.PaintDefault(graphics, cell.Text, Field.DataQuality.Good, drawRect, this.HorizontalMargin, this.VerticalMargin,
                    cell.Column.ColumnProperty.TextOptions, GetPainterOptions(cell));
            }
        }

        private static void SetCellText(ValueCell valueCell, ColumnProperty cp)
        {
            if (valueCell.CellValue != null)
            {
                if (!string.IsNullOrEmpty(cp.Format))
                {
                    // Each cast must match the boxed type of CellValue exactly; value types not
                    // listed here leave Text unchanged.
                    switch (cp.ValueType)
                    {
                        case ValueFieldType.Double:
                            valueCell.Text = DoubleField.GetString((double)valueCell.CellValue, cp.Format, false, false);
                            break;
                        case ValueFieldType.Int:
                            valueCell.Text = IntegerField.GetString((int)valueCell.CellValue, cp.Format, false);
                            break;
                        case ValueFieldType.DateTime:
                            valueCell.Text = DateTimeField.GetString((DateTime)valueCell.CellValue, cp.Format, false);
                            break;
                    }
                }
            }
        }

        internal override PainterOptions GetPainterOptions(Cell cell)
        {
            PainterColors pc;
            // Casts to ValueCell, so only value cells may be passed; the row alone chooses between
            // alternate and default colors.
            if (((ValueCell)cell).Row.IsAlternate)
                pc = PainterColors.Alternate;
            else
                pc = PainterColors.Default;

            return new PainterOptions(PainterFont.Bold, pc);
        }

        public override void ApplyAppearance(PainterBase painter, IPainterApplicable obj, Cell cell)
        {
            var vc = (ValueCell)cell;
            // Unlike painting, this does not rebuild Text, so the cell's current Text is applied
            // as it is.
            if (cell.Change != FieldChange.Undefined)
            {
                painter.ApplyFieldChange(obj, cell.Text, cell.Change, this.HorizontalMargin, this.VerticalMargin, vc.Column.ColumnProperty.TextOptions,
                    GetPainterOptions(cell));
            }
            else
            {
                painter.ApplyDefault(obj, vc.Text, Field.DataQuality.Good, this.HorizontalMargin, this.VerticalMargin, vc.Column.ColumnProperty.TextOptions,
                    GetPainterOptions(cell));
            }
        }
    }
}
