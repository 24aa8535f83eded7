/*
 * Widens the PIB image rule for value cells. A row with an available instrument shows the image
 * for a valid Field equal to 1, and any row shows it when its "PibUrl" parameter is non-empty.
 */
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class PibCellViewer_CapitalMarketFavorites : PibCellViewer
    {
        public static string PibUrlKey = "PibUrl";

        public PibCellViewer_CapitalMarketFavorites(Painters painter)
            : base(painter)
        {
        }
        protected override bool ShowImage(MatrixCell cell)
        {
            if (cell is ValueCell)
            {
                Row row = ((ValueCell)cell).Row;
                if (row.InstrumentAvailable)
                {
                    Field field = cell.Value as Field;
                    if (field != null && field.HasValidValue && field.IntegerValue == 1)
                    {
                        return true;
                    }
                } 
                // Also reached when the instrument is available but the field is not 1; cells that
                // are not value cells never show the image.
                return !string.IsNullOrEmpty(row.GetParameterValue(PibUrlKey));
            }
            return false;
        }
    }
}
