/*
 * Builds a theme named "Whale" with a dark blue default background (0,0,33) and pale blue text
 * (189,189,255), entirely in its constructor. It registers the image set in this assembly and
 * fills one ThemeValuesMmf2015 object. It passes that object with this theme to
 * ThemeValuesBase.Initialize and then calls InitializeColorMap. Several entries form copy chains,
 * such as the input, tooltip and table header colors, so the source entries must be assigned
 * before the ones copying them. The class declares no fields.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
    public class Whale : Theme
    {
        public Whale() : base("Whale", false)
        {
            // GetExecutingAssembly is this theme assembly, so the default image set is read from
            // its own resources.
            InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

            // Color is a struct, so every copy between entries takes the current value once and
            // later reassignments of the source are not reflected.
            var themeValues = new ThemeValuesMmf2015();
            themeValues.DefaultFont = new FontInfo("Tahoma", 8, FontStyle.Regular);
            themeValues.BoldFont = new FontInfo("Tahoma", 8, FontStyle.Bold);
            themeValues.EnlargedFont = new FontInfo("Tahoma", 10, FontStyle.Regular);
            themeValues.MonospacedFont = new FontInfo("Lucida Console", 8, FontStyle.Regular);
            // Three-argument FromArgb yields opaque colors and throws ArgumentException for
            // components outside 0–255.
            themeValues.DefaultBackground = Color.FromArgb(0, 0, 33);
            themeValues.DefaultForeground = Color.FromArgb(189, 189, 255);
            themeValues.AlternateBackground = Color.FromArgb(0, 0, 66);
            themeValues.AlternateForeground = themeValues.DefaultForeground;
            themeValues.SelectionBackground = Color.FromArgb(136, 136, 255);
            themeValues.SelectionForeground = Color.FromArgb(0, 0, 130);
            themeValues.HighlightBackground = Color.FromArgb(255, 255, 192);
            // HighlightForeground copies SelectionForeground (0,0,130). InputForeground and
            // ToolTipForeground later copy HighlightForeground, so all three resolve to (0,0,130).
            themeValues.HighlightForeground = themeValues.SelectionForeground;

            themeValues.PositiveValuePrimary = Color.FromArgb(25, 128, 25);
            themeValues.PositiveValueSecondary = themeValues.DefaultForeground;
            themeValues.NeutralValuePrimary = Color.FromArgb(30, 30, 225);
            themeValues.NeutralValueSecondary = themeValues.DefaultForeground;
            // NegativeValuePrimary and ErrorBackground are separate literals with the same value,
            // (196,0,0).
            themeValues.NegativeValuePrimary = Color.FromArgb(196, 0, 0);
            themeValues.NegativeValueSecondary = themeValues.DefaultForeground;
            themeValues.Delayed = Color.FromArgb(255, 128, 0);
            themeValues.ErrorBackground = Color.FromArgb(196, 0, 0);
            themeValues.ErrorForeground = themeValues.DefaultForeground;
            themeValues.DisabledBackground = themeValues.DefaultBackground;
            themeValues.DisabledForeground = themeValues.SelectionForeground;
            // StarValueActive copies HighlightBackground (255,255,192), and Diamond and Crown copy
            // Star. This makes every active marker match the highlight and the input background.
            themeValues.StarValueActive = themeValues.HighlightBackground;
            themeValues.StarValueInactive = themeValues.SelectionForeground;
            themeValues.DiamondValueActive = themeValues.StarValueActive;
            themeValues.DiamondValueInactive = themeValues.StarValueInactive;
            themeValues.CrownValueActive = themeValues.StarValueActive;
            themeValues.CrownValueInactive = themeValues.StarValueInactive;

            themeValues.Image = themeValues.SelectionBackground;
            // Border and Link are separate literals, both (0,0,255); ScrollBarBorder copies
            // Border.
            themeValues.Border = Color.FromArgb(0, 0, 255);
            themeValues.Link = Color.FromArgb(0, 0, 255);
            themeValues.InputBackground = themeValues.HighlightBackground;
            themeValues.InputForeground = themeValues.HighlightForeground;

            // TableHeaderBackground copies SelectionForeground (0,0,130), and ToolBarBackground
            // later copies it in turn.
            themeValues.TableHeaderBackground = themeValues.SelectionForeground;
            themeValues.TableHeaderForeground = themeValues.DefaultForeground;

            // These ten series colors match Tiger's list entry for entry.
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
            themeValues.ChartPositiveValueBackground = Color.FromArgb(100, 225, 100);
            themeValues.ChartPositiveValueForeground = themeValues.PositiveValuePrimary;
            themeValues.ChartNeutralValueBackground = Color.FromArgb(100, 100, 225);
            themeValues.ChartNeutralValueForeground = themeValues.NeutralValuePrimary;
            themeValues.ChartNegativeValueBackground = Color.FromArgb(225, 100, 100);
            themeValues.ChartNegativeValueForeground = themeValues.NegativeValuePrimary;
            // The drawing tool colors follow the negative and positive primaries, (196,0,0) and
            // (25,128,25).
            themeValues.ChartDrawingToolColor_0 = themeValues.NegativeValuePrimary;
            themeValues.ChartDrawingToolColor_1 = themeValues.PositiveValuePrimary;
            themeValues.ChartSelection = themeValues.SelectionBackground;

            themeValues.DialogBorderActive = themeValues.SelectionBackground;
            themeValues.DialogBorderInactive = themeValues.AlternateBackground;

            themeValues.ScrollBarBackground = Color.FromArgb(77, 77, 255);
            themeValues.ScrollBarForeground = themeValues.SelectionForeground;
            themeValues.ScrollBarBorder = themeValues.Border;
            themeValues.ToolBarBackground = themeValues.TableHeaderBackground;
            themeValues.ToolTipBackground = themeValues.HighlightBackground;
            themeValues.ToolTipForeground = themeValues.HighlightForeground;

            themeValues.Gradient = new Gradient(themeValues.AlternateBackground, GradientType.TopToBottom, 0);

            // Initialize receives the complete values before InitializeColorMap runs, so any new
            // entry must be set above this call.
            ThemeValuesBase.Initialize(this, themeValues);
            InitializeColorMap();
        }
    }
}
