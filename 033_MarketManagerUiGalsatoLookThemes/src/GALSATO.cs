/*
 * Builds a theme named "GALSATO" with a white default background (255,255,255) and dark blue text
 * (0,50,100), all inside its constructor. It first registers the image set stored in this
 * assembly, then fills one ThemeValuesMmf2015 object with fonts and colors. That object is passed
 * to ThemeValuesBase.Initialize together with this theme, and InitializeColorMap is called last.
 * Many entries copy an entry set earlier instead of using their own literal, so the order of the
 * assignments matters. The class declares no fields of its own.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    public class GALSATO : Theme
    {
        public GALSATO() : base("GALSATO", false)
        {
            // GetExecutingAssembly returns the assembly containing this code, so the
            // "Look.ImageSets.Default." prefix is looked up in this theme assembly and not in the
            // caller's.
            InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

            // Color is a value type, so an assignment such as X = themeValues.Y copies Y's value
            // at that moment. Y must therefore be assigned before X, and changing Y later leaves X
            // unchanged.
            var themeValues = new ThemeValuesMmf2015();
            themeValues.DefaultFont = new FontInfo("Tahoma", 8, FontStyle.Regular);
            themeValues.BoldFont = new FontInfo("Tahoma", 8, FontStyle.Bold);
            themeValues.EnlargedFont = new FontInfo("Tahoma", 10, FontStyle.Regular);
            themeValues.MonospacedFont = new FontInfo("Lucida Console", 8, FontStyle.Regular);
            // Three-argument FromArgb sets alpha to 255, so every color here is opaque. Each
            // component must be 0–255, otherwise FromArgb throws ArgumentException.
            themeValues.DefaultBackground = Color.FromArgb(255, 255, 255);
            themeValues.DefaultForeground = Color.FromArgb(0, 50, 100);
            themeValues.AlternateBackground = Color.FromArgb(216, 218, 218);
            // Because AlternateForeground copies DefaultForeground (0,50,100), alternate entries
            // differ from default ones only in their background (216,218,218).
            themeValues.AlternateForeground = themeValues.DefaultForeground;
            themeValues.SelectionBackground = Color.FromArgb(0, 71, 149);
            themeValues.SelectionForeground = Color.FromArgb(240, 240, 240);
            // The highlight pair reuses the alternate background and the default foreground, so
            // highlighted and alternate entries look the same.
            themeValues.HighlightBackground = themeValues.AlternateBackground;
            themeValues.HighlightForeground = themeValues.DefaultForeground;

            themeValues.PositiveValuePrimary = Color.FromArgb(0, 160, 0);
            // All three Secondary colors and ErrorForeground copy SelectionForeground
            // (240,240,240); changing that one value and rebuilding recolors all four.
            themeValues.PositiveValueSecondary = themeValues.SelectionForeground;
            themeValues.NeutralValuePrimary = Color.FromArgb(110, 154, 184);
            themeValues.NeutralValueSecondary = themeValues.SelectionForeground;
            themeValues.NegativeValuePrimary = Color.FromArgb(232, 84, 18);
            themeValues.NegativeValueSecondary = themeValues.SelectionForeground;
            themeValues.Delayed = Color.FromArgb(245, 165, 130);
            themeValues.ErrorBackground = Color.FromArgb(210, 0, 0);
            themeValues.ErrorForeground = themeValues.SelectionForeground;
            themeValues.DisabledBackground = themeValues.DefaultBackground;
            themeValues.DisabledForeground = Color.FromArgb(140, 140, 140);
            // StarValueActive takes NegativeValuePrimary (232,84,18), and the Diamond and Crown
            // entries then copy Star. As a result, all three active colors are (232,84,18) and all
            // three inactive colors are (180,180,180).
            themeValues.StarValueActive = themeValues.NegativeValuePrimary;
            themeValues.StarValueInactive = Color.FromArgb(180, 180, 180);
            themeValues.DiamondValueActive = themeValues.StarValueActive;
            themeValues.DiamondValueInactive = themeValues.StarValueInactive;
            themeValues.CrownValueActive = themeValues.StarValueActive;
            themeValues.CrownValueInactive = themeValues.StarValueInactive;

            // Image and DialogBorderActive both copy SelectionBackground (0,71,149).
            themeValues.Image = themeValues.SelectionBackground;
            // Border repeats NeutralValuePrimary (110,154,184) as a separate literal, so the two
            // are not linked; ScrollBarBorder copies Border.
            themeValues.Border = Color.FromArgb(110, 154, 184);
            themeValues.Link = Color.FromArgb(103, 109, 111);
            themeValues.InputBackground = themeValues.DefaultBackground;
            themeValues.InputForeground = themeValues.DefaultForeground;

            themeValues.TableHeaderBackground = Color.FromArgb(176, 200, 222);
            themeValues.TableHeaderForeground = themeValues.DefaultForeground;

            themeValues.ChartSeriesColor_0 = Color.FromArgb(255, 53, 53);
            themeValues.ChartSeriesColor_1 = Color.FromArgb(10, 200, 233);
            themeValues.ChartSeriesColor_2 = Color.FromArgb(28, 171, 116);
            themeValues.ChartSeriesColor_3 = Color.FromArgb(187, 131, 158);
            themeValues.ChartSeriesColor_4 = Color.FromArgb(32, 159, 223);
            themeValues.ChartSeriesColor_5 = Color.FromArgb(228, 131, 27);
            themeValues.ChartSeriesColor_6 = Color.FromArgb(91, 38, 171);
            themeValues.ChartSeriesColor_7 = Color.FromArgb(168, 168, 0);
            themeValues.ChartSeriesColor_8 = Color.FromArgb(9, 197, 46);
            themeValues.ChartSeriesColor_9 = Color.FromArgb(50, 50, 255);
            themeValues.ChartPositiveValueBackground = Color.FromArgb(160, 255, 160);
            themeValues.ChartPositiveValueForeground = themeValues.PositiveValuePrimary;
            themeValues.ChartNeutralValueBackground = Color.FromArgb(160, 160, 255);
            themeValues.ChartNeutralValueForeground = themeValues.NeutralValuePrimary;
            themeValues.ChartNegativeValueBackground = Color.FromArgb(251, 191, 163);
            themeValues.ChartNegativeValueForeground = themeValues.NegativeValuePrimary;
            themeValues.ChartDrawingToolColor_0 = themeValues.NegativeValuePrimary;
            themeValues.ChartDrawingToolColor_1 = themeValues.PositiveValuePrimary;
            themeValues.ChartSelection = themeValues.DefaultForeground;

            themeValues.DialogBorderActive = themeValues.SelectionBackground;
            themeValues.DialogBorderInactive = themeValues.AlternateBackground;

            themeValues.ScrollBarBackground = Color.FromArgb(222, 222, 222);
            themeValues.ScrollBarForeground = Color.FromArgb(189, 195, 193);
            themeValues.ScrollBarBorder = themeValues.Border;
            themeValues.ToolBarBackground = Color.FromArgb(198, 198, 198);
            // The tooltip pair copies the highlight pair, which itself came from the alternate and
            // default entries. Traced through, it resolves to background (216,218,218) and
            // foreground (0,50,100).
            themeValues.ToolTipBackground = themeValues.HighlightBackground;
            themeValues.ToolTipForeground = themeValues.HighlightForeground;

            themeValues.Gradient = new Gradient(themeValues.AlternateBackground, GradientType.TopToBottom, 0);

            // This is the point where the values are handed over, and InitializeColorMap runs only
            // after it. Any new entry must therefore be assigned above this call.
            ThemeValuesBase.Initialize(this, themeValues);
            InitializeColorMap();
        }
    }
}
