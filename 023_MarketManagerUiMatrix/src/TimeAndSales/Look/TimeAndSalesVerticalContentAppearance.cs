/*
 * Gathers the colors and fonts of the vertical time-and-sales view into one value type that
 * implements many appearance interfaces. One instance can therefore be passed wherever any single
 * one of those interfaces is expected. Because it is a struct, assigning or passing it copies
 * every setting. Casting it to an interface boxes a copy, so changes made through that interface
 * do not reach the original. Every member is a plain auto-property with no default of its own, so
 * an unset color is Color.Empty.
 */
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.TimeAndSales.Look
{
    public struct TimeAndSalesVerticalContentAppearance : IContentAppearance, IAppearance, IDefaultFontAppearance, IDefaultColorsAppearance,
        IAlternateColorsAppearance, ITableHeaderAppearance, IFieldChangeColorsAppearance, ITabControlAppearance, IDisabledColorsAppearance,
        IBorderColorAppearance, ITableGridColorAppearance, IBoldFontAppearance
    {
        public string ThemeName { get; set; }

        public FontInfo DefaultFont { get; set; }

        /// <summary>
        /// The font the column headers are measured and painted with.
        /// </summary>
        public FontInfo BoldFont { get; set; }

        public Color DefaultBackground { get; set; }

        public Color DefaultForeground { get; set; }

        public Color AlternateBackground { get; set; }

        public Color AlternateForeground { get; set; }        

        public FontInfo TableHeaderFont { get; set; }

        public Color TableHeaderBackground { get; set; }

        public Color TableHeaderForeground { get; set; }

        /// <summary>
        /// Three primary and secondary color pairs, one for each kind of value: positive, negative
        /// and neutral.
        /// </summary>
        public Color PositiveValuePrimary { get; set; }

        public Color PositiveValueSecondary { get; set; }

        public Color NegativeValuePrimary { get; set; }

        public Color NegativeValueSecondary { get; set; }

        public Color NeutralValuePrimary { get; set; }

        public Color NeutralValueSecondary { get; set; }

        public Color TabControlBackground { get; set; }

        public Color TabDefaultBackground { get; set; }

        public Color TabDefaultForeground { get; set; }

        public FontInfo TabFont { get; set; }

        public Color TabPageBackground { get; set; }

        public Color TabPageBorder { get; set; }

        public Color TabSelectionBackground { get; set; }

        public Color TabSelectionForeground { get; set; }

        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        public Color Border { get; set; }

        public Color TableGridColor { get; set; }
    }
}
