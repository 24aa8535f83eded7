/*
 * Shows a warning image when the cell holds a Field with a positive integer value, or a boxed int
 * above zero. Otherwise it shows no image. Tooltips are turned off for this viewer.
 */
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for NewsCellViewer.
	/// </summary>
	public class NewsCellViewer : ImageOrTextCellViewer
	{
		public NewsCellViewer(Painters painter):base(painter, ImageOrTextMode.Image)
		{
		}

		protected override ImageId GetImageId(MatrixCell cell)
		{
			bool hasBreakingNews = false;
			if (cell.Value is Field)
			{
				Field numField = (Field)cell.Value;

				// For example, a Field whose IntegerValue is 3 shows the image, while 0 or a
				// non-integer Field shows none.
				if (numField != null && numField.IsIntegerValue && numField.IntegerValue > 0)
				{
					hasBreakingNews = true;
				}
			}
			else if (cell.Value is int && (int)cell.Value > 0)
			{
				hasBreakingNews = true;
			}

			if (hasBreakingNews)
			{
				return ImageId.Misc_Warning;
			}
			else
			{
				return ImageId.None;
			}
		}



		public override bool IsToolTipSupported
		{
			get { return false; }
		}
	}
}
