namespace MarketManager.Ui.Look
{
    /// <summary>
    /// An appearance of the content area of a window; its ThemeProperty paths are read below the
    /// theme's Content element.
    /// </summary>
    public interface IContentAppearance : IAppearance
    {
    }
}
