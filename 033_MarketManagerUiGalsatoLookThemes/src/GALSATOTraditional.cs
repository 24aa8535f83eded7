/*
 * Builds a light theme in four steps. The constructor loads the shared default image set from this
 * assembly, fills a ThemeValuesMmf2015 with fonts and colors, and passes it with the theme to
 * ThemeValuesBase.Initialize. It then calls InitializeColorMap. Almost every color is written as a
 * literal, so each entry can be edited on its own; only the diamond and crown indicators copy the
 * star colors. The widths and the Id come from ThemeValuesMmf2015 itself and cannot be set here.
 */
using System.Drawing;
using MarketManager.Ui;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    /// <summary>
    /// Light theme with navy text on white.
    /// </summary>
    public class GALSATOTraditional : Theme
    {
        #region constructors

        /// <summary>
        /// The name passed to the base matches the class name, and the second argument is false, as
        /// in GALSATO_Dark and OceanBlue.
        /// </summary>
        public GALSATOTraditional()
            : base("GALSATOTraditional", false)
        {
            // GetExecutingAssembly returns the assembly that holds this class, and it is paired
            // with the prefix "Look.ImageSets.Default.". GALSATO_Dark and OceanBlue pass the same
            // pair, so all three themes share one image set.
            this.InitializeImageSet(System.Reflection.Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

            // Each settable property of ThemeValuesMmf2015 is assigned below. Any property left
            // out would keep its type's default value, which is Color.Empty for the colors.
            ThemeValuesMmf2015 values = new ThemeValuesMmf2015();
            values.DefaultFont = new FontInfo("Tahoma", 8f, FontStyle.Regular);
            values.BoldFont = new FontInfo("Tahoma", 8f, FontStyle.Bold);
            values.EnlargedFont = new FontInfo("Tahoma", 10f, FontStyle.Regular);
            values.MonospacedFont = new FontInfo("Lucida Console", 8f, FontStyle.Regular);
            // FromArgb with three arguments sets alpha to 255, so every color here is fully
            // opaque. Each component must lie between 0 and 255, or the call throws
            // ArgumentException.
            values.DefaultBackground = Color.FromArgb(255, 255, 255);
            values.DefaultForeground = Color.FromArgb(0, 0, 128);
            values.AlternateBackground = Color.FromArgb(245, 245, 245);
            values.AlternateForeground = Color.FromArgb(0, 0, 128);
            values.SelectionBackground = Color.FromArgb(255, 215, 0);
            values.SelectionForeground = Color.FromArgb(0, 0, 128);
            values.HighlightBackground = Color.FromArgb(0, 100, 0);
            values.HighlightForeground = Color.FromArgb(255, 255, 255);
            values.PositiveValuePrimary = Color.FromArgb(0, 192, 0);
            values.PositiveValueSecondary = Color.FromArgb(255, 255, 255);
            values.NeutralValuePrimary = Color.FromArgb(100, 149, 237);
            values.NeutralValueSecondary = Color.FromArgb(255, 255, 255);
            values.NegativeValuePrimary = Color.FromArgb(192, 0, 0);
            values.NegativeValueSecondary = Color.FromArgb(255, 255, 255);
            values.Delayed = Color.FromArgb(218, 165, 32);
            values.ErrorBackground = Color.FromArgb(255, 0, 0);
            values.ErrorForeground = Color.FromArgb(255, 255, 255);
            values.DisabledBackground = Color.FromArgb(239, 239, 239);
            values.DisabledForeground = Color.FromArgb(141, 141, 141);
            values.StarValueActive = Color.FromArgb(0, 0, 0);
            values.StarValueInactive = Color.FromArgb(192, 192, 192);
            // Color is a struct, so these lines copy the star colors as they stand at this point.
            // They must stay below the star assignments, and a later change to StarValueActive or
            // StarValueInactive would not reach the diamond and crown entries.
            values.DiamondValueActive = values.StarValueActive;
            values.DiamondValueInactive = values.StarValueInactive;
            values.CrownValueActive = values.StarValueActive;
            values.CrownValueInactive = values.StarValueInactive;
            values.Image = Color.FromArgb(0, 68, 148);
            values.Border = Color.FromArgb(190, 190, 190);
            values.Link = Color.FromArgb(0, 0, 255);
            values.InputBackground = Color.FromArgb(255, 255, 255);
            values.InputForeground = Color.FromArgb(0, 0, 0);
            values.TableHeaderBackground = Color.FromArgb(0, 68, 148);
            values.TableHeaderForeground = Color.FromArgb(255, 255, 255);
            values.ChartSeriesColor_0 = Color.FromArgb(0, 0, 255);
            values.ChartSeriesColor_1 = Color.FromArgb(255, 0, 0);
            values.ChartSeriesColor_2 = Color.FromArgb(128, 128, 128);
            values.ChartSeriesColor_3 = Color.FromArgb(255, 0, 255);
            values.ChartSeriesColor_4 = Color.FromArgb(255, 165, 0);
            values.ChartSeriesColor_5 = Color.FromArgb(0, 255, 255);
            values.ChartSeriesColor_6 = Color.FromArgb(148, 0, 211);
            values.ChartSeriesColor_7 = Color.FromArgb(0, 128, 0);
            values.ChartSeriesColor_8 = Color.FromArgb(139, 69, 19);
            values.ChartSeriesColor_9 = Color.FromArgb(138, 0, 138);
            values.ChartPositiveValueBackground = Color.FromArgb(144, 238, 144);
            values.ChartPositiveValueForeground = Color.FromArgb(0, 128, 0);
            values.ChartNeutralValueBackground = Color.FromArgb(128, 128, 128);
            values.ChartNeutralValueForeground = Color.FromArgb(128, 128, 128);
            values.ChartNegativeValueBackground = Color.FromArgb(255, 0, 0);
            values.ChartNegativeValueForeground = Color.FromArgb(139, 0, 0);
            values.ChartDrawingToolColor_0 = Color.FromArgb(255, 0, 0);
            values.ChartDrawingToolColor_1 = Color.FromArgb(0, 128, 0);
            values.ChartSelection = Color.FromArgb(0, 0, 255);
            values.DialogBorderActive = Color.FromArgb(79, 79, 79);
            values.DialogBorderInactive = Color.FromArgb(245, 245, 245);
            values.ScrollBarBackground = Color.FromArgb(245, 245, 245);
            values.ScrollBarForeground = Color.FromArgb(210, 210, 210);
            values.ScrollBarBorder = Color.FromArgb(190, 190, 190);
            values.ToolBarBackground = Color.FromArgb(222, 222, 222);
            values.ToolTipBackground = Color.FromArgb(255, 255, 225);
            values.ToolTipForeground = Color.FromArgb(0, 0, 0);
            // The gradient starts at (245, 245, 245), the same value as AlternateBackground,
            // DialogBorderInactive and ScrollBarBackground. Each of these is a separate literal,
            // so changing one leaves the others as they are.
            values.Gradient = new Gradient(Color.FromArgb(245, 245, 245), GradientType.TopToBottom, 0);

            // Initialize theme using the values specified
            ThemeValuesBase.Initialize(this, values);
            // Runs only after ThemeValuesBase.Initialize has received the filled values.
            InitializeColorMap();
        }

        #endregion
    }
}
