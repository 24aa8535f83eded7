/*
 * Value type that holds the navigation bar's theme settings: default and enlarged fonts, default
 * and selection colors, and a border color. Every property except ThemeName carries a
 * ThemeProperty key naming the theme entry it corresponds to. As a struct, each assignment copies
 * all values.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Navigator
{
    public struct FieldMapConfigAppearance : IConfigAppearance, IDefaultFontAppearance, IEnlargedFontAppearance, IDefaultColorsAppearance, ISelectionColorsAppearance, IBorderColorAppearance
    {
        /// <summary>
        /// Unlike the other properties, ThemeName has no ThemeProperty key.
        /// </summary>
        public string ThemeName { get; set; }

        #region IDefaultFontAppearance / IEnlargedFontAppearance Members

        [ThemeProperty("Application.NavigationBar.DefaultFont")]
        public FontInfo DefaultFont { get; set; }

        /// <summary>
        /// The enlarged font is mapped to the navigation bar's header font entry, not to a separate
        /// enlarged entry.
        /// </summary>
        [ThemeProperty("Application.NavigationBar.HeaderFont")]
        public FontInfo EnlargedFont { get; set; }

        #endregion

        #region IDefaultColorsAppearance / ISelectionColorsAppearance Members

        [ThemeProperty("Application.NavigationBar.DefaultBackground")]
        public Color DefaultBackground { get; set; }

        [ThemeProperty("Application.NavigationBar.DefaultForeground")]
        public Color DefaultForeground { get; set; }

        [ThemeProperty("Application.NavigationBar.SelectionBackground")]
        public Color SelectionBackground { get; set; }

        [ThemeProperty("Application.NavigationBar.SelectionForeground")]
        public Color SelectionForeground { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        /// <summary>
        /// One color serves the whole border.
        /// </summary>
        [ThemeProperty("Application.NavigationBar.Border")]
        public Color Border { get; set; }

        #endregion
    }
}
