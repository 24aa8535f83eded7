/*
 * Serializable grid settings, with each option in its own interface. Every member is a plain
 * get/set pair: booleans for toggles such as alternate row colors, a fixed column header, flags
 * and header text, and integers for decimal places. The decimal-place interfaces also derive from
 * the integer settings interface.
 */
namespace MarketManager.Ui.Matrix.DynamicDialogs
{
    public interface IAlternateRowsColoredSerializableProperties : IGridSerializableProperties
    {
        bool AlternateRowsColored { get; set; }
    }

    public interface IColumnHeaderFixSerializableProperties : IGridSerializableProperties
    {
        bool ColumnHeaderFix { get; set; }
    }

    public interface ICurrencyOptionDecimalPlacesSerializableProperties : IGridIntegerSerializableProperties, IGridSerializableProperties
    {
        int DecimalPlacesPips { get; set; }
        int DecimalPlacesPercent { get; set; }
        int DecimalPlacesPremium { get; set; }
    }

    public interface IDecimalPlacesSerializableProperties : IGridIntegerSerializableProperties, IGridSerializableProperties
    {
        int DecimalPlaces { get; set; }
    }

    public interface IFlagOrISOSerializableProperties : IGridSerializableProperties
    {
        bool FlagsVisible { get; set; }
        bool HeaderTextVisible { get; set; }
    }
}
