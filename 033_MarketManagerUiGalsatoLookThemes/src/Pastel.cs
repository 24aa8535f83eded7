/*
 * Builds a light theme with white backgrounds, dark gray (79) text and blue (40, 127, 190)
 * selection text. Its constructor loads the image set from this assembly, fills a
 * ThemeValuesMmf2015 object, hands that object to ThemeValuesBase.Initialize and then calls
 * InitializeColorMap, in that order. Many entries copy earlier values. Color is a value type, so
 * each copy is taken when its line runs, and a source must be assigned above any line that reads
 * it.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Pastel : Theme
	{
		public Pastel() : base("Pastel", false)
		{
			// Set up the image-set
			InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

			// Set up the theme-values
			var theme = new ThemeValuesMmf2015();

			theme.DefaultFont		= new FontInfo("Tahoma",			8);
			theme.BoldFont			= new FontInfo("Tahoma",			8, FontStyle.Bold);
			theme.EnlargedFont		= new FontInfo("Tahoma",			10);
			theme.MonospacedFont	= new FontInfo("Lucida Console",	8);

			theme.DefaultBackground		= Color.FromArgb(255, 255, 255);
			theme.DefaultForeground		= Color.FromArgb( 79,  79,  79);

			theme.AlternateBackground	= Color.FromArgb(230, 230, 230);
			theme.AlternateForeground	= theme.DefaultForeground;

			theme.SelectionBackground	= Color.FromArgb(241, 241, 241);
			theme.SelectionForeground	= Color.FromArgb( 40, 127, 190);
			theme.HighlightBackground	= Color.FromArgb(248, 225,  95);
			// HighlightForeground copies SelectionForeground, so highlighted and selected text
			// share the same blue.
			theme.HighlightForeground	= theme.SelectionForeground;

			theme.PositiveValuePrimary		= Color.FromArgb( 43, 174,  84);
			// The three secondary colors are near-whites that differ by only a few units: 248, 254
			// and 251.
			theme.PositiveValueSecondary	= Color.FromArgb(248, 248, 248);
			theme.NeutralValuePrimary		= Color.FromArgb(200, 180,   0);
			theme.NeutralValueSecondary		= Color.FromArgb(254, 254, 254);
			theme.NegativeValuePrimary		= Color.FromArgb(231,  78,  52);
			theme.NegativeValueSecondary	= Color.FromArgb(251, 251, 251);

			theme.Delayed					= Color.FromArgb(160,   0,  85);

			theme.ErrorBackground			= Color.FromArgb(180,   0,   0);
			// ErrorForeground copies PositiveValueSecondary. Error text is therefore the 248
			// near-white, and changing that secondary also changes error text.
			theme.ErrorForeground			= theme.PositiveValueSecondary;

			theme.DisabledBackground		= theme.DefaultBackground;
			theme.DisabledForeground		= Color.FromArgb(160, 160, 160);

			theme.StarValueActive			= Color.FromArgb(110, 160, 200);
			theme.StarValueInactive			= Color.FromArgb(210, 210, 210);
			theme.DiamondValueActive		= theme.StarValueActive;
			theme.DiamondValueInactive		= theme.StarValueInactive;
			theme.CrownValueActive			= theme.StarValueActive;
			theme.CrownValueInactive		= theme.StarValueInactive;

			// The image color reuses the selection blue.
			theme.Image						= theme.SelectionForeground;
			theme.Border					= Color.FromArgb(113, 111, 111);
			theme.Link						= Color.FromArgb(  0,   0, 164);

			theme.InputBackground			= theme.DefaultBackground;
			theme.InputForeground			= theme.SelectionForeground;

			theme.TableHeaderBackground		= Color.FromArgb(200, 200, 200);
			theme.TableHeaderForeground		= theme.DefaultForeground;

			theme.ChartSeriesColor_0		= Color.FromArgb( 92, 172, 232);
			theme.ChartSeriesColor_1		= Color.FromArgb(255, 173,   9);
			theme.ChartSeriesColor_2		= Color.FromArgb(231,  78,  54);
			theme.ChartSeriesColor_3		= Color.FromArgb( 51, 204, 100);
			theme.ChartSeriesColor_4		= Color.FromArgb( 94,  94,  94);
			theme.ChartSeriesColor_5		= Color.FromArgb( 78, 111, 143);
			theme.ChartSeriesColor_6		= Color.FromArgb(230, 127,   0);
			theme.ChartSeriesColor_7		= Color.FromArgb( 51, 188, 153);
			theme.ChartSeriesColor_8		= Color.FromArgb(154,  88, 188);
			theme.ChartSeriesColor_9		= Color.FromArgb(170, 170,  30);

			theme.ChartPositiveValueBackground	= Color.FromArgb(144, 238, 144);
			theme.ChartPositiveValueForeground	= theme.PositiveValuePrimary;
			theme.ChartNeutralValueBackground	= Color.FromArgb(128, 128, 128);
			theme.ChartNeutralValueForeground	= theme.NeutralValuePrimary;
			theme.ChartNegativeValueBackground	= Color.FromArgb(255,   0,   0);
			theme.ChartNegativeValueForeground	= theme.NegativeValuePrimary;

			// This literal matches ChartSeriesColor_2 (231, 78, 54) but is not linked to it. It
			// also differs from NegativeValuePrimary (231, 78, 52) in its blue channel.
			theme.ChartDrawingToolColor_0		= Color.FromArgb(231,  78,  54);
			theme.ChartDrawingToolColor_1		= theme.PositiveValuePrimary;

			// ChartSelection is its own literal and does not follow the selection colors.
			theme.ChartSelection			= Color.FromArgb(246, 9, 88);

			// The active dialog border uses the selection blue, and the inactive border uses the
			// 230 gray row color.
			theme.DialogBorderActive		= theme.SelectionForeground;
			theme.DialogBorderInactive		= theme.AlternateBackground;

			theme.ScrollBarBackground		= Color.FromArgb(185, 185, 185);
			theme.ScrollBarForeground		= Color.FromArgb(200, 200, 200);
			theme.ScrollBarBorder			= theme.Border;

			theme.ToolBarBackground			= theme.TableHeaderBackground;
			theme.ToolTipBackground			= theme.HighlightBackground;
			theme.ToolTipForeground			= theme.HighlightForeground;

			// The gradient is based on AlternateBackground (230 gray).
			theme.Gradient = new Gradient(theme.AlternateBackground, GradientType.LinearToBottom);

			ThemeValuesBase.Initialize(this, theme);

			InitializeColorMap();
		}

	}
}
