/*
 * Shows the research sheet image, and reports HasPdf under the key "DZResearch", when the cell
 * holds a valid Field equal to 1 or a plain int 1.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class ResearchCellViewer : ImageOrTextCellViewer , IDzPdfCellViewer
    {
        public ResearchCellViewer(Painters painter)
            :base(painter, ImageOrTextMode.Image, ImageId.IMAGE_SHEET_DZRESEARCH)
        {
        }

        protected override bool ShowImage(MatrixCell cell)
        {
            Field field = cell.Value as Field ;
            if (field != null && field.HasValidValue && field.IntegerValue == 1)
            {
                return true;
            }
            else 
            if (cell.Value is int && (int)cell.Value == 1)
            {
                return true;
            }
            return false;
        }
        
        #region IDzPdfCellViewer Members

        /// <summary>
        /// Delegates to ShowImage so both answers stay identical.
        /// </summary>
        public bool HasPdf(MatrixCell cell)
        {
            return ShowImage(cell);
        }

        public string Key
        {
            get { return "DZResearch";  }
        }

        #endregion
    }
}
