/*
 * Names which column property changed: visibility, name or index, or None.
 */
namespace MarketManager.Ui.ColumnConfiguration
{
    public enum ColumnPropertiesChangeType
    {
        None,
        VisibleChanged,
        NameChanged,
        IndexChanged
    }
}
