/*
 * Holds the theme values for search content such as result tables: a theme name, fonts, default,
 * selection, alternate and disabled colors, group and tab styling, and colors for positive,
 * negative, neutral and delayed values. Like the configuration appearance, it is a plain struct of
 * auto-properties, with each interface exposing one slice to the controls that read it. It differs
 * in which members carry NonEditableAppearanceProperty. Here the attribute takes a ThemeValuesId
 * and is applied only to the monospaced font and the diamond and crown colors.
 */
using System.Drawing;
using System.Drawing.Design;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Look.Appearance
{
    /// <summary>
    /// Unlike SearchConfigAppearance, it has no input, button, error, link, highlight or splitter
    /// values, and it adds table value, delayed, alternate and monospaced entries.
    /// </summary>
    public struct SearchContentAppearance : IContentAppearance, IAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, ISelectionColorsAppearance, ITableAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IFieldChangeColorsAppearance, IDelayedColorAppearance, IGroupAppearance, IGroupBasicAppearance, IAlternateColorsAppearance, IBorderColorAppearance, ITabControlAppearance, IBoldFontAppearance, IDisabledColorsAppearance, GardaVexValuesAppearance, IMonospacedFontAppearance, IDiamondValuesAppearance, ICrownValuesAppearance
    {
        #region IAppearance
        public string ThemeName { get; set; }
        #endregion

        #region IDefaultFontAppearance
        /// <summary>
        /// DefaultFont and the other fonts here carry no attribute, unlike their counterparts in
        /// the configuration struct.
        /// </summary>
        public FontInfo DefaultFont { get; set; }
        #endregion

        #region IDefaultColorsAppearance
        public Color DefaultBackground { get; set; }

        public Color DefaultForeground { get; set; }
        #endregion

        #region ISelectionColorsAppearance
        public Color SelectionBackground { get; set; }

        public Color SelectionForeground { get; set; }
        #endregion

        #region ITableAppearance
        /// <summary>
        /// Positive, negative and neutral values each have a primary and a secondary color, giving
        /// six table value colors.
        /// </summary>
        public Color PositiveValuePrimary { get; set; }

        public Color PositiveValueSecondary { get; set; }

        public Color NegativeValuePrimary { get; set; }

        public Color NegativeValueSecondary { get; set; }

        public Color NeutralValuePrimary { get; set; }

        public Color NeutralValueSecondary { get; set; }
        #endregion

        #region IDelayedColorAppearance
        /// <summary>
        /// A single color for delayed values, with no foreground/background pair.
        /// </summary>
        public Color Delayed { get; set; }
        #endregion

        #region IGroupAppearance
        public FontInfo GroupFont { get; set; }

        public Color GroupCaptionBackground { get; set; }

        public Gradient GroupCaptionBackgroundGradient { get; set; }

        public Color GroupCaptionForeground { get; set; }
        #endregion

        #region IGroupBasicAppearance
        public Color GroupBorder { get; set; }
        #endregion

        #region IAlternateColorsAppearance
        public Color AlternateBackground { get; set; }

        public Color AlternateForeground { get; set; }
        #endregion

        #region IBorderColorAppearance
        public Color Border { get; set; }
        #endregion

        #region ITabControlAppearance
        public FontInfo TabFont { get; set; }

        public Color TabControlBackground { get; set; }

        public Color TabPageBackground { get; set; }

        public Color TabDefaultBackground { get; set; }

        public Color TabDefaultForeground { get; set; }

        public Color TabSelectionBackground { get; set; }

        public Color TabSelectionForeground { get; set; }

        public Color TabPageBorder { get; set; }
        #endregion

        #region IBoldFontAppearance
        public FontInfo BoldFont { get; set; }
        #endregion

        #region IDisabledColorsAppearance
        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }
        #endregion

        #region GardaVexValuesAppearance
        public Color StarValueActive { get; set; }

        public Color StarValueInactive { get; set; }
        #endregion

        #region ITableHeaderAppearance Members
        public Color TableHeaderBackground { get; set; }

        public FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderForeground { get; set; }
        #endregion

        #region ITableGridColorAppearance
        public Color TableGridColor { get; set; }
        #endregion

        #region IMonospacedFontAppearance Members
        /// <summary>
        /// This is the only font marked here, and the only attribute in either appearance struct
        /// that names ThemeValuesId.Application.
        /// </summary>
        [NonEditableAppearanceProperty(ThemeValuesId.Application)]
        public FontInfo MonospacedFont { get; set; }
        #endregion

        #region IDiamondValuesAppearance Members
        /// <summary>
        /// Both diamond colors and both crown colors are tagged with ThemeValuesId.Base, while the
        /// star value colors above are not.
        /// </summary>
        [NonEditableAppearanceProperty(ThemeValuesId.Base)]
        public Color DiamondValueActive { get; set; }

        [NonEditableAppearanceProperty(ThemeValuesId.Base)]
        public Color DiamondValueInactive { get; set; }
        #endregion

        #region ICrownValuesAppearance Members
        [NonEditableAppearanceProperty(ThemeValuesId.Base)]
        public Color CrownValueActive { get; set; }

        [NonEditableAppearanceProperty(ThemeValuesId.Base)]
        public Color CrownValueInactive { get; set; }
        #endregion
    }
}
