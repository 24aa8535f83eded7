namespace MarketManager.Ui
{
    /// <summary>
    /// Marks a control that closes its own data gaps: the main window (022) keeps it connected to
    /// the feed while its pane is hidden or out of view, where other controls are disconnected.
    /// </summary>
    public interface IRequireGapClosing
    {
    }
}
