/*
 * A column's name paired with whether it is shown, both settable.
 */
namespace MarketManager.Ui.ColumnConfiguration
{
    public interface IColumnVisibleProperty
    {
        string ColumnName { get; set; }

        bool Visible { get; set; }
    }
}
