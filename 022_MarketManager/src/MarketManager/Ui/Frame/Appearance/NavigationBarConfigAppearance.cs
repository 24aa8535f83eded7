/*
 * Describes how the navigation bar looks, as one struct implementing the font, enlarged font,
 * default colour, selection colour and border interfaces. Every property except ThemeName carries
 * a ThemeProperty key under "Application.NavigationBar.", linking each value to its theme entry.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Frame.Appearance
{
    public struct NavigationBarConfigAppearance : IConfigAppearance, IAppearance, IDefaultFontAppearance, IEnlargedFontAppearance,
        IDefaultColorsAppearance, ISelectionColorsAppearance, IBorderColorAppearance
    {
        #region IConfigAppearance Members

        public string ThemeName { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        [ThemeProperty("Application.NavigationBar.DefaultFont")]
        public FontInfo DefaultFont { get; set; }

        #endregion

        #region IEnlargedFontAppearance Members

        /// <summary>
        /// The enlarged font is keyed to the HeaderFont entry, so the IEnlargedFontAppearance value
        /// of this bar comes from the header font setting.
        /// </summary>
        [ThemeProperty("Application.NavigationBar.HeaderFont")]
        public FontInfo EnlargedFont { get; set; }

        #endregion

        #region IDefaultColorsAppearance Members

        /// <summary>
        /// Default and selection colours each come as a background and foreground pair, under the
        /// DefaultBackground, DefaultForeground, SelectionBackground and SelectionForeground keys.
        /// </summary>
        [ThemeProperty("Application.NavigationBar.DefaultBackground")]
        public Color DefaultBackground { get; set; }

        [ThemeProperty("Application.NavigationBar.DefaultForeground")]
        public Color DefaultForeground { get; set; }

        #endregion

        #region ISelectionColorsAppearance Members

        [ThemeProperty("Application.NavigationBar.SelectionBackground")]
        public Color SelectionBackground { get; set; }

        [ThemeProperty("Application.NavigationBar.SelectionForeground")]
        public Color SelectionForeground { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        [ThemeProperty("Application.NavigationBar.Border")]
        public Color Border { get; set; }

        #endregion
    }
}
