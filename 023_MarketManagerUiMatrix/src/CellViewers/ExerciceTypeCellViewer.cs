using System;
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Shows the exercise type (european or american) of an option as translated text.
	/// </summary>
	public class ExerciceTypeCellViewer : CellViewer
	{
		public ExerciceTypeCellViewer(Painters painter):base(painter)
		{
		}

		public override string GetCellText(MatrixCell cell)
		{
			if (cell.Value != null)
			{
				string exerciseType = cell.Value.ToString();
				// Only the codes 0 and 1 are mapped; padding is trimmed first.
				if (exerciseType.Trim().Equals("0"))
				{
					return AppUtils.Translations["QUOTELIST.CELLVIEWER_Europäisch"];
				}
				if (exerciseType.Trim().Equals("1"))
				{
					return AppUtils.Translations["QUOTELIST.CELLVIEWER_Amerikanisch"];
				}
			}
			// Null or any other code shows as empty text.
			return "";
		}
	}
}
