namespace MarketManager.Ui.Quotelist.AnalogInstruments.Look
{
	using System.Drawing;
    using Xceed.Grid;
    using MarketManager.Ui.Look;

    /// <summary>
    /// Appearance of the analog instruments grid components.
    /// </summary>
    public struct AnalogInstrumentsContentAppearance : IContentAppearance, IDefaultColorsAppearance, IDefaultFontAppearance, ISelectionColorsAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IAlternateColorsAppearance, IHighlightColorsAppearance, IFieldChangeColorsAppearance, IBorderColorAppearance
    {

        /// <summary>
        /// Being a struct, a default instance has a null ThemeName and Color.Empty for every
        /// colour, so unset values must be expected by whoever reads this appearance.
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


        // ISelectionColorsAppearance

        /// <summary> Background color of selected cells </summary>
        public Color SelectionBackground { get; set; }
        /// <summary> Foreground color of selected cells </summary>
        public Color SelectionForeground { get; set; }


        // ITableHeaderAppearance

        public FontInfo TableHeaderFont { get; set; }
        /// <summary>
        /// Header colours are kept separate from the defaults so headers can differ from the body
        /// cells.
        /// </summary>
        public Color TableHeaderBackground { get; set; }
        public Color TableHeaderForeground { get; set; }


        // ITableGridColorAppearance

        /// <summary> Grid coloring </summary>
        public Color TableGridColor { get; set; }
        /// <summary>
        /// The splitter colour is separate from TableGridColor and is not derived from it.
        /// </summary>
        public Color TableSplitter { get; set; }


        // IAlternateColorsAppearance

        public Color AlternateBackground { get; set; }
        /// <summary>
        /// The alternate pair is meant for rows whose Alternate flag is set; keep both colours
        /// readable against each other.
        /// </summary>
        public Color AlternateForeground { get; set; }


        // IHighlightColorsAppearance

        public Color HighlightBackground { get; set; }
        /// <summary>
        /// The highlight pair is kept apart from the selection pair so the two states can be told
        /// apart.
        /// </summary>
        public Color HighlightForeground { get; set; }


        // IFieldChangeColorsAppearance
        
        /// <summary>
        /// The representative color used for the upwards change highlight gradient.
        /// </summary>
        public Color PositiveValuePrimary { get; set; }

        /// <summary>
        /// The secondary color used for the upwards change highlight gradient.
        /// </summary>
        public Color PositiveValueSecondary { get; set; }

        /// <summary>
        /// The representative color used for the negative change highlight gradient.
        /// </summary>
        public Color NegativeValuePrimary { get; set; }

        /// <summary>
        /// The secondary color used for the negative change highlight gradient.
        /// </summary>
        public Color NegativeValueSecondary { get; set; }

        /// <summary>
        /// The representative color used for the neutral change highlight gradient.
        /// </summary>
        public Color NeutralValuePrimary { get; set; }

        /// <summary>
        /// The secondary color used for the neutral change highlight gradient.
        /// </summary>
        public Color NeutralValueSecondary { get; set; }
        /// <summary>
        /// Delayed is a single colour, with no primary and secondary pair like the change
        /// highlights.
        /// </summary>
        public Color Delayed { get; set; }


        // IBorderColorAppearance

        /// <summary> Border color of the grid lines </summary>
        public Color Border { get; set; }

    }
}
