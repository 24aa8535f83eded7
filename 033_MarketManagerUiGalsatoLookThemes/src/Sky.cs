/*
 * Builds a light blue theme with white backgrounds and dark blue (0, 45, 71) text. Its constructor
 * loads the image set from this assembly, fills a ThemeValuesMmf2015 object, passes that object to
 * ThemeValuesBase.Initialize and then calls InitializeColorMap. Many entries copy earlier values.
 * Since Color is a value type, each copy takes the source's value at the moment of assignment, so
 * a source must be set above any line that reads it.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Sky : Theme
	{
		public Sky() : base("Sky", false)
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
			theme.DefaultForeground		= Color.FromArgb(  0,  45,  71);

			theme.AlternateBackground	= Color.FromArgb(205, 230, 235);
			theme.AlternateForeground	= theme.DefaultForeground;

			theme.SelectionBackground	= Color.FromArgb(147, 218, 226);
			// Selected text copies DefaultBackground, which makes it white on the blue selection
			// background.
			theme.SelectionForeground	= theme.DefaultBackground;
			theme.HighlightBackground	= Color.FromArgb(245, 255, 180);
			theme.HighlightForeground	= Color.FromArgb(  0,  60, 170);

			theme.PositiveValuePrimary		= Color.FromArgb(  1, 180,   4);
			theme.PositiveValueSecondary	= theme.DefaultBackground;
			theme.NeutralValuePrimary		= Color.FromArgb(  3,  77, 215);
			theme.NeutralValueSecondary		= theme.DefaultBackground;
			theme.NegativeValuePrimary		= Color.FromArgb(255,  60,  60);
			theme.NegativeValueSecondary	= theme.DefaultBackground;

			theme.Delayed					= Color.FromArgb(  0,   0, 170);

			theme.ErrorBackground			= Color.FromArgb(255,   0,   0);
			// Error text copies the dark DefaultForeground and is drawn on a pure red background.
			theme.ErrorForeground			= theme.DefaultForeground;

			theme.DisabledBackground		= theme.DefaultBackground;
			theme.DisabledForeground		= Color.FromArgb(110, 154, 222);

			theme.StarValueActive			= Color.FromArgb(255, 152, 1);
			theme.StarValueInactive			= theme.DisabledForeground;
			// Unlike the other themes, the active diamond color is its own literal. Only the crown
			// colors copy the star colors.
			theme.DiamondValueActive		= Color.FromArgb(255, 183, 82);
			theme.DiamondValueInactive		= theme.DisabledForeground;
			theme.CrownValueActive			= theme.StarValueActive;
			theme.CrownValueInactive		= theme.StarValueInactive;

			theme.Image						= Color.FromArgb(  0,  99, 123);
			theme.Border					= Color.FromArgb(  0, 108, 176);
			theme.Link						= Color.FromArgb(  0,   0, 255);

			theme.InputBackground			= theme.DefaultBackground;
			// This literal matches HighlightForeground (0, 60, 170) but is not linked to it, so
			// editing one leaves the other unchanged.
			theme.InputForeground			= Color.FromArgb(  0,  60, 170);

			theme.TableHeaderBackground		= Color.FromArgb(180, 220, 225);
			theme.TableHeaderForeground		= theme.DefaultForeground;

			theme.ChartSeriesColor_0		= Color.FromArgb( 30, 180, 250);
			theme.ChartSeriesColor_1		= Color.FromArgb(255,   0,   0);
			theme.ChartSeriesColor_2		= Color.FromArgb(255, 255,   0);
			theme.ChartSeriesColor_3		= Color.FromArgb(  0, 218,   0);
			theme.ChartSeriesColor_4		= Color.FromArgb( 30, 248, 248);
			theme.ChartSeriesColor_5		= Color.FromArgb(  0,   0, 255);
			theme.ChartSeriesColor_6		= Color.FromArgb(160,  29, 160);
			theme.ChartSeriesColor_7		= Color.FromArgb(237, 106,  12);
			theme.ChartSeriesColor_8		= Color.FromArgb(116,  72,  85);
			theme.ChartSeriesColor_9		= Color.FromArgb(103, 163, 163);

			theme.ChartPositiveValueBackground	= Color.FromArgb(  1, 221,   1);
			theme.ChartPositiveValueForeground	= theme.PositiveValuePrimary;
			theme.ChartNeutralValueBackground	= Color.FromArgb(  2,  62, 132);
			theme.ChartNeutralValueForeground	= theme.NeutralValuePrimary;
			theme.ChartNegativeValueBackground	= Color.FromArgb(221,   1,   1);
			theme.ChartNegativeValueForeground	= theme.NegativeValuePrimary;

			theme.ChartDrawingToolColor_0		= Color.FromArgb(  1,   1, 160);
			// The second drawing tool copies ChartSeriesColor_1, so it is pure red like that
			// series.
			theme.ChartDrawingToolColor_1		= theme.ChartSeriesColor_1;

			theme.ChartSelection			= theme.SelectionBackground;

			theme.DialogBorderActive		= theme.DisabledForeground;
			// The inactive dialog border copies TableHeaderForeground, which is itself
			// DefaultForeground, so it ends up as the dark text color.
			theme.DialogBorderInactive		= theme.TableHeaderForeground;

			theme.ScrollBarBackground		= Color.FromArgb(185, 221, 226);
			theme.ScrollBarForeground		= Color.FromArgb(202, 233, 233);
			theme.ScrollBarBorder			= theme.Border;

			theme.ToolBarBackground			= theme.TableHeaderBackground;
			theme.ToolTipBackground			= theme.HighlightBackground;
			theme.ToolTipForeground			= theme.HighlightForeground;

			// The gradient is based on AlternateBackground (205, 230, 235).
			theme.Gradient = new Gradient(theme.AlternateBackground, GradientType.LinearToBottom);

			ThemeValuesBase.Initialize(this, theme);

			InitializeColorMap();
		}

	}
}
