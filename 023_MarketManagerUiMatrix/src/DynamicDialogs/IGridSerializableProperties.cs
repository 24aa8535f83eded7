namespace MarketManager.Ui.Matrix.DynamicDialogs
{
    /// <summary>
    /// Marks the settings interfaces of a grid (decimal places, grid lines, fixed headers and the
    /// like) whose properties the dynamic settings dialog edits.
    /// </summary>
    public interface IGridSerializableProperties
    {
    }
}
