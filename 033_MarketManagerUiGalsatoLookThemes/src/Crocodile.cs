/*
 * Defines the "Crocodile" theme. Its constructor loads the default image set, fills a
 * ThemeValuesMmf2015 with dark green backgrounds and pale green text, passes it to
 * ThemeValuesBase.Initialize with this theme, and finally calls InitializeColorMap. Derived
 * properties copy earlier ones as they stand at the time of assignment, so their sources must be
 * set first. The whole set is complete before Initialize is called.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Crocodile : Theme
	{
		public Crocodile() : base("Crocodile", false)
		{
			// Passes the same assembly and "Look.ImageSets.Default." prefix as the other themes in
			// this document.
			this.InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

			// ThemeValues colors
			ThemeValuesMmf2015 tv = new ThemeValuesMmf2015();
			// The fonts are 8-point Tahoma regular and bold, 10-point Tahoma for EnlargedFont, and
			// 8-point Lucida Console for monospaced text.
			tv.DefaultFont					  = new FontInfo("Tahoma",				8, FontStyle.Regular	);
			tv.BoldFont						  = new FontInfo("Tahoma",				8, FontStyle.Bold		);
			tv.EnlargedFont					  = new FontInfo("Tahoma",				10, FontStyle.Regular	);
			tv.MonospacedFont				  = new FontInfo("Lucida Console",  	8, FontStyle.Regular	);
			// Color.FromArgb(r, g, b) gives alpha 255 and throws if a channel is outside 0 to 255.
			tv.DefaultBackground			  = Color.FromArgb(0, 33, 0);
			tv.DefaultForeground			  = Color.FromArgb(189, 255, 189);
			// The green channel of DefaultBackground is doubled: 0,33,0 becomes 0,66,0.
			tv.AlternateBackground			  = Color.FromArgb(0, 66, 0);
			// This copies the Color value, so later edits to DefaultForeground in this block would
			// not reach AlternateForeground.
			tv.AlternateForeground			  = tv.DefaultForeground;
			tv.SelectionBackground			  = Color.FromArgb(136, 255, 136);
			tv.SelectionForeground			  = Color.FromArgb(0, 130, 0);
			tv.HighlightBackground			  = Color.FromArgb(255, 255, 192);
			tv.HighlightForeground			  = tv.SelectionForeground;
			// Positive values use the darker green 25,128,25, while the chart's positive
			// background uses the lighter 100,225,100.
			tv.PositiveValuePrimary			  = Color.FromArgb(25, 128, 25);
			tv.PositiveValueSecondary		  = tv.DefaultForeground;
			tv.NeutralValuePrimary			  = Color.FromArgb(100, 100, 225);
			tv.NeutralValueSecondary		  = tv.DefaultForeground;
			tv.NegativeValuePrimary			  = Color.FromArgb(225, 100, 100);
			tv.NegativeValueSecondary		  = tv.DefaultForeground;
			tv.Delayed						  = Color.FromArgb(255, 128, 0);
			tv.ErrorBackground				  = Color.FromArgb(196, 0, 0);
			tv.ErrorForeground				  = tv.DefaultForeground;
			tv.DisabledBackground			  = tv.DefaultBackground;
			tv.DisabledForeground			  = tv.SelectionForeground;
			tv.StarValueActive				  = tv.Delayed;
			// The inactive star color is SelectionForeground (0,130,0). Diamond and crown copy
			// both star values, so all three are active at Delayed (255,128,0).
			tv.StarValueInactive			  = tv.SelectionForeground;
			tv.DiamondValueActive			  = tv.StarValueActive;
			tv.DiamondValueInactive			  = tv.StarValueInactive;
			tv.CrownValueActive				  = tv.StarValueActive;
			tv.CrownValueInactive			  = tv.StarValueInactive;
			tv.Image						  = tv.SelectionBackground;
			tv.Border						  = Color.FromArgb(0, 255, 0);
			tv.Link							  = Color.FromArgb(0, 0, 255);
			tv.InputBackground				  = tv.HighlightBackground;
			tv.InputForeground				  = tv.HighlightForeground;
			// SelectionForeground also supplies the table header, the tool bar (through
			// TableHeaderBackground) and the scroll bar foreground.
			tv.TableHeaderBackground		  = tv.SelectionForeground;
			tv.TableHeaderForeground		  = tv.DefaultForeground;
			tv.ChartSeriesColor_0			  = Color.FromArgb(255, 0, 0);
			tv.ChartSeriesColor_1			  = Color.FromArgb(255, 255, 0);
			tv.ChartSeriesColor_2			  = Color.FromArgb(0, 255, 0);
			tv.ChartSeriesColor_3			  = Color.FromArgb(0, 255, 255);
			tv.ChartSeriesColor_4			  = Color.FromArgb(0, 0, 255);
			tv.ChartSeriesColor_5			  = Color.FromArgb(128, 0, 0);
			tv.ChartSeriesColor_6			  = Color.FromArgb(128, 128, 0);
			tv.ChartSeriesColor_7			  = Color.FromArgb(0, 128, 0);
			tv.ChartSeriesColor_8			  = Color.FromArgb(0, 128, 128);
			tv.ChartSeriesColor_9			  = Color.FromArgb(0, 0, 128);
			tv.ChartPositiveValueBackground	  = Color.FromArgb(100, 225, 100);
			// ChartPositiveValueForeground copies PositiveValuePrimary (25,128,25), which is drawn
			// over the lighter 100,225,100 background.
			tv.ChartPositiveValueForeground	  = tv.PositiveValuePrimary;
			tv.ChartNeutralValueBackground	  = Color.FromArgb(30, 30, 225);
			tv.ChartNeutralValueForeground	  = tv.NeutralValuePrimary;
			tv.ChartNegativeValueBackground	  = Color.FromArgb(196, 0, 0);
			tv.ChartNegativeValueForeground	  = tv.NegativeValuePrimary;
			tv.ChartDrawingToolColor_0		  = tv.NegativeValuePrimary;
			tv.ChartDrawingToolColor_1		  = tv.PositiveValuePrimary;
			tv.ChartSelection				  = tv.SelectionBackground;
			tv.DialogBorderActive			  = tv.SelectionBackground;
			tv.DialogBorderInactive			  = tv.AlternateBackground;
			// The scroll bar background is an explicit mid green (0,185,0). Its foreground reuses
			// SelectionForeground.
			tv.ScrollBarBackground			  = Color.FromArgb(0, 185, 0);
			tv.ScrollBarForeground			  = tv.SelectionForeground;
			tv.ScrollBarBorder				  = tv.Border;
			tv.ToolBarBackground			  = tv.TableHeaderBackground;
			tv.ToolTipBackground			  = tv.HighlightBackground;
			tv.ToolTipForeground			  = tv.HighlightForeground;
			// The vertical gradient starts from AlternateBackground (0,66,0).
			tv.Gradient						  = new Gradient(tv.AlternateBackground, GradientType.Vertical, 0);
			// Initialize is called only after all properties above are assigned.
			ThemeValuesBase.Initialize(this, tv);
			// InitializeColorMap runs after the values have been passed to Initialize.
			this.InitializeColorMap();
		}
	}
}
