/*
 * Groups the three scrollbar colors with a theme name as a configuration appearance.
 */
namespace MarketManager.Ui.Look
{
    public struct ScrollbarAppearance : IConfigAppearance, IScrollbarColorsAppearance
    {
        public string ThemeName
        {
            get;
            set;
        }

        /// <summary>
        /// Each color is tied to its own key under Application.ScrollBar; ThemeName has no key.
        /// </summary>
        [ThemeProperty("Application.ScrollBar.Background")]
        public System.Drawing.Color ScrollbarBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ScrollBar.Foreground")]
        public System.Drawing.Color ScrollbarForeground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ScrollBar.Border")]
        public System.Drawing.Color ScrollbarBorder
        {
            get;
            set;
        }
    }
}
