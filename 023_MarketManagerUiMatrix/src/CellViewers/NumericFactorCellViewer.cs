/*
 * Displays a number multiplied by a factor, formatted and followed by a suffix. The default setup
 * multiplies by 100 with the format ##0.00 and no suffix.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for NumericFactorCellViewer.
	/// </summary>
	public class NumericFactorCellViewer : CellViewer
	{
		protected double factor;
		/// <summary>
		/// For example, 0.1234 is shown as "12.34".
		/// </summary>
		public NumericFactorCellViewer(Painters painter):this(100, string.Empty, "##0.00", painter)
		{
		}

		public NumericFactorCellViewer(double factor, string suffix, string format, Painters painter):base(painter)
		{
			this.factor = factor;
			this.Suffix = suffix;
			this.Format = format;
		}

		public override string GetCellText(MatrixCell cell)
		{
			double fieldValue = double.NaN;
			if (cell.Value is Field)
			{
				Field numField = (Field)cell.Value;
				fieldValue = numField.DoubleValue;
			}
			else if (cell.Value is double)
			{
				fieldValue = (double)cell.Value;
			}

			// NaN here means the value was neither a Field nor a double, or was itself NaN, and
			// such cells show empty text.
			if (!double.IsNaN(fieldValue))
			{
				string FORMAT = "{0}{1}";
				if (!string.IsNullOrEmpty(Format))
				{
					return string.Format(FORMAT, (fieldValue * factor).ToString(Format), this.Suffix);
				}
				else
				{
					// Without a format, the product's default ToString is used, for example 12.5
					// plus the suffix.
					return string.Format(FORMAT, (fieldValue * factor).ToString(), this.Suffix);
				}
			}

			return "";
		}
	}
}
