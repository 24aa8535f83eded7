/*
 * Copies theme colours, fonts, gradients and images from an IAppearance onto Infragistics WinForms
 * components: toolbars and their menus, dock areas, desktop alerts, progress bars, picture boxes,
 * formatted text editors and link labels, the tooltip manager, splitters and managed forms. Most
 * overloads first call SetUltraControlBaseDefaults, then read typed sub-appearances through
 * GetAppearance<T>(component, appearance) and write their values into the component's Infragistics
 * Appearance objects. Custom drawing goes through DrawFilterContainer or CreationFilterContainer
 * objects that collect features and are attached with SetFilter. The dock area overloads pass
 * their child controls back to the general Control overload.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinProgressBar;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;
using MarketManager.Ui.Look.Controls;
using Raldator.Gdi;
using MarketManager.Ui.Tools;
using Appearance = Infragistics.Win.Appearance;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Utility for applying <see cref="IAppearance"/> theme for the MarketManager report application.
	/// </summary>
	public static partial class AppearanceUtil
	{
		#region ApplyAppearance - IAppearance

		/// <summary>
		/// Styles the toolbars and their context menus from two separate appearances, the first for
		/// toolbars and the second for menus. It also styles each tool's image, editor or hosted
		/// control, then attaches creation and draw filters. The toolbar appearance must carry a
		/// theme, or a plain Exception is thrown before anything else is set except the base
		/// defaults.
		/// </summary>
		[SuppressMessage("Raldator.Usage", "GEV3004:MaxLineLength", Justification = "<Pending>")]
		private static void ApplyAppearance(UltraToolbarsManager toolbarsManager, IAppearance toolBarAppearance, IAppearance contextMenuAppearance)
		{
			SetUltraControlBaseDefaults(toolbarsManager);
			// The theme supplies the small tool image size and the spacing between tools, so both
			// come from the theme and not from the designer values.
			if (toolBarAppearance.TryGetTheme(out Theme activeTheme))
			{
				activeTheme.GetToolImageInfo(out var imageSize, out var spacing);
				toolbarsManager.ImageSizeSmall = imageSize;
				toolbarsManager.ToolbarSettings.ToolSpacing = spacing;
			}
			else
			{
				throw new Exception("Active Theme not found.");
			}

			// Large images are switched off on menus and toolbars, so the small image size taken
			// from the theme is the one in use.
			toolbarsManager.UseLargeImagesOnMenu = false;
			toolbarsManager.UseLargeImagesOnToolbar = false;
			toolbarsManager.Style = ToolbarStyle.Office2003;										// Gradient BG/HotTrack

			// Toolbar appearance
			var toolbarBackgroundAppearance = GetAppearance<IDefaultColorsAppearance>(toolbarsManager, toolBarAppearance);
			toolbarsManager.ToolbarSettings.Appearance.BackColor = toolbarBackgroundAppearance.DefaultBackground;
			toolbarsManager.ToolbarSettings.Appearance.ForeColor = toolbarBackgroundAppearance.DefaultForeground;
			// Tool text has its own appearance, separate from the toolbar background, so the
			// default foreground is copied to both.
			toolbarsManager.ToolbarSettings.ToolAppearance.ForeColor = toolbarBackgroundAppearance.DefaultForeground;
			var menuForegroundAppearance = GetAppearance<IDisabledColorsAppearance>(toolbarsManager, toolBarAppearance);
			toolbarsManager.ToolbarSettings.ToolAppearance.ForeColorDisabled = menuForegroundAppearance.DisabledForeground;
			var fontAppearance = GetAppearance<IDefaultFontAppearance>(toolbarsManager, toolBarAppearance);
			ApplyFont(toolbarsManager.ToolbarSettings.Appearance.FontData, fontAppearance.DefaultFont);
			// The auxiliary background colours both the dock area behind the toolbars and the icon
			// column of menus, each with gradients turned off so the colour shows flat.
			var scrollbarAppearance = GetAppearance<IAuxiliaryBackgroundColorAppearance>(toolbarsManager, toolBarAppearance);
			toolbarsManager.DockAreaAppearance.BackColor = scrollbarAppearance.AuxiliaryBackground;
			toolbarsManager.DockAreaAppearance.BackGradientStyle = GradientStyle.None;
			toolbarsManager.MenuSettings.IconAreaAppearance.BackColor = scrollbarAppearance.AuxiliaryBackground;
			var toolbarGradientAppearance = GetAppearance<IDefaultBackgroundGradient>(toolbarsManager, toolBarAppearance);
			// The toolbar background gradient is applied after the plain back colour set above.
			ApplyGradient(toolbarsManager.ToolbarSettings.Appearance, toolbarGradientAppearance.DefaultBackgroundGradient);
			toolbarsManager.MenuSettings.IconAreaAppearance.BackGradientStyle = GradientStyle.None;
			var menuShadowAppearance = GetAppearance<IMenuShadowAppearance>(toolbarsManager, toolBarAppearance);
			// The theme's menu shadow flag is converted to the DefaultableBoolean that
			// ShowMenuShadows takes.
			toolbarsManager.ShowMenuShadows = GetDefaultableBoolean(menuShadowAppearance.ShowMenuShadow);

			// ApplyButtonAppearance fills the three new objects for the normal, pressed and
			// hot-track states from the toolbar appearance.
			var toolbarAppearance = new Appearance();
			var toolbarPressedAppearance = new Appearance();
			var toolbarHotTrackAppearance = new Appearance();
			ApplyButtonAppearance(toolbarsManager, toolbarAppearance, toolbarPressedAppearance, toolbarHotTrackAppearance, toolBarAppearance);
			toolbarsManager.ToolbarSettings.HotTrackAppearance = toolbarHotTrackAppearance;
			toolbarsManager.ToolbarSettings.PressedAppearance = toolbarPressedAppearance;
			// Centering is set after the pressed and hot-track objects are assigned, so it lands
			// on the objects the toolbar now uses.
			toolbarsManager.ToolbarSettings.ToolAppearance.TextHAlign = HAlign.Center;
			toolbarsManager.ToolbarSettings.HotTrackAppearance.TextHAlign = HAlign.Center;
			toolbarsManager.ToolbarSettings.PressedAppearance.TextHAlign = HAlign.Center;

			// ContextMenu appearance
			var menuAppearance = new Appearance();
			var menuPressedAppearance = new Appearance();
			var menuHotTrackAppearance = new Appearance();
			// The same button styling runs again for menus, but from contextMenuAppearance, so
			// menus can differ from toolbars.
			ApplyButtonAppearance(toolbarsManager, menuAppearance, menuPressedAppearance, menuHotTrackAppearance, contextMenuAppearance);
			toolbarsManager.MenuSettings.Appearance = menuAppearance;
			toolbarsManager.MenuSettings.PressedAppearance = menuPressedAppearance;
			toolbarsManager.MenuSettings.HotTrackAppearance = menuHotTrackAppearance;
			// This runs after ApplyButtonAppearance, so the pressed menu background ends up
			// transparent whatever that method set.
			toolbarsManager.MenuSettings.PressedAppearance.BackColorAlpha = Alpha.Transparent;
			// Menu tool text takes the normal and disabled foregrounds that ApplyButtonAppearance
			// has just written into menuAppearance.
			toolbarsManager.MenuSettings.ToolAppearance.ForeColor = menuAppearance.ForeColor;
			toolbarsManager.MenuSettings.ToolAppearance.ForeColorDisabled = menuAppearance.ForeColorDisabled;

			// Textbox appearance
			var textboxAppearance = GetAppearance<IInputAppearance>(toolbarsManager, toolBarAppearance);
			var menuForegroundAppearanceTextBoxAppearance = GetAppearance<IDisabledColorsAppearance>(toolbarsManager, toolBarAppearance);
			// One Appearance instance is shared by every text editor tool and every combo box list
			// below, so a later change to it shows in all of them.
			var textEditorAppearance = new Appearance();
			textEditorAppearance.BackColor = textboxAppearance.InputBackground;
			textEditorAppearance.ForeColor = textboxAppearance.InputForeground;
			textEditorAppearance.BackColorDisabled = menuForegroundAppearanceTextBoxAppearance.DisabledBackground;
			textEditorAppearance.ForeColorDisabled = menuForegroundAppearanceTextBoxAppearance.DisabledForeground;
			textEditorAppearance.BorderColor = textboxAppearance.InputBorder;
			textEditorAppearance.BorderColor3DBase = textboxAppearance.InputBorder;
			ApplyFont(textEditorAppearance.FontData, textboxAppearance.InputFont);

			// Tooltips on the toolbars are shown as balloons, not in the standard style.
			toolbarsManager.ToolTipDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolTipDisplayStyle.BalloonTip;

			// Config appearances for toolbar and menu feed the hosted controls and the filter
			// features below.
			var toolbarConfigAppearance = GetAppearance<IConfigAppearance>(toolbarsManager, toolBarAppearance);
			var menuConfigAppearance = GetAppearance<IConfigAppearance>(toolbarsManager, contextMenuAppearance);
			// The theme is fetched again without a throw, so theme may be null here, and the image
			// step below checks it.
			toolBarAppearance.TryGetTheme(out var theme);
			// Process Tools.
			foreach (var tool in toolbarsManager.Tools)
			{
				// Tools whose ImageId is None keep their current image, as do all image tools when
				// no theme is found.
				if (tool is IImageTool imageTool1)
				{
					if (theme != null && imageTool1.ImageId != ImageId.None)
					{
						imageTool1.SetImage(theme.GetImage(imageTool1.ImageId));
					}
				}

				if (tool is TextEditorToolBase)
				{
					((TextEditorToolBase)tool).EditAppearance = textEditorAppearance;
				}


				// Combo box tools also get the shared editor appearance on their dropdown value
				// list.
				if (tool is ComboBoxTool)
				{
					((ComboBoxTool)tool).ValueList.Appearance = textEditorAppearance;
				}

				// A tool that hosts a WinForms control has that control styled through the general
				// Control overload with the toolbar's config appearance.
				if (tool.Control != null)
				{
					if (tool.Control != null)
					{
						ApplyAppearance(tool.Control, toolbarConfigAppearance);
					}
				}
			}

			// The tooltip feature gets the full toolbar appearance, while the tool feature gets
			// only the menu's config appearance.
			var creationFilterContainer = new CreationFilterContainer(toolbarsManager);
			creationFilterContainer.AddFeature(new ToolTipFeature(toolBarAppearance));
			creationFilterContainer.AddFeature(new ToolFeature(menuConfigAppearance));

			SetFilter(toolbarsManager, creationFilterContainer);

			var drawFilterContainer = new DrawFilterContainer(toolbarsManager);
			// A focus rectangle feature is added only when the toolbar appearance provides focus
			// settings. The image replacer, image painter and toolbar features are always added,
			// in this order.
			if (TryGetFocusAppearance(toolBarAppearance, out var focusAppearance))
			{
				drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
			}
			drawFilterContainer.AddFeature(new ImageReplacerFeature(toolbarConfigAppearance));
			drawFilterContainer.AddFeature(new ImagePainterFeature(toolbarConfigAppearance));
			drawFilterContainer.AddFeature(new ToolbarFeature(theme, toolbarConfigAppearance, menuConfigAppearance));
			SetFilter(toolbarsManager, drawFilterContainer);
		}

		/// <summary>
		/// Base defaults are applied to the dock area itself. Its child controls are styled only
		/// when recursive is true, and the flag is passed down to them.
		/// </summary>
		private static void ApplyAppearance(UltraToolbarsDockArea dockArea, IAppearance appearance, bool recursive)
		{
			SetUltraControlBaseDefaults(dockArea);
			if (recursive)
			{
				foreach (Control child in dockArea.Controls)
				{
					ApplyAppearance(child, appearance, recursive);
				}
			}
		}

		/// <summary>
		/// Apply <paramref name="appearance"/> to <paramref name="desktopAlert"/>.
		/// </summary>
		/// <param name="desktopAlert"></param>
		/// <param name="appearance"></param>
		private static void ApplyAppearance(UltraDesktopAlert desktopAlert, IAppearance appearance)
		{
			#region BACKGROUND COLOR AND BORDER COLOR

			// Four new Appearance objects hold the text, text hot-track, caption and caption
			// hot-track styles. The text and caption objects are then shared by several alert
			// properties.
			SetUltraControlBaseDefaults(desktopAlert);
			var textAppearance = new Appearance();
			var textHotTrackAppearance = new Appearance();
			var captionAppearance = new Appearance();
			var captionHotTrackAppearance = new Appearance();

			// Base appearance
			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(desktopAlert, appearance);
			textAppearance.BorderColor = borderColorAppearance.Border;
			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(desktopAlert, appearance);
			textAppearance.BackColor = defaultColorsAppearance.DefaultBackground;
			textAppearance.BackGradientStyle = GradientStyle.None;
			// With UseAlphaLevel the background follows the alert's alpha level instead of drawing
			// fully opaque.
			textAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
			textAppearance.ForeColor = defaultColorsAppearance.DefaultForeground;

			// Caption appearance
			captionAppearance.BackColor = defaultColorsAppearance.DefaultBackground;
			captionAppearance.BackGradientStyle = GradientStyle.None;
			captionAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
			captionAppearance.ForeColor = defaultColorsAppearance.DefaultForeground;
			var groupAppearance = GetAppearance<IGroupAppearance>(desktopAlert, appearance);
			// The grip area takes the group caption colours rather than the default colours used
			// for text and caption.
			desktopAlert.GripAreaAppearance.BackColor = groupAppearance.GroupCaptionBackground;
			desktopAlert.GripAreaAppearance.BackGradientStyle = GradientStyle.None;
			desktopAlert.GripAreaAppearance.BackColorAlpha = Alpha.UseAlphaLevel;
			desktopAlert.GripAreaAppearance.ForeColor = groupAppearance.GroupCaptionForeground;

			// Text appearance
			var linkColorAppearance = GetAppearance<ILinkColorAppearance>(desktopAlert, appearance);
			// The hot-track states differ from the normal states only in using the link colour for
			// text.
			textHotTrackAppearance.ForeColor = linkColorAppearance.Link;
			captionHotTrackAppearance.ForeColor = linkColorAppearance.Link;

			#endregion BACKGROUND COLOR AND BORDER COLOR

			#region FONT

			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(desktopAlert, appearance);
			ApplyFont(textAppearance.FontData, defaultFontAppearance.DefaultFont);
			ApplyFont(textHotTrackAppearance.FontData, defaultFontAppearance.DefaultFont);
			var boldFontAppearance = GetAppearance<IBoldFontAppearance>(desktopAlert, appearance);
			// Captions use the theme's bold font in both the normal and hot-track states, while
			// body text uses the default font.
			ApplyFont(captionAppearance.FontData, boldFontAppearance.BoldFont);
			ApplyFont(captionHotTrackAppearance.FontData, boldFontAppearance.BoldFont);

			#endregion FONT

			var drawFilterContainer = new DrawFilterContainer(desktopAlert);

			if (TryGetFocusAppearance(appearance, out var focusAppearance))
			{
				drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
			}

			// This image replacer receives the whole appearance, while the toolbar version
			// receives the config appearance.
			drawFilterContainer.AddFeature(new ImageReplacerFeature(appearance));
			SetFilter(desktopAlert, drawFilterContainer);

			// Apply to DesktopAlert
			desktopAlert.Appearance = textAppearance;
			// The same textAppearance object backs the alert, its text and its footer text, and
			// captionAppearance backs both caption properties, so changing one of them changes all
			// of its uses.
			desktopAlert.TextAppearance = textAppearance;
			desktopAlert.TextHotTrackAppearance = textHotTrackAppearance;
			desktopAlert.CaptionAppearance = captionAppearance;
			desktopAlert.CaptionAreaAppearance = captionAppearance;
			desktopAlert.CaptionHotTrackAppearance = captionHotTrackAppearance;
			desktopAlert.FooterTextAppearance = textAppearance;
			desktopAlert.FooterTextHotTrackAppearance = textHotTrackAppearance;
			// Unlike the toolbar overload, the alert's own button appearance objects are filled in
			// place rather than replaced by new ones.
			ApplyButtonAppearance(desktopAlert, desktopAlert.ButtonAppearance, desktopAlert.ButtonPressedAppearance, desktopAlert.ButtonHotTrackAppearance, appearance);
		}

		private static void ApplyAppearance(UltraProgressBar progressBar, IAppearance appearance)
		{
			SetUltraControlBaseDefaults(progressBar);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(progressBar, appearance);
			// Appearance covers the unfilled part of the bar, and FillAppearance covers the filled
			// part.
			progressBar.Appearance.BackColor = defaultColorsAppearance.DefaultBackground;
			progressBar.Appearance.BackGradientStyle = GradientStyle.None;
			progressBar.Appearance.ForeColor = defaultColorsAppearance.DefaultForeground;

			var progressBarColorsAppearance = GetAppearance<IProgressBarColorsAppearance>(progressBar, appearance);
			progressBar.FillAppearance.BackColor = progressBarColorsAppearance.ProgressBarBackground;
			progressBar.FillAppearance.ForeColor = progressBarColorsAppearance.ProgressBarForeground;

			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(progressBar, appearance);
			progressBar.Appearance.BorderColor = borderColorAppearance.Border;

			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(progressBar, appearance);
			ApplyFont(progressBar.Appearance.FontData, defaultFontAppearance.DefaultFont);
		}

		private static void ApplyAppearance(UltraPictureBox pictureBox, IAppearance appearance)
		{
			SetUltraControlBaseDefaults(pictureBox);

			// The background is transparent so the parent shows around the image, and only the
			// border colour comes from the theme.
			pictureBox.Appearance.BackColor = Color.Transparent;
			var borderAppearance = GetAppearance<IBorderColorAppearance>(pictureBox, appearance);
			pictureBox.Appearance.BorderColor = borderAppearance.Border;
		}

		/// <summary>
		/// Apply theme <paramref name="appearance"/> to the <paramref name="ultraFormattedTextEditor"/>.
		/// </summary>
		/// <param name="ultraFormattedTextEditor">The editor to apply appearance to.</param>
		/// <param name="appearance">Appearance to apply.</param>
		private static void ApplyAppearance(UltraFormattedTextEditor ultraFormattedTextEditor, IAppearance appearance)
		{
			SetUltraControlBaseDefaults(ultraFormattedTextEditor);
			// Text is rendered with GDI+ rather than the GDI renderer.
			ultraFormattedTextEditor.TextRenderingMode = TextRenderingMode.GDI_Plus;

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(ultraFormattedTextEditor, appearance);
			ultraFormattedTextEditor.Appearance.BackColor = defaultColorsAppearance.DefaultBackground;
			ultraFormattedTextEditor.Appearance.ForeColor = defaultColorsAppearance.DefaultForeground;

			var disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(ultraFormattedTextEditor, appearance);
			ultraFormattedTextEditor.Appearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
			ultraFormattedTextEditor.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(ultraFormattedTextEditor, appearance);
			ApplyFont(ultraFormattedTextEditor.Appearance.FontData, defaultFontAppearance.DefaultFont);

			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(ultraFormattedTextEditor, appearance);
			ultraFormattedTextEditor.Appearance.BorderColor = borderColorAppearance.Border;

			// The scroll bar feature is only added when scroll bar colours exist.
			var drawFilter = new DrawFilterContainer(ultraFormattedTextEditor);
			if (TryGetScrollbarColorsAppearance(appearance, out var scrollbarSpacerAppearance))
				drawFilter.AddFeature(new ScrollBarFeature(scrollbarSpacerAppearance));

			// SetFilter runs even when no scrollbar colours exist and the container has no
			// features.
			SetFilter(ultraFormattedTextEditor, drawFilter);
		}

		/// <summary>
		/// Apply theme <paramref name="appearance"/> to <paramref name="themeFormattedTextEditor"/>.
		/// </summary>
		/// <param name="themeFormattedTextEditor">The themed editor to apply appearance to.</param>
		/// <param name="appearance">The theme to apply.</param>
		private static void ApplyAppearance(ThemeFormattedTextEditor themeFormattedTextEditor, IAppearance appearance)
		{
			// The base overload runs first, so the monospaced font applied afterwards replaces the
			// default font set there.
			ApplyAppearance((UltraFormattedTextEditor) themeFormattedTextEditor, appearance);
			if (themeFormattedTextEditor.HasMonospacedFont)
			{
				var monospacedFontAppearance = GetAppearance<IMonospacedFontAppearance>(themeFormattedTextEditor, appearance);
				ApplyFont(themeFormattedTextEditor.Appearance.FontData, monospacedFontAppearance.MonospacedFont);
			}
		}

		private static void ApplyAppearance(UltraToolTipManager ultraToolTipManager, IAppearance appearance)
		{
			// No base defaults are applied here. When no tooltip appearance is found, an error is
			// logged and the manager is left unchanged.
			if (TryGetToolTipAppearance(appearance, out var toolTipAppearance))
			{
				ultraToolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
				ApplyFont(ultraToolTipManager.Appearance.FontData, toolTipAppearance.ToolTipFont);
				ultraToolTipManager.Appearance.BackColor = toolTipAppearance.ToolTipBackground;
				ultraToolTipManager.Appearance.BackGradientStyle = GradientStyle.None;
				ultraToolTipManager.Appearance.ForeColor = toolTipAppearance.ToolTipForeground;
				ultraToolTipManager.Appearance.BorderColor = toolTipAppearance.ToolTipBorder;
				ultraToolTipManager.Appearance.BorderColor3DBase = toolTipAppearance.ToolTipBorder;
			}
			else
			{
				Logger.Error("Failed to create toolTipAppearance.");
			}
		}

		private static void ApplyAppearance(UltraFormattedLinkLabel label, IAppearance appearance)
		{
			SetUltraControlBaseDefaults(label);
			label.TextRenderingMode = TextRenderingMode.GDI_Plus;

			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(label, appearance);
			ApplyFont(label.Appearance.FontData, defaultFontAppearance.DefaultFont);
			// Underline is forced after ApplyFont, so links are underlined whatever the theme font
			// specifies.
			label.Appearance.FontData.Underline = DefaultableBoolean.True;

			var textColorAppearance = GetAppearance<ILinkColorAppearance>(label, appearance);
			label.Appearance.ForeColor = textColorAppearance.Link;

			var disabledColorAppearance = GetAppearance<IDisabledColorsAppearance>(label, appearance);
			// The disabled background is transparent, so only the text colour changes when the
			// label is disabled.
			label.Appearance.BackColorDisabled = Color.Transparent;
			label.Appearance.ForeColorDisabled = disabledColorAppearance.DisabledForeground;
		}

		/// <summary>
		/// Apply <see cref="IAppearance"/> to the theme <see cref="UltraSplitter"/>.
		/// </summary>
		private static void ApplyAppearance(UltraSplitter splitter, IAppearance appearance)
		{
			SetUltraControlBaseDefaults(splitter);
			// One splitter colour is used for back, fore and border, which draws the splitter as a
			// single flat bar.
			splitter.Appearance.BackGradientStyle = GradientStyle.None;
			var splitterColorsAppearance = GetAppearance<ISplitterColorAppearance>(splitter, appearance);
			splitter.Appearance.BackColor = splitterColorsAppearance.Splitter;
			splitter.Appearance.ForeColor = splitterColorsAppearance.Splitter;
			splitter.Appearance.BorderColor = splitterColorsAppearance.Splitter;
		}

		/// <summary>
		/// Unlike the toolbar dock area overload, no base defaults are applied to the form dock
		/// area itself. Only its children are styled, and only when recursive is true.
		/// </summary>
		private static void ApplyAppearance(UltraFormDockArea dockArea, IAppearance appearance, bool recursive)
		{
			if (recursive)
			{
				foreach (Control child in dockArea.Controls)
				{
					ApplyAppearance(child, appearance, recursive);
				}
			}
		}

		private static void ApplyAppearance(IFormManaged managedForm, IAppearance appearance)
		{
			// Base defaults go to the form manager, not to the form.
			SetUltraControlBaseDefaults(managedForm.Manager);
			var manager = managedForm.Manager;

			// The transparent border and the disabled tooltips are set even when no theme is
			// found.
			manager.FormStyleSettings.FormBorderAppearance.BorderColor = Color.Transparent;
			manager.ShowToolTips = false;

			// Every remaining setting needs a theme. Without one this method returns quietly
			// instead of throwing as the toolbar overload does.
			if (appearance.TryGetTheme(out var theme))
			{
				// The borderless, custom style makes the caption buttons below use the theme
				// images.
				manager.FormStyleSettings.FormDisplayStyle = FormDisplayStyle.Borderless;
				manager.FormStyleSettings.Style = UltraFormStyle.Custom;
				manager.FormStyleSettings.CaptionButtonsAppearances.CloseButtonAppearances.Appearance.Image = theme.GetImage(ImageId.ControlHeader_DialogFormClose);
				manager.FormStyleSettings.CaptionButtonsAppearances.MaximizeButtonAppearances.Appearance.Image = theme.GetImage(ImageId.ControlHeader_WindowMax);
				manager.FormStyleSettings.CaptionButtonsAppearances.RestoreButtonAppearances.Appearance.Image = theme.GetImage(ImageId.ControlHeader_WindowMin);
				manager.FormStyleSettings.CaptionButtonsAppearances.MinimizeButtonAppearances.Appearance.Image = theme.GetImage(ImageId.ControlHeader_Min);

				// The button backgrounds and the hot-track border are transparent, so only the
				// theme images show.
				manager.FormStyleSettings.CaptionButtonsAppearances.DefaultButtonAppearances.Appearance.BackColorAlpha = Alpha.Transparent;
				manager.FormStyleSettings.CaptionButtonsAppearances.DefaultButtonAppearances.HotTrackAppearance.BackColorAlpha = Alpha.Transparent;
				manager.FormStyleSettings.CaptionButtonsAppearances.DefaultButtonAppearances.HotTrackAppearance.BorderAlpha = Alpha.Transparent;

				var fontAppearance = GetAppearance<IDefaultFontAppearance>(managedForm, appearance);
				ApplyFont(manager.FormStyleSettings.CaptionAreaAppearance.FontData, fontAppearance.DefaultFont);

				var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(managedForm, appearance);
				var gradientAppearance = GetAppearance<IDefaultBackgroundGradient>(managedForm, appearance);
				// The inactive caption takes the default colours and gradient, while the active
				// caption below takes the selection colours and gradient.
				manager.FormStyleSettings.CaptionAreaAppearance.BackColor = defaultColorsAppearance.DefaultBackground;
				ApplyGradient(manager.FormStyleSettings.CaptionAreaAppearance, gradientAppearance.DefaultBackgroundGradient);

				manager.FormStyleSettings.CaptionAreaAppearance.ForeColor = defaultColorsAppearance.DefaultForeground;
				var selectionColorsAppearance = GetAppearance<ISelectionColorsAppearance>(managedForm, appearance);
				var selectionGradientAppearance = GetAppearance<ISelectionBackgroundGradient>(managedForm, appearance);
				manager.FormStyleSettings.CaptionAreaActiveAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
				ApplyGradient(manager.FormStyleSettings.CaptionAreaActiveAppearance, selectionGradientAppearance.SelectionBackgroundGradient);
				manager.FormStyleSettings.CaptionAreaActiveAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;

				// A FormBorderFeature draws the form border from the full appearance through a
				// draw filter on the manager.
				var drawFilter = new DrawFilterContainer(manager);
				drawFilter.AddFeature(new FormBorderFeature(appearance));
				SetFilter(manager, drawFilter);
			}
		}

		#endregion ApplyAppearance - IAppearance
	}
}
