/*
 * Chooses whether column widths refer to the table or the matrix.
 */
namespace MarketManager.Ui.Matrix
{
    public enum ColumnWidthType
    {
        Table = 0,
        Matrix = 1
    }
}
