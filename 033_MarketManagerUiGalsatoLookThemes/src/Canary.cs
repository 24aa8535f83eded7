/*
 * Defines the "Canary" theme. Its constructor loads the default image set from this assembly and
 * fills a ThemeValuesMmf2015 with fonts and colors: dark olive backgrounds, pale yellow text and a
 * reused set of accent colors. It then hands that object, with this theme, to
 * ThemeValuesBase.Initialize and calls InitializeColorMap. Every property is assigned before
 * Initialize runs, and InitializeColorMap comes last.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Canary : Theme
	{
		public Canary() : base("Canary", false)
		{
			// The executing assembly and the "Look.ImageSets.Default." prefix are the same
			// image-set arguments passed by every theme constructor in this document.
			this.InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

			// ThemeValues colors
			ThemeValuesMmf2015 tv = new ThemeValuesMmf2015();
			// All four fonts are 8-point Tahoma except EnlargedFont, which is Tahoma at 10, and
			// MonospacedFont, which uses Lucida Console.
			tv.DefaultFont					  = new FontInfo("Tahoma",				8, FontStyle.Regular	);
			tv.BoldFont						  = new FontInfo("Tahoma",				8, FontStyle.Bold		);
			tv.EnlargedFont					  = new FontInfo("Tahoma",				10, FontStyle.Regular	);
			tv.MonospacedFont				  = new FontInfo("Lucida Console",  	8, FontStyle.Regular	);
			// Color.FromArgb with three ints yields an opaque color (alpha 255). It throws
			// ArgumentException if any channel is outside 0 to 255.
			tv.DefaultBackground			  = Color.FromArgb(33, 33, 0);
			tv.DefaultForeground			  = Color.FromArgb(255, 255, 189);
			// Each nonzero channel of DefaultBackground is doubled, so 33,33,0 becomes 66,66,0.
			tv.AlternateBackground			  = Color.FromArgb(66, 66, 0);
			// Color is a struct, so this copies DefaultForeground as it is now. A derived line
			// must stay below the line that sets its source, and later edits to the source do not
			// carry over.
			tv.AlternateForeground			  = tv.DefaultForeground;
			tv.SelectionBackground			  = Color.FromArgb(255, 255, 136);
			tv.SelectionForeground			  = Color.FromArgb(130, 130, 0);
			tv.HighlightBackground			  = Color.FromArgb(192, 255, 192);
			// HighlightForeground, DisabledForeground and InputForeground all end up as
			// SelectionForeground (130,130,0).
			tv.HighlightForeground			  = tv.SelectionForeground;
			tv.PositiveValuePrimary			  = Color.FromArgb(100, 225, 100);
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
			// Star, diamond and crown share one pair. Active is Delayed (255,128,0), and inactive
			// is HighlightForeground, already copied from SelectionForeground.
			tv.StarValueActive				  = tv.Delayed;
			tv.StarValueInactive			  = tv.HighlightForeground;
			tv.DiamondValueActive			  = tv.StarValueActive;
			tv.DiamondValueInactive			  = tv.StarValueInactive;
			tv.CrownValueActive				  = tv.StarValueActive;
			tv.CrownValueInactive			  = tv.StarValueInactive;
			tv.Image						  = tv.SelectionBackground;
			tv.Border						  = Color.FromArgb(255, 255, 0);
			tv.Link							  = Color.FromArgb(0, 0, 255);
			tv.InputBackground				  = tv.HighlightBackground;
			tv.InputForeground				  = tv.HighlightForeground;
			// TableHeaderBackground reuses SelectionForeground, and ToolBarBackground later copies
			// it, so both render as 130,130,0.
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
			tv.ChartPositiveValueBackground	  = Color.FromArgb(25, 128, 25);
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
			// The scroll bar background takes SelectionForeground directly, not
			// TableHeaderBackground, so it is the same color reached by a different route.
			tv.ScrollBarBackground			  = tv.SelectionForeground;
			tv.ScrollBarForeground			  = Color.FromArgb(255, 255, 80);
			tv.ScrollBarBorder				  = tv.Border;
			tv.ToolBarBackground			  = tv.TableHeaderBackground;
			tv.ToolTipBackground			  = tv.HighlightBackground;
			tv.ToolTipForeground			  = tv.HighlightForeground;
			// The vertical gradient starts from AlternateBackground (66,66,0).
			tv.Gradient						  = new Gradient(tv.AlternateBackground, GradientType.Vertical, 0);
			// Initialize is called only after every property above is set, so it receives the
			// finished values.
			ThemeValuesBase.Initialize(this, tv);
			// InitializeColorMap runs after the values have been passed to Initialize.
			this.InitializeColorMap();
		}
	}
}
