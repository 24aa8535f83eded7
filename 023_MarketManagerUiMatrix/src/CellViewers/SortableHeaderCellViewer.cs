/*
 * Header viewer that draws centred text plus a sort image, using the table header font and colours
 * for every cell.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class SortableHeaderCellViewer : ImageOrTextCellViewer
    {
        public SortableHeaderCellViewer(Painters painters):base(painters, ImageOrTextMode.TextAndImage, new TextOptions(TextAlignment.CenterCenter, true, false))
        {
        }

        protected internal override PainterOptions GetOptions(MarketManager.Ui.Matrix.BaseComponents.MatrixCell cell)
        {
            return new PainterOptions(PainterFont.TableHeader, PainterColors.TableHeader);
        }

        protected override ImageId GetImageId(MatrixCell cell)
        {
	        // Only header manager cells whose target column allows sorting get an image, chosen by
	        // its sort direction. Non-sortable columns, other cells and direction values outside
	        // the three cases get ImageId.None.
	        if (((cell as HeaderManagerCell) != null) && ((cell as HeaderManagerCell).ColumnTo.ColumnProperty.AllowSorting))
	        {
		        switch ((cell as HeaderManagerCell).ColumnTo.ColumnProperty.SortDirection)
		        {
			        case SortDirection.None:
				        return ImageId.Table_Unsorted;
			        case SortDirection.Ascending:
				        return ImageId.Table_Ascending;
			        case SortDirection.Descending:
				        return ImageId.Table_Descending;
		        }
	        }
            return ImageId.None;
        }
    }
}
