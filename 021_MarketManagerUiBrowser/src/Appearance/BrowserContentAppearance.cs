/*
 * Value type that holds a theme name, a default font, and the default, disabled, border and
 * progress bar colours, exposing each of them through the matching appearance interface.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Browser.Appearance
{
    /// <summary>
    /// Being a struct, every assignment copies all values, so editing the copy leaves the source
    /// appearance unchanged.
    /// </summary>
    public struct BrowserContentAppearance : IContentAppearance, IProgressBarColorsAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, IDisabledColorsAppearance, IBorderColorAppearance
    {
        #region IContentAppearance Members

        public string ThemeName { get; set; }

        public Color ProgressBarBackground { get; set; }

        public Color ProgressBarForeground { get; set; }

        public FontInfo DefaultFont { get; set; }

        public Color DefaultBackground { get; set; }

        public Color DefaultForeground { get; set; }

        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        public Color Border { get; set; }

        #endregion
    }
}
