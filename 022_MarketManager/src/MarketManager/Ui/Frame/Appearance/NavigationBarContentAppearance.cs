/*
 * Gathers the appearance values for content inside the navigation bar into one struct implementing
 * many interfaces: fonts, default, alternate, selection, error, disabled and highlight colours,
 * table header, grid and body, border, input fields, a guidance line, and value change colours.
 * Only GuidanceLine carries a ThemeProperty key, which is the application-wide
 * "Application.GuidanceLine" entry, not a NavigationBar one. As a struct, each copy is
 * independent.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Frame.Appearance
{
    public struct NavigationBarContentAppearance : IContentAppearance, IAppearance, IDefaultFontAppearance, IDefaultColorsAppearance,
        IAlternateColorsAppearance, ISelectionColorsAppearance, IGuidanceLineColorAppearance, IErrorColorsAppearance,
        ITableHeaderAppearance, ITableGridColorAppearance, ITableBodyFontAppearance, IBorderColorAppearance,
        IFieldChangeColorsAppearance, IInputAppearance, IDisabledColorsAppearance, IHighlightColorsAppearance
    {
        #region IContentAppearance Members

        public string ThemeName { get; set; }

        #endregion

        #region IDefaultFontAppearance Members

        public FontInfo DefaultFont { get; set; }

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

        #region IGuidanceLineColorAppearance Members

        /// <summary>
        /// This key has no NavigationBar prefix, so it ties to the same guidance line entry as the
        /// rest of the application rather than to a bar-specific one.
        /// </summary>
        [ThemeProperty("Application.GuidanceLine")]
        public Color GuidanceLine { get; set; }

        #endregion

        #region IErrorColorsAppearance Members

        public Color ErrorBackground { get; set; }

        public Color ErrorForeground { get; set; }

        #endregion

        #region ITableHeaderAppearance Members

        /// <summary>
        /// The table header has its own font, background and foreground, while TableBodyFont and
        /// TableGridColor come from two other interfaces further down.
        /// </summary>
        public FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderBackground { get; set; }

        public Color TableHeaderForeground { get; set; }

        #endregion

        #region ITableGridColorAppearance Members

        public Color TableGridColor { get; set; }

        #endregion

        #region IBorderColorAppearance Members

        public Color Border { get; set; }

        #endregion

        #region ITableBodyFontAppearance Members

        public FontInfo TableBodyFont { get; set; }

        #endregion

        #region IFieldChangeColorsAppearance Members

        /// <summary>
        /// Value change colours come in three kinds, negative, neutral and positive, and each kind
        /// has a primary and a secondary colour, six values in all.
        /// </summary>
        public Color NegativeValuePrimary { get; set; }
        public Color NegativeValueSecondary { get; set; }

        public Color NeutralValuePrimary { get; set; }
        public Color NeutralValueSecondary { get; set; }

        public Color PositiveValuePrimary { get; set; }
        public Color PositiveValueSecondary { get; set; }

        #endregion

        #region IInputAppearance Members

        /// <summary>
        /// Input fields get their own background, border, font and foreground, separate from the
        /// default colours and DefaultFont.
        /// </summary>
        public Color InputBackground { get; set; }

        public Color InputBorder { get; set; }

        public FontInfo InputFont { get; set; }

        public Color InputForeground { get; set; }

        #endregion

        #region IDisabledColorsAppearance Members

        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        #endregion

        #region IHighlightColorsAppearance Members

        public Color HighlightBackground { get; set; }

        public Color HighlightForeground { get; set; }

        #endregion
    }
}
