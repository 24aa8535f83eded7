/*
 * Theme appearance for the capital market favourites panel, held as a struct with one
 * auto-property per font or colour the implemented interfaces ask for. It covers default,
 * alternate and selection colours, table header, grid line, value-change and delayed colours,
 * text-row, highlight, input, splitter and border. It has no logic, and being a value type,
 * assigning or passing it copies the whole set of properties. A default instance leaves every
 * Color at Color.Empty and every other property at its type's default.
 */
using MarketManager.Ui.Look;
using System.Drawing;

namespace MarketManager.Ui.Quotelist.CapitalMarketFavorites.Look

{
    public struct CapitalMarketFavoritesContentAppearance : IContentAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, IAlternateColorsAppearance, ISelectionColorsAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IFieldChangeColorsAppearance, IDelayedColorAppearance, ITableTextRowAppearance, IBorderColorAppearance
    {
        #region IAppearance Members 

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

        #region ITableHeaderAppearance Members

        public FontInfo TableHeaderFont { get; set; }
        public Color TableHeaderBackground { get; set; }
        public Color TableHeaderForeground { get; set; }

        #endregion

        #region ITableGridColorAppearance Members

        public Color TableGridColor { get; set; }

        #endregion

        #region IFieldChangeColorsAppearance Members

        /// <summary>
        /// Positive, negative and neutral each get a primary and a secondary colour, so a value
        /// change can use two shades per direction.
        /// </summary>
        public Color PositiveValuePrimary { get; set; }
        public Color PositiveValueSecondary { get; set; }
        public Color NegativeValuePrimary { get; set; }
        public Color NegativeValueSecondary { get; set; }
        public Color NeutralValuePrimary { get; set; }
        public Color NeutralValueSecondary { get; set; }
        #endregion

        #region IDelayedColorAppearance Members

        public Color Delayed { get; set; }

        #endregion

        #region ITableTextRowAppearance Members

        /// <summary>
        /// Applies to text rows, such as the list title rows the panel inserts.
        /// </summary>
        public FontInfo TableTextRowFont { get; set; }

        public Color TableTextRowBackground { get; set; }
        public Color TableTextRowForeground { get; set; }

        #endregion

        /// <summary>
        /// The highlight colours sit outside any interface region; they are plain properties of the
        /// struct.
        /// </summary>
        public Color HighlightBackground { get; set; }
        public Color HighlightForeground { get; set; }

        #region IInputAppearance Members

        public FontInfo InputFont { get; set; }

        public Color InputBackground { get; set; }
        public Color InputForeground { get; set; }
        public Color InputBorder { get; set; }

        #endregion

        #region IContentAppearance Members

        /// <summary>
        /// Splitter colour between table parts, listed under IContentAppearance.
        /// </summary>
        public Color TableSplitter { get; set; }

        #endregion
        #region IBorderColorAppearance Members

        public Color Border { get; set; }

        #endregion
    }
    
}
