/*
 * Builds a theme named "Tiger" with a default background of (128,64,0) and light grey text
 * (222,222,222), entirely in its constructor. It registers the image set stored in this assembly
 * and fills one ThemeValuesMmf2015 object. It then hands that object with this theme to
 * ThemeValuesBase.Initialize and calls InitializeColorMap. Most secondary entries copy a few base
 * colors, especially SelectionForeground (79,79,79), so those assignments must run first. The
 * class has no fields.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    public class Tiger : Theme
    {
        public Tiger() : base("Tiger", false)
        {
            // The images come from this assembly, which GetExecutingAssembly returns, under the
            // "Look.ImageSets.Default." prefix.
            InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

            // Each themeValues.A = themeValues.B copies B's Color value at that point. It is not a
            // live link, so B must already be set.
            var themeValues = new ThemeValuesMmf2015();
            themeValues.DefaultFont = new FontInfo("Tahoma", 8, FontStyle.Regular);
            themeValues.BoldFont = new FontInfo("Tahoma", 8, FontStyle.Bold);
            themeValues.EnlargedFont = new FontInfo("Tahoma", 10, FontStyle.Regular);
            themeValues.MonospacedFont = new FontInfo("Lucida Console", 8, FontStyle.Regular);
            // FromArgb with three components returns an opaque color, and it throws
            // ArgumentException for any component outside 0–255.
            themeValues.DefaultBackground = Color.FromArgb(128, 64, 0);
            themeValues.DefaultForeground = Color.FromArgb(222, 222, 222);
            themeValues.AlternateBackground = Color.FromArgb(100, 100, 100);
            themeValues.AlternateForeground = themeValues.DefaultForeground;
            themeValues.SelectionBackground = Color.FromArgb(192, 192, 192);
            themeValues.SelectionForeground = Color.FromArgb(79, 79, 79);
            // Highlight uses a dark red background (151,13,0), while its foreground copies
            // DefaultForeground (222,222,222).
            themeValues.HighlightBackground = Color.FromArgb(151, 13, 0);
            themeValues.HighlightForeground = themeValues.DefaultForeground;

            themeValues.PositiveValuePrimary = Color.FromArgb(140, 240, 140);
            // All three Secondary colors and ErrorForeground copy DefaultForeground (222,222,222).
            themeValues.PositiveValueSecondary = themeValues.DefaultForeground;
            themeValues.NeutralValuePrimary = Color.FromArgb(140, 140, 240);
            themeValues.NeutralValueSecondary = themeValues.DefaultForeground;
            themeValues.NegativeValuePrimary = Color.FromArgb(240, 140, 140);
            themeValues.NegativeValueSecondary = themeValues.DefaultForeground;
            themeValues.Delayed = Color.FromArgb(255, 128, 0);
            themeValues.ErrorBackground = Color.FromArgb(196, 0, 0);
            themeValues.ErrorForeground = themeValues.DefaultForeground;
            themeValues.DisabledBackground = themeValues.DefaultBackground;
            // SelectionForeground (79,79,79) feeds DisabledForeground, StarValueInactive and
            // TableHeaderBackground, and through TableHeaderBackground also ToolBarBackground.
            // ScrollBarForeground repeats it as a separate literal.
            themeValues.DisabledForeground = themeValues.SelectionForeground;
            // StarValueActive copies Delayed (255,128,0), and Diamond and Crown then copy Star's
            // pair.
            themeValues.StarValueActive = themeValues.Delayed;
            themeValues.StarValueInactive = themeValues.SelectionForeground;
            themeValues.DiamondValueActive = themeValues.StarValueActive;
            themeValues.DiamondValueInactive = themeValues.StarValueInactive;
            themeValues.CrownValueActive = themeValues.StarValueActive;
            themeValues.CrownValueInactive = themeValues.StarValueInactive;

            themeValues.Image = themeValues.SelectionBackground;
            themeValues.Border = Color.FromArgb(128, 128, 128);
            themeValues.Link = Color.FromArgb(0, 0, 255);
            // The input colors swap the default pair: the background becomes (222,222,222) and the
            // text becomes (128,64,0).
            themeValues.InputBackground = themeValues.DefaultForeground;
            themeValues.InputForeground = themeValues.DefaultBackground;

            themeValues.TableHeaderBackground = themeValues.SelectionForeground;
            themeValues.TableHeaderForeground = themeValues.DefaultForeground;

            // These ten series literals are the same, in the same order, as those in Whale.
            themeValues.ChartSeriesColor_0 = Color.FromArgb(255, 0, 0);
            themeValues.ChartSeriesColor_1 = Color.FromArgb(255, 255, 0);
            themeValues.ChartSeriesColor_2 = Color.FromArgb(0, 255, 0);
            themeValues.ChartSeriesColor_3 = Color.FromArgb(0, 255, 255);
            themeValues.ChartSeriesColor_4 = Color.FromArgb(0, 0, 255);
            themeValues.ChartSeriesColor_5 = Color.FromArgb(128, 0, 0);
            themeValues.ChartSeriesColor_6 = Color.FromArgb(128, 128, 0);
            themeValues.ChartSeriesColor_7 = Color.FromArgb(0, 128, 0);
            themeValues.ChartSeriesColor_8 = Color.FromArgb(0, 128, 128);
            themeValues.ChartSeriesColor_9 = Color.FromArgb(0, 0, 128);
            themeValues.ChartPositiveValueBackground = Color.FromArgb(25, 128, 25);
            themeValues.ChartPositiveValueForeground = themeValues.PositiveValuePrimary;
            themeValues.ChartNeutralValueBackground = Color.FromArgb(30, 30, 225);
            themeValues.ChartNeutralValueForeground = themeValues.NeutralValuePrimary;
            themeValues.ChartNegativeValueBackground = Color.FromArgb(196, 0, 0);
            themeValues.ChartNegativeValueForeground = themeValues.NegativeValuePrimary;
            themeValues.ChartDrawingToolColor_0 = themeValues.NegativeValuePrimary;
            themeValues.ChartDrawingToolColor_1 = themeValues.PositiveValuePrimary;
            themeValues.ChartSelection = themeValues.SelectionBackground;

            themeValues.DialogBorderActive = themeValues.SelectionBackground;
            themeValues.DialogBorderInactive = themeValues.AlternateBackground;

            themeValues.ScrollBarBackground = Color.FromArgb(180, 180, 180);
            themeValues.ScrollBarForeground = Color.FromArgb(79, 79, 79);
            themeValues.ScrollBarBorder = themeValues.Border;
            // ToolBarBackground copies TableHeaderBackground, which copied SelectionForeground, so
            // it resolves to (79,79,79).
            themeValues.ToolBarBackground = themeValues.TableHeaderBackground;
            themeValues.ToolTipBackground = themeValues.HighlightBackground;
            themeValues.ToolTipForeground = themeValues.HighlightForeground;

            themeValues.Gradient = new Gradient(themeValues.AlternateBackground, GradientType.TopToBottom, 0);

            // InitializeColorMap is called only after Initialize has received the completed
            // values, so all assignments must come before this line.
            ThemeValuesBase.Initialize(this, themeValues);
            InitializeColorMap();
        }
    }
}
