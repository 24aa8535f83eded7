/*
 * Default data cell viewer. It draws a highlighted field change while change painting applies, and
 * otherwise defers to CellViewer. Field values are shown through their own ToString when the
 * column has no format. ApplyCell uses the same change rule, without the repaint timer, for
 * painter-applicable targets.
 */
using System;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;
namespace MarketManager.Ui.Matrix.CellViewers
{
    public class StandardCellViewer : CellViewer
    {
        public StandardCellViewer(Painters painters) : base(painters) { }
        public StandardCellViewer(Painters painters, TextOptions textOptions) : base(painters, textOptions) { }

        protected internal override PainterOptions GetOptions(MatrixCell cell)
        {
            return new PainterOptions(GetPainterFont(cell), GetPainterColors(cell), true, true);
        }

        /// <summary>
        /// Assumes a ValueCell, since Column is read through an as-cast. The highlight needs column
        /// change painting, a non-neutral change, and one more condition: with repaint enabled, a
        /// next-repaint time still in the future; with it disabled, the cell's ChangePainting flag.
        /// For example, a repaint time that has already passed means plain painting.
        /// </summary>
        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            DateTime nextRepaintDateTime;
            FieldChange fieldChange = GetFieldChange(cell);
            if ((cell as ValueCell).Column.ChangePainting
                && (
                    (painter.RepaintEnabled && cell.CellProperties.TryGetNextRepaintTimeValue(out nextRepaintDateTime) &&
                     nextRepaintDateTime > DateTime.Now)
                    || (!painter.RepaintEnabled && cell.ChangePainting))
                && fieldChange != FieldChange.Neutral)
            {
                painter.PaintFieldChange(graphics, GetCellText(cell), GetFieldChange(cell), (System.Drawing.Rectangle)rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
            }
            else
            {
                base.Paint(cell, graphics, painter, rect);
            }
        }

        /// <summary>
        /// A Field carries its own change state; other values use the cell's FieldChange.
        /// </summary>
        protected override FieldChange GetFieldChange(MatrixCell cell)
        {
            if (cell.Value is MarketManager.Data.Fields.Field)
            {
                return (cell.Value as MarketManager.Data.Fields.Field).Change;
            }
            else
            {
                return cell.FieldChange;
            }
        }

        /// <summary>
        /// Returns the cell as string.  
        /// </summary>
        public override string GetCellText(MatrixCell cell)
        {
            // A column format takes precedence, so only unformatted columns use the Field's own
            // text.
            if ((cell.Value is MarketManager.Data.Fields.Field) && cell is ValueCell && string.IsNullOrEmpty((cell as ValueCell).Column.ColumnProperty.Format))
            {
                return ((Field)cell.Value).ToString();
            }
            else
            {
                return base.GetCellText(cell);
            }
        }

        /// <summary>
        /// Applies the given cell to the given control.  
        /// </summary> 
        public override void ApplyCell(IPainterApplicable obj, MatrixCell cell, PainterOptions options)
        {
            PainterBase painter = PainterCollection.GetPainter(this);
            FieldChange fieldChange = GetFieldChange(cell);
            // Unlike Paint, only the column and cell ChangePainting flags and the change state
            // decide here; no repaint time is checked.
            if ((cell as ValueCell).Column.ChangePainting && (cell as ValueCell).ChangePainting
                && fieldChange != FieldChange.Neutral)
            {
                painter.ApplyFieldChange(obj, GetCellText(cell), GetFieldChange(cell), HorizontalMargin, VerticalMargin, GetTextOptions(cell), options);
            }
            else
            {
                base.ApplyCell(obj, cell, options);
            }
        }
    }
}
