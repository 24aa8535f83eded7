/*
 * Formats numeric fields. A double value with a non-empty cell format uses that format, and any
 * other valid value uses FieldPainter's shortened string. Invalid values and values that are not a
 * Field give empty text.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for NumericCellViewer.
	/// </summary>
	public class NumericCellViewer:CellViewer
	{
		public NumericCellViewer(Painters painter):base(painter)
		{}

		public override string GetCellText(MatrixCell cell)
		{
			Field numField = cell.Value as Field;
			if (numField != null && numField.HasValidValue)
			{
				string fieldFormat = GetCellFormat(cell);
				if (numField.IsDoubleValue && fieldFormat.Length>0)
				{					
					return numField.DoubleValue.ToString(fieldFormat);
				}
								
				// This cast requires the Field to be a NumericField and throws for any other Field
				// type.
				return FieldPainter.GetShortenedString((NumericField)numField);
			}
			return "";
		}
	}
}
