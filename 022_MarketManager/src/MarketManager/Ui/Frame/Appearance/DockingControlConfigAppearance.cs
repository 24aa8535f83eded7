/*
 * Describes how docking windows look, as one struct implementing the font, colour, gradient,
 * border and tab control appearance interfaces. Its keyed properties pair a default state with a
 * selection state of a dock form title: background, foreground, background gradient and border
 * each exist once under DefaultDockForm and once under SelectionDockForm. The default font reuses
 * the application-wide font key, and the tab control values carry no key.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Frame.Appearance
{
    public struct DockingControlConfigAppearance : IConfigAppearance, IAppearance, IDefaultFontAppearance, IDefaultColorsAppearance,
        IDefaultBackgroundGradient, ISelectionColorsAppearance, ISelectionBackgroundGradient, IBorderColorAppearance,
        ISelectionBorderColorAppearance, ITabControlAppearance
    {
        #region IConfigAppearance Members

        public string ThemeName { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        /// <summary>
        /// Shares the "Application.DefaultFont" key with ApplicationConfigAppearance, so docking
        /// windows and the application read the same theme font entry.
        /// </summary>
        [ThemeProperty("Application.DefaultFont")]
        public FontInfo DefaultFont { get; set; }

        #endregion

        #region IDefaultColorsAppearance Members

        /// <summary>
        /// DefaultBackground and DefaultForeground map to the title colours of a dock form, not to
        /// a body colour, as their keys show.
        /// </summary>
        [ThemeProperty("Application.DefaultDockForm.TitleBackground")]
        public Color DefaultBackground { get; set; }

        [ThemeProperty("Application.DefaultDockForm.TitleForeground")]
        public Color DefaultForeground { get; set; }

        #endregion

        #region IDefaultBackgroundGradient Members

        /// <summary>
        /// The gradient sits beside the plain DefaultBackground colour under its own key,
        /// TitleBackgroundGradient.
        /// </summary>
        [ThemeProperty("Application.DefaultDockForm.TitleBackgroundGradient")]
        public Gradient DefaultBackgroundGradient { get; set; }

        #endregion

        #region ISelectionColorsAppearance Members

        /// <summary>
        /// The selection colours mirror the default title colours under SelectionDockForm keys; the
        /// same pairing applies to the gradient and the border below.
        /// </summary>
        [ThemeProperty("Application.SelectionDockForm.TitleBackground")]
        public Color SelectionBackground { get; set; }

        [ThemeProperty("Application.SelectionDockForm.TitleForeground")]
        public Color SelectionForeground { get; set; }

        #endregion

        #region ISelectionBackgroundGradient Members

        [ThemeProperty("Application.SelectionDockForm.TitleBackgroundGradient")]
        public Gradient SelectionBackgroundGradient { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        [ThemeProperty("Application.DefaultDockForm.Border")]
        public Color Border { get; set; }

        #endregion

        #region ISelectionBorderColorAppearance Members

        /// <summary>
        /// SelectionBorder comes from ISelectionBorderColorAppearance, a separate interface from
        /// IBorderColorAppearance, so the default and selected border colours can be set
        /// independently.
        /// </summary>
        [ThemeProperty("Application.SelectionDockForm.Border")]
        public Color SelectionBorder { get; set; }

        #endregion

        #region ITabControlAppearance

        /// <summary>
        /// The tab control members list the same eight values as ControlAreaContentAppearance but
        /// carry no ThemeProperty key here.
        /// </summary>
        public Color TabControlBackground { get; set; }

        public Color TabDefaultBackground { get; set; }

        public Color TabDefaultForeground { get; set; }

        public FontInfo TabFont { get; set; }

        public Color TabPageBackground { get; set; }

        public Color TabPageBorder { get; set; }

        public Color TabSelectionBackground { get; set; }

        public Color TabSelectionForeground { get; set; }

        #endregion
    }
}
