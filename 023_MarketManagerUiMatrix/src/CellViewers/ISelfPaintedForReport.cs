namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Marks a cell viewer that draws its cells itself (bars, flags, trends...); a report takes
    /// the painted cell from the viewer instead of its text.
    /// </summary>
    public interface ISelfPaintedForReport
    {
    }
}
