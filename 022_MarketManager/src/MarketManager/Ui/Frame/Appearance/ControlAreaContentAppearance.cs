/*
 * Groups the appearance values for content shown in the control area into one struct implementing
 * many appearance interfaces: tab control, default and disabled colours, error colours, border,
 * default font, buttons in default, disabled and pressed states, and progress bar.
 * NoControlOverlayPanel requests this struct from the appearance manager and applies it to itself.
 * Unlike the config appearance structs, none of its properties carries a ThemeProperty key.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Frame.Appearance
{
    /// <summary>
    /// As a value type, any copy handed out is independent, so a consumer that changes one of its
    /// colours does not affect other copies.
    /// </summary>
    public struct ControlAreaContentAppearance : IContentAppearance, IAppearance, ITabControlAppearance, IDefaultColorsAppearance,
        IDefaultFontAppearance, IErrorColorsAppearance, IBorderColorAppearance, IDisabledColorsAppearance,
        IButtonAppearance, IButtonPressedAppearance, IProgressBarColorsAppearance
    {
        #region IContentAppearance Members

        public string ThemeName { get; set; }

        #endregion

        #region ITabControlAppearance Members

        /// <summary>
        /// The tab group separates the tab strip background, unselected and selected tab colours,
        /// and the page area colours, with its own font apart from DefaultFont.
        /// </summary>
        public FontInfo TabFont { get; set; }

        public Color TabControlBackground { get; set; }

        public Color TabDefaultBackground { get; set; }

        public Color TabDefaultForeground { get; set; }

        public Color TabSelectionBackground { get; set; }

        public Color TabSelectionForeground { get; set; }

        public Color TabPageBackground { get; set; }

        public Color TabPageBorder { get; set; }

        #endregion

        #region IDefaultColorsAppearance Members

        public Color DefaultBackground { get; set; }

        public Color DefaultForeground { get; set; }

        #endregion

        #region IErrorColorsAppearance Members

        public Color ErrorBackground { get; set; }

        public Color ErrorForeground { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        public FontInfo DefaultFont { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        public Color Border { get; set; }

        #endregion

        #region IDisabledColorsAppearance Members

        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        #endregion

        #region IButtonAppearance Members

        /// <summary>
        /// Button states come in parallel sets; the default and disabled states each have a
        /// background colour, a background gradient, a foreground and a border, plus one shared
        /// ButtonFont for all states.
        /// </summary>
        public FontInfo ButtonFont { get; set; }

        public Color ButtonDefaultBackground { get; set; }

        public Gradient ButtonDefaultBackgroundGradient { get; set; }

        public Color ButtonDefaultForeground { get; set; }

        public Color ButtonDefaultBorder { get; set; }

        public Color ButtonDisabledBackground { get; set; }

        public Gradient ButtonDisabledBackgroundGradient { get; set; }

        public Color ButtonDisabledForeground { get; set; }

        public Color ButtonDisabledBorder { get; set; }

        #endregion

        #region IButtonPressedAppearance Members

        /// <summary>
        /// The pressed state repeats the same four values, colour, gradient, foreground and border,
        /// through its own interface, separate from IButtonAppearance.
        /// </summary>
        public Color ButtonPressedBackground { get; set; }

        public Gradient ButtonPressedBackgroundGradient { get; set; }

        public Color ButtonPressedForeground { get; set; }

        public Color ButtonPressedBorder { get; set; }

        #endregion

        #region IProgressBarColorsAppearance Members

        /// <summary>
        /// These two colours are the same pair that ApplicationConfigAppearance declares for
        /// IProgressBarColorsAppearance, but here they carry no theme key.
        /// </summary>
        public Color ProgressBarBackground { get; set; }

        public Color ProgressBarForeground { get; set; }

        #endregion
    }
}
