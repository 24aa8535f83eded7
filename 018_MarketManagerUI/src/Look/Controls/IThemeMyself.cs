namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Marks a control that applies the theme's appearance itself; a hosting dialog leaves it alone.
    /// </summary>
    public interface IThemeMyself
    {
    }
}
