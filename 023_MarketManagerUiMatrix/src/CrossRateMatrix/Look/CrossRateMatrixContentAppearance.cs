/*
 * Carries the theme values the cross-rate matrix draws with: default, selection, table-header and
 * grid colors and fonts, plus button, input and disabled-state settings, each group exposed
 * through one of the interfaces it implements. It is a struct, so each assignment or return copies
 * every member, and a change made to a copy never reaches the value it came from.
 */
using MarketManager.Ui.Look;
using System.Drawing;

namespace MarketManager.Ui.Matrix.CrossRateMatrix.Look
{
    public struct CrossRateMatrixContentAppearance : IContentAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, ISelectionColorsAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IButtonAppearance, IInputAppearance, IDisabledColorsAppearance
    {
        #region IContentAppearance Members

    public string ThemeName { get; set; }
        /// <summary>
        /// CrossRateMatrixStyle.FONT is read from this member, in the appearance-to-style
        /// direction.
        /// </summary>
        public FontInfo DefaultFont { get; set; }
        public Color DefaultBackground { get; set; }
        public Color DefaultForeground { get; set; }
        public Color SelectionBackground { get; set; }
        public Color SelectionForeground { get; set; }
        public FontInfo TableHeaderFont { get; set; }
        /// <summary>
        /// Filled from CrossRateMatrixStyle.HEADER_COLOR, while TableGridColor takes BORDER_COLOR
        /// and the default pair takes ROW_COLOR.
        /// </summary>
        public Color TableHeaderBackground { get; set; }
        public Color TableHeaderForeground { get; set; }
        public Color TableGridColor { get; set; }

        /// <summary>
        /// No attribute on CrossRateMatrixStyle maps to the button, input or disabled members, so
        /// the style never sets them.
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

        public FontInfo InputFont { get; set; }
        public Color InputBackground { get; set; }
        public Color InputForeground { get; set; }
        public Color InputBorder { get; set; }

        public Color DisabledBackground { get; set; }
        public Color DisabledForeground { get; set; }

        #endregion
    }
}
