/*
 * Config appearance carrying a theme name and a focus color tagged with the "Application.Focus"
 * theme property.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
    public struct ConfigFocusAppearance : IConfigAppearance, IAppearance, IFocusAppearance
    {
        public string ThemeName { get; set; }
        [ThemeProperty("Application.Focus")]
        public Color Focus { get; set; }
    }
}
