/*
 * Holds the styling values for dialog content: group, table, tab, default, disabled, selection,
 * highlight, error and value colors, plus fonts, a Delayed color and two star-value colors. Like
 * DialogConfigAppearance, it is a mutable value type implementing many appearance interfaces, so
 * one copy can serve code that reads any one slice. None of its properties carries a ThemeProperty
 * key. That includes the positive, negative and neutral colors, which do carry Content. keys in
 * DialogConfigAppearance.
 */
namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Unset properties keep their type defaults; an unset Color is Color.Empty.
    /// </summary>
    public struct DialogContentAppearance : IContentAppearance, IGroupAppearance, IGroupBasicAppearance, IDefaultColorsAppearance,
        IDisabledColorsAppearance, IBorderColorAppearance, ITableBodyFontAppearance, ITableHeaderAppearance, IAlternateColorsAppearance,
        ITableGridColorAppearance, ISelectionColorsAppearance, IDefaultFontAppearance, ITabControlAppearance,
        IHighlightColorsAppearance, IDelayedColorAppearance, IFieldChangeColorsAppearance, IBoldFontAppearance,
        GardaVexValuesAppearance, IErrorColorsAppearance
    {
        /// <summary>
        /// Name TryGetTheme uses to find the matching Theme; a null or empty name fails with a
        /// warning.
        /// </summary>
        public string ThemeName
        {
            get;
            set;
        }

        /// <summary>
        /// Group caption colors, gradient and font, plus the border of grouped content.
        /// </summary>
        public System.Drawing.Color GroupCaptionBackground
        {
            get;
            set;
        }

        public Gradient GroupCaptionBackgroundGradient
        {
            get;
            set;
        }

        public System.Drawing.Color GroupCaptionForeground
        {
            get;
            set;
        }

        public FontInfo GroupFont
        {
            get;
            set;
        }

        public System.Drawing.Color GroupBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Default and disabled pairs for ordinary and inactive content.
        /// </summary>
        public System.Drawing.Color DefaultBackground
        {
            get;
            set;
        }

        public System.Drawing.Color DefaultForeground
        {
            get;
            set;
        }

        public System.Drawing.Color DisabledBackground
        {
            get;
            set;
        }

        public System.Drawing.Color DisabledForeground
        {
            get;
            set;
        }

        public System.Drawing.Color Border
        {
            get;
            set;
        }

        /// <summary>
        /// Table styling: body and header fonts, header colors, alternate colors and grid color.
        /// </summary>
        public FontInfo TableBodyFont
        {
            get;
            set;
        }

        public FontInfo TableHeaderFont
        {
            get;
            set;
        }

        public System.Drawing.Color TableHeaderBackground
        {
            get;
            set;
        }

        public System.Drawing.Color TableHeaderForeground
        {
            get;
            set;
        }

        public System.Drawing.Color AlternateBackground
        {
            get;
            set;
        }

        public System.Drawing.Color AlternateForeground
        {
            get;
            set;
        }

        public System.Drawing.Color TableGridColor
        {
            get;
            set;
        }

        /// <summary>
        /// Selection pair for selected content.
        /// </summary>
        public System.Drawing.Color SelectionBackground
        {
            get;
            set;
        }

        public System.Drawing.Color SelectionForeground
        {
            get;
            set;
        }

        public FontInfo DefaultFont
        {
            get;
            set;
        }

        /// <summary>
        /// Tab settings mirror those in DialogConfigAppearance: the control, unselected tabs, the
        /// selected tab, and the page body with its border.
        /// </summary>
        public FontInfo TabFont
        {
            get;
            set;
        }

        public System.Drawing.Color TabControlBackground
        {
            get;
            set;
        }

        public System.Drawing.Color TabDefaultBackground
        {
            get;
            set;
        }

        public System.Drawing.Color TabDefaultForeground
        {
            get;
            set;
        }

        public System.Drawing.Color TabSelectionBackground
        {
            get;
            set;
        }

        public System.Drawing.Color TabSelectionForeground
        {
            get;
            set;
        }

        public System.Drawing.Color TabPageBackground
        {
            get;
            set;
        }

        public System.Drawing.Color TabPageBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Highlight pair, separate from selection.
        /// </summary>
        public System.Drawing.Color HighlightBackground
        {
            get;
            set;
        }

        public System.Drawing.Color HighlightForeground
        {
            get;
            set;
        }

        /// <summary>
        /// Single Delayed color for IDelayedColorAppearance.
        /// </summary>
        public System.Drawing.Color Delayed
        {
            get;
            set;
        }

        /// <summary>
        /// Primary and secondary colors for each of positive, negative and neutral values, six in
        /// all.
        /// </summary>
        public System.Drawing.Color PositiveValuePrimary
        {
            get;
            set;
        }

        public System.Drawing.Color PositiveValueSecondary
        {
            get;
            set;
        }

        public System.Drawing.Color NegativeValuePrimary
        {
            get;
            set;
        }

        public System.Drawing.Color NegativeValueSecondary
        {
            get;
            set;
        }

        public System.Drawing.Color NeutralValuePrimary
        {
            get;
            set;
        }

        public System.Drawing.Color NeutralValueSecondary
        {
            get;
            set;
        }

        /// <summary>
        /// Bold font, separate from DefaultFont.
        /// </summary>
        public FontInfo BoldFont
        {
            get;
            set;
        }

        /// <summary>
        /// Color of star values when they are active, i.e. they have data to display
        /// </summary>
        public System.Drawing.Color StarValueActive
        {
            get;
            set;
        }

        /// <summary>
        /// Color of star values when they are inactive, i.e. the corresponding value is zero or null
        /// </summary>
        public System.Drawing.Color StarValueInactive
        {
            get;
            set;
        }

        /// <summary>
        /// Error pair, the last properties of the struct.
        /// </summary>
        public System.Drawing.Color ErrorBackground
        {
            get;
            set;
        }

        public System.Drawing.Color ErrorForeground
        {
            get;
            set;
        }
    }
}
