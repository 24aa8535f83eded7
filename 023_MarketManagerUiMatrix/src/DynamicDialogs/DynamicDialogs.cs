/*
 * Declares grid setting contracts; each extends IGridSerializableProperties with one settable flag
 * or number, and the integer contract adds read-only Min and Max bounds.
 */
namespace MarketManager.Ui.Matrix.DynamicDialogs
{
    public interface IGridIntegerSerializableProperties : IGridSerializableProperties
    {
        int Max
        {
            get;
        }
        int Min
        {
            get;
        }
    }

    public interface IGridVisibleSerializableProperties : IGridSerializableProperties
    {
        bool GridVisible { get; set; }
    }

    public interface IHeaderBoxFixSerializableProperties : IGridSerializableProperties
    {
        bool HeaderBoxFix { get; set; }
    }

    /// <summary>
    /// Inherits Min and Max from the integer contract beside the settable interval, but nothing
    /// declared here keeps the interval within that range.
    /// </summary>
    public interface ISortTimerIntervalSerializableProperties : IGridIntegerSerializableProperties, IGridSerializableProperties
    {
        int SortTimerInterval { get; set; }
    }

    public interface IOptimizeRowHeightSerializableProperties : IGridSerializableProperties
    {
        bool OptimizeRowHeight { get; set; }
    }
}
