/*
 * Builds a dark theme with a black background and light gray (222) text. Its constructor follows
 * the same order as the other themes: it loads the image set from this assembly, fills a
 * ThemeValuesMmf2015 object, passes that object to ThemeValuesBase.Initialize, then calls
 * InitializeColorMap. Most entries are not literals but copies of a few base colors. Because Color
 * is a value type, each copy takes the value the source holds at that moment, so the order of
 * assignments matters.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Panda : Theme
	{
		public Panda() : base("Panda", false)
		{
			// Set up the image-set
			InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

			// Set up the theme-values
			var theme = new ThemeValuesMmf2015();

			theme.DefaultFont		= new FontInfo("Tahoma",			8);
			theme.BoldFont			= new FontInfo("Tahoma",			8, FontStyle.Bold);
			theme.EnlargedFont		= new FontInfo("Tahoma",			10);
			theme.MonospacedFont	= new FontInfo("Lucida Console",	8);

			theme.DefaultBackground		= Color.FromArgb(  0,   0,   0);
			theme.DefaultForeground		= Color.FromArgb(222, 222, 222);

			theme.AlternateBackground	= Color.FromArgb( 32,  32,  32);
			// AlternateForeground copies DefaultForeground, so alternate rows keep the same 222
			// gray text.
			theme.AlternateForeground	= theme.DefaultForeground;

			theme.SelectionBackground	= Color.FromArgb(196, 196, 196);
			theme.SelectionForeground	= Color.FromArgb( 64,  64,  64);
			theme.HighlightBackground	= Color.FromArgb(255, 255, 192);
			theme.HighlightForeground	= theme.SelectionForeground;

			theme.PositiveValuePrimary		= Color.FromArgb( 25, 128,  25);
			theme.PositiveValueSecondary	= theme.DefaultForeground;
			theme.NeutralValuePrimary		= Color.FromArgb( 75,  75, 230);
			theme.NeutralValueSecondary		= theme.DefaultForeground;
			theme.NegativeValuePrimary		= Color.FromArgb(196,   0,   0);
			theme.NegativeValueSecondary	= theme.DefaultForeground;

			theme.Delayed					= Color.FromArgb(255, 128,   0);

			theme.ErrorBackground			= Color.FromArgb(196,   0,   0);
			theme.ErrorForeground			= theme.DefaultForeground;

			theme.DisabledBackground		= theme.DefaultBackground;
			theme.DisabledForeground		= theme.SelectionForeground;

			// The star colors take HighlightBackground (255, 255, 192) and SelectionForeground (64
			// gray). The diamond and crown colors copy the star colors, so all three symbols share
			// those two colors.
			theme.StarValueActive			= theme.HighlightBackground;
			theme.StarValueInactive			= theme.SelectionForeground;
			theme.DiamondValueActive		= theme.StarValueActive;
			theme.DiamondValueInactive		= theme.StarValueInactive;
			theme.CrownValueActive			= theme.StarValueActive;
			theme.CrownValueInactive		= theme.StarValueInactive;

			theme.Image						= theme.SelectionBackground;
			theme.Border					= Color.FromArgb(128, 128, 128);
			// Link reuses the neutral blue (75, 75, 230) instead of a color of its own.
			theme.Link						= theme.NeutralValuePrimary;

			theme.InputBackground			= Color.FromArgb(255, 255, 220);
			theme.InputForeground			= theme.HighlightForeground;

			// The table header background is the 64 gray of SelectionForeground. ToolBarBackground
			// later copies it, so the toolbar gets that gray too.
			theme.TableHeaderBackground		= theme.SelectionForeground;
			theme.TableHeaderForeground		= theme.DefaultForeground;

			theme.ChartSeriesColor_0		= Color.FromArgb( 92, 172, 232);
			theme.ChartSeriesColor_1		= Color.FromArgb(241, 197,   0);
			theme.ChartSeriesColor_2		= Color.FromArgb(231,  78,  54);
			theme.ChartSeriesColor_3		= Color.FromArgb( 51, 204, 100);
			theme.ChartSeriesColor_4		= Color.FromArgb(192, 190, 245);
			theme.ChartSeriesColor_5		= Color.FromArgb(230, 127,   0);
			theme.ChartSeriesColor_6		= Color.FromArgb(135, 135, 135);
			theme.ChartSeriesColor_7		= Color.FromArgb( 51, 188, 153);
			theme.ChartSeriesColor_8		= Color.FromArgb(154,  88, 188);
			theme.ChartSeriesColor_9		= Color.FromArgb(203, 225,  90);

			theme.ChartPositiveValueBackground	= Color.FromArgb(100, 225, 100);
			// Each chart value foreground copies its matching primary color, and each background
			// is a lighter literal tint. For example, positive values are drawn in 25, 128, 25 on
			// 100, 225, 100.
			theme.ChartPositiveValueForeground	= theme.PositiveValuePrimary;
			theme.ChartNeutralValueBackground	= Color.FromArgb(100, 100, 225);
			theme.ChartNeutralValueForeground	= theme.NeutralValuePrimary;
			theme.ChartNegativeValueBackground	= Color.FromArgb(225, 100, 100);
			theme.ChartNegativeValueForeground	= theme.NegativeValuePrimary;

			// The two drawing tools reuse the negative red and the positive green.
			theme.ChartDrawingToolColor_0		= theme.NegativeValuePrimary;
			theme.ChartDrawingToolColor_1		= theme.PositiveValuePrimary;

			theme.ChartSelection			= theme.SelectionBackground;

			theme.DialogBorderActive		= theme.SelectionBackground;
			theme.DialogBorderInactive		= theme.AlternateBackground;

			theme.ScrollBarBackground		= Color.FromArgb( 80,  80,  80);
			theme.ScrollBarForeground		= Color.FromArgb(110, 110, 110);
			theme.ScrollBarBorder			= theme.Border;

			theme.ToolBarBackground			= theme.TableHeaderBackground;
			theme.ToolTipBackground			= theme.HighlightBackground;
			theme.ToolTipForeground			= theme.HighlightForeground;

			// The gradient starts from AlternateBackground (32 gray), which is set near the top.
			// It therefore stays in step with the row color when both are edited together.
			theme.Gradient = new Gradient(theme.AlternateBackground, GradientType.LinearToBottom);

			ThemeValuesBase.Initialize(this, theme);

			InitializeColorMap();
		}

	}
}
