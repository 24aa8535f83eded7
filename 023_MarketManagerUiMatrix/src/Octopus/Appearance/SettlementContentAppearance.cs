/*
 * A value type that holds the theme name, fonts and colours required by the appearance interfaces
 * it implements, one settable property per member and no logic; assigning it copies every value.
 */
namespace MarketManager.Ui.Matrix.Octopus.Appearance
{
    /// <summary>
    /// Enthält alle in <see cref="MarketManager.Ui.Look.IContentAppearance"/> definierten Appearances.
    /// </summary>
    public struct SettlementContentAppearance
        : MarketManager.Ui.Look.IContentAppearance
        , MarketManager.Ui.Look.IAppearance
        , MarketManager.Ui.Look.IDefaultFontAppearance
        , MarketManager.Ui.Look.IDefaultColorsAppearance
        , MarketManager.Ui.Look.ITableHeaderAppearance
        , MarketManager.Ui.Look.IAlternateColorsAppearance
        , MarketManager.Ui.Look.ITableGridColorAppearance
        , MarketManager.Ui.Look.IBorderColorAppearance
        , MarketManager.Ui.Look.IBoldFontAppearance
    {
        /// <summary>
        /// Null until assigned, like the property of any struct created with its default
        /// constructor.
        /// </summary>
        public string ThemeName { get; set; }
        public MarketManager.Ui.Look.FontInfo DefaultFont { get; set; }
        /// <summary>
        /// The font the grid's column headers are measured and painted with.
        /// </summary>
        public MarketManager.Ui.Look.FontInfo BoldFont { get; set; }
        /// <summary>
        /// Color members that are never set hold default(Color), which equals Color.Empty.
        /// </summary>
        public System.Drawing.Color DefaultBackground { get; set; }
        public System.Drawing.Color DefaultForeground { get; set; }
        public System.Drawing.Color Border { get; set; }
        public MarketManager.Ui.Look.FontInfo TableHeaderFont { get; set; }
        public System.Drawing.Color TableHeaderBackground { get; set; }
        public System.Drawing.Color TableHeaderForeground { get; set; }
        public System.Drawing.Color TableGridColor { get; set; }
        public System.Drawing.Color AlternateBackground { get; set; }
        public System.Drawing.Color AlternateForeground { get; set; }
    }
}
