/*
 * Holds the application-wide appearance values as one struct that implements many small appearance
 * interfaces, so a single instance can be handed to any code that needs only one group, such as
 * splitter, default colours, font, progress bar, border, alternate, highlight or selection
 * colours. Some properties carry a ThemeProperty key that names the theme entry they correspond
 * to, while the rest carry none.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Frame.Appearance
{
    /// <summary>
    /// Being a struct, every assignment or pass by value yields a separate copy, so changing a
    /// property on a copy leaves the original untouched.
    /// </summary>
    public struct ApplicationConfigAppearance : IConfigAppearance, IAppearance, ISplitterColorAppearance, IDefaultColorsAppearance,
        IDefaultFontAppearance, IProgressBarColorsAppearance, IBorderColorAppearance, IAlternateColorsAppearance,
        IHighlightColorsAppearance, ISelectionColorsAppearance
    {
        #region IConfigAppearance Members

        public string ThemeName { get; set; }

        #endregion

        #region ISplitterColorAppearance Members

        /// <summary>
        /// The ThemeProperty string names the theme entry tied to this property; properties without
        /// the attribute, such as the progress bar, border, alternate, highlight and selection
        /// colours, have no key declared in this struct.
        /// </summary>
        [ThemeProperty("Application.Splitter")]
        public Color Splitter { get; set; }

        #endregion

        #region IDefaultColorsAppearance Members

        [ThemeProperty("Application.DefaultBackground")]
        public Color DefaultBackground { get; set; }

        [ThemeProperty("Application.DefaultForeground")]
        public Color DefaultForeground { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        /// <summary>
        /// Uses the same "Application.DefaultFont" key as
        /// DockingControlConfigAppearance.DefaultFont, so both structs point at one theme entry for
        /// their default font.
        /// </summary>
        [ThemeProperty("Application.DefaultFont")]
        public FontInfo DefaultFont { get; set; }

        #endregion

        #region IProgressBarColorsAppearance Members

        public Color ProgressBarBackground { get; set; }

        public Color ProgressBarForeground { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        public Color Border { get; set; }

        #endregion

        #region IAlternateColorsAppearance Members

        public Color AlternateBackground { get; set; }
        public Color AlternateForeground { get; set; }

        #endregion

        #region IHighlightColorsAppearance Members

        public Color HighlightBackground { get; set; }

        public Color HighlightForeground { get; set; }

        #endregion

        #region ISelectionColorsAppearance Members

        public Color SelectionBackground { get; set; }

        public Color SelectionForeground { get; set; }

        #endregion
    }
}
