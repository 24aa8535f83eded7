/*
 * Builds a dark blue theme in the same sequence as the other two: the default image set from this
 * assembly, a ThemeValuesMmf2015 filled with fonts and colors, ThemeValuesBase.Initialize, then
 * InitializeColorMap. Most colors are literals, but some entries copy earlier ones. The alternate
 * foreground feeds error and table header text, and the highlight pair feeds images and tool tips.
 * The alternate background feeds the inactive dialog border and the gradient. Each copy takes its
 * value at the time of assignment, so it must stay below its source.
 */
using System.Drawing;
using MarketManager.Ui;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    /// <summary>
    /// Dark blue theme.
    /// </summary>
    public class OceanBlue : Theme
    {
        #region constructors

        public OceanBlue()
            : base("OceanBlue", false)
        {
           
            // Uses the same assembly and image-set prefix as GALSATOTraditional and GALSATO_Dark.
            this.InitializeImageSet(System.Reflection.Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

            ThemeValuesMmf2015 values = new ThemeValuesMmf2015();
            values.DefaultFont = new FontInfo("Tahoma", 8f, FontStyle.Regular);
            values.BoldFont = new FontInfo("Tahoma", 8f, FontStyle.Bold);
            values.EnlargedFont = new FontInfo("Tahoma", 10f, FontStyle.Regular);
            values.MonospacedFont = new FontInfo("Lucida Console", 8f, FontStyle.Regular);
            values.DefaultBackground = Color.FromArgb(0, 0, 33);
            values.DefaultForeground = Color.FromArgb(219, 235, 240);
            values.AlternateBackground = Color.FromArgb(0, 0, 100);
            values.AlternateForeground = Color.FromArgb(176, 200, 222);
            values.SelectionBackground = Color.FromArgb(1, 56, 152);
            values.SelectionForeground = Color.FromArgb(255, 225, 255);
            values.HighlightBackground = Color.FromArgb(250, 240, 150);
            values.HighlightForeground = Color.FromArgb(0, 0, 200);
            values.PositiveValuePrimary = Color.FromArgb(0, 225, 0);
            values.PositiveValueSecondary = Color.FromArgb(1, 47, 1);
            values.NeutralValuePrimary = Color.FromArgb(52, 220, 246);
            values.NeutralValueSecondary = Color.FromArgb(1, 16, 152);
            values.NegativeValuePrimary = Color.FromArgb(255, 20, 20);
            values.NegativeValueSecondary = Color.FromArgb(43, 0, 10);
            values.Delayed = Color.FromArgb(255, 128, 0);
            values.ErrorBackground = Color.FromArgb(174, 2, 0);
            // ErrorForeground copies the AlternateForeground set above, (176, 200, 222), and
            // TableHeaderForeground takes the same value further down.
            values.ErrorForeground = values.AlternateForeground;
            values.DisabledBackground = Color.FromArgb(120, 120, 140);
            values.DisabledForeground = Color.FromArgb(180, 180, 180);
            values.StarValueActive = Color.FromArgb(255, 255, 35);
            values.StarValueInactive = Color.FromArgb(121, 190, 247);
            // The diamond and crown indicators copy the star pair: (255, 255, 35) when active and
            // (121, 190, 247) when inactive.
            values.DiamondValueActive = values.StarValueActive;
            values.DiamondValueInactive = values.StarValueInactive;
            values.CrownValueActive = values.StarValueActive;
            values.CrownValueInactive = values.StarValueInactive;
            // Image takes HighlightBackground (250, 240, 150), as ToolTipBackground does below.
            // Editing the highlight literal changes both, while the highlight foreground (0, 0,
            // 200) becomes the tool tip text.
            values.Image = values.HighlightBackground;
            values.Border = Color.FromArgb(130, 197, 255);
            values.Link = Color.FromArgb(155, 155, 255);
            values.InputBackground = Color.FromArgb(190, 230, 255);
            values.InputForeground = Color.FromArgb(0, 60, 106);
            // (0, 68, 148) matches GALSATO_Dark's DefaultBackground. ToolBarBackground copies it.
            values.TableHeaderBackground = Color.FromArgb(0, 68, 148);
            values.TableHeaderForeground = values.AlternateForeground;
            values.ChartSeriesColor_0 = Color.FromArgb(121, 186, 250);
            values.ChartSeriesColor_1 = Color.FromArgb(255, 0, 0);
            values.ChartSeriesColor_2 = Color.FromArgb(255, 255, 0);
            values.ChartSeriesColor_3 = Color.FromArgb(0, 218, 0);
            values.ChartSeriesColor_4 = Color.FromArgb(30, 248, 248);
            values.ChartSeriesColor_5 = Color.FromArgb(149, 149, 255);
            values.ChartSeriesColor_6 = Color.FromArgb(160, 29, 160);
            values.ChartSeriesColor_7 = Color.FromArgb(237, 106, 12);
            values.ChartSeriesColor_8 = Color.FromArgb(245, 129, 245);
            values.ChartSeriesColor_9 = Color.FromArgb(222, 233, 234);
            values.ChartPositiveValueBackground = Color.FromArgb(0, 170, 0);
            values.ChartPositiveValueForeground = values.PositiveValuePrimary;
            // The neutral chart background reuses NeutralValuePrimary (52, 220, 246), while its
            // foreground is a separate literal, (110, 130, 255).
            values.ChartNeutralValueBackground = values.NeutralValuePrimary;
            values.ChartNeutralValueForeground = Color.FromArgb(110, 130, 255);
            values.ChartNegativeValueBackground = Color.FromArgb(200, 0, 0);
            values.ChartNegativeValueForeground = Color.FromArgb(255, 87, 87);
            values.ChartDrawingToolColor_0 = Color.FromArgb(255, 255, 255);
            // The second drawing tool color copies ChartSeriesColor_1, (255, 0, 0), so it must
            // stay below the series block.
            values.ChartDrawingToolColor_1 = values.ChartSeriesColor_1;
            values.ChartSelection = Color.FromArgb(229, 103, 216);
            values.DialogBorderActive = Color.FromArgb(0, 67, 110);
            values.DialogBorderInactive = values.AlternateBackground;
            values.ScrollBarBackground = Color.FromArgb(0, 0, 75);
            values.ScrollBarForeground = Color.FromArgb(0, 0, 133);
            // The scroll bar border copies Border (130, 197, 255), so the two change together.
            values.ScrollBarBorder = values.Border;
            values.ToolBarBackground = values.TableHeaderBackground;
            values.ToolTipBackground = values.HighlightBackground;
            values.ToolTipForeground = values.HighlightForeground;
            // The gradient starts at AlternateBackground, (0, 0, 100), which the inactive dialog
            // border also copies.
            values.Gradient = new Gradient(values.AlternateBackground, GradientType.TopToBottom, 0);

            // Initialize theme using the values specified
            ThemeValuesBase.Initialize(this, values);
            // Called only after the values have been passed to ThemeValuesBase.Initialize, as in
            // the other two themes.
            InitializeColorMap();
        }

        #endregion
    }
}
