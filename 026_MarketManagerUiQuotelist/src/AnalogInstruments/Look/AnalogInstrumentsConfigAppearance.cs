namespace MarketManager.Ui.Quotelist.AnalogInstruments.Look
{
    using System.Drawing;
    using MarketManager.Ui.Look;

    /// <summary>
    /// Implementation of the configPanel appearance.
    /// </summary>
	public struct AnalogInstrumentsConfigAppearance : MarketManager.Ui.Look.IConfigAppearance
	{
        /// <summary>
        /// This is a value type, so a copy read through a property is edited on its own; assign the
        /// whole struct back for changes to take effect.
        /// </summary>
        public string ThemeName { get; set; }

        // IDefaultColorsAppearance

        /// <summary> Default color for all elements </summary>
        public Color DefaultBackground { get; set; }
        /// <summary> Default foreground color </summary>
        public Color DefaultForeground { get; set; }


        // IDefaultFontAppearance

        /// <summary> Default font </summary>
        public FontInfo DefaultFont { get; set; }

    }
}
