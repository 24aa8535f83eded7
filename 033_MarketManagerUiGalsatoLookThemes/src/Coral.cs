/*
 * Defines the "Coral" theme. Its constructor loads the default image set, fills a
 * ThemeValuesMmf2015 with teal backgrounds and pale cyan text, passes it to
 * ThemeValuesBase.Initialize with this theme, and then calls InitializeColorMap. Many properties
 * are copies of earlier ones, so the order of assignments matters: each copy takes the source's
 * value at that moment. All assignments finish before Initialize is called.
 */
using System.Drawing;
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class Coral : Theme
	{
		public Coral() : base("Coral", false)
		{
			// Uses the same assembly and "Look.ImageSets.Default." prefix as the other theme
			// constructors here.
			this.InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);

			// ThemeValues colors
			ThemeValuesMmf2015 tv = new ThemeValuesMmf2015();
			// The fonts are 8-point Tahoma, Tahoma bold, Tahoma at 10 for EnlargedFont, and
			// 8-point Lucida Console for monospaced text.
			tv.DefaultFont					  = new FontInfo("Tahoma",				8, FontStyle.Regular	);
			tv.BoldFont						  = new FontInfo("Tahoma",				8, FontStyle.Bold		);
			tv.EnlargedFont					  = new FontInfo("Tahoma",				10, FontStyle.Regular	);
			tv.MonospacedFont				  = new FontInfo("Lucida Console",  	8, FontStyle.Regular	);
			// Channels given to Color.FromArgb must lie in 0 to 255, or it throws. With three
			// arguments, alpha is 255.
			tv.DefaultBackground			  = Color.FromArgb(0, 33, 33);
			tv.DefaultForeground			  = Color.FromArgb(189, 255, 255);
			// The nonzero channels of DefaultBackground are doubled: 0,33,33 becomes 0,66,66.
			tv.AlternateBackground			  = Color.FromArgb(0, 66, 66);
			// Because Color is a value type, this copies the current DefaultForeground
			// (189,255,255). Moving this line above the one that sets its source would pick up the
			// earlier value instead.
			tv.AlternateForeground			  = tv.DefaultForeground;
			tv.SelectionBackground			  = Color.FromArgb(136, 255, 255);
			tv.SelectionForeground			  = Color.FromArgb(0, 130, 130);
			tv.HighlightBackground			  = Color.FromArgb(192, 255, 192);
			// SelectionForeground (0,130,130) is reused for highlight, disabled, input,
			// star-inactive and table-header colors.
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
			// The inactive star color comes from SelectionForeground. Diamond and crown then copy
			// both star values, so all three share 255,128,0 when active.
			tv.StarValueActive				  = tv.Delayed;
			tv.StarValueInactive			  = tv.SelectionForeground;
			tv.DiamondValueActive			  = tv.StarValueActive;
			tv.DiamondValueInactive			  = tv.StarValueInactive;
			tv.CrownValueActive				  = tv.StarValueActive;
			tv.CrownValueInactive			  = tv.StarValueInactive;
			tv.Image						  = tv.SelectionBackground;
			tv.Border						  = Color.FromArgb(0, 255, 255);
			tv.Link							  = Color.FromArgb(0, 0, 255);
			tv.InputBackground				  = tv.HighlightBackground;
			tv.InputForeground				  = tv.HighlightForeground;
			// ToolBarBackground later copies this, so the tool bar matches the table header at
			// 0,130,130.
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
			// The scroll bar uses two explicit teal shades (0,123,123 and 0,202,202) rather than
			// copies, so changing SelectionForeground does not affect them.
			tv.ScrollBarBackground			  = Color.FromArgb(0, 123, 123);
			tv.ScrollBarForeground			  = Color.FromArgb(0, 202, 202);
			tv.ScrollBarBorder				  = tv.Border;
			tv.ToolBarBackground			  = tv.TableHeaderBackground;
			tv.ToolTipBackground			  = tv.HighlightBackground;
			tv.ToolTipForeground			  = tv.HighlightForeground;
			// The vertical gradient is built from AlternateBackground (0,66,66).
			tv.Gradient						  = new Gradient(tv.AlternateBackground, GradientType.Vertical, 0);
			// Initialize runs only once every property above has been assigned.
			ThemeValuesBase.Initialize(this, tv);
			// InitializeColorMap is called last, after the values have been handed over.
			this.InitializeColorMap();
		}
	}
}
