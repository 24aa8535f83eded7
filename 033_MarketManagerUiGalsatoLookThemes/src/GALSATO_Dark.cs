/*
 * Builds a dark theme in the same steps as GALSATOTraditional: shared default images from this
 * assembly, a filled ThemeValuesMmf2015 handed to ThemeValuesBase.Initialize, then
 * InitializeColorMap. Unlike the light theme, many entries copy earlier ones, so a few base colors
 * drive most of the palette. These are the default and alternate backgrounds, the three value
 * primaries, the selection and highlight backgrounds, the border and the table header background.
 * Color is a value type, so each copy takes the value at the moment it is assigned, and the order
 * of the lines matters.
 */
using System.Drawing;
using MarketManager.Ui;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    /// <summary>
    /// Dark theme with light text on a blue background.
    /// </summary>
    public class GALSATO_Dark : Theme
    {
        #region constructors

        /// <summary>
        /// The name matches the class, and the false argument is the same as in the other two
        /// themes.
        /// </summary>
        public GALSATO_Dark()
            : base("GALSATO_Dark", false)
        {
            this.InitializeImageSet(System.Reflection.Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

            ThemeValuesMmf2015 values = new ThemeValuesMmf2015();
            values.DefaultFont = new FontInfo("Tahoma", 8f, FontStyle.Regular);
            values.BoldFont = new FontInfo("Tahoma", 8f, FontStyle.Bold);
            values.EnlargedFont = new FontInfo("Tahoma", 10f, FontStyle.Regular);
            values.MonospacedFont = new FontInfo("Lucida Console", 8f, FontStyle.Regular);
            // (0, 68, 148) is also the table header and image colour of GALSATOTraditional. The
            // three secondary value colours copy it, as do the selection, highlight, error and
            // table header foregrounds and the disabled and input backgrounds.
            values.DefaultBackground = Color.FromArgb(0, 68, 148);
            values.DefaultForeground = Color.FromArgb(250, 250, 250);
            values.AlternateBackground = Color.FromArgb(0, 50, 100);
            // Reads the DefaultForeground set just above, (250, 250, 250). Moving this line above
            // that assignment would copy Color.Empty instead.
            values.AlternateForeground = values.DefaultForeground;
            values.SelectionBackground = Color.FromArgb(255, 220, 160);
            values.SelectionForeground = values.DefaultBackground;
            values.HighlightBackground = Color.FromArgb(255, 250, 200);
            values.HighlightForeground = values.DefaultBackground;
            values.PositiveValuePrimary = Color.FromArgb(140, 255, 140);
            values.PositiveValueSecondary = values.DefaultBackground;
            values.NeutralValuePrimary = Color.FromArgb(140, 140, 255);
            values.NeutralValueSecondary = values.DefaultBackground;
            values.NegativeValuePrimary = Color.FromArgb(255, 140, 140);
            values.NegativeValueSecondary = values.DefaultBackground;
            values.Delayed = Color.FromArgb(232, 84, 18);
            // ErrorBackground takes NegativeValuePrimary, (255, 140, 140), so it must stay below
            // the negative value lines. Changing the negative primary afterwards would not update
            // it.
            values.ErrorBackground = values.NegativeValuePrimary;
            values.ErrorForeground = values.DefaultBackground;
            values.DisabledBackground = values.DefaultBackground;
            values.DisabledForeground = Color.FromArgb(190, 190, 190);
            values.StarValueActive = Color.FromArgb(184, 79, 184);
            // The inactive star, and through the next lines the inactive diamond and crown, all
            // take the disabled foreground (190, 190, 190).
            values.StarValueInactive = values.DisabledForeground;
            values.DiamondValueActive = values.StarValueActive;
            values.DiamondValueInactive = values.StarValueInactive;
            values.CrownValueActive = values.StarValueActive;
            values.CrownValueInactive = values.StarValueInactive;
            values.Image = Color.FromArgb(255, 255, 255);
            values.Border = Color.FromArgb(220, 230, 240);
            values.Link = Color.FromArgb(216, 218, 218);
            values.InputBackground = values.DefaultBackground;
            values.InputForeground = values.DefaultForeground;
            values.TableHeaderBackground = Color.FromArgb(110, 154, 184);
            values.TableHeaderForeground = values.DefaultBackground;
            values.ChartSeriesColor_0 = Color.FromArgb(255, 53, 53);
            values.ChartSeriesColor_1 = Color.FromArgb(243, 243, 0);
            values.ChartSeriesColor_2 = Color.FromArgb(65, 226, 95);
            values.ChartSeriesColor_3 = Color.FromArgb(187, 131, 158);
            values.ChartSeriesColor_4 = Color.FromArgb(76, 209, 229);
            values.ChartSeriesColor_5 = Color.FromArgb(228, 131, 27);
            values.ChartSeriesColor_6 = Color.FromArgb(91, 38, 171);
            values.ChartSeriesColor_7 = Color.FromArgb(168, 168, 0);
            values.ChartSeriesColor_8 = Color.FromArgb(9, 197, 46);
            values.ChartSeriesColor_9 = Color.FromArgb(50, 50, 255);
            values.ChartPositiveValueBackground = Color.FromArgb(0, 205, 0);
            values.ChartPositiveValueForeground = values.PositiveValuePrimary;
            values.ChartNeutralValueBackground = Color.FromArgb(0, 0, 205);
            values.ChartNeutralValueForeground = values.NeutralValuePrimary;
            values.ChartNegativeValueBackground = Color.FromArgb(205, 0, 0);
            values.ChartNegativeValueForeground = values.NegativeValuePrimary;
            // The two drawing tool colors reuse the negative and positive primaries, (255, 140,
            // 140) and (140, 255, 140).
            values.ChartDrawingToolColor_0 = values.NegativeValuePrimary;
            values.ChartDrawingToolColor_1 = values.PositiveValuePrimary;
            // SelectionBackground (255, 220, 160) also becomes the chart selection color and, on
            // the next line, the active dialog border.
            values.ChartSelection = values.SelectionBackground;
            values.DialogBorderActive = values.SelectionBackground;
            values.DialogBorderInactive = values.AlternateBackground;
            // ScrollBarBackground repeats the table header value (110, 154, 184) as a literal,
            // while ToolBarBackground copies TableHeaderBackground. Changing the header color
            // therefore moves the tool bar but not the scroll bar.
            values.ScrollBarBackground = Color.FromArgb(110, 154, 184);
            values.ScrollBarForeground = Color.FromArgb(158, 196, 204);
            values.ScrollBarBorder = values.Border;
            values.ToolBarBackground = values.TableHeaderBackground;
            // Tool tips take the highlight pair, so they show (0, 68, 148) text on (255, 250,
            // 200).
            values.ToolTipBackground = values.HighlightBackground;
            values.ToolTipForeground = values.HighlightForeground;
            // The gradient starts at AlternateBackground, (0, 50, 100), which is also the inactive
            // dialog border.
            values.Gradient = new Gradient(values.AlternateBackground, GradientType.TopToBottom, 0);

            // Initialize theme using the values specified
            ThemeValuesBase.Initialize(this, values);
            // Called only once ThemeValuesBase.Initialize has received the filled values.
            InitializeColorMap();
        }

        #endregion
    }
}
