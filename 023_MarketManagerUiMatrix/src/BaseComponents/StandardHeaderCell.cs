using System.Drawing;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// A header cell of a column: its even headers have the system's control colour, and cells of
    /// other kinds of header (NumericHeaderCell) give their own.
    /// </summary>
    public class StandardHeaderCell : ValueCell
    {
        /// <summary>The column this header stands over; none while the cell is in no table.</summary>
        public Column MyColumn
        {
            get { return Column; }
        }

        public virtual Color GetEvenColor()
        {
            return SystemColors.Control;
        }
    }
}
