namespace MarketManager.Ui
{
    /// <summary>
    /// For controls that can switch GDI double buffering on and off.
    /// </summary>
    public interface IBufferedGraphicsControl
    {
        /// <summary>
        /// definiert ob Double Buffering für GDI aktiviert ist.
        /// </summary>
        bool UseBufferedGdiGraphics { get; set; }
    }
}
