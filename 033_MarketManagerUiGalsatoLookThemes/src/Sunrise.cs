/*
 * Builds a theme named "Sunrise" with a black default background (0,0,0) and white text
 * (255,255,255), all inside its constructor. It registers the image set in this assembly, fills a
 * ThemeValuesMmf2015 object with fonts and colors, passes it with this theme to
 * ThemeValuesBase.Initialize, and then calls InitializeColorMap. Compared with its sibling themes,
 * it uses more standalone literals and fewer copies of other entries. Where an entry does copy
 * another, the source has to be assigned first. The class declares no fields.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    public class Sunrise : Theme
    {
        public Sunrise() : base("Sunrise", false)
        {
            // GetExecutingAssembly resolves to this theme assembly, so the image resources come
            // from here even when another assembly creates the theme.
            InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

            // Color values are copied by value on assignment, so an entry copied from another
            // keeps the value the source had at that moment and does not follow later changes.
            var themeValues = new ThemeValuesMmf2015();
            themeValues.DefaultFont = new FontInfo("Tahoma", 8, FontStyle.Regular);
            themeValues.BoldFont = new FontInfo("Tahoma", 8, FontStyle.Bold);
            themeValues.EnlargedFont = new FontInfo("Tahoma", 10, FontStyle.Regular);
            themeValues.MonospacedFont = new FontInfo("Lucida Console", 8, FontStyle.Regular);
            // Three-argument FromArgb gives opaque colors with alpha 255, and it throws
            // ArgumentException if any component falls outside 0–255.
            themeValues.DefaultBackground = Color.FromArgb(0, 0, 0);
            themeValues.DefaultForeground = Color.FromArgb(255, 255, 255);
            themeValues.AlternateBackground = Color.FromArgb(32, 32, 32);
            themeValues.AlternateForeground = Color.FromArgb(180, 180, 180);
            themeValues.SelectionBackground = Color.FromArgb(86, 86, 86);
            themeValues.SelectionForeground = Color.FromArgb(250, 160, 0);
            // The highlight pair (74,89,180) and (250,222,81) is reused further down as the
            // tooltip pair.
            themeValues.HighlightBackground = Color.FromArgb(74, 89, 180);
            themeValues.HighlightForeground = Color.FromArgb(250, 222, 81);

            themeValues.PositiveValuePrimary = Color.FromArgb(125, 200, 10);
            // The Secondary colors are near-black literals: (3,0,0), (1,1,1) and (1,1,1). They are
            // not tied to DefaultBackground, so changing the background does not move them.
            themeValues.PositiveValueSecondary = Color.FromArgb(3, 0, 0);
            themeValues.NeutralValuePrimary = Color.FromArgb(239, 209, 11);
            themeValues.NeutralValueSecondary = Color.FromArgb(1, 1, 1);
            themeValues.NegativeValuePrimary = Color.FromArgb(255, 30, 30);
            themeValues.NegativeValueSecondary = Color.FromArgb(1, 1, 1);
            themeValues.Delayed = Color.FromArgb(190, 170, 110);
            themeValues.ErrorBackground = Color.FromArgb(250, 0, 0);
            // ErrorForeground copies AlternateForeground (180,180,180), not DefaultForeground.
            themeValues.ErrorForeground = themeValues.AlternateForeground;
            themeValues.DisabledBackground = themeValues.DefaultBackground;
            themeValues.DisabledForeground = Color.FromArgb(160, 160, 160);
            // Star sets the active color (190,230,250) and the inactive color (44,44,44), and the
            // Diamond and Crown entries copy them.
            themeValues.StarValueActive = Color.FromArgb(190, 230, 250);
            themeValues.StarValueInactive = Color.FromArgb(44, 44, 44);
            themeValues.DiamondValueActive = themeValues.StarValueActive;
            themeValues.DiamondValueInactive = themeValues.StarValueInactive;
            themeValues.CrownValueActive = themeValues.StarValueActive;
            themeValues.CrownValueInactive = themeValues.StarValueInactive;

            // Image uses the same value as SelectionForeground (250,160,0), but as a separate
            // literal, so the two are not linked.
            themeValues.Image = Color.FromArgb(250, 160, 0);
            themeValues.Border = Color.FromArgb(128, 128, 128);
            themeValues.Link = Color.FromArgb(190, 230, 250);
            themeValues.InputBackground = Color.FromArgb(188, 187, 187);
            // InputForeground copies DefaultBackground, which gives black (0,0,0) text on the grey
            // (188,187,187) input background.
            themeValues.InputForeground = themeValues.DefaultBackground;

            themeValues.TableHeaderBackground = Color.FromArgb(64, 64, 64);
            themeValues.TableHeaderForeground = themeValues.AlternateForeground;

            themeValues.ChartSeriesColor_0 = Color.FromArgb(10, 130, 250);
            themeValues.ChartSeriesColor_1 = Color.FromArgb(240, 10, 250);
            themeValues.ChartSeriesColor_2 = Color.FromArgb(84, 210, 0);
            themeValues.ChartSeriesColor_3 = Color.FromArgb(244, 128, 5);
            themeValues.ChartSeriesColor_4 = Color.FromArgb(247, 247, 8);
            themeValues.ChartSeriesColor_5 = Color.FromArgb(169, 78, 225);
            themeValues.ChartSeriesColor_6 = Color.FromArgb(246, 9, 88);
            themeValues.ChartSeriesColor_7 = Color.FromArgb(26, 237, 252);
            themeValues.ChartSeriesColor_8 = Color.FromArgb(185, 240, 75);
            themeValues.ChartSeriesColor_9 = Color.FromArgb(216, 153, 121);
            themeValues.ChartPositiveValueBackground = Color.FromArgb(144, 238, 144);
            themeValues.ChartPositiveValueForeground = themeValues.PositiveValuePrimary;
            themeValues.ChartNeutralValueBackground = Color.FromArgb(128, 128, 128);
            themeValues.ChartNeutralValueForeground = themeValues.NeutralValuePrimary;
            themeValues.ChartNegativeValueBackground = Color.FromArgb(255, 0, 0);
            themeValues.ChartNegativeValueForeground = themeValues.NegativeValuePrimary;
            // The two drawing tool colors and ChartSelection repeat series colors 4, 3 and 6 as
            // literals. Changing one of those series colors therefore does not change them.
            themeValues.ChartDrawingToolColor_0 = Color.FromArgb(247, 247, 8);
            themeValues.ChartDrawingToolColor_1 = Color.FromArgb(244, 128, 5);
            themeValues.ChartSelection = Color.FromArgb(246, 9, 88);

            themeValues.DialogBorderActive = Color.FromArgb(55, 58, 75);
            themeValues.DialogBorderInactive = themeValues.AlternateBackground;

            themeValues.ScrollBarBackground = Color.FromArgb(50, 50, 50);
            themeValues.ScrollBarForeground = Color.FromArgb(100, 100, 100);
            themeValues.ScrollBarBorder = themeValues.Border;
            // ToolBarBackground copies TableHeaderBackground (64,64,64), so it must come after
            // that assignment.
            themeValues.ToolBarBackground = themeValues.TableHeaderBackground;
            themeValues.ToolTipBackground = themeValues.HighlightBackground;
            themeValues.ToolTipForeground = themeValues.HighlightForeground;

            themeValues.Gradient = new Gradient(themeValues.AlternateBackground, GradientType.TopToBottom, 0);

            // Initialize gets the fully populated values, and InitializeColorMap runs after it.
            // New entries belong above this call.
            ThemeValuesBase.Initialize(this, themeValues);
            InitializeColorMap();
        }
    }
}
