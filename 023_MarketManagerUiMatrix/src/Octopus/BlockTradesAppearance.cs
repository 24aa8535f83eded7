/*
 * Holds the theme values for a block-trades view in two mutable value types. One covers
 * configuration screens: inputs, buttons, table headers, grid lines, selection and disabled
 * states. The other covers content: alternate row colors and a bold font. Each member is an
 * auto-property that satisfies one of the look interfaces, so the structs carry data only and the
 * reader does all drawing. Unset Color members are Color.Empty, the default of the struct.
 */
using System.Drawing;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.Octopus
{
    /// <summary>
    /// Because this is a struct, assigning it or passing it by value copies every property, and
    /// casting it to one of its interfaces boxes a copy; setting a property through such an
    /// interface reference changes the boxed copy, not the original variable.
    /// </summary>
    public struct BlockTradesConfigAppearance : IConfigAppearance, IInputAppearance, IButtonAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IDefaultColorsAppearance, IDisabledColorsAppearance, ISelectionColorsAppearance, IBorderColorAppearance, IDefaultFontAppearance
    {
        #region IAppearance Members

        /// <summary>
        /// ThemeName is the only string member, so it stays null until it is set.
        /// </summary>
        public string ThemeName { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        public Ui.Look.FontInfo DefaultFont { get; set; }

        #endregion

        #region IDefaultColorsAppearance Members

        public Color DefaultBackground { get; set; }
        public Color DefaultForeground { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        public Color Border { get; set; }

        #endregion

        #region IButtonAppearance Members

        public Ui.Look.FontInfo ButtonFont { get; set; }

        public Color ButtonDefaultBackground { get; set; }
        /// <summary>
        /// The gradient and the plain background are stored independently; nothing here keeps them
        /// consistent, so a theme that sets only one leaves the other at its default.
        /// </summary>
        public Ui.Look.Gradient ButtonDefaultBackgroundGradient { get; set; }
        public Color ButtonDefaultForeground { get; set; }
        public Color ButtonDefaultBorder { get; set; }
        public Color ButtonDisabledBackground { get; set; }
        public Ui.Look.Gradient ButtonDisabledBackgroundGradient { get; set; }

        public Color ButtonDisabledForeground { get; set; }

        public Color ButtonDisabledBorder { get; set; }

        #endregion

        #region IInputAppearance Members

        public Color InputBorder { get; set; }
        public Color InputBackground { get; set; }
        public Color InputForeground { get; set; }
        public Ui.Look.FontInfo InputFont { get; set; }

        #endregion

        #region IDisabledColorsAppearance Members

        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        #endregion

        #region ITableHeaderAppearance

        public Ui.Look.FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderBackground { get; set; }

        public Color TableHeaderForeground { get; set; }
        #endregion

        #region ISelectionColorsAppearance Members

        public Color SelectionBackground { get; set; }
        public Color SelectionForeground { get; set; }

        #endregion

        #region ITableGridColorAppearance Members

        public Color TableGridColor { get; set; }

        #endregion
    }

    /// <summary>
    /// The content variant repeats the default, border and header members and adds alternate row
    /// colors and a bold font, but has no input, button, selection or disabled members.
    /// </summary>
    public struct BlockTradesContentAppearance : IContentAppearance, ITableHeaderAppearance, IDefaultColorsAppearance, IBorderColorAppearance, IAlternateColorsAppearance, IDefaultFontAppearance, IBoldFontAppearance
    {
        #region IAppearance Members

        public string ThemeName { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        public Ui.Look.FontInfo DefaultFont { get; set; }

        #endregion

        #region IBoldFontAppearance Members

        public Ui.Look.FontInfo BoldFont { get; set; }

        #endregion

        #region IDefaultColorsAppearance Members

        public Color DefaultBackground { get; set; }
        public Color DefaultForeground { get; set; }

        #endregion

        #region Border

        public Color Border { get; set; }

        #endregion

        #region IAlternateColorsAppearance Members
        public Color AlternateBackground { get; set; }

        public Color AlternateForeground { get; set; }

        #endregion

        #region Table Header
        public Color TableHeaderBackground { get; set; }

        public Ui.Look.FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderForeground { get; set; }
        #endregion
    }
}
