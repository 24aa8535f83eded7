/*
 * Sets up the MMF3 look entirely in its constructor. The base Theme first receives an image set,
 * and then colors, fonts and gradients are written into three sections exposed by the base class:
 * Application for window chrome, toolbars and tooltips, Config, and Content, which adds chart,
 * shadow and value colors. Four FontInfo values are built up front and reused across Config and
 * Content. Several properties copy values assigned earlier in the same constructor, so the order
 * of those blocks matters. ValuesId reports ThemeValuesId.Default to the base class.
 */
using MarketManager.Ui.Look;
using System.Drawing;
using System.Reflection;

namespace MarketManager.Ui.Galsato.Look.Themes {
	/// <summary>
	/// Implements the standard look-and-feel.
	/// </summary>
	public class MMF3Theme : Theme {

		/// <summary>
		/// Initializes a new instance of the <see cref="MMF3Theme"/> class.
		/// </summary>
		public MMF3Theme() : base("MMF3", supportsOldStyles: true) {
			// Passes the assembly that contains this class, not the caller's, together with a
			// dotted prefix that selects the MMF3 image set.
			this.InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.MMF3.", false);

			// Built once so the Config and Content sections, including their buttons, inputs, tab
			// controls, groups and tables, all receive the same four font values.
			// Application.DefaultFont below is a separate 8.5-point Tahoma, and the tooltip builds
			// its own 8-point Tahoma instead of reusing regular.
			FontInfo regular = new FontInfo("Tahoma", 8, FontStyle.Regular);
			FontInfo bold = new FontInfo("Tahoma", 8, FontStyle.Bold);
			FontInfo enlarged = new FontInfo("Tahoma", 10, FontStyle.Regular);
			FontInfo monospaced = new FontInfo("Lucida Console", 8.25f, FontStyle.Regular);

			{
				// Application covers the frame around content: dock forms, dialogs, navigation
				// bar, scroll bar, toolbar and tooltip. Each nested block only narrows to a
				// sub-object through a local variable, so its braces limit scope and do not change
				// behavior.
				var app = base.Application;
				app.DefaultBackground = Color.FromArgb(255, 255, 255);
				app.DefaultFont = new FontInfo("Tahoma", 8.5f, FontStyle.Regular);
				app.DefaultForeground = Color.FromArgb(0, 0, 0);
				app.DisabledBackground = Color.FromArgb(250, 250, 250);
				app.DisabledForeground = Color.FromArgb(138, 138, 138);
				app.Focus = Color.FromArgb(0, 0, 0);
				app.GuidanceLine = Color.FromArgb(160, 160, 160);
				app.Splitter = Color.FromArgb(240, 240, 240);
				{
					// The two dock-form variants share TitleBackground (176, 196, 222). The
					// default variant has a gradient color of (70, 130, 180) and white title text,
					// while the selection variant below has a white gradient color and black title
					// text.
					var frame = app.DefaultDockForm;
					frame.Border = Color.FromArgb(215, 227, 241);
					frame.TitleBackground = Color.FromArgb(176, 196, 222);
					frame.TitleBackgroundGradient = new Gradient(Color.FromArgb(70, 130, 180), GradientType.Vertical, 0);
					frame.TitleForeground = Color.FromArgb(255, 255, 255);
				}
				{
					var frame = app.SelectionDockForm;
					frame.Border = Color.FromArgb(185, 208, 232); ;
					frame.TitleBackground = Color.FromArgb(176, 196, 222);
					frame.TitleBackgroundGradient = new Gradient(Color.FromArgb(255, 255, 255), GradientType.Vertical, 0);
					frame.TitleForeground = Color.FromArgb(0, 0, 0);
				}
				{
					// Border and title background are the same color here, and the gradient is
					// Gradient.Empty, unlike the dock forms, which both set a gradient color.
					var frame = app.DefaultDialog;
					frame.Border = Color.FromArgb(86, 136, 197);
					frame.TitleBackground = Color.FromArgb(86, 136, 197);
					frame.TitleBackgroundGradient = Gradient.Empty;
					frame.TitleForeground = Color.FromArgb(255, 255, 255);
				}
				{
					// Copies all four DefaultDialog values, so this block must follow the one
					// above. Reading them earlier would copy whatever the base class had set.
					// Later changes to DefaultDialog are not picked up, because the copy is taken
					// once at this point.
					var frame = app.SelectionDialog;
					frame.Border = app.DefaultDialog.Border;
					frame.TitleBackground = app.DefaultDialog.TitleBackground;
					frame.TitleBackgroundGradient = app.DefaultDialog.TitleBackgroundGradient;
					frame.TitleForeground = app.DefaultDialog.TitleForeground;
				}
				{
					// The navigation bar uses Arial in bold at 8.5 and 13 points, where the rest
					// of Application uses Tahoma. Its selection colors match the dock-form title
					// background.
					var navBar = app.NavigationBar;
					navBar.Border = Color.FromArgb(211, 211, 211);
					navBar.DefaultBackground = Color.FromArgb(86, 136, 197);
					navBar.DefaultFont = new FontInfo("Arial", 8.5f, FontStyle.Bold);
					navBar.DefaultForeground = Color.FromArgb(255, 255, 255);
					navBar.HeaderFont = new FontInfo("Arial", 13f, FontStyle.Bold);
					navBar.SelectionBackground = Color.FromArgb(176, 196, 222);
					navBar.SelectionForeground = Color.FromArgb(0, 0, 0);
				}
				{
					var scrollBar = app.ScrollBar;
					scrollBar.Background = Color.FromArgb(230, 230, 230);
					scrollBar.Border = Color.FromArgb(128, 128, 128);
					scrollBar.Foreground = Color.FromArgb(180, 180, 180);
				}
				{
					// Background is the toolbar strip itself, and the Default* values are for its
					// items. The toolbar font is a new Arial 9 instance rather than one of the
					// shared fonts.
					var toolBar = app.ToolBar;
					toolBar.Background = Color.FromArgb(222, 222, 222);
					toolBar.DefaultBackground = Color.FromArgb(255, 255, 255);
					toolBar.DefaultBackgroundGradient = new Gradient(Color.FromArgb(181, 200, 224), GradientType.Vertical, 90);
					toolBar.DefaultForeground = Color.FromArgb(0, 0, 0);
					toolBar.Font = new FontInfo("Arial", 9, FontStyle.Regular);
					toolBar.ShowMenuShadow = true;
					{
						// Disabled and hover background, and the hover and pressed foreground and
						// border, are read back from the Default* values assigned just above, so
						// those lines must come first. For example, HoverBackground becomes (240,
						// 240, 240), with a hover gradient color of (181, 200, 224).
						var button = toolBar.ContextMenuButton;
						button.DefaultBackground = Color.FromArgb(240, 240, 240);
						button.DefaultBackgroundGradient = Gradient.Empty;
						button.DefaultBorder = Color.FromArgb(138, 138, 138);
						button.DefaultForeground = Color.FromArgb(0, 0, 0);
						button.DisabledBackground = button.DefaultBackground;
						button.DisabledBackgroundGradient = button.DefaultBackgroundGradient;
						button.DisabledForeground = Color.FromArgb(138, 138, 138);
						button.Font = new FontInfo("Arial", 9, FontStyle.Regular);
						button.HoverBackground = button.DefaultBackground;
						button.HoverBackgroundGradient = new Gradient(Color.FromArgb(181, 200, 224), GradientType.Vertical, 90);
						button.HoverBorder = Color.FromArgb(181, 200, 224);
						button.HoverForeground = button.DefaultForeground;
						button.PressedBackground = Color.FromArgb(240, 240, 240);
						button.PressedBorder = button.DefaultBorder;
						button.PressedForeground = button.DefaultForeground;
					}
					{
						var input = toolBar.Input;
						input.Border = Color.FromArgb(130, 135, 144);
						input.Background = Color.FromArgb(255, 255, 255);
						input.Foreground = Color.FromArgb(0, 0, 0);
						input.Font = new FontInfo("Arial", 8, FontStyle.Regular);
					}
					{
						// All four Disabled* values equal their Default* counterparts, so a
						// disabled toolbar button gets the same colors as an enabled one. Hover
						// and pressed states use their own border (255, 160, 122) with
						// Gradient.Empty.
						var button = toolBar.ToolBarButton;
						button.DefaultBackground = Color.FromArgb(255, 255, 255);
						button.DefaultBackgroundGradient = new Gradient(Color.FromArgb(181, 200, 224), GradientType.Vertical, 90);
						button.DefaultBorder = Color.FromArgb(164, 188, 217);
						button.DefaultForeground = Color.FromArgb(0, 0, 0);
						button.DisabledBackground = button.DefaultBackground;
						button.DisabledBackgroundGradient = button.DefaultBackgroundGradient;
						button.DisabledBorder = button.DefaultBorder;
						button.DisabledForeground = button.DefaultForeground;
						// Reuses the context menu button's font object, so the ContextMenuButton
						// block must run before this one.
						button.Font = toolBar.ContextMenuButton.Font;
						button.HoverBackground = Color.FromArgb(255, 228, 225);
						button.HoverBackgroundGradient = Gradient.Empty;
						button.HoverBorder = Color.FromArgb(255, 160, 122);
						button.HoverForeground = Color.FromArgb(0, 0, 0);
						button.PressedBackground = Color.FromArgb(230, 203, 200);
						button.PressedBackgroundGradient = Gradient.Empty;
						button.PressedBorder = Color.FromArgb(255, 160, 122);
						button.PressedForeground = Color.FromArgb(0, 0, 0);
					}
				}
				{
					var toolTip = app.ToolTip;
					toolTip.Background = Color.FromArgb(255, 255, 225);
					toolTip.Border = Color.FromArgb(0, 0, 0);
					toolTip.Font = new FontInfo("Tahoma", 8, FontStyle.Regular);
					toolTip.Foreground = Color.FromArgb(0, 0, 0);
				}
			}
			{
				// Config and Content set many identical values, but each property is assigned
				// separately, so changing one section never changes the other.
				var conf = base.Config;
				conf.AlternateBackground = Color.FromArgb(255, 255, 255);
				conf.AlternateForeground = Color.FromArgb(0, 0, 0);
				conf.BoldFont = bold;
				conf.Border = Color.FromArgb(81, 81, 81);
				// The crown, diamond and star pairs all use black when active and (192, 192, 192)
				// when inactive, in both Config and Content.
				conf.CrownValueActive = Color.FromArgb(0, 0, 0);
				conf.CrownValueInactive = Color.FromArgb(192, 192, 192);
				conf.DefaultBackground = Color.FromArgb(255, 255, 255);
				conf.DefaultFont = regular;
				conf.DefaultForeground = Color.FromArgb(0, 0, 0);
				conf.DiamondValueActive = Color.FromArgb(0, 0, 0);
				conf.DiamondValueInactive = Color.FromArgb(192, 192, 192);
				conf.DisabledBackground = Color.FromArgb(239, 239, 239);
				conf.DisabledForeground = Color.FromArgb(141, 141, 141);
				conf.EnlargedFont = enlarged;
				conf.ErrorBackground = Color.FromArgb(255, 0, 0);
				conf.ErrorForeground = Color.FromArgb(255, 255, 255);
				conf.GuidanceLine = Color.FromArgb(160, 160, 160);
				conf.HighlightBackground = Color.FromArgb(153, 153, 153);
				conf.HighlightForeground = Color.FromArgb(255, 255, 255);
				conf.Link = Color.FromArgb(0, 0, 255);
				conf.ProgressBarBackground = Color.FromArgb(70, 130, 180);
				conf.ProgressBarForeground = Color.FromArgb(255, 255, 255);
				conf.SelectionBackground = Color.FromArgb(176, 196, 222);
				conf.SelectionForeground = Color.FromArgb(0, 0, 0);
				conf.Splitter = Color.FromArgb(255, 255, 255);
				conf.StarValueActive = Color.FromArgb(0, 0, 0);
				conf.StarValueInactive = Color.FromArgb(192, 192, 192);
				{
					// Default, disabled and hover states share background (249, 249, 249), border
					// (100, 100, 100) and gradient color (215, 215, 215). Only the disabled
					// foreground (109, 109, 109) differs among them, and the pressed state
					// switches to a blue-tinted pair.
					var button = conf.Button;
					button.DefaultBackground = Color.FromArgb(249, 249, 249);
					button.DefaultBackgroundGradient = new Gradient(Color.FromArgb(215, 215, 215), GradientType.Vertical, 90);
					button.DefaultBorder = Color.FromArgb(100, 100, 100);
					button.DefaultForeground = Color.FromArgb(0, 0, 0);
					button.DisabledBackground = Color.FromArgb(249, 249, 249);
					button.DisabledBackgroundGradient = new Gradient(Color.FromArgb(215, 215, 215), GradientType.Vertical, 90);
					button.DisabledBorder = Color.FromArgb(100, 100, 100);
					button.DisabledForeground = Color.FromArgb(109, 109, 109);
					button.Font = regular;
					button.HoverBackground = Color.FromArgb(249, 249, 249);
					button.HoverBackgroundGradient = new Gradient(Color.FromArgb(215, 215, 215), GradientType.Vertical, 90);
					button.HoverBorder = Color.FromArgb(100, 100, 100);
					button.HoverForeground = Color.FromArgb(0, 0, 0);
					button.PressedBackground = Color.FromArgb(201, 215, 232);
					button.PressedBackgroundGradient = new Gradient(Color.FromArgb(92, 143, 189), GradientType.Vertical, 90);
					button.PressedBorder = Color.FromArgb(100, 100, 100);
					button.PressedForeground = Color.FromArgb(0, 0, 0);
				}
				{
					var group = conf.Group;
					group.Border = Color.FromArgb(0, 0, 0);
					group.CaptionBackground = Color.FromArgb(193, 215, 249);
					group.CaptionBackgroundGradient = new Gradient(Color.FromArgb(166, 195, 246), GradientType.Vertical, 90);
					group.CaptionForeground = Color.FromArgb(0, 0, 0);
					group.Font = bold;
				}
				{
					var input = conf.Input;
					input.Border = Color.FromArgb(160, 160, 160);
					input.Background = Color.FromArgb(255, 255, 255);
					input.Foreground = Color.FromArgb(0, 0, 0);
					input.Font = regular;
				}
				{
					var tabControl = conf.TabControl;
					tabControl.Background = Color.FromArgb(230, 230, 230);
					tabControl.Border = Color.FromArgb(85, 85, 85);
					tabControl.Font = regular;
					tabControl.TabDefaultBackground = Color.FromArgb(176, 196, 222);
					tabControl.TabDefaultForeground = Color.FromArgb(0, 0, 0);
					tabControl.TabPageBackground = Color.FromArgb(255, 255, 255);
					tabControl.TabSelectionBackground = Color.FromArgb(176, 196, 222);
					tabControl.TabSelectionForeground = Color.FromArgb(0, 0, 0);
				}
				{
					// Splitter and the text-row values are copied from GridColor, BodyFont and the
					// Config defaults set earlier, so those assignments must precede these lines.
					// In this table the text rows match the default background (255, 255, 255) and
					// foreground (0, 0, 0).
					var table = conf.Table;
					table.BodyFont = regular;
					table.GridColor = Color.FromArgb(105, 105, 105);
					table.HeaderBackground = Color.FromArgb(248, 248, 248);
					table.HeaderFont = regular;
					table.HeaderForeground = Color.FromArgb(0, 0, 0);
					table.Splitter = table.GridColor;
					table.TextRowBackground = conf.DefaultBackground;
					table.TextRowFont = table.BodyFont;
					table.TextRowForeground = conf.DefaultForeground;
				}
			}
			{
				// Content sets the same members as Config apart from GuidanceLine. It adds
				// Delayed, MonospacedFont, Shadow, the positive, neutral and negative value
				// colors, and the Chart block. Its default and alternate foreground is (0, 0, 128)
				// instead of black.
				var cont = base.Content;
				cont.AlternateBackground = Color.FromArgb(245, 245, 245);
				cont.AlternateForeground = Color.FromArgb(0, 0, 128);
				cont.BoldFont = bold;
				cont.Border = Color.FromArgb(227, 227, 227);
				cont.CrownValueActive = Color.FromArgb(0, 0, 0);
				cont.CrownValueInactive = Color.FromArgb(192, 192, 192);
				cont.DefaultBackground = Color.FromArgb(255, 255, 255);
				cont.DefaultFont = regular;
				cont.DefaultForeground = Color.FromArgb(0, 0, 128);
				cont.Delayed = Color.FromArgb(218, 165, 32);
				cont.DiamondValueActive = Color.FromArgb(0, 0, 0);
				cont.DiamondValueInactive = Color.FromArgb(192, 192, 192);
				cont.DisabledBackground = Color.FromArgb(239, 239, 239);
				cont.DisabledForeground = Color.FromArgb(141, 141, 141);
				cont.EnlargedFont = enlarged;
				cont.ErrorBackground = Color.FromArgb(255, 0, 0);
				cont.ErrorForeground = Color.FromArgb(255, 255, 255);
				cont.HighlightBackground = Color.FromArgb(0, 100, 0);
				cont.HighlightForeground = Color.FromArgb(255, 255, 255);
				cont.Link = Color.FromArgb(0, 0, 255);
				cont.MonospacedFont = monospaced;
				// Each value kind has a primary color and a white secondary color: negative (192,
				// 0, 0), neutral (100, 149, 237) and positive (0, 192, 0).
				cont.NegativeValuePrimary = Color.FromArgb(192, 0, 0);
				cont.NegativeValueSecondary = Color.FromArgb(255, 255, 255);
				cont.NeutralValuePrimary = Color.FromArgb(100, 149, 237);
				cont.NeutralValueSecondary = Color.FromArgb(255, 255, 255);
				cont.PositiveValuePrimary = Color.FromArgb(0, 192, 0);
				cont.PositiveValueSecondary = Color.FromArgb(255, 255, 255);
				cont.ProgressBarBackground = Color.FromArgb(70, 130, 180);
				cont.ProgressBarForeground = Color.FromArgb(255, 255, 255);
				cont.SelectionBackground = Color.FromArgb(255, 215, 0);
				cont.SelectionForeground = Color.FromArgb(0, 0, 128);
				cont.Shadow = Color.FromArgb(212, 212, 212);
				cont.Splitter = Color.FromArgb(240, 240, 240);
				cont.StarValueActive = Color.FromArgb(0, 0, 0);
				cont.StarValueInactive = Color.FromArgb(192, 192, 192);
				{
					// Same values as the Config button block, assigned separately so the two can
					// diverge.
					var button = cont.Button;
					button.DefaultBackground = Color.FromArgb(249, 249, 249);
					button.DefaultBackgroundGradient = new Gradient(Color.FromArgb(215, 215, 215), GradientType.Vertical, 90);
					button.DefaultBorder = Color.FromArgb(100, 100, 100);
					button.DefaultForeground = Color.FromArgb(0, 0, 0);
					button.DisabledBackground = Color.FromArgb(249, 249, 249);
					button.DisabledBackgroundGradient = new Gradient(Color.FromArgb(215, 215, 215), GradientType.Vertical, 90);
					button.DisabledBorder = Color.FromArgb(100, 100, 100);
					button.DisabledForeground = Color.FromArgb(109, 109, 109);
					button.Font = regular;
					button.HoverBackground = Color.FromArgb(249, 249, 249);
					button.HoverBackgroundGradient = new Gradient(Color.FromArgb(215, 215, 215), GradientType.Vertical, 90);
					button.HoverBorder = Color.FromArgb(100, 100, 100);
					button.HoverForeground = Color.FromArgb(0, 0, 0);
					button.PressedBackground = Color.FromArgb(201, 215, 232);
					button.PressedBackgroundGradient = new Gradient(Color.FromArgb(92, 143, 189), GradientType.Vertical, 90);
					button.PressedBorder = Color.FromArgb(100, 100, 100);
					button.PressedForeground = Color.FromArgb(0, 0, 0);
				}
				{
					// Widths are set to 1 for the default, drawing-tool, series line and series
					// point widths. Legend and drawing-tool fonts are separate Arial 8 instances,
					// while the chart default font shares regular.
					var chart = cont.Chart;
					chart.DefaultFont = regular;
					chart.LegendFont = new FontInfo("Arial", 8, FontStyle.Regular);
					chart.DrawingToolFont = new FontInfo("Arial", 8, FontStyle.Regular);
					chart.DefaultWidth = 1;
					chart.Background = Color.FromArgb(245, 245, 245);
					chart.Foreground = Color.FromArgb(0, 0, 0);
					chart.SeriesAreaDefaultBackground = Color.FromArgb(255, 255, 255);
					chart.SeriesAreaAlternateBackground = Color.FromArgb(255, 255, 255);
					chart.SeriesAreaForeground = Color.FromArgb(0, 0, 0);
					chart.LegendBackground = Color.FromArgb(255, 255, 255);
					chart.LegendForeground = Color.FromArgb(0, 0, 0);
					chart.ToolTipBackground = Color.FromArgb(255, 255, 225);
					chart.ToolTipForeground = Color.FromArgb(0, 0, 0);
					chart.DrawingToolWidth = 1;
					// Two drawing-tool colors are numbered _0 and _1: red (255, 0, 0) and (0, 128,
					// 0).
					chart.DrawingToolColor_0 = Color.FromArgb(255, 0, 0);
					chart.DrawingToolColor_1 = Color.FromArgb(0, 128, 0);
					chart.PositiveValueBackground = Color.FromArgb(144, 238, 144);
					chart.PositiveValueBackgroundGradient = Gradient.Empty;
					chart.PositiveValueForeground = Color.FromArgb(0, 128, 0);
					chart.NeutralValueBackground = Color.FromArgb(128, 128, 128);
					chart.NeutralValueBackgroundGradient = Gradient.Empty;
					chart.NeutralValueForeground = Color.FromArgb(128, 128, 128);
					chart.NegativeValueBackground = Color.FromArgb(255, 0, 0);
					chart.NegativeValueBackgroundGradient = Gradient.Empty;
					chart.NegativeValueForeground = Color.FromArgb(139, 0, 0);
					chart.Selection = Color.FromArgb(0, 0, 255);
					chart.SeriesLineWidth = 1;
					chart.SeriesPointWidth = 1;
					// Ten series colors are numbered _0 through _9. Each is set explicitly here.
					chart.SeriesColor_0 = Color.FromArgb(0, 0, 255);
					chart.SeriesColor_1 = Color.FromArgb(255, 0, 0);
					chart.SeriesColor_2 = Color.FromArgb(128, 128, 128);
					chart.SeriesColor_3 = Color.FromArgb(255, 0, 255);
					chart.SeriesColor_4 = Color.FromArgb(255, 165, 0);
					chart.SeriesColor_5 = Color.FromArgb(0, 255, 255);
					chart.SeriesColor_6 = Color.FromArgb(148, 0, 211);
					chart.SeriesColor_7 = Color.FromArgb(0, 128, 0);
					chart.SeriesColor_8 = Color.FromArgb(139, 69, 19);
					chart.SeriesColor_9 = Color.FromArgb(138, 0, 138);
					chart.Border = Color.FromArgb(26, 59, 105);
					chart.Grid = Color.FromArgb(192, 192, 192);
					chart.ScrollBar = Color.FromArgb(245, 245, 245);
				}
				{
					var group = cont.Group;
					group.Border = Color.FromArgb(0, 0, 0);
					group.CaptionBackground = Color.FromArgb(193, 215, 249);
					group.CaptionBackgroundGradient = new Gradient(Color.FromArgb(166, 195, 246), GradientType.Vertical, 90);
					group.CaptionForeground = Color.FromArgb(0, 0, 0);
					group.Font = bold;
				}
				{
					var input = cont.Input;
					input.Border = Color.FromArgb(160, 160, 160);
					input.Background = Color.FromArgb(255, 255, 255);
					input.Foreground = Color.FromArgb(0, 0, 0);
					input.Font = regular;
				}
				{
					var tabControl = cont.TabControl;
					tabControl.Background = Color.FromArgb(230, 230, 230);
					tabControl.Border = Color.FromArgb(85, 85, 85);
					tabControl.Font = regular;
					tabControl.TabDefaultBackground = Color.FromArgb(176, 196, 222);
					tabControl.TabDefaultForeground = Color.FromArgb(0, 0, 0);
					tabControl.TabPageBackground = Color.FromArgb(255, 255, 255);
					tabControl.TabSelectionBackground = Color.FromArgb(176, 196, 222);
					tabControl.TabSelectionForeground = Color.FromArgb(0, 0, 0);
				}
				{
					// HeaderFont copies BodyFont, so it must follow the line above. Text rows get
					// their own bold Arial 9 and background (255, 250, 205), unlike the Config
					// table, whose rows copy the section defaults.
					var table = cont.Table;
					table.BodyFont = regular;
					table.GridColor = Color.FromArgb(192, 192, 192);
					table.HeaderBackground = Color.FromArgb(0, 68, 148);
					table.HeaderFont = table.BodyFont;
					table.HeaderForeground = Color.FromArgb(255, 255, 255);
					table.Splitter = Color.FromArgb(211, 211, 211);
					table.TextRowBackground = Color.FromArgb(255, 250, 205);
					table.TextRowFont = new FontInfo("Arial", 9, FontStyle.Bold);
					table.TextRowForeground = Color.FromArgb(0, 0, 0);
				}
			}
		}

		/// <summary>
		/// Gets the theme values from which this theme derives.
		/// </summary>
		protected override ThemeValuesId ValuesId {
			// Always reports ThemeValuesId.Default as the values this theme derives from.
			get {
				return ThemeValuesId.Default;
			}
		}

		/// <summary>
		/// Initializes the color map.
		/// </summary>
		protected override void InitializeColorMap() {
		}
	}
}
