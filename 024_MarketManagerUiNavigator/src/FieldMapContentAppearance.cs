/*
 * Value type that holds the content area's appearance: a default font, paired default, alternate
 * and selection colors, table header, grid and body settings, border, input, and disabled colors.
 * No property carries a ThemeProperty key, in contrast to the navigation bar appearance. An unset
 * Color property is Color.Empty.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Navigator
{
    public struct FieldMapContentAppearance : IContentAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, IAlternateColorsAppearance, ISelectionColorsAppearance, ITableHeaderAppearance, ITableGridColorAppearance, ITableBodyFontAppearance, IBorderColorAppearance, IInputAppearance
    {
        public string ThemeName { get; set; }

        #region IDefaultFontAppearance Members

        public FontInfo DefaultFont { get; set; }

        #endregion

        #region IDefaultColorsAppearance / IAlternateColorsAppearance / ISelectionColorsAppearance Members

        public Color DefaultBackground { get; set; }

        public Color DefaultForeground { get; set; }

        public Color AlternateBackground { get; set; }

        public Color AlternateForeground { get; set; }

        public Color SelectionBackground { get; set; }

        public Color SelectionForeground { get; set; }

        #endregion

        #region ITableHeaderAppearance Members

        /// <summary>
        /// The table header has its own font, separate from TableBodyFont and DefaultFont, so
        /// headers and rows can differ.
        /// </summary>
        public FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderBackground { get; set; }

        public Color TableHeaderForeground { get; set; }

        #endregion

        #region ITableGridColorAppearance Members

        /// <summary>
        /// A single color is used for the table grid.
        /// </summary>
        public Color TableGridColor { get; set; }

        #endregion

        #region ITableBodyFontAppearance Members

        public FontInfo TableBodyFont { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        public Color Border { get; set; }

        #endregion

        #region IInputAppearance Members

        /// <summary>
        /// The input properties group background, border, font and foreground for entry fields,
        /// separate from the table and default settings.
        /// </summary>
        public Color InputBackground { get; set; }

        public Color InputBorder { get; set; }

        public FontInfo InputFont { get; set; }

        public Color InputForeground { get; set; }

        #endregion

        #region IDisabledColorsAppearance Members

        /// <summary>
        /// The disabled colors are kept apart from the default pair, so disabled content can be
        /// shown differently.
        /// </summary>
        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        #endregion
    }
}
