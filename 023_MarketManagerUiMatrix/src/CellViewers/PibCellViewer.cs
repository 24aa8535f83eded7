/*
 * Shows the PIB sheet image for cells whose Field holds a valid 1, and gives the same answer
 * through HasPdf under the key "PIB".
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class PibCellViewer : ImageOrTextCellViewer, IDzPdfCellViewer
    {
        public PibCellViewer(Painters painter)
            :base(painter, ImageOrTextMode.Image, ImageId.IMAGE_SHEET_PIB)
        {
        }

        protected override bool ShowImage(MatrixCell cell)
        {
            Field field = cell.Value as Field;
            if (field != null && field.HasValidValue && field.IntegerValue == 1)
            {
                return true;
            }
            return false;
        }
        #region IDzPdfCellViewer Members

        /// <summary>
        /// Calls the virtual ShowImage, so subclasses that override it also change which cells
        /// report a PDF.
        /// </summary>
        public bool HasPdf(MatrixCell cell)
        {
            return ShowImage(cell);
        }

        public string Key
        {
            get { return "PIB"; }
        }

        #endregion
    }
}
