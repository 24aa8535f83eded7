/*
 * Holds the full set of dialog configuration styling values: a theme name plus colors, gradients
 * and fonts for buttons, groups, inputs, tabs, tables, selection, errors and more. It is a mutable
 * value type that implements many small appearance interfaces at once, so one instance can be
 * handed to any code that needs just one of those slices. Only the six value colors carry
 * ThemeProperty keys, all under Content.; the other properties have no key here. Because it is a
 * struct, every assignment copies it, and setting a property through an interface-typed variable
 * changes the boxed copy rather than the original.
 */
namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Every property is an auto-property, so a default instance has a null ThemeName and the
    /// default values of their types everywhere else until each one is assigned.
    /// </summary>
    public struct DialogConfigAppearance : IConfigAppearance, IAlternateColorsAppearance, IBoldFontAppearance, IBorderColorAppearance,
        IButtonPressedAppearance, IButtonAppearance, IDefaultColorsAppearance, IDefaultFontAppearance, IDisabledColorsAppearance,
        IEnlargedFontAppearance, IErrorColorsAppearance, IFieldChangeColorsAppearance, IGroupAppearance, IGroupBasicAppearance,
        IGuidanceLineColorAppearance, IHighlightColorsAppearance, IInputAppearance, ISelectionColorsAppearance, ISplitterColorAppearance,
        ITabControlAppearance, ITableBodyFontAppearance, ITableGridColorAppearance, ITableHeaderAppearance, IProgressBarColorsAppearance, ILinkColorAppearance
    {
        /// <summary>
        /// Read by TryGetTheme to look up the Theme; a null or empty name makes that lookup log a
        /// warning and fail.
        /// </summary>
        public string ThemeName
        {
            get;
            set;
        }

        /// <summary>
        /// Alternate background and foreground pair.
        /// </summary>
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

        public FontInfo BoldFont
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
        /// The button settings come in three states, default, disabled and pressed. Each state has
        /// a solid background, a background gradient, a foreground and a border.
        /// </summary>
        public FontInfo ButtonFont
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonDefaultBackground
        {
            get;
            set;
        }

        public Gradient ButtonDefaultBackgroundGradient
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonDefaultForeground
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonDefaultBorder
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonDisabledBackground
        {
            get;
            set;
        }

        public Gradient ButtonDisabledBackgroundGradient
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonDisabledForeground
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonDisabledBorder
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonPressedBackground
        {
            get;
            set;
        }

        public Gradient ButtonPressedBackgroundGradient
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonPressedForeground
        {
            get;
            set;
        }

        public System.Drawing.Color ButtonPressedBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Base colors and font for ordinary dialog content.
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

        public FontInfo DefaultFont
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

        public FontInfo EnlargedFont
        {
            get;
            set;
        }

        /// <summary>
        /// Error pair, kept separate from the value colors below.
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

        /// <summary>
        /// The key Content.PositiveValuePrimary ties this color to the content section of a theme
        /// rather than to a dialog section. The five properties after it follow the same Content.
        /// pattern for the secondary, negative and neutral variants.
        /// </summary>
        [ThemeProperty("Content.PositiveValuePrimary")]
        public System.Drawing.Color PositiveValuePrimary
        {
            get;
            set;
        }

        [ThemeProperty("Content.PositiveValueSecondary")]
        public System.Drawing.Color PositiveValueSecondary
        {
            get;
            set;
        }

        [ThemeProperty("Content.NegativeValuePrimary")]
        public System.Drawing.Color NegativeValuePrimary
        {
            get;
            set;
        }

        [ThemeProperty("Content.NegativeValueSecondary")]
        public System.Drawing.Color NegativeValueSecondary
        {
            get;
            set;
        }

        [ThemeProperty("Content.NeutralValuePrimary")]
        public System.Drawing.Color NeutralValuePrimary
        {
            get;
            set;
        }

        [ThemeProperty("Content.NeutralValueSecondary")]
        public System.Drawing.Color NeutralValueSecondary
        {
            get;
            set;
        }

        /// <summary>
        /// Group caption colors, gradient and font, plus the group border.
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
        /// Single color for guidance lines.
        /// </summary>
        public System.Drawing.Color GuidanceLine
        {
            get;
            set;
        }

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
        /// Input settings: border, background, foreground and font for editable fields.
        /// </summary>
        public System.Drawing.Color InputBorder
        {
            get;
            set;
        }

        public System.Drawing.Color InputBackground
        {
            get;
            set;
        }

        public System.Drawing.Color InputForeground
        {
            get;
            set;
        }

        public FontInfo InputFont
        {
            get;
            set;
        }

        /// <summary>
        /// Selection pair for selected items.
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

        /// <summary>
        /// Splitter color.
        /// </summary>
        public System.Drawing.Color Splitter
        {
            get;
            set;
        }

        /// <summary>
        /// Tab settings cover the whole control, unselected tabs, the selected tab, and the tab
        /// page body with its border.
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
        /// Table settings: body font, grid color, and header background, font and foreground.
        /// </summary>
        public FontInfo TableBodyFont
        {
            get;
            set;
        }

        public System.Drawing.Color TableGridColor
        {
            get;
            set;
        }

        public System.Drawing.Color TableHeaderBackground
        {
            get;
            set;
        }

        public FontInfo TableHeaderFont
        {
            get;
            set;
        }

        public System.Drawing.Color TableHeaderForeground
        {
            get;
            set;
        }

        /// <summary>
        /// Progress bar background and foreground pair.
        /// </summary>
        public System.Drawing.Color ProgressBarBackground
        {
            get;
            set;
        }

        public System.Drawing.Color ProgressBarForeground
        {
            get;
            set;
        }

        /// <summary>
        /// Link color, the last property of the struct.
        /// </summary>
        public System.Drawing.Color Link
        {
            get;
            set;
        }
    }
}
