/*
 * Defines the "Espresso" theme. Its constructor loads the default image set, fills a
 * ThemeValuesMmf2015 with black and brown backgrounds, tan text and a separate ten-color chart
 * palette, passes it to ThemeValuesBase.Initialize with this theme, and then calls
 * InitializeColorMap. Most properties are given explicit colors. Only a few copy earlier
 * properties, and those copies depend on their sources being set first. Every assignment finishes
 * before Initialize runs.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Espresso : Theme
	{
		public Espresso() : base("Espresso", false)
		{
			// Uses the same assembly and "Look.ImageSets.Default." prefix as the other theme
			// constructors here.
			this.InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

			// ThemeValues colors
			ThemeValuesMmf2015 tv = new ThemeValuesMmf2015();
			// The fonts are 8-point Tahoma regular and bold, 10-point Tahoma for EnlargedFont, and
			// 8-point Lucida Console for monospaced text.
			tv.DefaultFont					  = new FontInfo("Tahoma",				8, FontStyle.Regular	);
			tv.BoldFont						  = new FontInfo("Tahoma",				8, FontStyle.Bold		);
			tv.EnlargedFont					  = new FontInfo("Tahoma",				10, FontStyle.Regular	);
			tv.MonospacedFont				  = new FontInfo("Lucida Console",  	8, FontStyle.Regular	);
			// Color.FromArgb with three arguments yields an opaque color and throws for any
			// channel outside 0 to 255.
			tv.DefaultBackground			  = Color.FromArgb(0, 0, 0);
			tv.DefaultForeground			  = Color.FromArgb(216, 176, 112);
			tv.AlternateBackground			  = Color.FromArgb(56, 24, 0);
			// AlternateForeground repeats DefaultForeground's value (216,176,112) as a separate
			// literal, not as a copy. Changing one does not change the other.
			tv.AlternateForeground			  = Color.FromArgb(216, 176, 112);
			tv.SelectionBackground			  = Color.FromArgb(88, 40, 0);
			tv.SelectionForeground			  = Color.FromArgb(255, 192, 96);
			tv.HighlightBackground			  = Color.FromArgb(112, 56, 16);
			tv.HighlightForeground			  = Color.FromArgb(255, 192, 96);
			// Positive values are drawn in blue (96,96,255) and negative values in red
			// (255,80,64). The matching chart backgrounds are lighter tints of each.
			tv.PositiveValuePrimary			  = Color.FromArgb(96, 96, 255);
			tv.PositiveValueSecondary		  = Color.FromArgb(232, 192, 148);
			tv.NeutralValuePrimary			  = Color.FromArgb(216, 176, 112);
			tv.NeutralValueSecondary		  = Color.FromArgb(112, 64, 24);
			tv.NegativeValuePrimary			  = Color.FromArgb(255, 80, 64);
			tv.NegativeValueSecondary		  = Color.FromArgb(232, 192, 148);
			// Delayed is a neutral grey (160,160,160). Unlike the green, teal and olive themes
			// here, stars do not take it.
			tv.Delayed						  = Color.FromArgb(160, 160, 160);
			tv.ErrorBackground				  = Color.FromArgb(240, 80, 64);
			tv.ErrorForeground				  = Color.FromArgb(240, 220, 200);
			tv.DisabledBackground			  = Color.FromArgb(0, 0, 0);
			tv.DisabledForeground			  = Color.FromArgb(112, 56, 16);
			// Star and diamond each have their own active and inactive colors. Only the crown
			// copies the star pair.
			tv.StarValueActive				  = Color.FromArgb(255, 192, 96);
			tv.StarValueInactive			  = Color.FromArgb(120, 120, 120);
			tv.DiamondValueActive			  = Color.FromArgb(255, 224, 160);
			tv.DiamondValueInactive			  = Color.FromArgb(100, 100, 100);
			tv.CrownValueActive				  = tv.StarValueActive;
			tv.CrownValueInactive			  = tv.StarValueInactive;
			// Image uses the same 255,192,96 as SelectionForeground and HighlightForeground, but
			// as a separate literal.
			tv.Image						  = Color.FromArgb(255, 192, 96);
			tv.Border						  = Color.FromArgb(152, 72, 24);
			tv.Link							  = Color.FromArgb(32, 64, 128);
			// Input fields invert the scheme: a light tan background (232,192,148) with dark brown
			// text (88,44,0).
			tv.InputBackground				  = Color.FromArgb(232, 192, 148);
			tv.InputForeground				  = Color.FromArgb(88, 44, 0);
			tv.TableHeaderBackground		  = Color.FromArgb(80, 32, 0);
			tv.TableHeaderForeground		  = Color.FromArgb(255, 192, 96);
			// The chart series colors are set one by one here, not copied from other properties.
			tv.ChartSeriesColor_0			  = Color.FromArgb(200, 112, 32);
			tv.ChartSeriesColor_1			  = Color.FromArgb(255, 224, 160);
			tv.ChartSeriesColor_2			  = Color.FromArgb(64, 64, 160);
			tv.ChartSeriesColor_3			  = Color.FromArgb(120, 196, 240);
			tv.ChartSeriesColor_4			  = Color.FromArgb(24, 120, 120);
			tv.ChartSeriesColor_5			  = Color.FromArgb(160, 32, 160);
			tv.ChartSeriesColor_6			  = Color.FromArgb(96, 120, 32);
			tv.ChartSeriesColor_7			  = Color.FromArgb(240, 120, 96);
			tv.ChartSeriesColor_8			  = Color.FromArgb(160, 200, 0);
			tv.ChartSeriesColor_9			  = Color.FromArgb(240, 120, 240);
			tv.ChartPositiveValueBackground	  = Color.FromArgb(160, 160, 255);
			tv.ChartPositiveValueForeground	  = tv.PositiveValuePrimary;
			tv.ChartNeutralValueBackground	  = Color.FromArgb(240, 210, 190);
			tv.ChartNeutralValueForeground	  = tv.NeutralValuePrimary;
			tv.ChartNegativeValueBackground	  = Color.FromArgb(255, 160, 160);
			tv.ChartNegativeValueForeground	  = tv.NegativeValuePrimary;
			// The drawing-tool colors repeat the light blue and light red used for the positive
			// and negative chart backgrounds, as separate literals.
			tv.ChartDrawingToolColor_0		  = Color.FromArgb(160, 160, 255);
			tv.ChartDrawingToolColor_1		  = Color.FromArgb(255, 160, 160);
			tv.ChartSelection				  = Color.FromArgb(255, 200, 0);
			tv.DialogBorderActive			  = Color.FromArgb(216, 176, 112);
			tv.DialogBorderInactive			  = Color.FromArgb(168, 128, 64);
			// The scroll bar background matches the table header color (80,32,0). The border
			// copies Border.
			tv.ScrollBarBackground			  = Color.FromArgb(80, 32, 0);
			tv.ScrollBarForeground			  = Color.FromArgb(112, 40, 16);
			tv.ScrollBarBorder				  = tv.Border;
			// ToolBarBackground and the tooltip colors are copied from properties set above, so
			// those properties must be assigned first.
			tv.ToolBarBackground			  = tv.TableHeaderBackground;
			tv.ToolTipBackground			  = tv.HighlightBackground;
			tv.ToolTipForeground			  = tv.HighlightForeground;
			// The vertical gradient is built from AlternateBackground (56,24,0).
			tv.Gradient						  = new Gradient(tv.AlternateBackground, GradientType.Vertical, 0);
			// Initialize receives the values only after every property is assigned.
			ThemeValuesBase.Initialize(this, tv);
			// InitializeColorMap is called after Initialize.
			this.InitializeColorMap();
		}
	}
}
