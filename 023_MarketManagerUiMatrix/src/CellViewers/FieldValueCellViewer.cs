/*
 * Paints field values and colours them by their last change when both the column and the cell
 * enable change painting. Otherwise it uses the base rendering. Paint and ApplyCell use the same
 * test, so the screen and the applied output agree. The text comes from the Field itself when the
 * column has no format string.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for FieldValueCellViewer.
	/// </summary>
	public class FieldValueCellViewer : CellViewer
	{
		public FieldValueCellViewer(Painters painters):base(painters)
		{

		}

		public FieldValueCellViewer(Painters painters, TextOptions textOptions):base(painters, textOptions)
		{
		}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			FieldChange changeStatus = GetFieldChange(cell);
			// Change colouring needs the column flag, the cell flag and an actual change (a field's
			// first value has none: Undefined, which the painters do not colour); the cell must be
			// a ValueCell.
			if((cell as ValueCell).Column.ChangePainting && (cell as ValueCell).ChangePainting && changeStatus != FieldChange.Neutral && changeStatus != FieldChange.Undefined)
				painter.PaintFieldChange(graphics, GetCellText(cell), GetFieldChange(cell), rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
			else
				base.Paint (cell, graphics, painter, rect);
		}

		/// <summary>
		/// A Field carries its own change status. Any other value falls back to the status stored
		/// on the cell.
		/// </summary>
		protected override FieldChange GetFieldChange(MatrixCell cell)
		{
			if (cell.Value is Field)
			{
				return ((Field) cell.Value).Change;
			}

			return cell.FieldChange;
		}

		public override string GetCellText(MatrixCell cell)
		{
			// With an empty or null column format, the Field's own ToString is the text. With a
			// format, or for a cell that is not a ValueCell, the base formatting applies.
			if (cell.Value is Field && cell is ValueCell && string.IsNullOrEmpty((cell as ValueCell).Column.ColumnProperty.Format))
			{
				return cell.Value.ToString();
			}
			return base.GetCellText(cell);
		}

		public override void ApplyCell(IPainterApplicable obj, MatrixCell cell, PainterOptions options)
		{
			PainterBase painter = PainterCollection.GetPainter(this);
			FieldChange changeStatus = GetFieldChange(cell);
			// Uses the same condition as Paint, so the applied object gets change colouring
			// exactly when the screen does.
			if((cell as ValueCell).Column.ChangePainting && (cell as ValueCell).ChangePainting && changeStatus != FieldChange.Neutral && changeStatus != FieldChange.Undefined)
				painter.ApplyFieldChange(obj, GetCellText(cell), GetFieldChange(cell), HorizontalMargin, VerticalMargin, GetTextOptions(cell), options);
			else
				base.ApplyCell (obj, cell, options);
		}

		public override object Clone()
		{
			// The clone shares the painter collection and gets a cloned TextOptions.
			return new FieldValueCellViewer(PainterCollection, TextOptions.Clone());
		}

		public override AppearanceConstraints ValidationConstraints
		{
			get 
			{ 
				return AppearanceConstraints.Basic; 
			}
		}
	}
}
