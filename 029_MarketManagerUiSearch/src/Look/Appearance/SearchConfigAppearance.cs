/*
 * Holds the theme values for the search configuration surface: a theme name plus fonts, colors and
 * gradients for defaults, groups, inputs, selection, tables, buttons in three states, errors,
 * links, highlights, tabs, disabled content and three active/inactive value pairs. The struct only
 * stores values. Each interface it implements picks out the slice a given control reads, so one
 * instance can be handed to any of them. Being a value type, assignment copies every property. A
 * default instance has a null ThemeName and Color.Empty for each Color.
 */
using System.Drawing;
using System.Drawing.Design;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Look.Appearance
{
    /// <summary>
    /// Every interface member is satisfied by an auto-property, so the struct adds no logic.
    /// Casting it to one of these interfaces boxes a copy, and setting properties through that
    /// reference leaves the original struct unchanged.
    /// </summary>
    public struct SearchConfigAppearance : IConfigAppearance, IAppearance, IBoldFontAppearance, IBorderColorAppearance, IDefaultColorsAppearance, IDefaultFontAppearance, IGroupAppearance, IGroupBasicAppearance, IInputAppearance, IDisabledColorsAppearance, ISelectionColorsAppearance, ISplitterColorAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IButtonPressedAppearance, IButtonAppearance, IErrorColorsAppearance, ILinkColorAppearance, IHighlightColorsAppearance, ITabControlAppearance, GardaVexValuesAppearance, IDiamondValuesAppearance, ICrownValuesAppearance
    {
        #region IAppearance
        public string ThemeName { get; set; }
        #endregion

        #region IBoldFontAppearance
        /// <summary>
        /// Every FontInfo property in this struct carries NonEditableAppearanceProperty with no
        /// argument, while no Color or Gradient property does; the public setter can still be used
        /// from code.
        /// </summary>
        [NonEditableAppearanceProperty]
        public FontInfo BoldFont { get; set; }
        #endregion

        #region IBorderColorAppearance
        public Color Border { get; set; }
        #endregion

        #region IDefaultColorsAppearance
        public Color DefaultBackground { get; set; }

        public Color DefaultForeground { get; set; }
        #endregion

        #region IDefaultFontAppearance
        [NonEditableAppearanceProperty]
        public FontInfo DefaultFont { get; set; }
        #endregion

        #region IGroupAppearance
        [NonEditableAppearanceProperty]
        public FontInfo GroupFont { get; set; }

        public Color GroupCaptionBackground { get; set; }

        /// <summary>
        /// Paired with GroupCaptionBackground, so the caption has both a plain color and a gradient
        /// value.
        /// </summary>
        public Gradient GroupCaptionBackgroundGradient { get; set; }

        public Color GroupCaptionForeground { get; set; }
        #endregion

        #region IGroupBasicAppearance
        public Color GroupBorder { get; set; }
        #endregion

        #region IInputAppearance
        public Color InputBorder { get; set; }

        public Color InputBackground { get; set; }

        public Color InputForeground { get; set; }

        [NonEditableAppearanceProperty]
        public FontInfo InputFont { get; set; }
        #endregion

        #region ISelectionColorsAppearance
        public Color SelectionBackground { get; set; }

        public Color SelectionForeground { get; set; }
        #endregion

        #region ISplitterColorAppearance
        public Color Splitter { get; set; }
        #endregion

        #region ITableHeaderAppearance Members
        public Color TableHeaderBackground { get; set; }

        [NonEditableAppearanceProperty]
        public FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderForeground { get; set; }
        #endregion

        #region ITableGridColorAppearance
        public Color TableGridColor { get; set; }
        #endregion

        #region IButtonAppearance
        [NonEditableAppearanceProperty]
        public FontInfo ButtonFont { get; set; }

        /// <summary>
        /// The default, disabled and pressed button states each use the same four values:
        /// background, background gradient, foreground and border. The three sets line up property
        /// for property.
        /// </summary>
        public Color ButtonDefaultBackground { get; set; }

        public Gradient ButtonDefaultBackgroundGradient { get; set; }

        public Color ButtonDefaultForeground { get; set; }

        public Color ButtonDefaultBorder { get; set; }

        public Color ButtonDisabledBackground { get; set; }

        public Gradient ButtonDisabledBackgroundGradient { get; set; }

        public Color ButtonDisabledForeground { get; set; }

        public Color ButtonDisabledBorder { get; set; }


        #endregion

        #region IButtonPressedAppearance
        /// <summary>
        /// The pressed state sits in its own IButtonPressedAppearance region, separate from the
        /// default and disabled sets of IButtonAppearance.
        /// </summary>
        public Color ButtonPressedBackground { get; set; }

        public Gradient ButtonPressedBackgroundGradient { get; set; }

        public Color ButtonPressedForeground { get; set; }

        public Color ButtonPressedBorder { get; set; }

        #endregion

        #region IErrorColorsAppearance
        /// <summary>
        /// Error colors come as a background and foreground pair, like the selection, highlight and
        /// disabled sets.
        /// </summary>
        public Color ErrorBackground { get; set; }

        public Color ErrorForeground { get; set; }
        #endregion

        #region ILinkColorAppearance Members
        public Color Link { get; set; }
        #endregion

        #region IHighlightColorsAppearance Members
        public Color HighlightBackground { get; set; }

        public Color HighlightForeground { get; set; }
        #endregion

        #region ITabControlAppearance Members
        [NonEditableAppearanceProperty]
        public FontInfo TabFont { get; set; }

        /// <summary>
        /// Tab appearance separates the control background, the page background and border, and the
        /// default and selected tab colors.
        /// </summary>
        public Color TabControlBackground { get; set; }

        public Color TabPageBackground { get; set; }

        public Color TabDefaultBackground { get; set; }

        public Color TabDefaultForeground { get; set; }

        public Color TabSelectionBackground { get; set; }

        public Color TabSelectionForeground { get; set; }

        public Color TabPageBorder { get; set; }
        #endregion

        #region IDisabledColorsAppearance Members
        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }
        #endregion

        #region GardaVexValuesAppearance Members
        /// <summary>
        /// The region is named after GardaVexValuesAppearance, but its members are StarValue
        /// colors; each of the three value groups here holds an active and an inactive color.
        /// </summary>
        public Color StarValueActive { get; set; }

        public Color StarValueInactive { get; set; }
        #endregion

        #region IDiamondValuesAppearance Members
        public Color DiamondValueActive { get; set; }

        public Color DiamondValueInactive { get; set; }
        #endregion

        #region ICrownValuesAppearance Members
        public Color CrownValueActive { get; set; }

        public Color CrownValueInactive { get; set; }
        #endregion
    }
}
