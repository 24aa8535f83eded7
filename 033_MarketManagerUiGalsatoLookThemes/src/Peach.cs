/*
 * Builds a light theme with black text on white and a peach selection color (250, 216, 130). Its
 * constructor loads the image set from this assembly, fills a ThemeValuesMmf2015 object, passes it
 * to ThemeValuesBase.Initialize and then calls InitializeColorMap. Many values copy earlier ones
 * through chains. One example is DisabledForeground, which feeds TableHeaderBackground, which in
 * turn feeds ToolBarBackground. Color is a value type, so each link takes the value present when
 * its line runs.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Peach : Theme
	{
		public Peach() : base("Peach", false)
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
			theme.DefaultForeground		= Color.FromArgb(  0,   0,   0);

			theme.AlternateBackground	= Color.FromArgb(222, 222, 222);
			theme.AlternateForeground	= Color.FromArgb( 32,  32,  32);

			theme.SelectionBackground	= Color.FromArgb(250, 216, 130);
			theme.SelectionForeground	= theme.DefaultForeground;
			theme.HighlightBackground	= Color.FromArgb(255, 255, 192);
			// The highlight text copies the 32 gray of AlternateForeground rather than black.
			theme.HighlightForeground	= theme.AlternateForeground;

			theme.PositiveValuePrimary		= Color.FromArgb( 90, 150,  30);
			// Each secondary color copies the white DefaultBackground, as does ErrorForeground
			// below.
			theme.PositiveValueSecondary	= theme.DefaultBackground;
			theme.NeutralValuePrimary		= Color.FromArgb(125, 125, 255);
			theme.NeutralValueSecondary		= theme.DefaultBackground;
			theme.NegativeValuePrimary		= Color.FromArgb(180, 30, 110);
			theme.NegativeValueSecondary	= theme.DefaultBackground;

			theme.Delayed					= Color.FromArgb(181, 76, 0);

			theme.ErrorBackground			= Color.FromArgb(196,   0,   0);
			theme.ErrorForeground			= theme.DefaultBackground;

			theme.DisabledBackground		= theme.DefaultBackground;
			theme.DisabledForeground		= Color.FromArgb(180, 180, 180);

			// The star colors reuse Delayed (181, 76, 0) and the 180 gray of DisabledForeground.
			// The diamond and crown colors copy the star colors, so all three share them.
			theme.StarValueActive			= theme.Delayed;
			theme.StarValueInactive			= theme.DisabledForeground;
			theme.DiamondValueActive		= theme.StarValueActive;
			theme.DiamondValueInactive		= theme.StarValueInactive;
			theme.CrownValueActive			= theme.StarValueActive;
			theme.CrownValueInactive		= theme.StarValueInactive;

			theme.Image						= Color.FromArgb( 32,  32,  32);
			theme.Border					= Color.FromArgb(128, 128, 128);
			theme.Link						= Color.FromArgb(  0,   0, 180);

			theme.InputBackground			= theme.DefaultBackground;
			theme.InputForeground			= theme.DefaultForeground;

			// TableHeaderBackground takes the 180 gray of DisabledForeground, and
			// ToolBarBackground later copies it. Changing the disabled color above this line
			// therefore also changes the table headers and the toolbar.
			theme.TableHeaderBackground		= theme.DisabledForeground;
			theme.TableHeaderForeground		= theme.AlternateForeground;

			theme.ChartSeriesColor_0		= Color.FromArgb( 92, 172, 232);
			theme.ChartSeriesColor_1		= Color.FromArgb(241, 197,   0);
			theme.ChartSeriesColor_2		= Color.FromArgb(231,  78,  54);
			theme.ChartSeriesColor_3		= Color.FromArgb( 51, 204, 100);
			theme.ChartSeriesColor_4		= Color.FromArgb( 94,  94,  94);
			theme.ChartSeriesColor_5		= Color.FromArgb( 78, 111, 143);
			theme.ChartSeriesColor_6		= Color.FromArgb(230, 127,   0);
			theme.ChartSeriesColor_7		= Color.FromArgb( 51, 188, 153);
			theme.ChartSeriesColor_8		= Color.FromArgb(154,  88, 188);
			theme.ChartSeriesColor_9		= Color.FromArgb(178, 178,  30);

			theme.ChartPositiveValueBackground	= Color.FromArgb(150, 230, 110);
			theme.ChartPositiveValueForeground	= theme.PositiveValuePrimary;
			theme.ChartNeutralValueBackground	= Color.FromArgb( 80,  80, 210);
			theme.ChartNeutralValueForeground	= theme.NeutralValuePrimary;
			theme.ChartNegativeValueBackground	= Color.FromArgb(240, 140, 140);
			// Each chart value foreground copies its matching primary, drawn on a lighter literal
			// tint.
			theme.ChartNegativeValueForeground	= theme.NegativeValuePrimary;

			theme.ChartDrawingToolColor_0		= theme.NegativeValuePrimary;
			theme.ChartDrawingToolColor_1		= theme.PositiveValuePrimary;

			// The chart selection and the active dialog border both reuse the peach selection
			// background.
			theme.ChartSelection			= theme.SelectionBackground;

			theme.DialogBorderActive		= theme.SelectionBackground;
			theme.DialogBorderInactive		= theme.AlternateBackground;

			theme.ScrollBarBackground		= Color.FromArgb(180, 180, 180);
			theme.ScrollBarForeground		= Color.FromArgb(154, 154, 154);
			theme.ScrollBarBorder			= theme.Border;

			theme.ToolBarBackground			= theme.TableHeaderBackground;
			theme.ToolTipBackground			= theme.HighlightBackground;
			theme.ToolTipForeground			= theme.HighlightForeground;

			// The gradient is based on the 222 gray of AlternateBackground.
			theme.Gradient = new Gradient(theme.AlternateBackground, GradientType.LinearToBottom);

			ThemeValuesBase.Initialize(this, theme);

			InitializeColorMap();
		}

	}
}
