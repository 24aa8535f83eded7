/*
 * Defines the "Flamingo" theme. Its constructor loads the default image set, fills a
 * ThemeValuesMmf2015 with dark red backgrounds and pink text, passes it to
 * ThemeValuesBase.Initialize with this theme, and then calls InitializeColorMap. Many properties
 * copy earlier ones as they stand when assigned, so each source must be set above its copies.
 * Initialize sees the set only after it is complete.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Flamingo : Theme
	{
		public Flamingo() : base("Flamingo", false)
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
			// Color.FromArgb(r, g, b) sets alpha to 255 and throws if a channel falls outside 0 to
			// 255.
			tv.DefaultBackground			  = Color.FromArgb(33, 0, 0);
			tv.DefaultForeground			  = Color.FromArgb(255, 189, 189);
			// The red channel of DefaultBackground is doubled: 33,0,0 becomes 66,0,0.
			tv.AlternateBackground			  = Color.FromArgb(66, 0, 0);
			// Color is a struct, so this stores the current DefaultForeground (255,189,189). Later
			// edits to DefaultForeground would not follow.
			tv.AlternateForeground			  = tv.DefaultForeground;
			tv.SelectionBackground			  = Color.FromArgb(255, 136, 136);
			tv.SelectionForeground			  = Color.FromArgb(130, 0, 0);
			tv.HighlightBackground			  = Color.FromArgb(255, 255, 192);
			tv.HighlightForeground			  = tv.SelectionForeground;
			// The value colors are the darker shades (25,128,25 / 30,30,225 / 196,0,0). The chart
			// backgrounds below use the lighter 100/225 shades.
			tv.PositiveValuePrimary			  = Color.FromArgb(25, 128, 25);
			tv.PositiveValueSecondary		  = tv.DefaultForeground;
			tv.NeutralValuePrimary			  = Color.FromArgb(30, 30, 225);
			tv.NeutralValueSecondary		  = tv.DefaultForeground;
			tv.NegativeValuePrimary			  = Color.FromArgb(196, 0, 0);
			tv.NegativeValueSecondary		  = tv.DefaultForeground;
			// Delayed is set on its own and is not used by the star colors here.
			tv.Delayed						  = Color.FromArgb(194, 62, 104);
			tv.ErrorBackground				  = Color.FromArgb(196, 0, 0);
			tv.ErrorForeground				  = tv.DefaultForeground;
			tv.DisabledBackground			  = tv.DefaultBackground;
			tv.DisabledForeground			  = tv.SelectionForeground;
			// Active stars take HighlightBackground (255,255,192), and inactive ones take
			// SelectionForeground (130,0,0). Diamond and crown copy both.
			tv.StarValueActive				  = tv.HighlightBackground;
			tv.StarValueInactive			  = tv.SelectionForeground;
			tv.DiamondValueActive			  = tv.StarValueActive;
			tv.DiamondValueInactive			  = tv.StarValueInactive;
			tv.CrownValueActive				  = tv.StarValueActive;
			tv.CrownValueInactive			  = tv.StarValueInactive;
			tv.Image						  = tv.SelectionBackground;
			tv.Border						  = Color.FromArgb(255, 0, 0);
			tv.Link							  = Color.FromArgb(0, 0, 255);
			tv.InputBackground				  = tv.HighlightBackground;
			tv.InputForeground				  = tv.HighlightForeground;
			// SelectionForeground (130,0,0) also becomes the table header background, and through
			// it the tool bar background.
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
			tv.ChartPositiveValueForeground	  = tv.PositiveValuePrimary;
			tv.ChartNeutralValueBackground	  = Color.FromArgb(100, 100, 225);
			tv.ChartNeutralValueForeground	  = tv.NeutralValuePrimary;
			tv.ChartNegativeValueBackground	  = Color.FromArgb(225, 100, 100);
			tv.ChartNegativeValueForeground	  = tv.NegativeValuePrimary;
			tv.ChartDrawingToolColor_0		  = tv.NegativeValuePrimary;
			tv.ChartDrawingToolColor_1		  = tv.PositiveValuePrimary;
			tv.ChartSelection				  = tv.SelectionBackground;
			tv.DialogBorderActive			  = tv.SelectionBackground;
			tv.DialogBorderInactive			  = tv.AlternateBackground;
			// The scroll bar background is an explicit light red (255,87,87). Its foreground
			// copies SelectionForeground.
			tv.ScrollBarBackground			  = Color.FromArgb(255, 87, 87);
			tv.ScrollBarForeground			  = tv.SelectionForeground;
			tv.ScrollBarBorder				  = tv.Border;
			tv.ToolBarBackground			  = tv.TableHeaderBackground;
			tv.ToolTipBackground			  = tv.HighlightBackground;
			tv.ToolTipForeground			  = tv.HighlightForeground;
			// The vertical gradient starts from AlternateBackground (66,0,0).
			tv.Gradient						  = new Gradient(tv.AlternateBackground, GradientType.Vertical, 0);
			// Initialize is called only after every property above has been set.
			ThemeValuesBase.Initialize(this, tv);
			// InitializeColorMap runs last, after the values have been handed to Initialize.
			this.InitializeColorMap();
		}
	}
}
