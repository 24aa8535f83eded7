/*
 * Selects default, fixed, flexible, or title-and-value fixed column width layouts.
 */
namespace MarketManager.Ui.Matrix
{
    public enum LayoutType
    {
        Default = 0,
        ColumnWidthFixed = 1,
        ColumnWidthFlexible = 2,
        TitleAndValueFixedWidths = 3
    }
}
