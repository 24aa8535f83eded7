/*
 * Bundles the colors and fonts of the top-instruments content area. It covers tables with headers,
 * grid lines, alternate and selected rows, a tab control with its pages, disabled states, borders
 * and a bold font. Every member is a plain auto-property, so the struct only carries a theme's
 * values to whatever paints the view.
 */
using System.Drawing;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.TopInstruments.Look
{
    /// <summary>
    /// As a struct it is copied on every assignment and boxed when cast to one of its interfaces,
    /// so changes made through an interface reference do not reach the original variable; unset
    /// Color members are Color.Empty and ThemeName is null.
    /// </summary>
    public struct TopInstrumentsContentAppearance : IContentAppearance, ITableAppearance, IAlternateColorsAppearance, ITabControlAppearance, IDisabledColorsAppearance, IBorderColorAppearance, IBoldFontAppearance
    {
        #region IAppearance Members

        public string ThemeName { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        public Ui.Look.FontInfo DefaultFont { get; set; }

        #endregion

        #region IDefaultColorsAppearance Members

        public Color DefaultBackground { get; set; }
        public Color DefaultForeground { get; set; }

        #endregion

        #region IAlternateColorsAppearance Members

        public Color AlternateBackground { get; set; }
        public Color AlternateForeground { get; set; }

        #endregion

        #region ISelectionColorsAppearance Members

        public Color SelectionBackground { get; set; }
        public Color SelectionForeground { get; set; }

        #endregion

        #region ITableHeaderAppearance Members

        public Ui.Look.FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderBackground { get; set; }

        public Color TableHeaderForeground { get; set; }

        #endregion

        #region ITableGridColorAppearance Members

        public Color TableGridColor { get; set; }

        #endregion

        #region ITabControlAppearance Members

        public Ui.Look.FontInfo TabFont { get; set; }

        public Color TabControlBackground { get; set; }

        public Color TabDefaultBackground { get; set; }

        public Color TabDefaultForeground { get; set; }

        public Color TabSelectionBackground { get; set; }

        public Color TabSelectionForeground { get; set; }

        public Color TabPageBackground { get; set; }

        public Color TabPageBorder { get; set; }

        #endregion

        #region IDisabledColorsAppearance Members

        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        public Color Border { get; set; }

        #endregion

        #region IBoldFontAppearance Members

        public Ui.Look.FontInfo BoldFont { get; set; }

        #endregion
    }
}
