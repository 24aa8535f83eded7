/*
 * Builds a grayscale theme. The constructor loads an image set from the assembly that holds this
 * class, fills a ThemeValuesMmf2015 object with fonts, colors and a gradient, and passes it with
 * this theme to ThemeValuesBase.Initialize before calling InitializeColorMap. Those steps run in
 * that order, so the values object is complete before Initialize receives it. Each Color.FromArgb
 * call takes only red, green and blue, which gives a fully opaque color. Every call uses equal
 * channels, so every color here is a gray between 0 and 255.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class BlackAndWhite : Theme
	{
		public BlackAndWhite() : base("BlackAndWhite", false)
		{
			// Set up the image-set
			InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

			// Set up the theme-values
			var theme = new ThemeValuesMmf2015();

			// Each font is a family name and a size. Only BoldFont adds a style, and EnlargedFont
			// is 10 against the default 8.
			theme.DefaultFont		= new FontInfo("Tahoma",			8);
			theme.BoldFont			= new FontInfo("Tahoma",			8, FontStyle.Bold);
			theme.EnlargedFont		= new FontInfo("Tahoma",			10);
			theme.MonospacedFont	= new FontInfo("Lucida Console",	8);

			theme.DefaultBackground		= Color.FromArgb(255, 255, 255);
			theme.DefaultForeground		= Color.FromArgb(  0,   0,   0);

			theme.AlternateBackground	= Color.FromArgb(239, 239, 239);
			theme.AlternateForeground	= Color.FromArgb(  0,   0,   0);

			theme.SelectionBackground	= Color.FromArgb(215, 215, 215);
			theme.SelectionForeground	= Color.FromArgb(  0,   0,   0);
			theme.HighlightBackground	= Color.FromArgb(183, 183, 183);
			theme.HighlightForeground	= Color.FromArgb(  0,   0,   0);

			// Positive, neutral and negative values all get black primaries and white secondaries,
			// so this theme never tells those states apart by color.
			theme.PositiveValuePrimary		= Color.FromArgb(  0,   0,   0);
			theme.PositiveValueSecondary	= Color.FromArgb(255, 255, 255);
			theme.NeutralValuePrimary		= Color.FromArgb(  0,   0,   0);
			theme.NeutralValueSecondary		= Color.FromArgb(255, 255, 255);
			theme.NegativeValuePrimary		= Color.FromArgb(  0,   0,   0);
			theme.NegativeValueSecondary	= Color.FromArgb(255, 255, 255);

			theme.Delayed					= Color.FromArgb( 79,  79,  79);

			theme.ErrorBackground			= Color.FromArgb(  0,   0,   0);
			theme.ErrorForeground			= Color.FromArgb(255, 255, 255);

			theme.DisabledBackground		= Color.FromArgb(215, 215, 215);
			theme.DisabledForeground		= Color.FromArgb(  0,   0,   0);

			theme.StarValueActive			= Color.FromArgb(  0,   0,   0);
			theme.StarValueInactive			= Color.FromArgb(119, 119, 119);
			theme.DiamondValueActive		= Color.FromArgb(  0,   0,   0);
			theme.DiamondValueInactive		= Color.FromArgb(159, 159, 159);
			// Color is a value type, so the crown colors take a copy of the star colors at this
			// point. A later change to StarValueActive does not reach CrownValueActive.
			theme.CrownValueActive			= theme.StarValueActive;
			theme.CrownValueInactive		= theme.StarValueInactive;

			theme.Image						= Color.FromArgb(  0,   0,   0);
			theme.Border					= Color.FromArgb(127, 127, 127);
			theme.Link						= Color.FromArgb(  0,   0,   0);

			theme.InputBackground			= Color.FromArgb(255, 255, 255);
			theme.InputForeground			= Color.FromArgb(  0,   0,   0);

			theme.TableHeaderBackground		= Color.FromArgb(199, 199, 199);
			theme.TableHeaderForeground		= Color.FromArgb(  0,   0,   0);

			// The ten series colors cycle through three grays. Series 0, 3, 6 and 9 are black,
			// series 1, 4 and 7 are 159, and series 2, 5 and 8 are 79.
			theme.ChartSeriesColor_0		= Color.FromArgb(  0,   0,   0);
			theme.ChartSeriesColor_1		= Color.FromArgb(159, 159, 159);
			theme.ChartSeriesColor_2		= Color.FromArgb( 79,  79,  79);
			theme.ChartSeriesColor_3		= Color.FromArgb(  0,   0,   0);
			theme.ChartSeriesColor_4		= Color.FromArgb(159, 159, 159);
			theme.ChartSeriesColor_5		= Color.FromArgb( 79,  79,  79);
			theme.ChartSeriesColor_6		= Color.FromArgb(  0,   0,   0);
			theme.ChartSeriesColor_7		= Color.FromArgb(159, 159, 159);
			theme.ChartSeriesColor_8		= Color.FromArgb( 79,  79,  79);
			theme.ChartSeriesColor_9		= Color.FromArgb(  0,   0,   0);

			theme.ChartPositiveValueBackground	= Color.FromArgb(255, 255, 255);
			theme.ChartPositiveValueForeground	= Color.FromArgb(  0,   0,   0);
			theme.ChartNeutralValueBackground	= Color.FromArgb(127, 127, 127);
			theme.ChartNeutralValueForeground	= Color.FromArgb(  0,   0,   0);
			theme.ChartNegativeValueBackground	= Color.FromArgb(  0,   0,   0);
			theme.ChartNegativeValueForeground	= Color.FromArgb(  0,   0,   0);

			theme.ChartDrawingToolColor_0		= Color.FromArgb(  0,   0,   0);
			theme.ChartDrawingToolColor_1		= Color.FromArgb(  0,   0,   0);

			theme.ChartSelection			= Color.FromArgb(119, 119, 119);

			theme.DialogBorderActive		= Color.FromArgb( 31,  31,  31);
			theme.DialogBorderInactive		= Color.FromArgb(195, 195, 195);

			theme.ScrollBarBackground		= Color.FromArgb(200, 200, 200);
			theme.ScrollBarForeground		= Color.FromArgb(161, 161, 161);
			// These lines read Border, TableHeaderBackground and the highlight pair. They must
			// stay below the lines that set those values, or they would copy whatever the
			// properties held before.
			theme.ScrollBarBorder			= theme.Border;

			theme.ToolBarBackground			= theme.TableHeaderBackground;
			theme.ToolTipBackground			= theme.HighlightBackground;
			theme.ToolTipForeground			= theme.HighlightForeground;

			// The gradient starts from a literal gray of 195 rather than from another theme value,
			// so it does not follow edits to the background colors.
			theme.Gradient = new Gradient(Color.FromArgb(195, 195, 195), GradientType.LinearToBottom);

			ThemeValuesBase.Initialize(this, theme);

			InitializeColorMap();
		}

	}
}
