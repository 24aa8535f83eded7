using System.Windows.Forms;

using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// MatrixCell is 1, then cell is depicted with an active "up to date" icon.
    /// </summary>
    public class ActiveAndUpdateCellViewer : ImageOrTextCellViewer
    {
        /// <summary>
        /// Creates a new MM.Ui.Matrix.ActiveAndUpdateCellViewer with a Reference to the passed collection of painters.
        /// </summary>
        /// <param name="painters"></param>
        public ActiveAndUpdateCellViewer(Painters painters) :
            base(painters, ImageOrTextMode.Image)
        {
        }

        /// <summary>
        /// Depending on state of the cells internal value.
        /// 1: via ImageId.ActiveAndUpdated
        /// else: via ImageId.None
        /// </summary>
        /// <param name="cell">the matrix cell</param>
        /// <returns></returns>
        protected override MarketManager.Ui.Look.ImageId GetImageId(MatrixCell cell)
        {
            // The value must be a boxed int; any other type, including null, makes the cast throw.
            if ((int)cell.Value == 1)
            {
                return ImageId.ActiveAndUpdated;
            }
            else
            {
                return ImageId.None;
            }
        }
    }
}
