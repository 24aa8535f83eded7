namespace MarketManager.Ui.Look
{
    /// <summary>
    /// An appearance of the configuration area of a window; its ThemeProperty paths are read
    /// below the theme's Config element.
    /// </summary>
    public interface IConfigAppearance : IAppearance
    {
    }
}
