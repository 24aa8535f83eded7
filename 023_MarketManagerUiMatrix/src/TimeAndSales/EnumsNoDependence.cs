/*
 * Plain enumerations for time and sales: the kind of update, and whether cells or rows are
 * selected.
 */
namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public enum TimeAndSalesUpdateType
    {
        None = 0,
        Ticks = 1,
        Intraday = 2,
        Period = 3,
        Gap = 4,
    }

    public enum SelectedType
    {
        None = 0,
        Cells = 1,
        Rows = 2
    }
}
