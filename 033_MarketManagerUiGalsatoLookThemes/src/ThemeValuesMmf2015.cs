using System.Drawing;

using MarketManager.Ui;
using MarketManager.Ui.Look;

using MarketManager.Ui.Galsato.Look.Themes;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    /// <summary>
    /// Theme values of the MMF 2015 layout, filled in by the themes of this assembly.
    /// </summary>
    public class ThemeValuesMmf2015 : ThemeValuesBase
    {
        #region properties

        /// <summary>
        /// Fixed identifier of this value set, which all three themes in this assembly fill. The
        /// editable colours below carry ThemeEditor indices 0 to 59 in declaration order, each used
        /// once. The four fonts carry no ThemeEditor attribute.
        /// </summary>
        public override ThemeValuesId Id
        {
            get
            {
                return ThemeValuesId.Mmf_2015;
            }
        }

        /// <summary>
        /// Read-only: it has no setter and no ThemeEditor attribute, so none of the themes can
        /// change it.
        /// </summary>
        public Gradient EmptyGradient
        {
            get
            {
                // The class also has a property named Gradient. The language allows this clash
                // because that property's type is Gradient too, so Gradient.Empty still reaches
                // the type's member here.
                return Gradient.Empty;
            }
        }

        /// <summary>
        /// Always false. Like the other getter-only members of this class, it is not an editable
        /// theme value.
        /// </summary>
        public bool False
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// All widths in this class are 1, and no theme can set them. Changing a value here changes
        /// it for GALSATOTraditional, GALSATO_Dark and OceanBlue at once.
        /// </summary>
        public int DefaultWidth
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The three chart widths are separate members, so changing one leaves the other two and
        /// DefaultWidth at 1.
        /// </summary>
        public int ChartSeriesLineWidth
        {
            get
            {
                return 1;
            }
        }

        public int ChartSeriesPointWidth
        {
            get
            {
                return 1;
            }
        }

        public int ChartDrawingToolWidth
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Default font.
        /// </summary>
        public FontInfo DefaultFont { get; set; }

        /// <summary>
        /// Bold font.
        /// </summary>
        public FontInfo BoldFont { get; set; }

        /// <summary>
        /// Enlarged font.
        /// </summary>
        public FontInfo EnlargedFont { get; set; }

        /// <summary>
        /// Monospaced font.
        /// </summary>
        public FontInfo MonospacedFont { get; set; }


        /// <summary>
        /// Color of this element represents the default background color. Black hues are recommended for dark themes and white for light themes.
        /// </summary>
        [ThemeEditor(0)]
        public Color DefaultBackground { get; set; }

        /// <summary>
        /// Color of this element represents the default foreground color. Typically used for text elements.
        /// </summary>
        [ThemeEditor(1)]
        public Color DefaultForeground { get; set; }

        /// <summary>
        /// Color of this element represents the alternate background color for elements with multiple rows e.g. lists and tables.
        /// </summary>
        [ThemeEditor(2)]
        public Color AlternateBackground { get; set; }

        /// <summary>
        /// Color of this element represents the alternate foreground color. Typically used for text elements, e.g. in lists and tables.
        /// </summary>
        [ThemeEditor(3)]
        public Color AlternateForeground { get; set; }

        /// <summary>
        /// Color of this element represents the selection highlight background color.
        /// </summary>
        [ThemeEditor(4)]
        public Color SelectionBackground { get; set; }

        /// <summary>
        /// Color of this element represents the selection highlight foreground color.
        /// </summary>
        [ThemeEditor(5)]
        public Color SelectionForeground { get; set; }

        /// <summary>
        /// Color of this element represents the temporary highlight background color.
        /// </summary>
        [ThemeEditor(6)]
        public Color HighlightBackground { get; set; }

        /// <summary>
        /// Color of this element represents the temporary highlight foreground color. Typically used for text elements.
        /// </summary>
        [ThemeEditor(7)]
        public Color HighlightForeground { get; set; }


        /// <summary>
        /// Color of this element represents the positive value primary color.
        /// </summary>
        [ThemeEditor(8)]
        public Color PositiveValuePrimary { get; set; }

        /// <summary>
        /// Color of this element represents the positive value secondary color.
        /// </summary>
        [ThemeEditor(9)]
        public Color PositiveValueSecondary { get; set; }


        /// <summary>
        /// Color of this element represents the neutral value primary color.
        /// </summary>
        [ThemeEditor(10)]
        public Color NeutralValuePrimary { get; set; }

        /// <summary>
        /// Color of this element represents the neutral value secondary color.
        /// </summary>
        [ThemeEditor(11)]
        public Color NeutralValueSecondary { get; set; }


        /// <summary>
        /// Color of this element represents the negative value primary color.
        /// </summary>
        [ThemeEditor(12)]
        public Color NegativeValuePrimary { get; set; }

        /// <summary>
        /// Color of this element represents the negative value secondary color.
        /// </summary>
        [ThemeEditor(13)]
        public Color NegativeValueSecondary { get; set; }


        /// <summary>
        /// Color of this element represents the delayed color.
        /// </summary>
        [ThemeEditor(14)]
        public Color Delayed { get; set; }

        /// <summary>
        /// Color of this element represents the error background color.
        /// </summary>
        [ThemeEditor(15)]
        public Color ErrorBackground { get; set; }

        /// <summary>
        /// Color of this element represents the error foreground color.
        /// </summary>
        [ThemeEditor(16)]
        public Color ErrorForeground { get; set; }


        /// <summary>
        /// Color of this element represents the disabled background color (e.g. disabled combo boxes).
        /// </summary>
        [ThemeEditor(17)]
        public Color DisabledBackground { get; set; }

        /// <summary>
        /// Color of this element represents the disabled foreground color (e.g. disabled combo boxes).
        /// </summary>
        [ThemeEditor(18)]
        public Color DisabledForeground { get; set; }


        /// <summary>
        /// Color of the star indicator when active.
        /// </summary>
        [ThemeEditor(19)]
        public Color StarValueActive { get; set; }

        /// <summary>
        /// Color of the star indicator when inactive.
        /// </summary>
        [ThemeEditor(20)]
        public Color StarValueInactive { get; set; }

        /// <summary>
        /// Color of the diamond indicator when active.
        /// </summary>
        [ThemeEditor(21)]
        public Color DiamondValueActive { get; set; }

        /// <summary>
        /// Color of the diamond indicator when inactive.
        /// </summary>
        [ThemeEditor(22)]
        public Color DiamondValueInactive { get; set; }

        /// <summary>
        /// Color of the crown indicator when active.
        /// </summary>
        [ThemeEditor(23)]
        public Color CrownValueActive { get; set; }

        /// <summary>
        /// Color of the crown indicator when inactive.
        /// </summary>
        [ThemeEditor(24)]
        public Color CrownValueInactive { get; set; }


        /// <summary>
        /// Color for images.
        /// </summary>
        [ThemeEditor(25)]
        public Color Image { get; set; }

        /// <summary>
        /// Color for borders.
        /// </summary>
        [ThemeEditor(26)]
        public Color Border { get; set; }

        /// <summary>
        /// Color for links.
        /// </summary>
        [ThemeEditor(27)]
        public Color Link { get; set; }

        /// <summary>
        /// Background color for input items (e.g. background color of input fields).
        /// </summary>
        [ThemeEditor(28)]
        public Color InputBackground { get; set; }

        /// <summary>
        /// Foreground color for input items (e.g. text color of input fields).
        /// </summary>
        [ThemeEditor(29)]
        public Color InputForeground { get; set; }

        /// <summary>
        /// Color of this element represents the table header background color.
        /// </summary>
        [ThemeEditor(30)]
        public Color TableHeaderBackground { get; set; }

        /// <summary>
        /// Color of this element represents the table header foreground color.
        /// </summary>
        [ThemeEditor(31)]
        public Color TableHeaderForeground { get; set; }


        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(32)]
        public Color ChartSeriesColor_0 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(33)]
        public Color ChartSeriesColor_1 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(34)]
        public Color ChartSeriesColor_2 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(35)]
        public Color ChartSeriesColor_3 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(36)]
        public Color ChartSeriesColor_4 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(37)]
        public Color ChartSeriesColor_5 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(38)]
        public Color ChartSeriesColor_6 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(39)]
        public Color ChartSeriesColor_7 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(40)]
        public Color ChartSeriesColor_8 { get; set; }

        /// <summary>
        /// Chart series colors.
        /// </summary>
        [ThemeEditor(41)]
        public Color ChartSeriesColor_9 { get; set; }

        /// <summary>
        /// Background color for chart's positive value.
        /// </summary>
        [ThemeEditor(42)]
        public Color ChartPositiveValueBackground { get; set; }

        /// <summary>
        /// Foreground color for chart's positive value.
        /// </summary>
        [ThemeEditor(43)]
        public Color ChartPositiveValueForeground { get; set; }

        /// <summary>
        /// Background color for chart's neutral value.
        /// </summary>
        [ThemeEditor(44)]
        public Color ChartNeutralValueBackground { get; set; }

        /// <summary>
        /// Foreground color for chart's neutral value.
        /// </summary>
        [ThemeEditor(45)]
        public Color ChartNeutralValueForeground { get; set; }

        /// <summary>
        /// Background color for chart's negative value.
        /// </summary>
        [ThemeEditor(46)]
        public Color ChartNegativeValueBackground { get; set; }

        /// <summary>
        /// Foreground color for chart's negative value.
        /// </summary>
        [ThemeEditor(47)]
        public Color ChartNegativeValueForeground { get; set; }


        /// <summary>
        /// First color for chart drawing tools.
        /// </summary>
        [ThemeEditor(48)]
        public Color ChartDrawingToolColor_0 { get; set; }

        /// <summary>
        /// Second color for chart drawing tools.
        /// </summary>
        [ThemeEditor(49)]
        public Color ChartDrawingToolColor_1 { get; set; }

        /// <summary>
        /// Color of this element represents the chart selection color.
        /// </summary>
        [ThemeEditor(50)]
        public Color ChartSelection { get; set; }


        /// <summary>
        /// Color of the dialog border when focused.
        /// </summary>
        [ThemeEditor(51)]
        public Color DialogBorderActive { get; set; }

        /// <summary>
        /// Color of the dialog border when inactive.
        /// </summary>
        [ThemeEditor(52)]
        public Color DialogBorderInactive { get; set; }


        /// <summary>
        /// Color of the scroll bar background.
        /// </summary>
        [ThemeEditor(53)]
        public Color ScrollBarBackground { get; set; }

        /// <summary>
        /// Color of the scroll bar foreground.
        /// </summary>
        [ThemeEditor(54)]
        public Color ScrollBarForeground { get; set; }

        /// <summary>
        /// Color of the scroll bar border.
        /// </summary>
        [ThemeEditor(55)]
        public Color ScrollBarBorder { get; set; }


        /// <summary>
        /// Color of the tool bar background.
        /// </summary>
        [ThemeEditor(56)]
        public Color ToolBarBackground { get; set; }


        /// <summary>
        /// Color of the tool tip background.
        /// </summary>
        [ThemeEditor(57)]
        public Color ToolTipBackground { get; set; }

        /// <summary>
        /// Color of the tool tip foreground.
        /// </summary>
        [ThemeEditor(58)]
        public Color ToolTipForeground { get; set; }


        /// <summary>
        /// Color gradient of the theme.
        /// </summary>
        [ThemeEditor(59)]
        public Gradient Gradient { get; set; }

        #endregion
    }
}
